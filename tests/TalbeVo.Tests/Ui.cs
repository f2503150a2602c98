using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestFramework("TalbeVo.Tests.UiTestFramework", "TalbeVo.Tests")]

namespace TalbeVo.Tests
{
    /// <summary>
    /// Runs every form on one UI thread with a message loop, and answers dialogs as a user would.
    /// </summary>
    public static class Ui
    {
        private static readonly Control _marshal;

        static Ui()
        {
            // Mono's file dialogs fall back to the desktop when their remembered folder is gone, and ask about a missing one.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            ManualResetEvent ready = new ManualResetEvent(false);
            Control marshal = null;
            Exception failure = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    marshal = new Control();
                    marshal.CreateControl();
                }
                catch (Exception e)
                {
                    // No display, say: the tests fail at once instead of waiting for a UI thread that is gone.
                    failure = e;
                }
                ready.Set();
                if (failure == null) Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            ready.WaitOne();
            if (failure != null) ExceptionDispatchInfo.Capture(failure).Throw();
            _marshal = marshal;
        }

        public static void Run(Action action)
        {
            Run<object>(() => { action(); return null; });
        }

        public static T Run<T>(Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            IAsyncResult call = _marshal.BeginInvoke((MethodInvoker)delegate
            {
                // The call carries the test thread's context; forms here post back to the UI thread.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                try { result = func(); }
                catch (Exception e) { error = e; }
            });
            Assert.True(call.AsyncWaitHandle.WaitOne(60000), "the UI did not answer in time");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            return result;
        }

        /// <summary>
        /// Once a visible form matching the test is open, runs the action on it (on the UI thread).
        /// </summary>
        public static void When<T>(Func<T, bool> match, Action<T> action) where T : Form
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public static void When<T>(Action<T> action) where T : Form
        {
            When<T>(f => true, action);
        }

        /// <summary>
        /// Once a message box is shown, keeps its text in the box given and presses its first button.
        /// </summary>
        public static void WhenMessageBox(string[] text)
        {
            When<Form>(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                text[0] = Field<string>(box, "msgbox_text");
                Field<Button[]>(box, "buttons")[0].PerformClick();
            });
        }

        /// <summary>
        /// Once a file dialog is shown, types the path and presses its Open or Save button.
        /// </summary>
        public static void WhenFileDialog(string path)
        {
            When<Form>(f => f.GetType().Name == "DialogForm", form =>
            {
                object dialog = Field<object>(form, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = path;
                Click(dialog, "openSaveButton");
            });
        }

        /// <summary>
        /// Pumps messages until the condition holds, for at most ten seconds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(condition(), "the condition was not met in time");
        }

        public static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null) return (T)field.GetValue(owner);
            }
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Click(object owner, string buttonName)
        {
            Field<Button>(owner, buttonName).PerformClick();
        }
    }

    /// <summary>
    /// Starts the UI thread before any test runs: Mono's WinForms posts every synchronization-context
    /// callback to the thread that created the first control.
    /// </summary>
    public class UiTestFramework : XunitTestFramework
    {
        public UiTestFramework(IMessageSink messageSink)
            : base(messageSink)
        {
            Ui.Run(() => { });
        }
    }
}
