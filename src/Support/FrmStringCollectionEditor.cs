/*
 * Shows the strings as the lines of a multiline text box without word wrap. OK replaces
 * StringCollection with a fresh collection built from those lines, and Escape cancels.
 */
using System;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.CustomCollections;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Edits a string collection, one string a line. After OK, StringCollection is a new collection
    /// holding the edited lines; after Cancel it is the one that was given.
    /// </summary>
    public class FrmStringCollectionEditor : Form
    {
        private TextBox _textBox;
        private Button _buttonOK;
        private Button _buttonCancel;
        protected StringCollection _stringCollection;

        public FrmStringCollectionEditor()
        {
            InitializeComponent();
        }

        public StringCollection StringCollection
        {
            get { return _stringCollection; }
            set { _stringCollection = value; }
        }

        private void FrmStringCollectionEditor_Load(object sender, EventArgs e)
        {
            if (_stringCollection != null)
            {
                // A string holding a line break is split into separate lines here and comes back
                // as several strings after OK.
                _textBox.Lines = _stringCollection.ToArray();
            }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            _stringCollection = new StringCollection();
            // Lines keeps empty lines, so the new collection can hold empty strings.
            _stringCollection.AddRange(_textBox.Lines);
            DialogResult = DialogResult.OK;
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// No AcceptButton is set and AcceptsReturn is on, so Enter starts a new line instead of
        /// pressing OK.
        /// </summary>
        private void InitializeComponent()
        {
            this._textBox = new System.Windows.Forms.TextBox();
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _textBox
            // 
            this._textBox.AcceptsReturn = true;
            this._textBox.Location = new System.Drawing.Point(12, 12);
            this._textBox.Multiline = true;
            this._textBox.Name = "_textBox";
            this._textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._textBox.Size = new System.Drawing.Size(360, 250);
            this._textBox.TabIndex = 0;
            this._textBox.WordWrap = false;
            // 
            // _buttonOK
            // 
            this._buttonOK.Location = new System.Drawing.Point(216, 270);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 1;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(297, 270);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 2;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // FrmStringCollectionEditor
            // 
            this.CancelButton = this._buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 303);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._textBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStringCollectionEditor";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmStringCollectionEditor_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
