/*
 * Provides a modal property-grid editor for StringCollection values. EditValue gets
 * IWindowsFormsEditorService from the host, opens FrmStringCollectionEditor titled from the
 * property's display name, and returns the dialog's collection only when the user confirms with
 * OK. GetEditStyle reports Modal, so the grid offers a button that calls EditValue.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using Talrilia.CALLAREL_Operations.CustomCollections;
using Talrilia.TalbeVo.Support;

namespace Talrilia.TalbeVo.Editors
{
	/// <summary>
	/// String collection editor.
	/// </summary>
	public class StringCollectionEditor : System.Drawing.Design.UITypeEditor
	{        
        /// <summary>
        /// Constructor
        /// </summary>
		public StringCollectionEditor()
		{
		}

		/// <summary>
        /// Edit string list.
        /// </summary>
        /// <param name="context">edit context.</param>
        /// <param name="serviceprovider">provider.</param>
        /// <param name="value">value.</param>
        /// <returns>value.</returns>
		override public object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider serviceprovider, object value)
		{
		    IWindowsFormsEditorService editorService = null;
            if (serviceprovider != null)
            {
                editorService = (IWindowsFormsEditorService)serviceprovider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
            }
           
			// With no editor service there is nowhere to show the dialog, so the method returns
			// null rather than the incoming value.
			if (editorService == null)
            {
                return null;
            }

            FrmStringCollectionEditor stringCollectionEditor = new FrmStringCollectionEditor();
            // The title helper reads context.PropertyDescriptor, so context and its descriptor
            // must be non-null here.
            stringCollectionEditor.Text  = GetStringCollectionEditorFormTitle(context);
			// A null value leaves the form's own collection in place; a non-null value of any
			// other type throws InvalidCastException.
			if (value != null) stringCollectionEditor.StringCollection = (StringCollection)value;
			// Cancel or any result other than OK keeps the original value.
			if (stringCollectionEditor.ShowDialog() == DialogResult.OK)
			{
				value = stringCollectionEditor.StringCollection;
			}
			// The form is disposed only after its collection has been read back.
			stringCollectionEditor.Dispose();

			return value;
		}

		/// <summary>
        /// Get edit style.
        /// </summary>
        /// <param name="context">edit context.</param>
        /// <returns>editor style.</returns>
		override public UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

        /// <summary>
        /// Get edit form title.
        /// </summary>
        /// <param name="context">context.</param>
        /// <returns>title.</returns>
        protected string GetStringCollectionEditorFormTitle(ITypeDescriptorContext context)
        {
            string title = "Edit ";
            // For example, DisplayName "Items" gives "Edit Items", and an empty or null name gives
            // "Edit String Collection".
            if (!string.IsNullOrEmpty(context.PropertyDescriptor.DisplayName)) title += context.PropertyDescriptor.DisplayName;
            else title += "String Collection";
            return title;
        }
	}
}
