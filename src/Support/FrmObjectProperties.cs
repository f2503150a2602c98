using System;
using Talrilia.CALLAREL_Operations.Serialize;

namespace Talrilia.TalbeVo.Support
{
    /// <summary>
    /// Edits a copy of SelectedProperties, so the caller's object stays as it was unless it takes the
    /// edited one back after OK.
    /// </summary>
    public class FrmObjectProperties : FrmPropertyGrid
    {
        public ObjectProperties SelectedProperties
        {
            get { return (ObjectProperties)SelectedObject; }
            set { SelectedObject = (value == null) ? null : value.Clone(); }
        }
    }
}
