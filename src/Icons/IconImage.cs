using System.Windows.Forms;

namespace Talrilia.TalbeVo.Icons
{
    /// <summary>
    /// Selected icon resource image
    /// </summary>
    public enum IconImage
    {
        /// <summary>
        /// The default icon
        /// </summary>
        Default = 0,

        /// <summary>
        /// The bug magnify
        /// </summary>
        BugMagnify,

        /// <summary>
        /// The “.cs” file
        /// </summary>
        CSharpClass,

        /// <summary>
        /// The datasource sync table
        /// </summary>
        DatasourceSyncTable,

        /// <summary>
        /// The debug
        /// </summary>
        Debug,

        /// <summary>
        /// The error button
        /// </summary>
        ErrorButton,

        /// <summary>
        /// The lock
        /// </summary>
        Lock,

        /// <summary>
        /// The log file
        /// </summary>
        Logging,

        /// <summary>
        /// The properties
        /// </summary>
        Properties,

        /// <summary>
        /// The CALLAREL server
        /// </summary>
        CALLAREL_Server,

        /// <summary>
        /// The CALLAREL software sync
        /// </summary>
        CALLAREL_SoftSync,

        /// <summary>
        /// The CALLAREL SQL migrator
        /// </summary>
        CALLAREL_SQLMigrator,

        /// <summary>
        /// The search
        /// </summary>
        Search,

        /// <summary>
        /// The settings
        /// </summary>
        Settings,

        /// <summary>
        /// The softwin API
        /// </summary>
        SoftwinAPI,

        /// <summary>
        /// The web down
        /// </summary>
        WebDown,

        /// <summary>
        /// The web up
        /// </summary>
        WebUp
    }
}
