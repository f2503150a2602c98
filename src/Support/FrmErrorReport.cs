/*
 * Shows an ErrorReport in a fixed-size dialog. The top strip holds the session environment in a
 * property grid beside a stretched screen capture. Below it sit a grid of developer trace entries
 * parsed from an XML document, a read-only text box of log lines, and an OK button. The caller
 * must assign ErrorReport before the form loads, because the Load handler reads it once to fill
 * the controls. The picture's two context-menu handlers read the same report again on each click,
 * to show the capture at full size or save it as JPEG. The form closes through DialogResult: OK
 * from the button, or Cancel when no report was set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Talrilia.TalbeVo.Icons;
using Talrilia.CALLAREL_Operations.Diagnostics;
using Talrilia.CALLAREL_Operations;
using Talrilia.TalbeVo.Bitmaps;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Provides a graphical version of the ErrorReport object
    /// </summary>
    public class FrmErrorReport : Form
    {
        #region Member Variables (Private)
        /// <summary>
        /// Only the context menu is registered with this container; the other controls belong to
        /// the form's Controls collection and are disposed with the form.
        /// </summary>
        private IContainer                      components      = null;
        private Panel                           panel1;
        /// <summary>
        /// Stretches the capture to fit its docked area, so the full-size view is reached through
        /// the context menu.
        /// </summary>
        private PictureBox                      _pictureBoxScreenCapture;
        private Splitter                        splitter1;
        private PropertyGrid                    _propertyGridSessionEnvironment;
        private Splitter                        splitter2;
        /// <summary>
        /// Each row's Tag holds that entry's stack trace text, and the last visible column shows
        /// only a marker when that text is non-empty.
        /// </summary>
        private DataGridView                    _dataGridViewDeveloperTrace;
        private Splitter                        splitter3;
        private TextBox                         _textBoxLogData;
        private Button                          _buttonOK;
        /// <summary>
        /// Attached to the picture box; both of its items are disabled at load when the report has
        /// no capture.
        /// </summary>
        private ContextMenuStrip                _contextMenuStripScreenCapture;
        private ToolStripMenuItem               _toolStripMenuItemShowFullImage;
        private ToolStripMenuItem               _toolStripMenuItemSaveToFile;
        /// <summary>
        /// These five columns are added in this order, and the object array built per trace entry
        /// in the Load handler must follow the same order.
        /// </summary>
        private DataGridViewTextBoxColumn       _dataGridColumnDateTime;
        private DataGridViewTextBoxColumn       _dataGridColumnTraceType;
        private DataGridViewTextBoxColumn       _dataGridColumnMessage;
        private DataGridViewTextBoxColumn       _dataGridColumnSupportData;
        private DataGridViewTextBoxColumn       _dataGridColumnStackTrace;
        #endregion

        #region Member Variables (Protected)
        /// <summary>
        /// Read by the Load handler and by both menu handlers; a null value makes the Load handler
        /// cancel the dialog.
        /// </summary>
        protected ErrorReport                   _errorReport    = null; //Error Report
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the ErrorReport object associated with this form instance
        /// </summary>
        public ErrorReport ErrorReport
        {
            get
            {
                //Return the value
                return (_errorReport);

            }//get

            // Assigning after the form has loaded does not refresh the grid, picture or log box,
            // because only the Load handler copies report data into them.
            set
            {
                //Set the value
                _errorReport = value;

            }//set

        }//ErrorReport
        #endregion

        #region Constructor/Deconstructor
        /// <summary>
        /// Initializes a new instance of the FrmErrorReport class
        /// </summary>
        public FrmErrorReport()
        {
            //Initialize the form
            InitializeComponent();

        }//Constructor

        /// <summary>
        /// Clean up any resources being used
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            //Check components
            if (disposing && (components != null))
            {
                //Dispose
                components.Dispose();
            }

            base.Dispose(disposing);

        }//Dispose
        #endregion

        #region Event Handlers
        /// <summary>
        /// Fires when the form is being loaded for the first time
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void FrmErrorReport_Load(object sender, EventArgs e)
        {
            //Check error report
            if (_errorReport == null)
            {
                // Without a report there is nothing to display, so the user is told before the
                // dialog ends.
                FormSupport.ShowErrorDialog("No error report specified!", "Invalid Data");
                // Setting DialogResult during loading ends a modal dialog, so the caller sees
                // Cancel rather than OK.
                DialogResult = DialogResult.Cancel;
                // Returning here skips the icons and all data filling.
                return;
            }

            //Set form icon
            Icon = IconSupport.GetIcon(IconImage.ErrorButton);

            //Set icons
            _toolStripMenuItemShowFullImage.Image = BitmapSupport.GetBitmap(BitmapImage.ArrowOut);
            // Menu images are set only once a report is known to exist.
            _toolStripMenuItemSaveToFile.Image = BitmapSupport.GetBitmap(BitmapImage.FloppyDisk);

            //Check session environment
            if (_errorReport.SessionEnvironment != null)
            {
                //Set
                _propertyGridSessionEnvironment.SelectedObject = _errorReport.SessionEnvironment;
            }

            //Check screen capture
            if (_errorReport.ScreenCapture != null)
            {
                //Set
                _pictureBoxScreenCapture.Image = _errorReport.ScreenCapture;
            }
            else
            {
                //Disable
                _toolStripMenuItemShowFullImage.Enabled = false;
                // Both actions need a capture; their handlers also check for null on their own.
                _toolStripMenuItemSaveToFile.Enabled = false;
            }

            //Check document
            if (_errorReport.DeveloperTraceDocument != null)
            {
                // The try covers the whole loop, and the empty catch swallows any parse failure,
                // such as a traceEntry without a dateTime attribute or a non-numeric traceType.
                // Rows added before the failure stay in the grid, and the remaining entries are
                // dropped without notice.
                try
                {
                    //Enumerate the trace entries
                    foreach (XmlNode node in _errorReport.DeveloperTraceDocument.DocumentElement.ChildNodes)
                    {
                        //Determine node type
                        if (string.Compare(node.Name, "traceEntry") == 0)
                        {
                            //Create local storage
                            DateTime dateTime = XmlConvert.ToDateTime(node.Attributes["dateTime"].Value, XmlDateTimeSerializationMode.Unspecified);
                            // The integer is cast straight to the enum without a range check, so
                            // an undefined value reaches ConvertToString as it is. Only the Error
                            // and Debug values get a row colour.
                            DeveloperTraceType traceType = (DeveloperTraceType)XmlConvert.ToInt32(node.Attributes["traceType"].Value);
                            // Message, data and stack trace default to empty, so an entry lacking
                            // a child element still produces a row, with blank cells for what is
                            // missing.
                            string message = string.Empty;
                            string data = string.Empty;
                            // Each child of stackTrace is appended with a line feed, so frames A
                            // and B give "A\nB\n". A non-empty result makes the row show "(Double
                            // Click)". The date cell is the DateTime text plus "." and the
                            // unpadded milliseconds, so 7 ms shows as ".7" after the seconds.
                            string stackTrace = string.Empty;

                            //Enumerate through the node children
                            foreach (XmlNode childNode in node.ChildNodes)
                            {
                                //Validate
                                if (string.Compare(childNode.Name, "message") == 0)
                                {
                                    //Set
                                    message = childNode.InnerText;
                                }

                                //Validate
                                if (string.Compare(childNode.Name, "data") == 0)
                                {
                                    //Set
                                    data = childNode.InnerText;
                                }

                                //Validate
                                if (string.Compare(childNode.Name, "stackTrace") == 0)
                                {
                                    //Enumerate children
                                    foreach (XmlNode stackNode in childNode.ChildNodes)
                                    {
                                        //Append
                                        stackTrace += string.Format("{0}\n", stackNode.InnerText);
                                    }
                                }

                            }//node.ChildNodes

                            //Add this message to the grid
                            int index = _dataGridViewDeveloperTrace.Rows.Add(new object[] { string.Format("{0}.{1}", 
                                                                             dateTime.ToString(), dateTime.Millisecond),
                                                                             DeveloperTrace.ConvertToString(traceType),
                                                                             message, data, ((stackTrace.Length > 0) ? "(Double Click)" : "") });

                            //Check trace type
                            if (traceType == DeveloperTraceType.Error)
                            {
                                //Set
                                _dataGridViewDeveloperTrace.Rows[index].DefaultCellStyle.BackColor = Color.Firebrick;
                            }
                            // This is a separate if, not an else-if, but the two types cannot both
                            // match, so at most one colour applies. All other types keep the
                            // grid's default background.
                            if (traceType == DeveloperTraceType.Debug)
                            {
                                //Set
                                _dataGridViewDeveloperTrace.Rows[index].DefaultCellStyle.BackColor = Color.LightSkyBlue;
                            }


                            //Set tag
                            _dataGridViewDeveloperTrace.Rows[index].Tag = stackTrace;

                        }//traceEntry

                    }//node

                }
                catch
                {
                }

            }//_errorReport.DeveloperTraceDocument != null

            //Check log data
            if (_errorReport.LogFileData != null)
            {
                //Enumerate the log data
                foreach (string data in _errorReport.LogFileData)
                {
                    //Append
                    _textBoxLogData.AppendText(data);
                    // Each string is written as its own line. A null or empty collection leaves
                    // the box blank.
                    _textBoxLogData.AppendText(Environment.NewLine);
                }
            }

        }//FrmErrorReport_Load

        /// <summary>
        /// Occurs when the button is clicked
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void _buttonOK_Click(object sender, EventArgs e)
        {
            //Set
            DialogResult = DialogResult.OK;

        }//OK

        /// <summary>
        /// Occurs when the menu item is clicked
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void _toolStripMenuItemShowFullImage_Click(object sender, EventArgs e)
        {
            //Check screen capture
            if (_errorReport.ScreenCapture == null)
            {
                // Guards against a missing capture even though this menu item is disabled in that
                // case at load.
                return;
            }

            //Create the form
            FrmDisplayImage form = new FrmDisplayImage();

            //Set locals
            form.DisplayImage = _errorReport.ScreenCapture;
            // The viewer receives the report's own image object, which stays owned by the report.
            form.Text = "Screen Capture";

            //Show form
            form.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is released
            // explicitly here.
            form.Dispose();

        }//_toolStripMenuItemShowFullImage_Click

        /// <summary>
        /// Occurs when the menu item is clicked
        /// </summary>
        /// <param name="sender">Object that fired the event</param>
        /// <param name="e">Event arguments</param>
        private void _toolStripMenuItemSaveToFile_Click(object sender, EventArgs e)
        {
            //Check screen capture
            if (_errorReport.ScreenCapture == null)
            {
                // Guards against a missing capture even though the menu item is disabled in that
                // case at load. An empty path or a cancelled save dialog ends the handler before
                // anything is written, and a failed save is reported to the user instead of being
                // thrown.
                return;
            }
            
            //Create local storage
            string filePath = string.Empty;

            //Begin
            if (FormSupport.ShowSaveFileDialog(ref filePath, "Please select a file location", false, true, 
                "JPEG file", "jpg") != DialogResult.OK)
            {
                //Abort
                return;
            }

            //Attempt to save the image to the file
            try
            {
                //Save
                _errorReport.ScreenCapture.Save(filePath, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            catch
            {
                //Abort
                FormSupport.ShowErrorDialog("Error saving screen capture to file!", "File Save");
            }

        }//_toolStripMenuItemSaveToFile_Click
        #endregion

        #region Designer Code
        /// <summary>
        /// Creates and lays out the controls of the form
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panel1 = new Panel();
            _propertyGridSessionEnvironment = new PropertyGrid();
            splitter1 = new Splitter();
            _pictureBoxScreenCapture = new PictureBox();
            splitter2 = new Splitter();
            _dataGridViewDeveloperTrace = new DataGridView();
            splitter3 = new Splitter();
            _textBoxLogData = new TextBox();
            _buttonOK = new Button();
            _contextMenuStripScreenCapture = new ContextMenuStrip(components);
            _toolStripMenuItemShowFullImage = new ToolStripMenuItem();
            _toolStripMenuItemSaveToFile = new ToolStripMenuItem();
            _dataGridColumnDateTime = new DataGridViewTextBoxColumn();
            _dataGridColumnTraceType = new DataGridViewTextBoxColumn();
            _dataGridColumnMessage = new DataGridViewTextBoxColumn();
            _dataGridColumnSupportData = new DataGridViewTextBoxColumn();
            _dataGridColumnStackTrace = new DataGridViewTextBoxColumn();
            panel1.SuspendLayout();
            ((ISupportInitialize)_pictureBoxScreenCapture).BeginInit();
            ((ISupportInitialize)_dataGridViewDeveloperTrace).BeginInit();
            _contextMenuStripScreenCapture.SuspendLayout();
            SuspendLayout();

            //panel1
            panel1.Controls.Add(_pictureBoxScreenCapture);
            panel1.Controls.Add(splitter1);
            panel1.Controls.Add(_propertyGridSessionEnvironment);
            panel1.Dock = DockStyle.Top;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(792, 214);
            panel1.TabIndex = 0;

            //_propertyGridSessionEnvironment
            _propertyGridSessionEnvironment.Dock = DockStyle.Left;
            _propertyGridSessionEnvironment.Location = new Point(0, 0);
            _propertyGridSessionEnvironment.Name = "_propertyGridSessionEnvironment";
            _propertyGridSessionEnvironment.Size = new Size(439, 214);
            _propertyGridSessionEnvironment.TabIndex = 0;

            //splitter1
            splitter1.Location = new Point(439, 0);
            splitter1.Name = "splitter1";
            splitter1.Size = new Size(3, 214);
            splitter1.TabIndex = 1;
            splitter1.TabStop = false;

            //_pictureBoxScreenCapture
            _pictureBoxScreenCapture.BackgroundImageLayout = ImageLayout.None;
            _pictureBoxScreenCapture.ContextMenuStrip = _contextMenuStripScreenCapture;
            _pictureBoxScreenCapture.Dock = DockStyle.Fill;
            _pictureBoxScreenCapture.Location = new Point(442, 0);
            _pictureBoxScreenCapture.Name = "_pictureBoxScreenCapture";
            _pictureBoxScreenCapture.Size = new Size(350, 214);
            _pictureBoxScreenCapture.SizeMode = PictureBoxSizeMode.StretchImage;
            _pictureBoxScreenCapture.TabIndex = 2;
            _pictureBoxScreenCapture.TabStop = false;

            //splitter2
            splitter2.Dock = DockStyle.Top;
            splitter2.Location = new Point(0, 214);
            splitter2.Name = "splitter2";
            splitter2.Size = new Size(792, 3);
            splitter2.TabIndex = 1;
            splitter2.TabStop = false;

            //_dataGridViewDeveloperTrace
            _dataGridViewDeveloperTrace.AllowUserToAddRows = false;
            _dataGridViewDeveloperTrace.AllowUserToDeleteRows = false;
            _dataGridViewDeveloperTrace.AllowUserToResizeRows = false;
            _dataGridViewDeveloperTrace.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridViewDeveloperTrace.Columns.AddRange(new DataGridViewColumn[] {
                _dataGridColumnDateTime,
                _dataGridColumnTraceType,
                _dataGridColumnMessage,
                _dataGridColumnSupportData,
                _dataGridColumnStackTrace });
            _dataGridViewDeveloperTrace.Dock = DockStyle.Top;
            _dataGridViewDeveloperTrace.Location = new Point(0, 217);
            _dataGridViewDeveloperTrace.MultiSelect = false;
            _dataGridViewDeveloperTrace.Name = "_dataGridViewDeveloperTrace";
            _dataGridViewDeveloperTrace.ReadOnly = true;
            _dataGridViewDeveloperTrace.RowHeadersVisible = false;
            _dataGridViewDeveloperTrace.RowTemplate.Height = 18;
            _dataGridViewDeveloperTrace.Size = new Size(792, 172);
            _dataGridViewDeveloperTrace.TabIndex = 2;

            //splitter3
            splitter3.Dock = DockStyle.Top;
            splitter3.Location = new Point(0, 389);
            splitter3.Name = "splitter3";
            splitter3.Size = new Size(792, 3);
            splitter3.TabIndex = 3;
            splitter3.TabStop = false;

            //_textBoxLogData
            _textBoxLogData.Dock = DockStyle.Top;
            _textBoxLogData.Location = new Point(0, 392);
            _textBoxLogData.Multiline = true;
            _textBoxLogData.Name = "_textBoxLogData";
            _textBoxLogData.ReadOnly = true;
            _textBoxLogData.ScrollBars = ScrollBars.Both;
            _textBoxLogData.Size = new Size(792, 174);
            _textBoxLogData.TabIndex = 4;

            //_buttonOK
            _buttonOK.Location = new Point(358, 569);
            _buttonOK.Name = "_buttonOK";
            _buttonOK.Size = new Size(75, 23);
            _buttonOK.TabIndex = 5;
            _buttonOK.Text = "OK";
            _buttonOK.UseVisualStyleBackColor = true;
            _buttonOK.Click += new EventHandler(_buttonOK_Click);

            //_contextMenuStripScreenCapture
            _contextMenuStripScreenCapture.Items.AddRange(new ToolStripItem[] {
                _toolStripMenuItemShowFullImage,
                _toolStripMenuItemSaveToFile });
            _contextMenuStripScreenCapture.Name = "_contextMenuStripScreenCapture";
            _contextMenuStripScreenCapture.Size = new Size(164, 48);

            //_toolStripMenuItemShowFullImage
            _toolStripMenuItemShowFullImage.Name = "_toolStripMenuItemShowFullImage";
            _toolStripMenuItemShowFullImage.Size = new Size(163, 22);
            _toolStripMenuItemShowFullImage.Text = "Show Full Image";
            _toolStripMenuItemShowFullImage.Click += new EventHandler(_toolStripMenuItemShowFullImage_Click);

            //_toolStripMenuItemSaveToFile
            _toolStripMenuItemSaveToFile.Name = "_toolStripMenuItemSaveToFile";
            _toolStripMenuItemSaveToFile.Size = new Size(163, 22);
            _toolStripMenuItemSaveToFile.Text = "Save to File";
            _toolStripMenuItemSaveToFile.Click += new EventHandler(_toolStripMenuItemSaveToFile_Click);

            //_dataGridColumnDateTime
            _dataGridColumnDateTime.HeaderText = "Date/Time";
            _dataGridColumnDateTime.Name = "_dataGridColumnDateTime";
            _dataGridColumnDateTime.ReadOnly = true;
            _dataGridColumnDateTime.Width = 150;

            //_dataGridColumnTraceType
            _dataGridColumnTraceType.HeaderText = "Trace Type";
            _dataGridColumnTraceType.Name = "_dataGridColumnTraceType";
            _dataGridColumnTraceType.ReadOnly = true;

            //_dataGridColumnMessage
            _dataGridColumnMessage.HeaderText = "Message";
            _dataGridColumnMessage.Name = "_dataGridColumnMessage";
            _dataGridColumnMessage.ReadOnly = true;
            _dataGridColumnMessage.Width = 250;

            //_dataGridColumnSupportData
            _dataGridColumnSupportData.HeaderText = "Support Data";
            _dataGridColumnSupportData.Name = "_dataGridColumnSupportData";
            _dataGridColumnSupportData.ReadOnly = true;
            _dataGridColumnSupportData.Width = 150;

            //_dataGridColumnStackTrace
            _dataGridColumnStackTrace.HeaderText = "Stack Trace";
            _dataGridColumnStackTrace.Name = "_dataGridColumnStackTrace";
            _dataGridColumnStackTrace.ReadOnly = true;

            //FrmErrorReport
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(792, 595);
            Controls.Add(_buttonOK);
            Controls.Add(_textBoxLogData);
            Controls.Add(splitter3);
            Controls.Add(_dataGridViewDeveloperTrace);
            Controls.Add(splitter2);
            Controls.Add(panel1);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FrmErrorReport";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "System Error Report";
            Load += new EventHandler(FrmErrorReport_Load);
            panel1.ResumeLayout(false);
            ((ISupportInitialize)_pictureBoxScreenCapture).EndInit();
            ((ISupportInitialize)_dataGridViewDeveloperTrace).EndInit();
            _contextMenuStripScreenCapture.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();

        }//InitializeComponent
        #endregion

    }//FrmErrorReport

}//Talrilia.TalbeVo.Support
