/*
 * Loads the application's icons from .ico files embedded in this assembly. GetIcon maps each
 * IconImage member to a manifest resource name and wraps that resource's stream in an Icon.
 * IconImage.Default, and any value without a case, throws instead.
 */
#region IMPORTS

using System;
using System.Reflection;
using System.Drawing;
using Talrilia.CALLAREL_Operations.Exceptions;

#endregion IMPORTS

namespace Talrilia.TalbeVo.Icons
{
    public class IconSupport
    {
        /// <summary>
        /// Builds a new Icon on every call, so each caller gets its own object, as the log form
        /// does when it sets its Icon property.
        /// </summary>
        public static System.Drawing.Icon GetIcon(IconImage image)
        {
            // GetExecutingAssembly is the assembly holding this code, so every listed .ico must be
            // embedded in this same project.
            Assembly assembly = Assembly.GetExecutingAssembly();
            #region SWITCH

            switch (image)
            {
                // Each string is the full manifest name: the TalbeVo.Icons. prefix plus the file
                // name, and it must match exactly. Renaming or moving a file makes
                // GetManifestResourceStream return null for that case.
                case IconImage.BugMagnify:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.bug_magnify.ico"));
                case IconImage.CSharpClass:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.csharpclass.ico"));
                case IconImage.DatasourceSyncTable:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.datasource_sync_table.ico"));
                case IconImage.Debug:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.debug.ico"));
                case IconImage.ErrorButton:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.error_button.ico"));
                case IconImage.Lock:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.lock.ico"));
                case IconImage.Logging:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.logging.ico"));
                case IconImage.Properties:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.properties.ico"));
                case IconImage.CALLAREL_Server:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.CALLAREL_Server.ico"));
                case IconImage.CALLAREL_SoftSync:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.CALLAREL_SoftSync.ico"));
                case IconImage.CALLAREL_SQLMigrator:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.CALLAREL_SQLMigrator.ico"));
                case IconImage.Search:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.search.ico"));
                case IconImage.Settings:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.settings.ico"));
                case IconImage.SoftwinAPI:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.softwinapi.ico"));
                case IconImage.WebDown:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.web_down.ico"));
                case IconImage.WebUp:
                    return new Icon(assembly.GetManifestResourceStream("TalbeVo.Icons.web_up.ico"));
                // Default shares the default label, so both it and any integer cast to IconImage
                // outside the listed members throw. Convert.ToInt32 records the numeric value in
                // the exception.
                case IconImage.Default:
                default:
                    throw new SolnovanException(
                        "Unknown IconImage member", Convert.ToInt32(image), Environment.StackTrace);
            }

            #endregion SWITCH
        }
    }
}
