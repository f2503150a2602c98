using System;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.CustomCollections;

namespace Talrilia.TalbeVo.ExtendedControls
{
	/// <summary>
	/// Extended version of ToolStripComboBox to handle NamedItemCollection collections
	/// </summary>
	public class ExToolStripComboBox:ToolStripComboBox
	{
		#region Private members
		private NamedItemCollection _itemCollection;
		#endregion
		#region Constructors
		public ExToolStripComboBox()
			:base()
		{



		}

		public ExToolStripComboBox(string name)
			:base(name)
		{
			
		}
		#endregion
		#region Public members
		//Set items of this combo box from named item collection
		public void SetItemCollection(NamedItemCollection itemCollection)
		{
			// Null is rejected before the field or the items change, so a failed call leaves the
			// previous list in place.
			if(itemCollection == null)
				throw new SolnovanInvalidParameterException("itemCollection",(object) null,Environment.StackTrace);
			_itemCollection=itemCollection;
			// Clearing first makes the combo box mirror only the given collection, never a merge
			// with earlier items.
			Items.Clear();
			Items.AddRange(_itemCollection.GetNamedItemArray());
		}
		#endregion
	}
}
