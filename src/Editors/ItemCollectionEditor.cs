/*
 * Lets the Windows Forms designer edit an ItemCollection property in a modal dialog. The designer
 * calls GetEditStyle, which reports Modal, and then EditValue. EditValue gets the editor service,
 * gives the dialog a title, loads the current value into it and returns the edited collection only
 * when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.Drawing.Design;
using Talrilia.CALLAREL_Operations.CustomCollections;
using Talrilia.TalbeVo.Support;

namespace Talrilia.TalbeVo.Editors
{
	/// <summary>
	/// Item collection editor. For winforms design objects
	/// </summary>
	public class ItemCollectionEditor : UITypeEditor
	{
		public ItemCollectionEditor()
		{
			
		}

		#region UITypeEditor overriden members
		//Get value of property. Integration with winforms designer
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider serviceprovider, object value)
		{
			IWindowsFormsEditorService edSvc = null;
			if(serviceprovider!=null)
			{
				edSvc = (IWindowsFormsEditorService) serviceprovider.GetService(typeof(IWindowsFormsEditorService));
			}
			// With no editor service, for example when no service provider is given, null is
			// returned rather than the incoming value.
			if(edSvc == null)
				return null;

			FrmItemCollectionEditor frmItemCollection = new FrmItemCollectionEditor();
			frmItemCollection.Text = GetItemCollectionEditorFormTitle(context);
			
			// A non-null value that is not an ItemCollection fails this cast with
			// InvalidCastException.
			if(value != null)
				frmItemCollection.ItemCollection = (ItemCollection) value;
			// On Cancel or any other non-OK result, the incoming value is returned unchanged.
			if(frmItemCollection.ShowDialog() == DialogResult.OK)
				value=frmItemCollection.ItemCollection;
			frmItemCollection.Dispose();

			return value;
		}

		//Get edit style of property. Integration with winforms designer
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
		#endregion

		#region Protected members
		//Get a personalized title for editor dialog box
		protected string GetItemCollectionEditorFormTitle(ITypeDescriptorContext context)
		{
			
			string formTitle="Edit ";
			
			// A property whose display name is "Items" gets the title "Edit Items", and an empty
			// display name gives "Edit Item Collection".
			if(!string.IsNullOrEmpty(context.PropertyDescriptor.DisplayName))
				formTitle+=context.PropertyDescriptor.DisplayName;
			else
				formTitle+="Item Collection";
			 
			return formTitle;		
		}
		#endregion
	}
}
