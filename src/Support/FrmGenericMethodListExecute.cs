/*
 * Runs a list of named methods one after another on a BackgroundWorker inside a modal progress
 * dialog. Callers fill MethodDelegateCollection before the form loads. Load turns each entry into
 * a grid row, with the delegate stored in the row's Tag, and starts the worker. ExecuteMethods
 * runs on the worker thread and sends every UI change through Invoke. It stops at the first
 * exception, or after the current method once Cancel is pressed. RunWorkerCompleted shows the
 * outcome, turns the Cancel button into OK, and closes the dialog on success when
 * CloseOnSuccessCompletion is set.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Talrilia.TalbeVo.Animations;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.CALLAREL_Operations.CustomCollections;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Support.Classes;

namespace Talrilia.TalbeVo.Support
{
	/// <summary>
	/// FrmGenericMethodListExecute displays a standard progress dialog form which
	/// executes a list of named methods in a background thread and displays 
	/// the progress of each one.
	/// </summary>
	public class FrmGenericMethodListExecute : System.Windows.Forms.Form
	{
		#region Delegates
		protected delegate void UpdateGridRowDelegate(DataGridViewRow dataGridRow,BitmapImage image);
		/// <summary>
		/// Public so that methods running on the worker can ask the user for confirmation on the UI
		/// thread through ShowYesNoWarningDialog.
		/// </summary>
		public delegate DialogResult ShowYesNoWarningDialogDelegate(String text,String caption);
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox _textBoxHeading;
		private System.Windows.Forms.PictureBox _pictureBox;
		private System.Windows.Forms.DataGridView _dataGridView;
		private System.Windows.Forms.StatusStrip _statusStrip;
		private System.Windows.Forms.ToolStripStatusLabel _toolStripStatusLabel;
		private System.Windows.Forms.Button _buttonCancel;
		private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridColumnMethod;
		private System.Windows.Forms.DataGridViewImageColumn _dataGridColumnStatus;
		private System.ComponentModel.BackgroundWorker _backgroundWorker;
		/// <summary>
		/// Only GenericMethodDelegate items are accepted. The order returned by GetItemNames is the
		/// order of execution.
		/// </summary>
		protected NamedItemCollection _methodDelegateCollection = new NamedItemCollection(typeof(GenericMethodDelegate),false);
		protected bool _closeOnSuccessCompletion = true;
		/// <summary>
		/// Set on the UI thread and read by the worker only after a method succeeds, so the running
		/// method is never interrupted.
		/// </summary>
		protected bool _cancelExecution;
		/// <summary>
		/// True from RunWorkerAsync until RunWorkerCompleted. It decides whether the button
		/// requests a stop or closes the dialog.
		/// </summary>
		protected bool _isExecuting;
		/// <summary>
		/// Holds the exception that stopped the run. Null means every row reached ran without
		/// error.
		/// </summary>
		protected Exception _errorException;

		public FrmGenericMethodListExecute()
		{
			InitializeComponent();
		}

		#region Initialization / Destruction
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			this.panel1 = new System.Windows.Forms.Panel();
			this._textBoxHeading = new System.Windows.Forms.TextBox();
			this._pictureBox = new System.Windows.Forms.PictureBox();
			this._dataGridView = new System.Windows.Forms.DataGridView();
			this._statusStrip = new System.Windows.Forms.StatusStrip();
			this._toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this._buttonCancel = new System.Windows.Forms.Button();
			this._dataGridColumnMethod = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._dataGridColumnStatus = new System.Windows.Forms.DataGridViewImageColumn();
			this._backgroundWorker = new System.ComponentModel.BackgroundWorker();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).BeginInit();
			this._statusStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.White;
			this.panel1.Controls.Add(this._textBoxHeading);
			this.panel1.Controls.Add(this._pictureBox);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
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
			// _dataGridView
			// 
			this._dataGridView.AllowUserToAddRows = false;
			this._dataGridView.AllowUserToDeleteRows = false;
			this._dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._dataGridColumnMethod,
            this._dataGridColumnStatus});
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this._dataGridView.DefaultCellStyle = dataGridViewCellStyle1;
			this._dataGridView.Dock = System.Windows.Forms.DockStyle.Top;
			this._dataGridView.Enabled = false;
			this._dataGridView.Location = new System.Drawing.Point(0, 87);
			this._dataGridView.MultiSelect = false;
			this._dataGridView.Name = "_dataGridView";
			this._dataGridView.ReadOnly = true;
			this._dataGridView.RowHeadersVisible = false;
			this._dataGridView.RowTemplate.Height = 18;
			this._dataGridView.RowTemplate.ReadOnly = true;
			this._dataGridView.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this._dataGridView.Size = new System.Drawing.Size(466, 253);
			this._dataGridView.TabIndex = 1;
			// 
			// _statusStrip
			// 
			this._statusStrip.Dock = System.Windows.Forms.DockStyle.Top;
			this._statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripStatusLabel});
			this._statusStrip.Location = new System.Drawing.Point(0, 340);
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.Size = new System.Drawing.Size(466, 22);
			this._statusStrip.SizingGrip = false;
			this._statusStrip.TabIndex = 2;
			// 
			// _toolStripStatusLabel
			// 
			this._toolStripStatusLabel.Name = "_toolStripStatusLabel";
			this._toolStripStatusLabel.Size = new System.Drawing.Size(0, 17);
			// 
			// _buttonCancel
			// 
			this._buttonCancel.Location = new System.Drawing.Point(196, 374);
			this._buttonCancel.Name = "_buttonCancel";
			this._buttonCancel.Size = new System.Drawing.Size(75, 23);
			this._buttonCancel.TabIndex = 3;
			this._buttonCancel.Text = "Cancel";
			this._buttonCancel.UseVisualStyleBackColor = true;
			this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
			// 
			// _dataGridColumnMethod
			// 
			this._dataGridColumnMethod.HeaderText = "Method";
			this._dataGridColumnMethod.Name = "_dataGridColumnMethod";
			this._dataGridColumnMethod.ReadOnly = true;
			this._dataGridColumnMethod.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this._dataGridColumnMethod.Width = 430;
			// 
			// _dataGridColumnStatus
			// 
			this._dataGridColumnStatus.HeaderText = "Status";
			this._dataGridColumnStatus.Name = "_dataGridColumnStatus";
			this._dataGridColumnStatus.ReadOnly = true;
			this._dataGridColumnStatus.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			this._dataGridColumnStatus.Width = 30;
			// 
			// _backgroundWorker
			// 
			this._backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this._backgroundWorker_DoWork);
			this._backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);
			// 
			// FrmGenericMethodListExecute
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(466, 409);
			this.Controls.Add(this._buttonCancel);
			this.Controls.Add(this._statusStrip);
			this.Controls.Add(this._dataGridView);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmGenericMethodListExecute";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.FrmGenericMethodListExecute_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dataGridView)).EndInit();
			this._statusStrip.ResumeLayout(false);
			this._statusStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion

		#region Properties
		public NamedItemCollection MethodDelegateCollection { get {return _methodDelegateCollection;} }
		public bool CloseOnSuccessCompletion { get {return _closeOnSuccessCompletion;} set {_closeOnSuccessCompletion = value;} }
		#endregion

		#region Private / Protected utility methods
		/// <summary>
		/// Invoke is synchronous, so the worker waits until the icon is drawn.
		/// </summary>
		protected void UpdateGridRow(DataGridViewRow dataGridRow,BitmapImage image)
		{
			if (_dataGridView.InvokeRequired)
			{
				UpdateGridRowDelegate updateGridRow = new UpdateGridRowDelegate(UpdateGridRow);
				_dataGridView.Invoke(updateGridRow,
					new object[]{dataGridRow,image});
			}
			else
			{
				// Selecting the row highlights the method currently being processed.
				dataGridRow.Cells[_dataGridColumnStatus.Index].Value = BitmapSupport.GetBitmap(image);
				dataGridRow.Selected = true;
			}
		}

		public DialogResult ShowYesNoWarningDialog(String text,String caption)
		{
			if (InvokeRequired)
			{
				ShowYesNoWarningDialogDelegate showDialog = new ShowYesNoWarningDialogDelegate(ShowYesNoWarningDialog);
				// Invoke returns object, so the result from the UI-thread call is cast back to
				// DialogResult.
				return (DialogResult)Invoke(showDialog,new object[]{text,caption});
			}
			else
			{
				return FormSupport.ShowYesNoWarningDialog(text, caption);
			}
		}

		/// <summary>
		/// Processes each row in this order: play icon, status text, then the delegate is called
		/// with no arguments and its result discarded. An exception marks the row with a cross and
		/// ends the loop; otherwise the row gets a check. For example, with three methods where the
		/// second throws, the rows end as check, cross and the untouched stop icon.
		/// </summary>
		protected void ExecuteMethods()
		{
			_errorException = null;
			foreach (DataGridViewRow dataGridRow in _dataGridView.Rows)
			{
				UpdateGridRow(dataGridRow,BitmapImage.ControlPlay);
				try
				{
					// Execute method and get result
					GenericMethodDelegate genericDelegate = (GenericMethodDelegate)dataGridRow.Tag;
					String status = String.Format("Executing: {0}",dataGridRow.Cells[_dataGridColumnMethod.Index].Value);
					_statusStrip.Invoke(new MethodInvoker(delegate { _toolStripStatusLabel.Text = status; }));
					genericDelegate(new object[0]).GetResult();			// This can include user confirmation loops
				}
				catch (Exception e)
				{
					UpdateGridRow(dataGridRow,BitmapImage.ControlCross);
					String error = String.Format("Error: {0}",e.Message);
					_statusStrip.Invoke(new MethodInvoker(delegate { _toolStripStatusLabel.Text = error; }));
					_errorException = e;
					break;
				}
				UpdateGridRow(dataGridRow,BitmapImage.ControlCheck);
				// Checked only after a success, so a cancel requested during the last method
				// changes nothing.
				if (_cancelExecution)
				{
					break;
				}
			}
		}
		#endregion

		#region Event Handling
		private void FrmGenericMethodListExecute_Load(object sender, System.EventArgs e)
		{
			FormSupport.DisableFormCloseButton(this);
			_pictureBox.Image = AnimationSupport.GetAnimation(
				AnimationImage.LoaderXboxCircle);

			_dataGridView.ColumnHeadersVisible = false;
			String[] names = _methodDelegateCollection.GetItemNames();
			foreach (String methodName in names)
			{
				int index = _dataGridView.Rows.Add(methodName,
					BitmapSupport.GetBitmap(BitmapImage.ControlStop));
				// ExecuteMethods reads the delegate back from this Tag.
				_dataGridView.Rows[index].Tag = _methodDelegateCollection.GetItem(methodName);
			}

			// Get everything going in a background thread
			try
			{
				// With an empty collection the worker finds no rows and completes as a success.
				_backgroundWorker.RunWorkerAsync();
				// Set here, not on the worker, so a Cancel click right after Load only requests a stop.
				_isExecuting = true;
			}
			catch (Exception ex)
			{
				// On failure _isExecuting stays false, so the button closes the dialog.
				FormSupport.ShowErrorDetailDialog("An internal error occurred!",
					"Error initiating background process",ex);
			}
		}

		/// <summary>
		/// While the worker runs, this only requests a stop. Once the run has finished, setting
		/// DialogResult closes the modal dialog: OK if there was no error, Cancel otherwise.
		/// </summary>
		private void _buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Are we cancelling an operation?
			if (_isExecuting)
			{
				_textBoxHeading.Text = "Finishing current task, please wait...";
				_cancelExecution = true;
			}
			else
			{
				DialogResult = (_errorException == null) ?
					DialogResult.OK :
					DialogResult.Cancel;
			}
		}

		private void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			ExecuteMethods();		// Execute in thread
		}

		/// <summary>
		/// Raised on the UI thread, so controls are updated directly. A run stopped by Cancel has
		/// no error, so it is reported as a success and auto-closes when CloseOnSuccessCompletion
		/// is set.
		/// </summary>
		private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			_isExecuting = false;
			_pictureBox.Image = (_errorException == null) ? 
				BitmapSupport.GetBitmap(BitmapImage.SuccessButton32) : 
				BitmapSupport.GetBitmap(BitmapImage.ErrorButton32);
			_textBoxHeading.Text = (_errorException == null) ? 
				"Tasks executed successfully." : 
				"An error has occurred!";
			_toolStripStatusLabel.Text = String.Empty;
			_buttonCancel.Text = "OK";

			// If error then display detail, otherwise close form if AutoClose flag is set
			if (_errorException != null)
			{
				FormSupport.ShowErrorDetailDialog("An error has occurred, please check the log file for details!",
					_errorException.Message,
					_errorException);
			}
			else if (_closeOnSuccessCompletion)
			{
				DialogResult = DialogResult.OK;
			}
		}
		#endregion
	}
}
