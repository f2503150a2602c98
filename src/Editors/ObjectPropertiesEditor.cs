#region IMPORTS

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Serialize;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.TalbeVo.Support;

#endregion

namespace Talrilia.TalbeVo.Editors
{
    /// <summary>
    /// Editor for the ObjectProperties
    /// </summary>
    public class ObjectPropertiesEditor : UITypeEditor
    {
        #region METHODS


        #region UITypeEditor Members

        public override object EditValue(
            ITypeDescriptorContext context, IServiceProvider serviceprovider, object value)
        {
            IWindowsFormsEditorService editorService = null;

            if (serviceprovider != null)
            {
                // A host may give a provider without this service, so editorService can stay null
                // even when serviceprovider is not.
                editorService =
                    (IWindowsFormsEditorService)serviceprovider.GetService(
                    typeof(IWindowsFormsEditorService));
            }

            // if null return null since we cannot provide a graphical interface to edit
            // the collection
            if (editorService == null)
            {
                // Returning null with no editor service means the caller gets null, not the
                // original value.
                return null;
            }

            // create FrmObjectProperties window
            FrmObjectProperties window = new FrmObjectProperties();

            //
            // set the title based off the context of the parent object and the property name
            //
            window.Text = GetStringCollectionEditorFormTitle(context);

            //
            // populate the window with existing properties (if any)
            //
            if (value != null)
            {
                // The cast throws InvalidCastException if the grid passes anything other than
                // ObjectProperties.
                window.SelectedProperties = (ObjectProperties)value;
            }

            //
            // Show the dialog - return the edited properties if ok, the original value if cancel
            //
            if (window.ShowDialog() == DialogResult.OK)
                value = window.SelectedProperties;
            window.Dispose();

            // On Cancel or any result other than OK the original value is returned unchanged, so
            // the grid sees no edit.
            return value;
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }
        #endregion UITypeEditor Members

        /// <summary>
        /// Return the form title, passing in the ITypeDescriptorContext object.
        /// </summary>
        /// <param name="context">context</param>
        /// <returns>(Edit + property name) or (Edit + Properties) if property name has not been set</returns>
        protected string GetStringCollectionEditorFormTitle(ITypeDescriptorContext context)
        {
            string Title = "Edit ";
            // context and its PropertyDescriptor are read without a null check, so a call without
            // a context throws here. For a property shown as "Columns" the title is "Edit
            // Columns"; with an empty display name it is "Edit Properties".
            if (!string.IsNullOrEmpty(context.PropertyDescriptor.DisplayName))
            {
                Title += context.PropertyDescriptor.DisplayName;
            }
            else
            {
                Title += "Properties";
            }
            return Title;
        }
        #endregion
    }
}
