/*
 * Shows a modal error dialog over one shared ErrorReport object. The constructor creates that
 * report, and callers fill it through the ErrorDetail, AdditionalInformation and Exception
 * properties. Load copies the detail and additional text into read-only text boxes. The Preview,
 * Save and Send handlers copy the four "include" check boxes onto the same report, and Preview
 * hands it to a FrmErrorReport dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Diagnostics;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Icons;

namespace Talrilia.TalbeVo.Support
{
    public class FrmDetailError : Form
    {
        /// <summary>
        /// The single report that the properties, Load and the button handlers all read and write;
        /// it is protected, so subclasses share it too.
        /// </summary>
        protected ErrorReport _errorReport;
        private IContainer components;
        private PictureBox _pictureBoxIcon;
        private TextBox _textBoxErrorDetails;
        private TextBox _textBoxAdditionalInformation;
        private CheckBox _checkBoxIncludeSystemInfo;
        private CheckBox _checkBoxIncludeScreenCapture;
        private Button _buttonSendReport;
        private Button _buttonSaveReport;
        private Button _buttonOK;
        private Button _buttonPreviewReport;
        private CheckBox _checkBoxIncludeLogFileData;
        private CheckBox _checkBoxIncludeDevTraceData;
        
        public String ErrorDetail
        {
            // The properties pass straight through to the report, so set them before the form
            // loads: Load copies the text into the boxes once, and later changes don't show.
            get { return _errorReport.ErrorDetails; }
            set { _errorReport.ErrorDetails = value;  }
        }

        public String AdditionalInformation
        {
            get { return _errorReport.AdditionalInformation; }
            set { _errorReport.AdditionalInformation = value; }
        }

        public Exception Exception
        {
            get { return _errorReport.Exception; }
            set { _errorReport.Exception = value;  }
        }

        // ************************************************************
        // Methods
        // ************************************************************

        public FrmDetailError()
        {
            InitializeComponent();

            // Any exception thrown while the report is built is swallowed and the field is set to
            // null, so construction of the form still completes.
            try
            {
                _errorReport = new ErrorReport();
            }
            catch
            {
                _errorReport = null;
            }
        }


        private void FrmDetailError_Load(object sender, EventArgs e)
        {
            // Enter triggers OK, which only sets DialogResult and so closes a modal dialog.
            AcceptButton = _buttonOK;

            Icon = IconSupport.GetIcon(IconImage.ErrorButton);
            _pictureBoxIcon.Image = BitmapSupport.GetBitmap(BitmapImage.ErrorButton48);

            // Both boxes are read-only, so the user can't edit this text back into the report.
            _textBoxErrorDetails.Text         = _errorReport.ErrorDetails;
            _textBoxAdditionalInformation.Text = _errorReport.AdditionalInformation;
        }


        private void _buttonOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        
        private void _buttonPreviewReport_Click(object sender, EventArgs e)
        {
            // All four check boxes start checked, so by default the report includes all four kinds
            // of data.
            _errorReport.AllowSessionEnvironmentData = _checkBoxIncludeSystemInfo.Checked;
            _errorReport.AllowScreenCapture          = _checkBoxIncludeScreenCapture.Checked;
            _errorReport.IncludeDeveloperTraceData   = _checkBoxIncludeDevTraceData.Checked;
            _errorReport.IncludeLogFileData          = _checkBoxIncludeLogFileData.Checked;
           
            // The preview dialog receives the same report object, not a copy, so it sees the flags
            // set just above.
            FrmErrorReport frmErrorReport = new FrmErrorReport();

            frmErrorReport.ErrorReport = _errorReport;

            frmErrorReport.ShowDialog();
            // ShowDialog returns only after the preview closes, so disposing here frees it.
            frmErrorReport.Dispose();
        }

        private void _buttonSaveReport_Click(object sender, EventArgs e)
        {
            // The Save and Send buttons are created disabled, and their handlers only store the
            // check box choices on the report.
            _errorReport.AllowSessionEnvironmentData = _checkBoxIncludeSystemInfo.Checked;
            _errorReport.AllowScreenCapture          = _checkBoxIncludeScreenCapture.Checked;
            _errorReport.IncludeDeveloperTraceData   = _checkBoxIncludeDevTraceData.Checked;
            _errorReport.IncludeLogFileData          = _checkBoxIncludeLogFileData.Checked;
        }

        private void _buttonSendReport_Click(object sender, EventArgs e)
        {
            _errorReport.AllowSessionEnvironmentData = _checkBoxIncludeSystemInfo.Checked;
            _errorReport.AllowScreenCapture          = _checkBoxIncludeScreenCapture.Checked;
            _errorReport.IncludeDeveloperTraceData   = _checkBoxIncludeDevTraceData.Checked;
            _errorReport.IncludeLogFileData          = _checkBoxIncludeLogFileData.Checked;
        }

        private void _textBoxAdditionalInformation_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        // ************************************************************
        // Windows Form Designer Generated
        // ************************************************************
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this._checkBoxIncludeLogFileData = new System.Windows.Forms.CheckBox();
            this._checkBoxIncludeDevTraceData = new System.Windows.Forms.CheckBox();
            this._buttonPreviewReport = new System.Windows.Forms.Button();
            this._buttonSendReport = new System.Windows.Forms.Button();
            this._buttonSaveReport = new System.Windows.Forms.Button();
            this._checkBoxIncludeSystemInfo = new System.Windows.Forms.CheckBox();
            this._checkBoxIncludeScreenCapture = new System.Windows.Forms.CheckBox();
            this._pictureBoxIcon = new System.Windows.Forms.PictureBox();
            this._textBoxErrorDetails = new System.Windows.Forms.TextBox();
            this._textBoxAdditionalInformation = new System.Windows.Forms.TextBox();
            this._buttonOK = new System.Windows.Forms.Button();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(9, 63);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(111, 13);
            label1.TabIndex = 3;
            label1.Text = "Additional Information:";
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(this._checkBoxIncludeLogFileData);
            groupBox1.Controls.Add(this._checkBoxIncludeDevTraceData);
            groupBox1.Controls.Add(this._buttonPreviewReport);
            groupBox1.Controls.Add(this._buttonSendReport);
            groupBox1.Controls.Add(this._buttonSaveReport);
            groupBox1.Controls.Add(this._checkBoxIncludeSystemInfo);
            groupBox1.Controls.Add(this._checkBoxIncludeScreenCapture);
            groupBox1.Location = new System.Drawing.Point(12, 218);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(378, 157);
            groupBox1.TabIndex = 4;
            groupBox1.TabStop = false;
            groupBox1.Text = "Reporting";
            // 
            // _checkBoxIncludeLogFileData
            // 
            this._checkBoxIncludeLogFileData.AutoSize = true;
            this._checkBoxIncludeLogFileData.Checked = true;
            this._checkBoxIncludeLogFileData.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxIncludeLogFileData.Location = new System.Drawing.Point(6, 88);
            this._checkBoxIncludeLogFileData.Name = "_checkBoxIncludeLogFileData";
            this._checkBoxIncludeLogFileData.Size = new System.Drawing.Size(183, 17);
            this._checkBoxIncludeLogFileData.TabIndex = 6;
            this._checkBoxIncludeLogFileData.Text = "Include log file data in error report";
            this._checkBoxIncludeLogFileData.UseVisualStyleBackColor = true;
            // 
            // _checkBoxIncludeDevTraceData
            // 
            this._checkBoxIncludeDevTraceData.AutoSize = true;
            this._checkBoxIncludeDevTraceData.Checked = true;
            this._checkBoxIncludeDevTraceData.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxIncludeDevTraceData.Location = new System.Drawing.Point(6, 65);
            this._checkBoxIncludeDevTraceData.Name = "_checkBoxIncludeDevTraceData";
            this._checkBoxIncludeDevTraceData.Size = new System.Drawing.Size(227, 17);
            this._checkBoxIncludeDevTraceData.TabIndex = 5;
            this._checkBoxIncludeDevTraceData.Text = "Include developer trace data in error report";
            this._checkBoxIncludeDevTraceData.UseVisualStyleBackColor = true;
            // 
            // _buttonPreviewReport
            // 
            this._buttonPreviewReport.Location = new System.Drawing.Point(38, 119);
            this._buttonPreviewReport.Name = "_buttonPreviewReport";
            this._buttonPreviewReport.Size = new System.Drawing.Size(97, 23);
            this._buttonPreviewReport.TabIndex = 4;
            this._buttonPreviewReport.Text = "Preview Report";
            this._buttonPreviewReport.UseVisualStyleBackColor = true;
            this._buttonPreviewReport.Click += new System.EventHandler(this._buttonPreviewReport_Click);
            // 
            // _buttonSendReport
            // 
            this._buttonSendReport.Enabled = false;
            this._buttonSendReport.Location = new System.Drawing.Point(244, 119);
            this._buttonSendReport.Name = "_buttonSendReport";
            this._buttonSendReport.Size = new System.Drawing.Size(97, 23);
            this._buttonSendReport.TabIndex = 3;
            this._buttonSendReport.Text = "Send Report";
            this._buttonSendReport.UseVisualStyleBackColor = true;
            this._buttonSendReport.Click += new System.EventHandler(this._buttonSendReport_Click);
            // 
            // _buttonSaveReport
            // 
            this._buttonSaveReport.Enabled = false;
            this._buttonSaveReport.Location = new System.Drawing.Point(141, 119);
            this._buttonSaveReport.Name = "_buttonSaveReport";
            this._buttonSaveReport.Size = new System.Drawing.Size(97, 23);
            this._buttonSaveReport.TabIndex = 2;
            this._buttonSaveReport.Text = "Save Report";
            this._buttonSaveReport.UseVisualStyleBackColor = true;
            this._buttonSaveReport.Click += new System.EventHandler(this._buttonSaveReport_Click);
            // 
            // _checkBoxIncludeSystemInfo
            // 
            this._checkBoxIncludeSystemInfo.AutoSize = true;
            this._checkBoxIncludeSystemInfo.Checked = true;
            this._checkBoxIncludeSystemInfo.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxIncludeSystemInfo.Location = new System.Drawing.Point(6, 42);
            this._checkBoxIncludeSystemInfo.Name = "_checkBoxIncludeSystemInfo";
            this._checkBoxIncludeSystemInfo.Size = new System.Drawing.Size(276, 17);
            this._checkBoxIncludeSystemInfo.TabIndex = 1;
            this._checkBoxIncludeSystemInfo.Text = "Include system environment information in error report";
            this._checkBoxIncludeSystemInfo.UseVisualStyleBackColor = true;
            // 
            // _checkBoxIncludeScreenCapture
            // 
            this._checkBoxIncludeScreenCapture.AutoSize = true;
            this._checkBoxIncludeScreenCapture.Checked = true;
            this._checkBoxIncludeScreenCapture.CheckState = System.Windows.Forms.CheckState.Checked;
            this._checkBoxIncludeScreenCapture.Location = new System.Drawing.Point(6, 19);
            this._checkBoxIncludeScreenCapture.Name = "_checkBoxIncludeScreenCapture";
            this._checkBoxIncludeScreenCapture.Size = new System.Drawing.Size(200, 17);
            this._checkBoxIncludeScreenCapture.TabIndex = 0;
            this._checkBoxIncludeScreenCapture.Text = "Include screen capture in error report";
            this._checkBoxIncludeScreenCapture.UseVisualStyleBackColor = true;
            // 
            // _pictureBoxIcon
            // 
            this._pictureBoxIcon.Location = new System.Drawing.Point(12, 12);
            this._pictureBoxIcon.Name = "_pictureBoxIcon";
            this._pictureBoxIcon.Size = new System.Drawing.Size(48, 48);
            this._pictureBoxIcon.TabIndex = 0;
            this._pictureBoxIcon.TabStop = false;
            // 
            // _textBoxErrorDetails
            // 
            this._textBoxErrorDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._textBoxErrorDetails.Location = new System.Drawing.Point(66, 12);
            this._textBoxErrorDetails.Multiline = true;
            this._textBoxErrorDetails.Name = "_textBoxErrorDetails";
            this._textBoxErrorDetails.ReadOnly = true;
            this._textBoxErrorDetails.Size = new System.Drawing.Size(324, 48);
            this._textBoxErrorDetails.TabIndex = 1;
            // 
            // _textBoxAdditionalInformation
            // 
            this._textBoxAdditionalInformation.Location = new System.Drawing.Point(12, 79);
            this._textBoxAdditionalInformation.Multiline = true;
            this._textBoxAdditionalInformation.Name = "_textBoxAdditionalInformation";
            this._textBoxAdditionalInformation.ReadOnly = true;
            this._textBoxAdditionalInformation.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this._textBoxAdditionalInformation.Size = new System.Drawing.Size(378, 133);
            this._textBoxAdditionalInformation.TabIndex = 2;
            this._textBoxAdditionalInformation.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this._textBoxAdditionalInformation_MouseDoubleClick);
            // 
            // _buttonOK
            // 
            this._buttonOK.Location = new System.Drawing.Point(315, 381);
            this._buttonOK.Name = "_buttonOK";
            this._buttonOK.Size = new System.Drawing.Size(75, 23);
            this._buttonOK.TabIndex = 5;
            this._buttonOK.Text = "OK";
            this._buttonOK.UseVisualStyleBackColor = true;
            this._buttonOK.Click += new System.EventHandler(this._buttonOK_Click);
            // 
            // FrmDetailError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(402, 412);
            this.Controls.Add(this._buttonOK);
            this.Controls.Add(groupBox1);
            this.Controls.Add(label1);
            this.Controls.Add(this._textBoxAdditionalInformation);
            this.Controls.Add(this._textBoxErrorDetails);
            this.Controls.Add(this._pictureBoxIcon);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDetailError";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Application Error";
            this.Load += new System.EventHandler(this.FrmDetailError_Load);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBoxIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
