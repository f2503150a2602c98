/*
 * Drives the example application's main frame end to end, once as a separate mono process and
 * otherwise as in-process frames opened through Open and closed again by Dispose, which xUnit
 * calls after each test. A second frame cannot be built while one exists, so every test that
 * builds a frame clears the frame's static instance first, and Dispose clears it again after
 * closing. The tests click menu items found by their displayed text through MenuItem. They then
 * check the MDI children, the log and trace windows, the settings copied into DeveloperTrace and
 * the lines written to the log file.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Diagnostics;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Logging;
using Talrilia.TalbeVo;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    /// <summary>
    /// The example's main frame; the test forgets it after each use, since a process has only one.
    /// </summary>
    public class TestFrame : Example.FrmMain
    {
        /// <summary>
        /// Nulls the inherited static instance field; it is called before each new frame and after
        /// each close, so a frame from one test is not still held as the single instance in the
        /// next.
        /// </summary>
        public static void Forget()
        {
            _global_instance = null;
        }
    }

    /// <summary>
    /// Supplies three settings through their default values, each opposite to what the test sets
    /// beforehand (trace log messages on, notifications off), so the asserts can tell they were
    /// applied; the log name is relative and resolves against the current directory.
    /// </summary>
    public class TestSettings : ApplicationSettingsBase
    {
        [ApplicationScopedSetting, DefaultSettingValue("main-frame-test.log")]
        public string ApplicationLogger { get { return (string)this["ApplicationLogger"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool EnableTraceLogMessages { get { return (bool)this["EnableTraceLogMessages"]; } }

        [ApplicationScopedSetting, DefaultSettingValue("False")]
        public bool EnableTraceNotifications { get { return (bool)this["EnableTraceNotifications"]; } }
    }

    /// <summary>
    /// A trace setting of the wrong type, before one that is then not read.
    /// </summary>
    public class BrokenSettings : ApplicationSettingsBase
    {
        [ApplicationScopedSetting, DefaultSettingValue("yes")]
        public string EnableTraceExceptions { get { return (string)this["EnableTraceExceptions"]; } }

        /// <summary>
        /// Defaults to True; the test starts from false and checks it stays false, which shows this
        /// setting was never applied.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("True")]
        public bool EnableTraceLogMessages { get { return (bool)this["EnableTraceLogMessages"]; } }
    }

    public class MainFrameTests : IDisposable
    {
        /// <summary>
        /// The frame the current test opened, if any; Dispose closes it so no window outlives the
        /// test.
        /// </summary>
        private TestFrame _frame;

        /// <summary>
        /// Clears the single-instance field, then creates and shows a frame as an MDI container or
        /// not, and keeps it in _frame so Dispose closes it.
        /// </summary>
        private TestFrame Open(bool mdi)
        {
            TestFrame.Forget();
            _frame = Ui.Run(() =>
            {
                TestFrame frame = new TestFrame { IsMdiContainer = mdi };
                frame.Show();
                return frame;
            });
            return _frame;
        }

        public void Dispose()
        {
            // A test that never opened a frame leaves _frame null, so nothing is closed.
            if (_frame != null) Ui.Run(() => _frame.Close());
            TestFrame.Forget();
        }

        /// <summary>
        /// Looks up a top-level menu by its displayed text, mnemonic ampersand included, and, when
        /// item is not null, one entry of its drop-down; Single throws on none or more than one, so
        /// a missing or doubled menu fails the test right there.
        /// </summary>
        private static ToolStripMenuItem MenuItem(Form frame, string menu, string item)
        {
            ToolStripMenuItem top = frame.MainMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == menu);
            return item == null ? top : top.DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == item);
        }

        [Fact]
        public void ExampleStartsFromItsConfigFile()
        {
            // A fresh folder named by a new GUID keeps the child's log apart from earlier runs.
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string log = Path.Combine(folder, "example.log");
            // Starts the example's own assembly under mono, with quotes so a path with spaces
            // survives; the working folder is the fresh one, and the log is expected to appear
            // there as example.log.
            Process example = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(Example.FrmMain).Assembly.Location + "\"")
                { WorkingDirectory = folder, UseShellExecute = false });
            try
            {
                // Waits until the log exists and exactly one trace document carrying this child's
                // process id is in the temp folder, e.g. id 4321 matches a name ending in
                // _4321_trace.xml.
                Ui.WaitFor(() => File.Exists(log) && Directory.GetFiles(Path.GetTempPath(), "*_" + example.Id + "_trace.xml").Length == 1);
                Assert.EndsWith("Logging started", File.ReadAllText(log).Trim());
            }
            finally
            {
                // Killed in finally because the example keeps its window running and would
                // otherwise outlive a failed wait.
                example.Kill();
            }
        }

        [Fact]
        public void MainFrameBuildsItsMenusAppliesItsSettingsAndIsTheOnlyOne()
        {
            // Both switches are set opposite to the TestSettings defaults, so the asserts after
            // Show prove the frame copied the settings in.
            DeveloperTrace.EnableTraceLogMessages = false;
            DeveloperTrace.EnableTraceNotifications = true;
            TestFrame.Forget();
            TestFrame frame = _frame = Ui.Run(() => new TestFrame { AppSettings = new TestSettings() });
            Ui.Run(() => frame.Show());

            Assert.Equal(new[] { "&Window", "&Status" }, frame.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text));
            // Cast to ToolStripItem rather than OfType<ToolStripMenuItem>, so entries of other
            // kinds, like the one with empty text at the end, are counted and ordered too.
            Assert.Equal(new[] { "&Cascade", "Tile &Horizontally", "Tile &Vertically", "" },
                MenuItem(frame, "&Window", null).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.Equal(new[] { "&Log File Window", "&Developer Trace Window" },
                MenuItem(frame, "&Status", null).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text));
            Assert.True(DeveloperTrace.EnableTraceLogMessages);
            Assert.False(DeveloperTrace.EnableTraceNotifications);
            string log = TextFileLog.GetFilePath();
            // Both sides go through GetFullPath because the default name is relative and the path
            // may be reported in either form.
            Assert.Equal(Path.GetFullPath("main-frame-test.log"), Path.GetFullPath(log));
            // The start line must be the last one in the file, so nothing else was logged between
            // starting and these checks.
            Assert.EndsWith("Logging started", File.ReadAllLines(log).Last());

            // With the first frame still open, constructing another must throw.
            Assert.Throws<SolnovanException>(() => Ui.Run(() => new TestFrame()));
            Ui.Run(() => frame.Close());
            // Closing the frame ends logging and appends the stop line.
            Assert.EndsWith("Logging stopped", File.ReadAllLines(log).Last());
        }

        [Fact]
        public void AFailingSettingIsReportedAndSkipsTheRest()
        {
            DeveloperTrace.EnableTraceLogMessages = false;
            // One-slot array that starts null; once it holds the shown message text the wait ends
            // and the asserts read it.
            string[] message = new string[1];
            TestFrame.Forget();
            TestFrame frame = _frame = Ui.Run(() => new TestFrame { AppSettings = new BrokenSettings() });
            Ui.Run(() =>
            {
                Ui.WhenMessageBox(message);
                frame.Show();
                Ui.WaitFor(() => message[0] != null);
            });
            Assert.StartsWith("Error reading application settings file: ", message[0]);
            // Still false: the broken EnableTraceExceptions value stopped reading before the True
            // default of EnableTraceLogMessages was applied.
            Assert.False(DeveloperTrace.EnableTraceLogMessages);
        }

        [Fact]
        public void LogWindowShowsTheLogLiveAndOpensAgainAfterClosing()
        {
            // An MDI frame, so the log window opens as a child and can be found through
            // MdiChildren.
            TestFrame frame = Open(true);
            Ui.Run(() =>
            {
                MenuItem(frame, "&Status", "&Log File Window").PerformClick();
                FrmLogOutput window = frame.MdiChildren.OfType<FrmLogOutput>().Single();
                TextBox box = Ui.Field<TextBox>(window, "_textBox");
                // The status bar shows the same path the log is written to.
                Assert.Equal(TextFileLog.GetFilePath(), Ui.Field<ToolStripStatusLabel>(window, "_toolStripStatusLabelFilePath").Text);
                Ui.WaitFor(() => box.Text.Contains("Logging started"));
                // Appending to the file from the test and then waiting for the text shows that the
                // window follows the file while it is open, not just reading it once.
                File.AppendAllText(TextFileLog.GetFilePath(), "a line written later" + Environment.NewLine);
                Ui.WaitFor(() => box.Text.Contains("a line written later"));

                // Closing and clicking again must create a fresh, visible window instead of
                // reusing the closed one.
                window.Close();
                MenuItem(frame, "&Status", "&Log File Window").PerformClick();
                FrmLogOutput again = frame.MdiChildren.OfType<FrmLogOutput>().Single();
                Assert.NotSame(window, again);
                Assert.True(again.Visible);
            });
        }

        [Fact]
        public void DeveloperTraceWindowShowsThisProcessAndOtherTraceDocuments()
        {
            TestFrame frame = Open(true);
            // With trace exceptions on, the failing load below leaves an entry in this process's
            // trace, which the window then shows as its last row.
            DeveloperTrace.EnableTraceExceptions = true;
            TextBox box = new TextBox();
            // A path that does not exist, with the last argument true; the call throws and is
            // traced.
            Assert.Throws<SolnovanException>(() => FormSupport.LoadFileContentToTextBox(ref box, "/no/such/log.txt", true));
            string other = Path.GetTempFileName();
            // A trace document with one entry whose stack has two frames, used after loading to
            // check the message, the type text and how the frames are joined.
            File.WriteAllText(other, "<trace><traceEntry dateTime=\"2024-02-03T04:05:06\" traceType=\"3\">" +
                "<message>from another run</message><stackTrace><frame>a</frame><frame>b</frame></stackTrace></traceEntry></trace>");

            Ui.Run(() =>
            {
                MenuItem(frame, "&Status", "&Developer Trace Window").PerformClick();
                FrmDeveloperTrace window = frame.MdiChildren.OfType<FrmDeveloperTrace>().Single();
                DataGridView grid = Ui.Field<DataGridView>(window, "_dataGridViewDevTrace");
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Last();
                Assert.Equal("Developer Trace: " + DeveloperTrace.GetCurrentFilePath(), window.Text);
                // Skip(1) drops the first cell; the rest are type, message, path and the
                // double-click marker, in columns 1 to 4.
                Assert.Equal(new object[] { "Error", "File does not exist", "/no/such/log.txt", "(Double Click)" },
                    row.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value));
                // The row's Tag holds the stack trace text, which names the failing method.
                Assert.Contains("LoadFileContentToTextBox", (string)row.Tag);
                // DataGridView has no public way to raise a content double click, so the protected
                // OnCellContentDoubleClick is invoked on column 4, the marker cell; the test only
                // requires the handler not to throw.
                typeof(DataGridView).GetMethod("OnCellContentDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(grid, new object[] { new DataGridViewCellEventArgs(4, row.Index) });

                Ui.WhenFileDialog(other);
                Ui.Field<ToolStripButton>(window, "_toolStripButtonLoadTraceDocument").PerformClick();
                Assert.Equal("Developer Trace: " + other, window.Text);
                // Loading a document replaces the rows, so exactly one remains.
                row = grid.Rows.Cast<DataGridViewRow>().Single();
                Assert.Equal("Event Trace", row.Cells[1].Value);
                Assert.Equal("from another run", row.Cells[2].Value);
                // Frames a and b are each followed by a newline in the joined stack text.
                Assert.Equal("a\nb\n", row.Tag);
            });
        }

        [Fact]
        public void DeveloperTraceWindowReportsMissingAndMalformedDocuments()
        {
            TestFrame frame = Open(true);
            // Deleting this process's trace file makes opening the window report an invalid path.
            File.Delete(DeveloperTrace.GetCurrentFilePath());
            string malformed = Path.GetTempFileName();
            // The elements are never closed, so loading the XML fails.
            File.WriteAllText(malformed, "<trace><traceEntry>");
            string[] missingMessage = new string[1], malformedMessage = new string[1];

            Ui.Run(() =>
            {
                Ui.WhenMessageBox(missingMessage);
                MenuItem(frame, "&Status", "&Developer Trace Window").PerformClick();
                FrmDeveloperTrace window = frame.MdiChildren.OfType<FrmDeveloperTrace>().Single();
                Ui.WaitFor(() => missingMessage[0] != null);
                Ui.WhenFileDialog(malformed);
                Ui.WhenMessageBox(malformedMessage);
                Ui.Field<ToolStripButton>(window, "_toolStripButtonLoadTraceDocument").PerformClick();
                Ui.WaitFor(() => malformedMessage[0] != null);
                // Neither load succeeded, so the title was never set from a path and keeps the
                // form's own name.
                Assert.Equal("FrmDeveloperTrace", window.Text);
            });
            // Both messages end with the path that failed.
            Assert.Equal("Invalid developer trace document path: " + DeveloperTrace.GetCurrentFilePath(), missingMessage[0]);
            Assert.Equal("Error loading xml document data: " + malformed, malformedMessage[0]);
        }

        [Fact]
        public void WindowMenuArrangesAndListsTheChildren()
        {
            TestFrame frame = Open(true);
            DeveloperTrace.EnableTraceExceptions = true;
            Ui.Run(() =>
            {
                MenuItem(frame, "&Status", "&Log File Window").PerformClick();
                MenuItem(frame, "&Status", "&Developer Trace Window").PerformClick();
                Form[] children = frame.MdiChildren;
                Assert.Equal(2, children.Length);

                foreach (string layout in new[] { "Tile &Horizontally", "Tile &Vertically" })
                {
                    MenuItem(frame, "&Window", layout).PerformClick();
                    // DoEvents lets the layout messages be handled before the bounds are read.
                    Application.DoEvents();
                    Assert.False(children[0].Bounds.IntersectsWith(children[1].Bounds), layout);
                    // Tiled horizontally, the children lie one above the other; vertically, side by side.
                    Assert.True(layout == "Tile &Horizontally" ? children[0].Left == children[1].Left : children[0].Top == children[1].Top, layout);
                }
                MenuItem(frame, "&Window", "&Cascade").PerformClick();
                Application.DoEvents();
                // Cascaded children overlap but are offset from each other.
                Assert.True(children[0].Bounds.IntersectsWith(children[1].Bounds));
                Assert.NotEqual(children[0].Location, children[1].Location);

                ToolStripMenuItem window = MenuItem(frame, "&Window", null);
                // The Window menu is the strip's MDI window list, so it gains one entry per child.
                Assert.Same(window, frame.MainMenuStrip.MdiWindowListItem);
                // The list entries are added as the drop-down opens, so it is shown before reading
                // and hidden again afterwards.
                window.ShowDropDown();
                string[] listed = window.DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
                window.HideDropDown();
                // Entries carry a number prefix, hence EndsWith; the log window's caption ends
                // with Application Log.
                Assert.Contains(listed, text => text.EndsWith("Application Log"));
                Assert.Contains(listed, text => text.EndsWith(children.OfType<FrmDeveloperTrace>().Single().Text));
            });
        }

        [Fact]
        public void RegisterChildFormKeepsOneFormOfEachType()
        {
            TestFrame frame = Open(true);
            Ui.Run(() =>
            {
                MenuItem(frame, "&Status", "&Log File Window").PerformClick();
                // A second log window shown on its own is disposed at once, leaving one
                // FrmLogOutput child.
                FrmLogOutput second = new FrmLogOutput();
                second.Show();
                Assert.True(second.IsDisposed);
                Assert.Single(frame.MdiChildren.OfType<FrmLogOutput>());

                // Two plain forms register without error, and the second still gets the frame as
                // its MdiParent.
                Form plain = new Form(), another = new Form();
                frame.RegisterChildForm(plain);
                frame.RegisterChildForm(another);
                Assert.Same(frame, another.MdiParent);
                // Null is rejected both when registering and when unregistering.
                Assert.Throws<SolnovanInvalidParameterException>(() => frame.RegisterChildForm(null));
                Assert.Throws<SolnovanInvalidParameterException>(() => frame.UnRegisterChildForm(null));
            });
        }

        [Fact]
        public void NonMdiFrameOpensTheLogWindowModallyAndAgainAfterClosing()
        {
            TestFrame frame = Open(false);
            // A non-MDI frame refuses child forms and has no Window menu.
            Assert.Throws<SolnovanException>(() => Ui.Run(() => frame.RegisterChildForm(new Form())));
            Assert.Null(frame.MainMenuStrip.Items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == "&Window"));
            int opened = 0;
            Ui.Run(() =>
            {
                // Two rounds: each click must open the log window modally, and the second round
                // proves it opens again after the first one closed.
                for (int i = 0; i < 2; i++)
                {
                    Ui.When<FrmLogOutput>(w => { opened++; Assert.True(w.Modal); w.Close(); });
                    MenuItem(frame, "&Status", "&Log File Window").PerformClick();
                }
            });
            Assert.Equal(2, opened);
        }
    }
}
