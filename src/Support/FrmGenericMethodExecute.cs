/*
 * Runs MethodDelegate with MethodParams on a BackgroundWorker while a spinner shows. Load disables
 * the close box, sets the animation and starts the worker; the completed handler stores a
 * GenericMethodResult and sets DialogResult, which closes the form when it was opened with
 * ShowDialog. The delegate and parameters must be set before the form loads.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Talrilia.TalbeVo.Animations;
using Talrilia.CALLAREL_Operations.Support.Classes;

namespace Talrilia.TalbeVo.Support
{
	/// <summary>
	/// FrmGenericMethodExecute displays a standard progress dialog form which
	/// executes one method in a background thread.
	/// </summary>
	public class FrmGenericMethodExecute : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox _textBoxHeading;
		private System.Windows.Forms.PictureBox _pictureBox;
		private System.ComponentModel.BackgroundWorker _backgroundWorker;
		protected GenericMethodDelegate _methodDelegate;
		/// <summary>
		/// This starts empty, not null, so a run with no parameters set still passes an array.
		/// </summary>
		protected object[] _methodParams = new object[0];
		protected GenericMethodResult _methodResult;

		public FrmGenericMethodExecute()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this._textBoxHeading = new System.Windows.Forms.TextBox();
			this._pictureBox = new System.Windows.Forms.PictureBox();
			this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this._textBoxHeading);
			this.panel1.Controls.Add(this._pictureBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(466, 87);
			this.panel1.TabIndex = 0;
			// 
			// _textBoxHeading
			// 
			this._textBoxHeading.BackColor = System.Drawing.Color.White;
			this._textBoxHeading.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._textBoxHeading.Location = new System.Drawing.Point(14, 50);
			this._textBoxHeading.Multiline = true;
			this._textBoxHeading.Name = "_textBoxHeading";
			this._textBoxHeading.ReadOnly = true;
			this._textBoxHeading.Size = new System.Drawing.Size(442, 32);
			this._textBoxHeading.TabIndex = 1;
			this._textBoxHeading.TabStop = false;
			this._textBoxHeading.Text = "Executing, Please Wait...";
			this._textBoxHeading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// _pictureBox
			// 
			this._pictureBox.Location = new System.Drawing.Point(219, 12);
			this._pictureBox.Name = "_pictureBox";
			this._pictureBox.Size = new System.Drawing.Size(32, 32);
			this._pictureBox.TabIndex = 0;
			this._pictureBox.TabStop = false;
			// 
			// _backgroundWorker
			// 
			this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
			this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
			// 
			// FrmGenericMethodExecute
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(466, 87);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmGenericMethodExecute";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FrmGenericMethodExecute_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public GenericMethodDelegate MethodDelegate { get {return _methodDelegate;} set {_methodDelegate = value;} }
		public object[] MethodParams { get {return _methodParams;} set {_methodParams = value;} }
		public string OperationDescription { get {return _textBoxHeading.Text;} set {_textBoxHeading.Text = value;} }
		/// <summary>
		/// The result of the run: what the method returned or threw.
		/// </summary>
		public GenericMethodResult MethodResult { get {return _methodResult;} }
		#endregion

		#region Event Handling
		private void FrmGenericMethodExecute_Load(object sender, System.EventArgs e)
		{
			// With the close box disabled, the form closes only when the method has ended.
			FormSupport.DisableFormCloseButton(this);
			_pictureBox.Image = AnimationSupport.GetAnimation(
				AnimationImage.LoaderXboxCircle);
			// Starting the worker here means the completed handler runs on the UI thread that
			// created this form.
			_backgroundWorker.RunWorkerAsync();
		}

		private void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			// This runs off the UI thread, so the delegate must not touch controls. Its return
			// value must be a GenericMethodResult, which the completed handler casts.
			e.Result = _methodDelegate(_methodParams);		// Execute in thread
		}

		/// <summary>
		/// On success the dialog closes with OK; on an error the details are shown and it closes
		/// with Cancel.
		/// </summary>
		private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			_methodResult = (e.Error == null) ?
				(GenericMethodResult)e.Result :
				new GenericMethodResult(null, e.Error);
			try
			{
				// Only whether GetResult throws matters here; its value is discarded.
				_methodResult.GetResult();
			}
			catch (Exception error)
			{
				FormSupport.ShowErrorDetailDialog("An error has occurred, please check the log file for details!",
					error.Message,
					error);
				DialogResult = DialogResult.Cancel;
				return;
			}
			DialogResult = DialogResult.OK;
		}
		#endregion
	}
}
