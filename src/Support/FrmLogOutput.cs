/*
 * Shows the application's text log in a read-only multiline text box that a TextFileMonitor fills.
 * Load points the monitor at the log path and starts its worker, and FormClosing stops that
 * worker, so monitoring runs only while the form is open.
 */
#region IMPORTS
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Talrilia.CALLAREL_Operations.Logging;
using Talrilia.CALLAREL_Operations.UI;
using Talrilia.TalbeVo.Icons;

#endregion

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Form to display the application log in real time.
    /// </summary>
    public class FrmLogOutput : FrmBase
    {
        #region METHODS
        #region CONSTRUCTOR

        public FrmLogOutput()
        {
            InitializeComponent();
        }

        #endregion
        /// <summary>
        /// Setup the UI controls and start the file monitoring.
        /// </summary>
        private void FrmLogOutput_Load(object sender, EventArgs e)
        {
            // The path and the target text box are both assigned before StartWorker, so the worker
            // starts with both in place.
            _monitor.FilePath = TextFileLog.GetFilePath();
            _monitor.OutputTextBox = _textBox;
            _monitor.StartWorker(0);
            this.Icon = IconSupport.GetIcon(IconImage.Logging);
            // The status bar shows the path read back from the monitor, which is the same file
            // being watched.
            _toolStripStatusLabelFilePath.Text = _monitor.FilePath;
        }

        private void FrmLogOutput_FormClosing(object sender, FormClosingEventArgs e)
        {
            // FormClosing runs before the form is disposed, so the worker is stopped while the
            // text box it was given still exists.
            _monitor.StopWorker(1000);
        }
        #region DISPOSE LOGIC
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this._toolStripStatusLabelFilePath = new System.Windows.Forms.ToolStripStatusLabel();
            this._textBox = new System.Windows.Forms.TextBox();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripStatusLabelFilePath});
            this.statusStrip1.Location = new System.Drawing.Point(0, 215);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(730, 22);
            this.statusStrip1.TabIndex = 0;
            this.statusStrip1.Text = "_statusStrip";
            // 
            // _toolStripStatusLabelFilePath
            // 
            this._toolStripStatusLabelFilePath.Name = "_toolStripStatusLabelFilePath";
            this._toolStripStatusLabelFilePath.Size = new System.Drawing.Size(0, 17);
            // 
            // _textBox
            // 
            this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textBox.Location = new System.Drawing.Point(0, 0);
            this._textBox.Multiline = true;
            this._textBox.Name = "_textBox";
            this._textBox.ReadOnly = true;
            this._textBox.Size = new System.Drawing.Size(730, 215);
            this._textBox.TabIndex = 1;
            // 
            // FrmLogOutput
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 237);
            this.Controls.Add(this._textBox);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmLogOutput";
            this.Text = "Application Log";
            this.Load += new System.EventHandler(this.FrmLogOutput_Load);
            this.FormClosing += new FormClosingEventHandler(this.FrmLogOutput_FormClosing); 

            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region MEMBERS

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.TextBox _textBox;
        /// <summary>
        /// The monitor is created at field initialization, so it already exists when Load
        /// configures it. It is protected so that derived forms can reach it.
        /// </summary>
        protected TextFileMonitor _monitor = new TextFileMonitor();
        private System.Windows.Forms.ToolStripStatusLabel _toolStripStatusLabelFilePath;
        #endregion
    }
}
