/*
 * Lists the images that BitmapSupport can load, one member per embedded PNG. Only Default has an
 * explicit value, 0, and each later member follows one above the last, giving 0 through 87. Each
 * number is also the image's position in BitmapSupport's shared image list, so inserting or
 * reordering members moves the index of every later one, and each member needs its own case in
 * GetBitmap.
 */
using System.Windows.Forms;

namespace Talrilia.TalbeVo.Bitmaps
{
    /// <summary>
    /// Selected resource image
    /// </summary>
    public enum BitmapImage
    {
        /// <summary>
        /// Loading starts at this value, so a member with a negative value would never be loaded,
        /// and a skipped number ends loading at that point.
        /// </summary>
        Default = 0,
        Add,
        Application,
        ApplicationForm,
        ApplicationStart,
        ApplicationStop,
        ArrowOut,
        Brick,
        Bricks,
        Bug,
        BugMagnify,
        CalendarEdit,
        ChartOrganization,
        ChartOrganizationDelete,
        Close,
        Cog,
        CogEdit,
        CogStart,
        CogStop,
        ControlCheck,
        ControlCross,
        ControlPlay,
        ControlStop,
        Database,
        DatabaseAdd,
        DatabaseDelete,
        DataExport,
        DataImport,
        DataSource,
        DataSourceAdd,
        DataSourceDelete,
        DataSourceError,
        DataSourceGear,
        DataSourceLink,
        DataSourceStart,
        DataSourceScript,
        DataSourceStop,
        DataSourceSync,
        DataSourceSyncRead,
        DataSourceSyncTable,
        DataSourceSyncWrite,
        Delete,
        Edit,
        EmailGo,
        ErrorButton16,
        ErrorButton24,
        ErrorButton32,
        ErrorButton48,
        FloppyDisk,
        Folder,
        FolderAdd,
        FolderDelete,
        Information,
        Lock,
        Logging,
        MoveDown,
        MoveUp,
        Reload,
        SearchScope,
        Script,
        CALLAREL_Server,
        SoftwinAPI,
        SoftwinAPI_Setup,
        SoftwinAPI_Start,
        SoftwinAPI_Stop,
        SuccessButton16,
        SuccessButton24,
        SuccessButton32,
        SuccessButton48,
        Table,
        TableCellField,
        TableEdit,
        TableLink,
        TableMultiple,
        TableRefresh,
        TableSave,
        TableSearch,
        TableSetup,
        UserDefault64x64,
        WebDown,
        WebUp,
        WfcConnect,
        WfcDisconnect,
        WindowsCascade,
        WindowsTileHorizontally,
        WindowsTileVertically,
        WrenchBlue,
        /// <summary>
        /// Last member, value 87; the next number, 88, has no case in GetBitmap, and that is where
        /// loading stops.
        /// </summary>
        Zoom
    }
}
