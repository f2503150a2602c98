/*
 * Load lists the given items as they are, Add appends the text box's text as a string, Remove
 * drops the selected row, and OK rebuilds the collection from the rows in order. The Add button is
 * the AcceptButton, so Enter in the text box adds an item rather than closing, and Escape cancels.
 */
using System;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.CustomCollections;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Edits the items of a list control: the typed text is added as an item, the selected item
    /// removed. After OK, ItemCollection is a new collection of the listed items; after Cancel it is
    /// the one that was given.
    /// </summary>
    public class FrmItemCollectionEditor : Form
    {
        private ListBox _listBox;
        private TextBox _textBoxItem;
        private Button _buttonAdd;
        private Button _buttonRemove;
        private Button _buttonOK;
        private Button _buttonCancel;
        protected ItemCollection _itemCollection;

        public FrmItemCollectionEditor()
        {
            InitializeComponent();
        }

        public ItemCollection ItemCollection
        {
            get { return _itemCollection; }
            set { _itemCollection = value; }
        }

        private void FrmItemCollectionEditor_Load(object sender, EventArgs e)
        {
            if (_itemCollection != null)
            {
                // Rows show each item's ToString; the given collection itself is never changed.
                _listBox.Items.AddRange(_itemCollection.ToArray());
            }
        }

        private void _buttonAdd_Click(object sender, EventArgs e)
        {
            // Empty text is skipped, but spaces-only text and duplicates are added.
            if (_textBoxItem.Text.Length > 0)
            {
                _listBox.Items.Add(_textBoxItem.Text);
                _textBoxItem.Clear();
            }
        }

        private void _buttonRemove_Click(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so Remove then does nothing.
            if (_listBox.SelectedIndex >= 0)
            {
                _listBox.Items.RemoveAt(_listBox.SelectedIndex);
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            // With every row removed, OK gives an empty collection, not null.
            _itemCollection = new ItemCollection();
            foreach (object item in _listBox.Items)
            {
                _itemCollection.Add(item);
            }
            DialogResult = DialogResult.OK;
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this._listBox = new System.Windows.Forms.ListBox();
            this._textBoxItem = new System.Windows.Forms.TextBox();
            this._buttonAdd = new System.Windows.Forms.Button();
            this._buttonRemove = new System.Windows.Forms.Button();
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _listBox
            // 
            this._listBox.Location = new System.Drawing.Point(12, 12);
            this._listBox.Name = "_listBox";
            this._listBox.Size = new System.Drawing.Size(279, 225);
            this._listBox.TabIndex = 0;
            // 
            // _textBoxItem
            // 
            this._textBoxItem.Location = new System.Drawing.Point(12, 243);
            this._textBoxItem.Name = "_textBoxItem";
            this._textBoxItem.Size = new System.Drawing.Size(279, 20);
            this._textBoxItem.TabIndex = 1;
            // 
            // _buttonAdd
            // 
            this._buttonAdd.Location = new System.Drawing.Point(297, 241);
            this._buttonAdd.Name = "_buttonAdd";
            this._buttonAdd.Size = new System.Drawing.Size(75, 23);
            this._buttonAdd.TabIndex = 2;
            this._buttonAdd.Text = "Add";
            this._buttonAdd.UseVisualStyleBackColor = true;
            this._buttonAdd.Click += new System.EventHandler(this._buttonAdd_Click);
            // 
            // _buttonRemove
            // 
            this._buttonRemove.Location = new System.Drawing.Point(297, 12);
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Size = new System.Drawing.Size(75, 23);
            this._buttonRemove.TabIndex = 3;
            this._buttonRemove.Text = "Remove";
            this._buttonRemove.UseVisualStyleBackColor = true;
            this._buttonRemove.Click += new System.EventHandler(this._buttonRemove_Click);
            // 
            // _buttonOK
            // 
            this._buttonOK.Location = new System.Drawing.Point(216, 270);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 4;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(297, 270);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 5;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // FrmItemCollectionEditor
            // 
            this.AcceptButton = this._buttonAdd;
            this.CancelButton = this._buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 303);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._buttonRemove);
            this.Controls.Add(this._buttonAdd);
            this.Controls.Add(this._textBoxItem);
            this.Controls.Add(this._listBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmItemCollectionEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmItemCollectionEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
