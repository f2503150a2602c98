/*
 * Checks the error detail dialog and the error report form it leads to. The tests cover the texts
 * and icons shown, which report parts a preview holds depending on the four check boxes, the
 * capture menu's show and save commands, and the warning for a form given no report. Preview first
 * sets up static state, a trace entry made through DeveloperTrace and a running TextFileLog. It
 * undoes that state in finally. ShowReport opens a report form over a new ErrorReport. Images are
 * compared as encoded bytes through Png.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Diagnostics;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Logging;
using Talrilia.TalbeVo;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Icons;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class ErrorReportTests
    {
        /// <summary>
        /// The detail dialog's check boxes for the report parts: screen capture, system
        /// information, developer trace and log file data. Preview sets all of them to one value.
        /// </summary>
        private static readonly string[] Boxes = { "_checkBoxIncludeScreenCapture", "_checkBoxIncludeSystemInfo",
            "_checkBoxIncludeDevTraceData", "_checkBoxIncludeLogFileData" };

        [Fact]
        public void DetailDialogShowsTextsAndErrorIconAndOkCloses()
        {
            string[] texts = new string[2];
            Icon icon = null;
            Image picture = null;
            DialogResult result = Ui.Run(() =>
            {
                Ui.When<FrmDetailError>(f =>
                {
                    texts[0] = Ui.Field<TextBox>(f, "_textBoxErrorDetails").Text;
                    texts[1] = Ui.Field<TextBox>(f, "_textBoxAdditionalInformation").Text;
                    icon = f.Icon;
                    picture = Ui.Field<PictureBox>(f, "_pictureBoxIcon").Image;
                    Ui.Click(f, "_buttonOK");
                });
                // The exception is passed, but only the two texts are checked.
                return FormSupport.ShowErrorDetailDialog("Disk full", "While saving", new IOException());
            });
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "Disk full", "While saving" }, texts);
            // Icons and images are compared as PNG bytes, because the objects differ even when
            // their pictures match.
            Assert.Equal(Png(IconSupport.GetIcon(IconImage.ErrorButton).ToBitmap()), Png(icon.ToBitmap()));
            Assert.Equal(Png(BitmapSupport.GetBitmap(BitmapImage.ErrorButton48)), Png(picture));
        }

        [Fact]
        public void PreviewShowsEveryPartWhenAllAreTicked()
        {
            Preview(true, preview =>
            {
                // Each ticked part must be in the report, and it must be the same object its
                // control shows.
                ErrorReport report = preview.ErrorReport;
                Assert.NotNull(report.SessionEnvironment);
                Assert.Same(report.SessionEnvironment, Ui.Field<PropertyGrid>(preview, "_propertyGridSessionEnvironment").SelectedObject);
                Assert.NotNull(report.ScreenCapture);
                Assert.Same(report.ScreenCapture, Ui.Field<PictureBox>(preview, "_pictureBoxScreenCapture").Image);
                // The trace row of the exception Preview created. Column 2 holds its message, and
                // the row's tag holds its stack trace text, "frame" followed by a newline.
                Assert.Contains(Ui.Field<DataGridView>(preview, "_dataGridViewDeveloperTrace").Rows.Cast<DataGridViewRow>(),
                    row => "traced failure".Equals(row.Cells[2].Value) && "frame\n".Equals(row.Tag));
                // This is the first line StartLogging writes in Preview.
                Assert.Contains("Logging started", Ui.Field<TextBox>(preview, "_textBoxLogData").Text);
            });
        }

        [Fact]
        public void PreviewLeavesUntickedPartsEmptyAndCaptureMenuDisabled()
        {
            Preview(false, preview =>
            {
                // Unticked parts leave their controls empty. With no capture, both image menu
                // items are disabled.
                Assert.Null(Ui.Field<PropertyGrid>(preview, "_propertyGridSessionEnvironment").SelectedObject);
                Assert.Null(Ui.Field<PictureBox>(preview, "_pictureBoxScreenCapture").Image);
                Assert.Equal(0, Ui.Field<DataGridView>(preview, "_dataGridViewDeveloperTrace").Rows.Count);
                Assert.Equal("", Ui.Field<TextBox>(preview, "_textBoxLogData").Text);
                Assert.False(Ui.Field<ToolStripMenuItem>(preview, "_toolStripMenuItemShowFullImage").Enabled);
                Assert.False(Ui.Field<ToolStripMenuItem>(preview, "_toolStripMenuItemSaveToFile").Enabled);
            });
        }

        [Fact]
        public void ShowFullImageOpensTheCapture()
        {
            Image capture = null, shown = null;
            string title = null;
            ShowReport(r =>
            {
                // A fresh ErrorReport is expected to carry a screen capture, and the display form
                // must show that same image object.
                capture = r.ErrorReport.ScreenCapture;
                Ui.When<FrmDisplayImage>(d => { shown = d.DisplayImage; title = d.Text; d.Close(); });
                Ui.Field<ToolStripMenuItem>(r, "_toolStripMenuItemShowFullImage").PerformClick();
            });
            Assert.NotNull(capture);
            Assert.Same(capture, shown);
            Assert.Equal("Screen Capture", title);
        }

        [Fact]
        public void SaveToFileWritesAJpegWhereChosen()
        {
            // A unique name in the temporary folder so runs do not clash. The finally block
            // removes the file whether the test passes or not.
            string path = Path.Combine(Path.GetTempPath(), "talbevo-capture-" + Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                ShowReport(r =>
                {
                    // Answers the save dialog with path before the menu item opens it.
                    Ui.WhenFileDialog(path);
                    Ui.Field<ToolStripMenuItem>(r, "_toolStripMenuItemSaveToFile").PerformClick();
                });
                Assert.True(File.Exists(path));
                // 0xFF 0xD8 is the JPEG start-of-image marker, so the first two bytes show the
                // capture was saved as JPEG.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, File.ReadAllBytes(path).Take(2).ToArray());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReportFormWithoutReportWarnsAndCancels()
        {
            string[] warning = new string[1];
            DialogResult result = Ui.Run(() =>
            {
                // Set up before ShowDialog, since the warning comes from showing the form with no
                // report at all.
                Ui.WhenMessageBox(warning);
                return new FrmErrorReport().ShowDialog();
            });
            Assert.Equal("No error report specified!", warning[0]);
            Assert.Equal(DialogResult.Cancel, result);
        }

        /// <summary>
        /// With a trace entry and a running log, opens the error dialog, sets every check box as given,
        /// and looks at the preview it opened before closing it with its OK button while the error dialog stays open.
        /// </summary>
        private static void Preview(bool include, Action<FrmErrorReport> look)
        {
            // A unique path, so the log holds only this run's lines.
            string logPath = Path.Combine(Path.GetTempPath(), "talbevo-log-" + Guid.NewGuid().ToString("N") + ".log");
            TextFileLog log = new TextFileLog(true);
            // While this static switch is on, the SolnovanException constructor writes a trace
            // entry. The finally block turns it off again.
            DeveloperTrace.EnableTraceExceptions = true;
            try
            {
                // Created but not thrown: the constructor alone writes the trace entry, with stack
                // trace "frame", that the preview must show.
                new SolnovanException("traced failure", null, "frame");
                // With append set to false the file is emptied first, so the log text starts with
                // the "Logging started" line.
                log.StartLogging(logPath, false);
                FrmErrorReport preview = null;
                Exception failure = null;
                bool detailOpen = false;
                DialogResult result = Ui.Run(() =>
                {
                    Ui.When<FrmDetailError>(f =>
                    {
                        // Ticks or clears every part before the preview is requested.
                        foreach (string box in Boxes) Ui.Field<CheckBox>(f, box).Checked = include;
                        // Registered before the preview button is clicked, so it is in place when
                        // the report form opens.
                        Ui.When<FrmErrorReport>(r =>
                        {
                            preview = r;
                            // Assert failures inside look are caught so the report form is still
                            // closed with OK. They are rethrown after Run returns.
                            try { look(r); } catch (Exception e) { failure = e; }
                            Ui.Click(r, "_buttonOK");
                        });
                        Ui.Click(f, "_buttonPreviewReport");
                        // Read after the preview click returns: the detail dialog must still be
                        // showing, and its own OK then ends it.
                        detailOpen = f.Visible;
                        Ui.Click(f, "_buttonOK");
                    });
                    return FormSupport.ShowErrorDetailDialog("Disk full", "While saving", null);
                });
                Assert.NotNull(preview);
                // Rethrows the captured failure with its original stack trace, ahead of the
                // remaining asserts.
                if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
                Assert.Equal(DialogResult.OK, preview.DialogResult);
                Assert.True(detailOpen);
                Assert.Equal(DialogResult.OK, result);
            }
            finally
            {
                // Runs even when an assert fails: the log is stopped and tracing turned off. The
                // log file and the current trace file are then deleted, so later tests start
                // without them.
                log.StopLogging(true);
                DeveloperTrace.EnableTraceExceptions = false;
                File.Delete(logPath);
                File.Delete(DeveloperTrace.GetCurrentFilePath());
            }
        }

        /// <summary>
        /// Shows a report form over a fresh report, runs the action on it, then closes it.
        /// </summary>
        private static void ShowReport(Action<FrmErrorReport> action)
        {
            // The action runs first, then the form is closed. A new ErrorReport gives the form a
            // report to show.
            Ui.Run(() =>
            {
                Ui.When<FrmErrorReport>(r => { action(r); r.Close(); });
                return new FrmErrorReport { ErrorReport = new ErrorReport() }.ShowDialog();
            });
        }

        /// <summary>
        /// Encodes an image as PNG bytes so that two images compare by content rather than by
        /// reference.
        /// </summary>
        private static byte[] Png(Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }
    }
}
