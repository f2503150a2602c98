/*
 * Provides the base main window that a program subclasses. It claims a single static global
 * instance when constructed. On Load it reads optional settings to start file logging and set the
 * DeveloperTrace switches, then adds Window and Status menus to the main menu strip. Child forms
 * attach through RegisterChildForm, which keeps one open form per FrmBase-derived type.
 * UnRegisterChildForm drops the cached log and trace windows so the Status menu can create them
 * again. Logging runs from Load until FormClosing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Logging;
using Talrilia.CALLAREL_Operations.Diagnostics;

using Talrilia.TalbeVo.Support;
using Talrilia.TalbeVo.Bitmaps;

namespace Talrilia.TalbeVo
{
	/// <summary>
	/// Application specific main (mdi) frame
	/// </summary>
	public class FrmMainBase : System.Windows.Forms.Form
	{
		protected FrmLogOutput _logOutputForm;
		protected FrmDeveloperTrace _developerTraceForm;
		/// <summary>
		/// Created with the form but started only through ActivateLogging during Load, and stopped
		/// in FrmMainBase_FormClosing.
		/// </summary>
		protected TextFileLog _applicationLogger = new TextFileLog(true);
		protected System.Configuration.ApplicationSettingsBase _appSettings;

		protected static FrmMainBase _global_instance;

		private System.ComponentModel.IContainer components;

		protected FrmMainBase()
		{
			InitializeComponent();

			// The static field is never reset here, so constructing a second main form in the same
			// process throws, even after the first one has closed.
			if (_global_instance !=null) 
			{
				throw new SolnovanException(
					"Global instance have already been specified",
					Environment.StackTrace);
			}
			// Assigned only after InitializeComponent returns, so a failed designer setup leaves
			// no global instance behind.
			_global_instance = this;
		}

		public static FrmMainBase GlobalInstance { get {return _global_instance;} }
		public System.Configuration.ApplicationSettingsBase AppSettings { get {return _appSettings;} set {_appSettings = value;} }

		#region Main Form Child Registration(s)
		/// <summary>
		/// Attaches childForm as an MDI child of this form. A null form or a form that is not an
		/// MDI container throws before anything changes.
		/// </summary>
		public void RegisterChildForm(Form childForm) 
		{
			if (childForm == null)
			{
				throw new SolnovanInvalidParameterException("childForm",null,Environment.StackTrace);
			}

			if (IsMdiContainer == false)
			{
				throw new SolnovanException("Parent form is not an MDI parent", 
					Environment.StackTrace);
			}

			// Singleton support for specific forms
			if (typeof(FrmBase).IsInstanceOfType(childForm))
			{
				// Matches the exact runtime type, not subclasses. If another FrmX is open,
				// registering a new FrmX brings the old one forward and closes the new one, which
				// is never attached.
				foreach (Form child in MdiChildren)
				{
					if (child.GetType() == childForm.GetType())
					{
						child.BringToFront();
						childForm.Close();
						return;
					}
				}
			}

			// If we are here then we are good to go...
			childForm.MdiParent = this;
		}

		/// <summary>
		/// Only forgets the cached log and trace windows. This lets the Status menu handlers create
		/// a fresh window instead of bringing a closed one forward. Other forms and their MdiParent
		/// are left as they are.
		/// </summary>
		public void UnRegisterChildForm(Form childForm)
		{
			if (childForm == null)
			{
				throw new SolnovanInvalidParameterException("childForm",null,Environment.StackTrace);
			}

			if (childForm == _logOutputForm)
			{
				_logOutputForm = null;
			}

			if (childForm == _developerTraceForm)
			{
				_developerTraceForm = null;
			}
		}

		#endregion

		protected void ActivateLogging(string filePath)
		{
			// An empty path is passed on as null, so StartLogging never receives an empty string.
			if (String.IsNullOrEmpty(filePath))
			{
				_applicationLogger.StartLogging(null,true);
				return;
			}

			_applicationLogger.StartLogging(filePath,true);
		}

		/// <summary>
		/// Settings are read only if AppSettings was assigned before Load fires. Each key is first
		/// checked in Properties so that a missing setting is skipped instead of throwing. A bad
		/// cast stops the reading at that key, and the later keys are then left unset.
		/// </summary>
		private void FrmMainBase_Load(object sender, System.EventArgs e)
		{
			if (_appSettings != null)
			{
				try 
				{
					if (_appSettings.Properties["ApplicationLogger"] != null)
					{
						ActivateLogging((string)_appSettings["ApplicationLogger"]);
					}

					if (_appSettings.Properties["EnableTraceExceptions"] != null)
					{
						DeveloperTrace.EnableTraceExceptions = (bool)_appSettings["EnableTraceExceptions"];
					}

					if (_appSettings.Properties["EnableTraceLogMessages"] != null)
					{
						DeveloperTrace.EnableTraceLogMessages = (bool)_appSettings["EnableTraceLogMessages"];
					}

					if (_appSettings.Properties["EnableTraceNotifications"] != null)
					{
						DeveloperTrace.EnableTraceNotifications = (bool)_appSettings["EnableTraceNotifications"];
					}
				}
				catch (Exception readException)
				{
					FormSupport.ShowErrorDialog(String.Format("Error reading application settings file: {0}",
						readException.Message),
						"Error");
				}
			}

			// See if we have a main menu that we can populate
			if (MainMenuStrip != null)
			{
				// Menus are built only when MainMenuStrip is set, so a form without a menu strip
				// gets neither the Window nor the Status menu.
				ToolStripMenuItem topmenu;
				if (IsMdiContainer)
				{
					topmenu = (ToolStripMenuItem)MainMenuStrip.Items.Add("&Window");
					topmenu.DropDownItems.Add(new ToolStripMenuItem("&Cascade",
						BitmapSupport.GetBitmap(BitmapImage.WindowsCascade),new EventHandler(OnCascade_clicked)));
					topmenu.DropDownItems.Add(new ToolStripMenuItem("Tile &Horizontally",
						BitmapSupport.GetBitmap(BitmapImage.WindowsTileHorizontally),new EventHandler(OnHorizontal_clicked)));
					topmenu.DropDownItems.Add(new ToolStripMenuItem("Tile &Vertically",
						BitmapSupport.GetBitmap(BitmapImage.WindowsTileVertically),new EventHandler(OnVertical_clicked)));
					topmenu.DropDownItems.Add("-");			// Separator
					// WinForms appends the list of open MDI children to this menu, below the
					// separator added just before.
					MainMenuStrip.MdiWindowListItem = topmenu;
				}
				// Added in both MDI and non-MDI mode.
				topmenu = (ToolStripMenuItem)MainMenuStrip.Items.Add("&Status");
				topmenu.DropDownItems.Add(new ToolStripMenuItem("&Log File Window",
					BitmapSupport.GetBitmap(BitmapImage.Logging),new EventHandler(OnLogger_clicked)));
				topmenu.DropDownItems.Add(new ToolStripMenuItem("&Developer Trace Window",
					BitmapSupport.GetBitmap(BitmapImage.BugMagnify),new EventHandler(OnDeveloperTrace_clicked)));
			}
		}

		private void FrmMainBase_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			_applicationLogger.StopLogging(true);
		}

		#region Menu Event Handler
		/// <summary>
		/// Reuses the cached window if there is one. Otherwise it opens a new one: modeless in MDI
		/// mode, or modal in non-MDI mode, where the menu click blocks until the window closes.
		/// </summary>
		private void OnLogger_clicked(object sender, EventArgs e)
		{
			if (_logOutputForm != null)
			{
				_logOutputForm.BringToFront();
			}
			else
			{
				_logOutputForm = new FrmLogOutput();
				if (IsMdiContainer)
				{
					_logOutputForm.Show();
				}
				else
				{
					_logOutputForm.ShowDialog();
				}
			}
		}

		private void OnDeveloperTrace_clicked(object sender, EventArgs e)
		{
			if (_developerTraceForm != null)
			{
				_developerTraceForm.BringToFront();
			}
			else
			{
				_developerTraceForm = new FrmDeveloperTrace();
				_developerTraceForm.HideToolStrip = false;
				if (IsMdiContainer)
				{
					_developerTraceForm.Show();
				}
				else
				{
					_developerTraceForm.ShowDialog();
				}
			}
		}

		#region Horizontal / Vertical / Cascade
		private void OnCascade_clicked(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.Cascade);
		}

		private void OnHorizontal_clicked(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.TileHorizontal);
		}

		private void OnVertical_clicked(object sender, System.EventArgs e)
		{
			LayoutMdi(MdiLayout.TileVertical);
		}
		#endregion
		#endregion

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
		/// <summary>
		/// Designer code also wires the Load and FormClosing handlers, so menus, settings and
		/// logging depend on it.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FrmMainBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 41);
			this.Name = "FrmMainBase";
			this.Text = "FrmMainBase";
			this.Load += new System.EventHandler(this.FrmMainBase_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmMainBase_FormClosing);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
