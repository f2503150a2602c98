/*
 * Static helpers for forms. They grey the system-menu close item through user32, stream a text
 * file into a TextBox, and show folder, file, message and error dialogs. They also build and walk
 * tree nodes, and run delegated methods or property editing in modal forms. The methods share no
 * state. Each dialog helper writes the chosen value back through its ref parameter only when the
 * result is OK, and disposes the dialog before returning the result.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Talrilia.CALLAREL_Operations;
using Talrilia.CALLAREL_Operations.Support.Classes;
using Talrilia.CALLAREL_Operations.Serialize;
using Talrilia.TalbeVo.Support;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.CALLAREL_Operations.Exceptions;

namespace Talrilia.TalbeVo
{
	/// <summary>
	/// Support methods for forms
	/// </summary>
	public class FormSupport
	{ 
		//
		//Close button management
		//
		#region _Close button management_

		//System menu close item
		private const int SC_CLOSE			= 0xF060;
		
		//Methods to get the system menu and enable/disable its close menu item

		[DllImport("user32.dll", EntryPoint = "GetSystemMenu")]
		private static extern IntPtr GetSystemMenu (IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll", EntryPoint = "EnableMenuItem")]
		private static extern int EnableMenuItem (IntPtr hMenu, int wIDEnableItem, int wEnable);

		//Possible states for system menu items
		private const int MF_ENABLED			= 0x00000000;
		/// <summary>
		/// DisableFormCloseButton passes MF_GRAYED with SC_CLOSE, which shows the close item as
		/// greyed and not selectable.
		/// </summary>
		private const int MF_GRAYED			= 0x00000001;
		private const int MF_DISABLED		= 0x00000002;

		#endregion
		//
		//Load a file's content to a text box
		//
		#region Load a file's content to a text box
		public static void LoadFileContentToTextBox(ref TextBox textBox,string filePath,bool clearTextBox)
		{
			// All checks run before the optional clear, so a bad argument or a missing file leaves
			// the text box contents as they were.
			if(textBox == null)
				throw new SolnovanInvalidParameterException("textBox",(object) null,Environment.StackTrace);
			if (string.IsNullOrEmpty(filePath))
				throw new SolnovanInvalidParameterException("filePath",  filePath,Environment.StackTrace);
			
			// This check is outside the try, so its exception reaches the caller as is and is not
			// rewrapped by the catch below.
			if(!File.Exists(filePath))
				throw new SolnovanException("File does not exist",  filePath, Environment.StackTrace);
			
			if(clearTextBox)
				textBox.Clear();
			try
			{
				// ReadLine strips each line terminator and the loop appends Environment.NewLine
				// after each line. CR/LF or LF endings therefore become Environment.NewLine, and
				// the last line gets a newline even when the file has none.
				using(StreamReader streamReader=new StreamReader(filePath))
				{
					string line=string.Empty;
					while((line=streamReader.ReadLine())!=null)
					{
						textBox.AppendText(line);
						textBox.AppendText(Environment.NewLine);
					}
				}
			}
			catch(Exception ex)
			{
				// The wrapper carries only ex.Message. Lines appended before the failure stay in
				// the text box.
				throw new SolnovanException("Error loading file content to textbox",  ex.Message,Environment.StackTrace);
			}

		}
		#endregion
		//
		//Common dialogs
		//
		#region _Formularios_Dialogos_
		#region Show folder browse dialog
		public static DialogResult ShowFolderBrowserDialog(ref string folderPath,string title,bool showNewFolderButton)
		{
			// A null folderPath or title returns Cancel without showing a dialog, so callers must
			// pass at least an empty string.
			if(folderPath == null || title == null)
				return DialogResult.Cancel;
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			
			folderBrowserDialog.Description=title;
			folderBrowserDialog.ShowNewFolderButton=showNewFolderButton;
			// The main form's global instance is the owner, so the dialog is modal to that window.
			DialogResult result=folderBrowserDialog.ShowDialog(FrmMainBase.GlobalInstance);
			if(result==DialogResult.OK)
				folderPath=folderBrowserDialog.SelectedPath;
			folderBrowserDialog.Dispose();

			return result;
		}
		#endregion
		#region Show open file dialog
		public static DialogResult ShowOpenFileDialog(ref string fileName,string title,bool checkFileExists,bool checkPathExists,string filterDescription,string filterExtension)
		{
			// Any null string argument returns Cancel without showing a dialog. An empty fileName
			// starts the dialog with no name filled in.
			if(fileName == null || title == null || filterDescription == null || filterExtension == null)
				return DialogResult.Cancel;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title=title;
			openFileDialog.FileName=fileName;
			openFileDialog.CheckFileExists=checkFileExists;
			openFileDialog.CheckPathExists=checkPathExists;
			// With description "Text files" and extension "txt", the filter is "Text files
			// (*.txt)|*.txt". The extension is expected without its dot.
			openFileDialog.Filter=string.Format("{0} (*.{1})|*.{2}",filterDescription,filterExtension,filterExtension);
			openFileDialog.Multiselect=false;
			DialogResult result=openFileDialog.ShowDialog(FrmMainBase.GlobalInstance);
			if(result==DialogResult.OK)
				fileName=openFileDialog.FileName;
			openFileDialog.Dispose();

			return result;

		}
		#endregion
		#region Show save dialog
		public static DialogResult ShowSaveFileDialog(ref string fileName,string title,bool checkFileExists,bool checkPathExists,string filterDescription,string filterExtension)
		{
			// This method does not reject null arguments. string.Format renders a null description
			// or extension as empty text in the filter.
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Title=title;
			saveFileDialog.FileName=fileName;
			saveFileDialog.CheckFileExists=checkFileExists;
			saveFileDialog.CheckPathExists=checkPathExists;
			saveFileDialog.Filter=string.Format("{0} (*.{1})|*.{2}",filterDescription,filterExtension,filterExtension);
			DialogResult result=saveFileDialog.ShowDialog(FrmMainBase.GlobalInstance);
			if(result==DialogResult.OK)
				fileName=saveFileDialog.FileName;
			saveFileDialog.Dispose();

			return result;

		}
		#endregion
		#region Show error detail dialog
		public static DialogResult ShowErrorDetailDialog(string errorDetails,string additionalInformation,
			Exception exception)
		{
			FrmDetailError frmDetailError = new FrmDetailError();
			frmDetailError.ErrorDetail=errorDetails;
			frmDetailError.AdditionalInformation=additionalInformation;
			frmDetailError.Exception=exception;
			// The dialog is shown with no explicit owner, unlike the file and folder dialogs
			// above.
			DialogResult result=frmDetailError.ShowDialog();
			frmDetailError.Dispose();
			return result;
		}
		#endregion
		#region Show message boxes system methods
		public static DialogResult ShowYesNoQuestionDialog(string text,string caption)
		{
			// A null or empty caption falls back to a default title. The text is passed to
			// MessageBox unchanged.
			if(string.IsNullOrEmpty(caption))
				caption="Question";
			return MessageBox.Show(text,caption,MessageBoxButtons.YesNo,MessageBoxIcon.Question);
		}
		
		public static DialogResult ShowYesNoWarningDialog(string text,string caption)
		{
			if(string.IsNullOrEmpty(caption))
				caption="Critical Question";
			return MessageBox.Show(text,caption,MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation);
		}

		public static DialogResult ShowErrorDialog(string text,string caption)
		{
			if(string.IsNullOrEmpty(caption))
				caption="Error";
			return MessageBox.Show(text,caption,MessageBoxButtons.OK,MessageBoxIcon.Error);
		}
		public static DialogResult ShowWarningDialog(string text,string caption)
		{
			if(string.IsNullOrEmpty(caption))
				caption="Warning";
			return MessageBox.Show(text,caption,MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}
		public static DialogResult ShowInfoDialog(string text,string caption)
		{
			if(string.IsNullOrEmpty(caption))
				caption="Information";
			return MessageBox.Show(text,caption,MessageBoxButtons.OK,MessageBoxIcon.Information);
		}
		#endregion
		#region System menu methods to control closing form button
		public static void DisableFormCloseButton(Form form)
		{
			if(form == null) 
				return;
			// With bRevert set to false, GetSystemMenu returns the form's current system menu.
			// Reading form.Handle creates the window handle if it does not exist yet. Greying
			// SC_CLOSE also disables the title bar close button.
			EnableMenuItem(GetSystemMenu(form.Handle,false),SC_CLOSE,MF_GRAYED);
			
		}
		public static void EnableFormCloseButton(Form form)
		{
			if(form == null) 
				return;
			// This reverses DisableFormCloseButton on the same menu item. The value returned by
			// EnableMenuItem is ignored.
			EnableMenuItem(GetSystemMenu(form.Handle,false),SC_CLOSE,MF_ENABLED);
		}
		#endregion
		#endregion
		#region TreeViewMethods
		/// <summary>
		/// Create a new treenode, setting its image and selected image bases on provided BitmalImage
		/// </summary>
		/// <param name="text">Text</param>
		/// <param name="image">Bitmap iamge</param>
		/// <returns>Initialized tree node</returns>
		public static TreeNode CreateTreeNode(string text, BitmapImage image)
		{
			// The same index serves as the normal and the selected image, so the node keeps its
			// icon when it is selected.
			return new TreeNode(text,
				BitmapSupport.GetImageIndex(image), BitmapSupport.GetImageIndex(image));

		}
		//Get the root node for a tree node
		public static TreeNode GetRootNode(TreeNode treeNode)
		{
			if(treeNode == null)
				throw new SolnovanInvalidParameterException("treeNode",(object) null, Environment.StackTrace);
			try
			{
				// A root has Level 0, so the loop climbs one Parent per level. A node that is not
				// in any tree also has Level 0 and is returned as is.
				while(treeNode.Level>0)
				{
					treeNode=treeNode.Parent;
				}
			}
			catch(Exception ex)
			{
				throw new SolnovanException("Error traversing tree",ex);
			}
			return treeNode;
		}
		//Select a node whith a rigth click
		public static TreeNode SelectClickedNode(TreeView treeView)
		{
			if(treeView == null)
				return null;
			// Cursor.Position is in screen coordinates, so it is converted to the tree's client
			// coordinates before the hit test. If no node lies under the cursor, GetNodeAt gives
			// null, which clears the selection and is also returned.
			Point point=treeView.PointToClient(new Point(Cursor.Position.X, Cursor.Position.Y));
			return treeView.SelectedNode=treeView.GetNodeAt(point);
		}
		#endregion
		#region Text box system methods
		//Appedn text and new line symbol to a text box
		public static void TextBoxAppendLine(TextBox textBox,string value)
		{
			// A null text box or value is ignored without an exception, unlike
			// LoadFileContentToTextBox, which throws.
			if(textBox == null || value == null)
				return;
			textBox.AppendText(value);
			textBox.AppendText(Environment.NewLine);
		}
		#endregion
		#region Dialog invocation helpers
		//Execute a generic method delegated into a CALLAREL dialog
		public static  GenericMethodResult ModalGenericMethodDelegateExecute(string operationDescription,
			string methodName, object ownerClass, params object[] parameters)
		{
			if (string.IsNullOrEmpty(methodName))
				throw new SolnovanInvalidParameterException("methodName",  methodName,Environment.StackTrace);
			FrmGenericMethodExecute frmGenericMethodExecute = new FrmGenericMethodExecute();
			try
			{
				// CreateGenericDelegate resolves methodName on ownerClass. Any failure is replaced
				// by a SolnovanException that does not include the original exception.
				frmGenericMethodExecute.MethodDelegate=
					AsyncMethod.CreateGenericDelegate(methodName,ownerClass);
			}
			catch
			{
				throw new SolnovanException("Error creating generic method delegate",
					Environment.StackTrace);
			}
			frmGenericMethodExecute.MethodParams=parameters;
			if(!string.IsNullOrEmpty(operationDescription))
				frmGenericMethodExecute.OperationDescription=operationDescription;
			// The dialog result is not checked. MethodResult is read before Dispose and is
			// returned as it stands after the form closes.
			frmGenericMethodExecute.ShowDialog();
			GenericMethodResult methodResult=frmGenericMethodExecute.MethodResult;
			frmGenericMethodExecute.Dispose();
			return methodResult;
		}
		//Show serializable object properties form
		public static DialogResult ShowObjectPropertiesForm(ref object obj, string formTitle,
			bool assertValidity)
		{
			if(obj == null)
				throw new SolnovanInvalidParameterException("obj",(object) null,Environment.StackTrace);
			DialogResult result=DialogResult.None;
			// IsSubclassOf is false for ObjectProperties itself, so only derived types open
			// FrmObjectProperties. Any other object, including a plain ObjectProperties, goes to
			// the generic property grid.
			if(obj.GetType().IsSubclassOf(typeof(ObjectProperties)))
			{
			
				FrmObjectProperties frmObjectProperties = new FrmObjectProperties();
				frmObjectProperties.SelectedProperties=(ObjectProperties) obj;
				frmObjectProperties.Text=formTitle;
				frmObjectProperties.AssertValidity=assertValidity;
				// On OK, obj is set from the form's SelectedProperties, so the caller receives the
				// form's instance.
				if((result=frmObjectProperties.ShowDialog())==DialogResult.OK)
					obj=frmObjectProperties.SelectedProperties;
				frmObjectProperties.Dispose();
				return result;

			}
			FrmPropertyGrid frmPropertyGrid = new FrmPropertyGrid();
			frmPropertyGrid.SelectedObject=obj;
			frmPropertyGrid.Text=formTitle;
			frmPropertyGrid.AssertValidity=assertValidity;
			// As in the branch above, obj is replaced only when the grid form closes with OK, and
			// the form is disposed either way.
			if((result=frmPropertyGrid.ShowDialog())==DialogResult.OK)
				obj=frmPropertyGrid.SelectedObject;
			frmPropertyGrid.Dispose();
			return result;
		
		}
		#endregion
	}
}
