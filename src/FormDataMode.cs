namespace Talrilia.TalbeVo
{
    /// <summary>
    /// Form programming mode
    /// </summary>
    public enum FormDataMode
    {
        /// <summary>
        /// Zero is the value of an unassigned field, so a mode that was never set reads as Unknown.
        /// </summary>
        Unknown = 0,
        New,
        Edit,
        View
    }
}
