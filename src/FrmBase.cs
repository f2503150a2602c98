using System;
using System.Windows.Forms;

namespace Talrilia.TalbeVo
{
	/// <summary>
	/// Base of the library's windows. While an MDI main frame exists, a form shown modelessly becomes
	/// its child through RegisterChildForm; every form unregisters when it closes. With no main frame
	/// it is a plain form.
	/// </summary>
	public class FrmBase : System.Windows.Forms.Form
	{
		public FrmBase()
		{
		}

		protected override void SetVisibleCore(bool value)
		{
			FrmMainBase mainFrame = FrmMainBase.GlobalInstance;
			if (value && !Modal && MdiParent == null && mainFrame != null && mainFrame.IsMdiContainer)
			{
				mainFrame.RegisterChildForm(this);
				// A form of this type was already open: this one was closed and is not shown.
				if (IsDisposed || MdiParent == null)
				{
					return;
				}
			}
			base.SetVisibleCore(value);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			if (FrmMainBase.GlobalInstance != null)
			{
				FrmMainBase.GlobalInstance.UnRegisterChildForm(this);
			}
			base.OnFormClosed(e);
		}
	}
}
