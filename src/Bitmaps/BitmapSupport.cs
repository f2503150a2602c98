/*
 * Loads PNG images embedded in the assembly as manifest resources and fills one shared ImageList
 * with them, so that a BitmapImage value can be turned either into a fresh Bitmap or into a
 * position in that list. The type initializer creates the shared list and then a single instance
 * whose constructor runs BuildGlobalImageList. That method walks the enum values from 0 upward,
 * asks GetBitmap for each, and appends every result until GetBitmap returns null. Because the list
 * is filled in enum order without gaps, GetImageIndex can return the enum's numeric value as the
 * list index.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Exceptions;

namespace Talrilia.TalbeVo.Bitmaps
{
    /// <summary>
    /// Works through static members; the one instance held by _globalInstance exists so that its
    /// constructor fills the shared list while the type is being initialized.
    /// </summary>
    public class BitmapSupport
    {
        /// <summary>
        /// Protected, so outside code can create an instance only through a subclass. Each instance
        /// built runs BuildGlobalImageList again and appends another full set of images to the same
        /// static list; the first set keeps indexes 0 to 87, so GetImageIndex still points at it,
        /// but the list grows by 88 entries for every extra instance.
        /// </summary>
        protected BitmapSupport()
        {
            // For the static instance this runs during type initialization, before any static
            // member of the class can be used from outside.
            BuildGlobalImageList();
        }

        #region IMAGE LISTS

        /// <summary>
        /// Global image list
        /// </summary>
        public static ImageList ImageList
        {
            // Touching this first triggers the static initializers, so the list is already
            // populated when it is read. If building fails, the SolnovanException surfaces wrapped
            // in a TypeInitializationException.
            get { return _imageList; }
        }

        /// <summary>
        /// Gets the bitmap.
        /// </summary>
        /// <param name="image">The image.</param>
        public static Bitmap GetBitmap(BitmapImage image)
        {
            // Resources are looked up in the assembly that holds this class, under names made of
            // the TalbeVo.Bitmaps prefix and the file name, so a caller in another assembly still
            // gets these images.
            Assembly assembly = Assembly.GetExecutingAssembly();

            // Each case builds a new Bitmap from its resource stream, so every call returns a
            // separate object that the caller owns; nothing is cached, and repeated calls read and
            // decode the PNG again. File names do not always follow member names, for example
            // SearchScope reads scope.png and TableSetup reads table_gear.png, so a new member
            // needs its own explicit case with the exact resource name.
            switch (image)
            {
                case BitmapImage.Default:
                {
                    // Default is value 0 and is the first image the build loop requests, so it
                    // lands at index 0 of the shared list. If a named resource is absent from the
                    // assembly, GetManifestResourceStream yields null and the Bitmap constructor
                    // fails, so a missing file surfaces as an exception here rather than as the
                    // null return that ends the build loop.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.default.png"));
                }

                case BitmapImage.Add:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.add.png"));
                }

                case BitmapImage.Application:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.application.png"));
                }

                case BitmapImage.ApplicationForm:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.application_form.png"));
                }

                case BitmapImage.ApplicationStart:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.application_start.png"));
                }

                case BitmapImage.ApplicationStop:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.application_stop.png"));
                }

                case BitmapImage.ArrowOut:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.arrow_out.png"));
                }

                case BitmapImage.Brick:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.brick.png"));
                }

                case BitmapImage.Bricks:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.bricks.png"));
                }

                case BitmapImage.Bug:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.bug.png"));
                }

                case BitmapImage.BugMagnify:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.bug_magnify.png"));
                }

                case BitmapImage.CalendarEdit:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.calendar_edit.png"));
                }

                case BitmapImage.Close:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.close.png"));
                }

                case BitmapImage.Cog:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.cog.png"));
                }

                case BitmapImage.CogEdit:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.cog_edit.png"));
                }

                case BitmapImage.CogStart:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.cog_start.png"));
                }

                case BitmapImage.CogStop:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.cog_stop.png"));
                }

                case BitmapImage.ControlCheck:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.control_check.png"));
                }

                case BitmapImage.ControlCross:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.control_cross.png"));
                }

                case BitmapImage.ControlPlay:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.control_play.png"));
                }

                case BitmapImage.ControlStop:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.control_stop.png"));
                }

                case BitmapImage.ChartOrganization:
                {
                    // The resource name is spelled differently from the member name; the string
                    // must match the embedded file name, not the enum member.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.chart_organisation.png"));
                }

                case BitmapImage.ChartOrganizationDelete:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.chart_organisation_delete.png"));
                }

                case BitmapImage.Database:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.database.png"));
                }

                case BitmapImage.DatabaseAdd:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.database_add.png"));
                }

                case BitmapImage.DatabaseDelete:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.database_delete.png"));
                }

                case BitmapImage.DataExport:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.data_export.png"));
                }

                case BitmapImage.DataImport:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.data_import.png"));
                }

                case BitmapImage.DataSource:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource.png"));
                }

                case BitmapImage.DataSourceAdd:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_add.png"));
                }

                case BitmapImage.DataSourceDelete:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_delete.png"));
                }

                case BitmapImage.DataSourceError:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_error.png"));
                }

                case BitmapImage.DataSourceGear:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_gear.png"));
                }

                case BitmapImage.DataSourceLink:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_link.png"));
                }

                case BitmapImage.DataSourceScript:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_script.png"));
                }

                case BitmapImage.DataSourceStart:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_start.png"));
                }

                case BitmapImage.DataSourceStop:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_stop.png"));
                }

                case BitmapImage.DataSourceSync:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_sync.png"));
                }

                case BitmapImage.DataSourceSyncRead:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_sync_read.png"));
                }

                case BitmapImage.DataSourceSyncTable:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_sync_table.png"));
                }

                case BitmapImage.DataSourceSyncWrite:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.datasource_sync_write.png"));
                }

                case BitmapImage.Delete:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.delete.png"));
                }

                case BitmapImage.Edit:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.edit.png"));
                }

                case BitmapImage.EmailGo:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.email_go.png"));
                }

                case BitmapImage.ErrorButton16:
                {
                    // The four error buttons hold consecutive values 44 to 47 and differ only by
                    // the size suffix in the file name; the success buttons follow the same
                    // pattern at 65 to 68.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.error_button_16x16.png"));
                }

                case BitmapImage.ErrorButton24:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.error_button_24x24.png"));
                }

                case BitmapImage.ErrorButton32:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.error_button_32x32.png"));
                }

                case BitmapImage.ErrorButton48:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.error_button_48x48.png"));
                }
                
                case BitmapImage.FloppyDisk:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.floppydisk.png"));
                }

                case BitmapImage.Folder:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.folder.png"));
                }

                case BitmapImage.FolderAdd:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.folder_add.png"));
                }

                case BitmapImage.FolderDelete:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.folder_delete.png"));
                }

                case BitmapImage.Information:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.information.png"));
                }

                case BitmapImage.Lock:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.lock.png"));
                }

                case BitmapImage.Logging:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.logging.png"));
                }

                case BitmapImage.MoveDown:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.move_down.png"));
                }

                case BitmapImage.MoveUp:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.move_up.png"));
                }

                case BitmapImage.Reload:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.reload.png"));
                }

                case BitmapImage.SearchScope:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.scope.png"));
                }

                case BitmapImage.Script:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.script.png"));
                }

                case BitmapImage.CALLAREL_Server:
                {
                    // This resource name keeps the upper-case form of the member, unlike the
                    // lower-case file names used by the other cases.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.CALLAREL_Server.png"));
                }

                case BitmapImage.SoftwinAPI:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.softwinapi.png"));
                }

                case BitmapImage.SoftwinAPI_Setup:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.softwinapi_setup.png"));
                }

                case BitmapImage.SoftwinAPI_Start:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.softwinapi_start.png"));
                }

                case BitmapImage.SoftwinAPI_Stop:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.softwinapi_stop.png"));
                }

                case BitmapImage.SuccessButton16:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.success_button_16x16.png"));
                }

                case BitmapImage.SuccessButton24:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.success_button_24x24.png"));
                }

                case BitmapImage.SuccessButton32:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.success_button_32x32.png"));
                }

                case BitmapImage.SuccessButton48:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.success_button_48x48.png"));
                }

                case BitmapImage.Table:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table.png"));
                }

                case BitmapImage.TableCellField:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_cell_field.png"));
                }

                case BitmapImage.TableEdit:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_edit.png"));
                }

                case BitmapImage.TableLink:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_link.png"));
                }

                case BitmapImage.TableMultiple:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_multiple.png"));
                }

                case BitmapImage.TableRefresh:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_refresh.png"));
                }

                case BitmapImage.TableSave:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_save.png"));
                }

                case BitmapImage.TableSearch:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_search.png"));
                }

                case BitmapImage.TableSetup:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.table_gear.png"));
                }

                case BitmapImage.UserDefault64x64:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.user_default_64x64.png"));
                }

                case BitmapImage.WebDown:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.web_down.png"));
                }

                case BitmapImage.WebUp:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.web_up.png"));
                }

                case BitmapImage.WfcConnect:
                {
                    // The members use Wfc while the resource files use wcf; the string, not the
                    // member name, decides which file loads.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.wcf_connect.png"));
                }

                case BitmapImage.WfcDisconnect:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.wcf_disconnect.png"));
                }

                case BitmapImage.WindowsCascade:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.windows_cascade.png"));
                }

                case BitmapImage.WindowsTileHorizontally:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.windows_tile_horizontal.png"));
                }

                case BitmapImage.WindowsTileVertically:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.windows_tile_vertical.png"));
                }

                case BitmapImage.WrenchBlue:
                {
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.wrench.png"));
                }

                case BitmapImage.Zoom:
                {
                    // Zoom is the last member, value 87, so its image is the last one the build
                    // loop adds before it requests 88.
                    return new Bitmap(assembly.GetManifestResourceStream("TalbeVo.Bitmaps.zoom.png"));
                }
            }

            // Reached only for a value with no case, such as a number cast to BitmapImage past the
            // last member; with 88 members, (BitmapImage)88 is the first such value.
            // BuildGlobalImageList relies on this null to know it has loaded every image, so no
            // value inside the enum range may fall through to here.
            return null;
        }

        /// <summary>
        /// Gets the index of the image.
        /// </summary>
        /// <param name="image">The image.</param>
        public static int GetImageIndex(BitmapImage image)
        {
            // Convert.ToInt32 yields the enum's underlying number, for example Add gives 1 and
            // Zoom gives 87. That number is a valid index into ImageList only because
            // BuildGlobalImageList added images in the same order starting at 0. The value is not
            // range checked, so an out-of-range enum cast comes back unchanged and fails only when
            // used against the list.
            return Convert.ToInt32(image);
        }

        /// <summary>
        /// Builds the global image list.
        /// </summary>
        protected void BuildGlobalImageList()
        {
            // Static fields are initialized in the order they are declared, so _imageList already
            // holds a new ImageList when the constructor of _globalInstance reaches this line;
            // declaring _globalInstance first would leave the list null here. This statement sits
            // outside the try block, so a failure here is not wrapped in SolnovanException. The
            // depth is set before any image is added, so every image enters the list at 32-bit
            // depth, which keeps PNG transparency.
            ImageList.ColorDepth = ColorDepth.Depth32Bit;

            // index counts enum values from 0 upward; it is post-incremented inside the loop
            // condition, so the first pass asks for 0, Default, and leaves index at 1.
            int index = 0;
            Bitmap bitmap = null;

            try
            {
                // The loop ends at the first null from GetBitmap. With the current enum it
                // requests 0 through 88: values 0 to 87 each yield a Bitmap and are added, while
                // 88 has no case, returns null and stops the loop, leaving 88 images. A value
                // inside the enum that lacked a case would stop the loop early and leave every
                // later member without an image.
                while ((bitmap = GetBitmap((BitmapImage) (index++))) != null)
                {
                    // Images are appended with no key, so their position alone links them to the
                    // enum; the list keeps the returned Bitmap objects, and they are not disposed
                    // here.
                    _imageList.Images.Add(bitmap);
                }
            }
            catch (Exception e)
            {
                // Any failure while loading, such as a missing resource making the Bitmap
                // constructor fail, is rethrown with the original as inner exception. Images added
                // before the failure stay in the list. Because this runs inside the type
                // initializer, the failure is not retried, and every later use of the class throws
                // TypeInitializationException for the rest of the process.
                throw new SolnovanException("Error building global image list", e);
            }
        }

        #endregion

        #region FIELDS

        /// <summary>
        /// Global image list
        /// </summary>
        protected static ImageList _imageList = new ImageList();

        /// <summary>
        /// The global instance
        /// </summary>
        protected static BitmapSupport _globalInstance = new BitmapSupport();

        #endregion
    }
}
