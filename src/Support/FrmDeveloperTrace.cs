/*
 * Shows an XML trace document in a read-only grid, one row per traceEntry element. On Load the
 * form sets its icons, hides the toolbar if HideToolStrip was set, and loads the file from
 * DeveloperTrace.GetCurrentFilePath(). The toolbar button loads a file the user picks through the
 * same LoadDeveloperTraceDocument method. Each row keeps its full stack trace in Tag while the
 * cell shows only a marker, and double-clicking that cell shows the stack trace in a tooltip.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Talrilia.CALLAREL_Operations;
using Talrilia.CALLAREL_Operations.Diagnostics;
using Talrilia.TalbeVo.Icons;
using Talrilia.TalbeVo.Bitmaps;

namespace Talrilia.TalbeVo.Support
{
	/// <summary>
	/// View developer trace calls 
	/// </summary>	
	public class FrmDeveloperTrace : FrmBase
	{
		#region Private Data

        /// <summary>
        /// Owns the tooltips created on double-click, so they are disposed along with the form.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip _toolStrip;
        private System.Windows.Forms.ToolStripButton _toolStripButtonLoadTraceDocument;
        private System.Windows.Forms.DataGridView _dataGridViewDevTrace;
        private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridViewColumnDateTime;
        private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridViewColumnTraceType;
        private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridViewColumnMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridViewColumnData;
        /// <summary>
        /// Its Index is the column the double-click handler accepts.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn _dataGridViewColumnStackTrace;
    
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public FrmDeveloperTrace()
        {        
            InitializeComponent();            
        }
        #endregion

		#region Dispose

        /// <summary>
        /// Clean up resources.
        /// </summary>
        /// <param name="disposing">
        /// </param>
        protected override void Dispose( bool disposing )
        {
            // components is disposed only when disposing from managed code, and only if it was
            // created.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support
        /// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDeveloperTrace));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this._toolStrip = new System.Windows.Forms.ToolStrip();
            this._toolStripButtonLoadTraceDocument = new System.Windows.Forms.ToolStripButton();
            this._dataGridViewDevTrace = new System.Windows.Forms.DataGridView();
            this._dataGridViewColumnDateTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dataGridViewColumnTraceType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dataGridViewColumnMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dataGridViewColumnData = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._dataGridViewColumnStackTrace = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewDevTrace)).BeginInit();
            this.SuspendLayout();
            // 
            // _toolStrip
            // 
            this._toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._toolStripButtonLoadTraceDocument});
            this._toolStrip.Location = new System.Drawing.Point(0, 0);
            this._toolStrip.Name = "_toolStrip";
            this._toolStrip.Size = new System.Drawing.Size(794, 25);
            this._toolStrip.TabIndex = 0;
            // 
            // _toolStripButtonLoadTraceDocument
            // 
            this._toolStripButtonLoadTraceDocument.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this._toolStripButtonLoadTraceDocument.Image = ((System.Drawing.Image)(resources.GetObject("_toolStripButtonLoadTraceDocument.Image")));
            this._toolStripButtonLoadTraceDocument.ImageTransparentColor = System.Drawing.Color.Magenta;
            this._toolStripButtonLoadTraceDocument.Name = "_toolStripButtonLoadTraceDocument";
            this._toolStripButtonLoadTraceDocument.Size = new System.Drawing.Size(23, 22);
            this._toolStripButtonLoadTraceDocument.ToolTipText = "Load Trace Document";
            this._toolStripButtonLoadTraceDocument.Click += new System.EventHandler(this._toolStripButtonLoadTraceDocument_Click);
            // 
            // _dataGridViewDevTrace
            // 
            this._dataGridViewDevTrace.AllowUserToAddRows = false;
            this._dataGridViewDevTrace.AllowUserToDeleteRows = false;
            this._dataGridViewDevTrace.AllowUserToResizeRows = false;
            this._dataGridViewDevTrace.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGridViewDevTrace.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._dataGridViewColumnDateTime,
            this._dataGridViewColumnTraceType,
            this._dataGridViewColumnMessage,
            this._dataGridViewColumnData,
            this._dataGridViewColumnStackTrace});
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridViewDevTrace.DefaultCellStyle = dataGridViewCellStyle1;
            this._dataGridViewDevTrace.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGridViewDevTrace.Location = new System.Drawing.Point(0, 25);
            this._dataGridViewDevTrace.MultiSelect = false;
            this._dataGridViewDevTrace.Name = "_dataGridViewDevTrace";
            this._dataGridViewDevTrace.ReadOnly = true;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._dataGridViewDevTrace.RowHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this._dataGridViewDevTrace.RowHeadersVisible = false;
            this._dataGridViewDevTrace.RowTemplate.Height = 18;
            this._dataGridViewDevTrace.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this._dataGridViewDevTrace.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dataGridViewDevTrace.Size = new System.Drawing.Size(794, 546);
            this._dataGridViewDevTrace.TabIndex = 1;
            this._dataGridViewDevTrace.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._dataGridViewDevTrace_CellContentDoubleClick);
            // 
            // _dataGridViewColumnDateTime
            // 
            this._dataGridViewColumnDateTime.HeaderText = "Date/Time";
            this._dataGridViewColumnDateTime.Name = "_dataGridViewColumnDateTime";
            this._dataGridViewColumnDateTime.ReadOnly = true;
            this._dataGridViewColumnDateTime.Width = 150;
            // 
            // _dataGridViewColumnTraceType
            // 
            this._dataGridViewColumnTraceType.HeaderText = "Trace Type";
            this._dataGridViewColumnTraceType.Name = "_dataGridViewColumnTraceType";
            this._dataGridViewColumnTraceType.ReadOnly = true;
            // 
            // _dataGridViewColumnMessage
            // 
            this._dataGridViewColumnMessage.HeaderText = "Message";
            this._dataGridViewColumnMessage.Name = "_dataGridViewColumnMessage";
            this._dataGridViewColumnMessage.ReadOnly = true;
            this._dataGridViewColumnMessage.Width = 250;
            // 
            // _dataGridViewColumnData
            // 
            this._dataGridViewColumnData.HeaderText = "Support Data";
            this._dataGridViewColumnData.Name = "_dataGridViewColumnData";
            this._dataGridViewColumnData.ReadOnly = true;
            this._dataGridViewColumnData.Width = 150;
            // 
            // _dataGridViewColumnStackTrace
            // 
            this._dataGridViewColumnStackTrace.HeaderText = "Stack Trace";
            this._dataGridViewColumnStackTrace.Name = "_dataGridViewColumnStackTrace";
            this._dataGridViewColumnStackTrace.ReadOnly = true;
            // 
            // FrmDeveloperTrace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 571);
            this.Controls.Add(this._dataGridViewDevTrace);
            this.Controls.Add(this._toolStrip);
            this.Name = "FrmDeveloperTrace";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmDeveloperTrace";
            this.Load += new System.EventHandler(this.FrmDeveloperTrace_Load);
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGridViewDevTrace)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion
		#region Properties
		/// <summary>
		/// Read only in the Load handler, so it must be set before the form is shown; later changes
		/// have no effect.
		/// </summary>
		public bool HideToolStrip
		{
			get { return _hideToolStrip; }
			set { _hideToolStrip = value; }
		}		
		#endregion

		#region Members
		protected bool _hideToolStrip = false;
		/// <summary>
		/// Reused across loads; each Load call replaces its contents.
		/// </summary>
		protected XmlDocument _xmlDocument = new XmlDocument();
		#endregion

		#region Implementation
		/// <summary>
		/// Load developer trace document 
		/// </summary>
		/// <param name="documentPath">path to xml trace document</param>
		protected void LoadDeveloperTraceDocument(string documentPath)
		{
			// Both path checks report an error and return before the grid is cleared, so the
			// previous rows stay visible.
			if (string.IsNullOrEmpty(documentPath))
			{
				FormSupport.ShowErrorDialog("Invalid developer trace document path", "CALLAREL_DevTest");
				return;
			}

			if (!System.IO.File.Exists(documentPath))
			{
				FormSupport.ShowErrorDialog(string.Format("Invalid developer trace document path: {0}", documentPath), "CALLAREL_DevTest");
				return;
			}

			// clear existing trace entries
			_dataGridViewDevTrace.Rows.Clear();

			// load the xml document
			try
			{
				// With no resolver, external DTDs and entities are not fetched while loading.
				_xmlDocument.XmlResolver = null;
				_xmlDocument.Load(documentPath);
			}
			catch
			{
				// The grid has already been cleared, so a failed load leaves it empty and the
				// title still shows the previous path.
				FormSupport.ShowErrorDialog(string.Format("Error loading xml document data: {0}", documentPath), "CALLAREL_DevTest");
				return;
			}

			// process the xml doc
			try
			{
				// Only direct children of the root are examined, and names are compared
				// case-sensitively, so "TraceEntry" is skipped.
				foreach (XmlNode n in _xmlDocument.DocumentElement.ChildNodes)
				{
					if (string.Compare(n.Name, "traceEntry", false) != 0) continue;

					// process a trace entry
					DateTime dateTime = XmlConvert.ToDateTime(n.Attributes["dateTime"].Value, XmlDateTimeSerializationMode.Unspecified);
					// The traceType attribute holds an integer cast to the enum. A missing
					// attribute throws, which the catch below reports, and rows added before it
					// are kept.
					DeveloperTraceType traceType = (DeveloperTraceType)XmlConvert.ToInt32(n.Attributes["traceType"].Value);
					// Child elements that are absent leave these empty. A repeated message or data
					// element overwrites the earlier one, so the last one wins.
					string message = "";
					string data = "";
					string stackTrace = "";
					foreach (XmlNode nc in n.ChildNodes)
					{
						if (string.Compare(nc.Name, "message", false) == 0) message = nc.InnerText;
						if (string.Compare(nc.Name, "data", false) == 0) data = nc.InnerText;
						if (string.Compare(nc.Name, "stackTrace", false) == 0)
						{
							foreach (XmlNode c in nc.ChildNodes)
							{
								// Each child of stackTrace becomes one line ending in "\n"; two
								// frames A and B give "A\nB\n".
								stackTrace += string.Format("{0}\n", c.InnerText);
							}
						}
					}

					// add the trace entry to the grid
					int index = _dataGridViewDevTrace.Rows.Add(string.Format("{0}.{1}", dateTime.ToString(), dateTime.Millisecond),
						DeveloperTrace.ConvertToString(traceType),
						message,
						data,
						(stackTrace.Length > 0) ? "(Double Click)" : "");
										
					// test debug color row background
					if (traceType == DeveloperTraceType.DebugTrace) _dataGridViewDevTrace.Rows[index].DefaultCellStyle.BackColor = System.Drawing.Color.Firebrick;
					// Debug entries get a Firebrick background and event entries LightSkyBlue;
					// other types keep the default cell style.
					if (traceType == DeveloperTraceType.EventTrace) _dataGridViewDevTrace.Rows[index].DefaultCellStyle.BackColor = System.Drawing.Color.LightSkyBlue;
					    
					// add back ref for stack trace display
					_dataGridViewDevTrace.Rows[index].Tag = stackTrace;
				}
			}
			catch (Exception e)
			{
				// The grid keeps the rows added before the failure, and the title is not updated.
				FormSupport.ShowErrorDialog(string.Format("Error loading xml document data: {0}", e.Message), "CALLAREL_DevTest");
				return;
			}

			// set traing document path
			this.Text = string.Format("Developer Trace: {0}", documentPath);
		}
		#endregion
		#region Event Handling
		/// <summary>
        /// Load form.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event data</param>
        private void FrmDeveloperTrace_Load(object sender, EventArgs e)
		{
			// set icons
			this.Icon = IconSupport.GetIcon(IconImage.BugMagnify);
			// Replaces the resource image assigned in InitializeComponent.
			_toolStripButtonLoadTraceDocument.Image = BitmapSupport.GetBitmap(BitmapImage.Bug);

			// process tool bar
			if (_hideToolStrip) _toolStrip.Visible = false;

			// load trace document
			LoadDeveloperTraceDocument(DeveloperTrace.GetCurrentFilePath());
		}

		/// <summary>
        /// Load trace document.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event data</param>
		private void _toolStripButtonLoadTraceDocument_Click(object sender, EventArgs e)
		{
			// show open file dialog
			string path = "";
			// If the dialog is cancelled, the current grid and title are left unchanged.
			if (FormSupport.ShowOpenFileDialog(ref path, "Select Trace Document", true, true, "xml file","xml") != DialogResult.OK) return;

			// load xml trace document
			LoadDeveloperTraceDocument(path);
		}

		/// <summary>
        /// Handle cell double click.
        /// </summary>
        /// <param name="sender">object sender</param>
        /// <param name="e">event data</param>
		private void _dataGridViewDevTrace_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Only the Stack Trace column holds the marker, so clicks on other cells are ignored.
			if (e.ColumnIndex != _dataGridViewColumnStackTrace.Index) return;
			
			// get tag for stack trace
			string tag = (string)_dataGridViewDevTrace.Rows[e.RowIndex].Tag;
			// Rows without a stack trace store an empty string in Tag, so nothing is shown for
			// them.
			if (string.IsNullOrEmpty(tag)) return;

			// show tool tip with stack trace
			ToolTip toolTip = new ToolTip(components);
			// Each double-click adds a new ToolTip to components, and these are released only when
			// the form is disposed.
			toolTip.ToolTipTitle = "Stack Trace";
			// The tooltip stays visible for 30000 ms, which is 30 seconds.
			toolTip.AutoPopDelay = 30000;
			toolTip.Show(tag, _dataGridViewDevTrace);
		}
		#endregion
	}    
}
