/*
 * The grid edits SelectedObject in place, so changes made before Cancel stay on the object;
 * FrmObjectProperties hands it a clone. OK and Cancel are the Accept and Cancel buttons, anchored
 * bottom right while the grid resizes with the form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Edits SelectedObject in a property grid. With AssertValidity, OK is refused while an object
    /// that can tell (IDataErrorInfo) reports an error.
    /// </summary>
    public class FrmPropertyGrid : Form
    {
        private PropertyGrid _propertyGrid;
        private Button _buttonOK;
        private Button _buttonCancel;
        /// <summary>
        /// This is false by default, so OK closes whatever the object reports.
        /// </summary>
        protected bool _assertValidity;

        public FrmPropertyGrid()
        {
            InitializeComponent();
        }

        public object SelectedObject
        {
            get { return _propertyGrid.SelectedObject; }
            set { _propertyGrid.SelectedObject = value; }
        }

        public bool AssertValidity
        {
            get { return _assertValidity; }
            set { _assertValidity = value; }
        }

        private void _buttonOK_Click(object sender, EventArgs e)
        {
            IDataErrorInfo errorInfo = SelectedObject as IDataErrorInfo;
            // Only the object-wide Error is read, not the per-property indexer, and a null or
            // empty string counts as valid.
            if (_assertValidity && errorInfo != null && !string.IsNullOrEmpty(errorInfo.Error))
            {
                // The dialog stays open so the properties can be corrected.
                FormSupport.ShowWarningDialog(errorInfo.Error, "Invalid Properties");
                return;
            }
            DialogResult = DialogResult.OK;
        }

        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this._propertyGrid = new System.Windows.Forms.PropertyGrid();
            this._buttonOK = new System.Windows.Forms.Button();
            this._buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _propertyGrid
            // 
            this._propertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._propertyGrid.Location = new System.Drawing.Point(0, 0);
            this._propertyGrid.Name = "_propertyGrid";
            this._propertyGrid.Size = new System.Drawing.Size(384, 420);
            this._propertyGrid.TabIndex = 0;
            // 
            // _buttonOK
            // 
            this._buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._buttonOK.Location = new System.Drawing.Point(216, 428);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 1;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this._buttonCancel.Location = new System.Drawing.Point(297, 428);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 2;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // FrmPropertyGrid
            // 
            this.AcceptButton = this._buttonOK;
            this.CancelButton = this._buttonCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 461);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(this._propertyGrid);
            this.MinimizeBox = false;
            this.Name = "FrmPropertyGrid";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Properties";
            this.ResumeLayout(false);
        }
    }
}
