/*
 * Checks the forms that run methods by name. FrmGenericMethodListExecute works through a list of
 * named delegates and closes itself, and FormSupport.ModalGenericMethodDelegateExecute runs one
 * method with arguments and returns a GenericMethodResult. Steps supplies the methods; its Ran
 * list records which list methods finished, while Failure and Release let a test make the second
 * method throw or hold the first one open. The last tests check that ExToolStripComboBox takes its
 * entries from a NamedItemCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.CustomCollections;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Support.Classes;
using Talrilia.TalbeVo;
using Talrilia.TalbeVo.ExtendedControls;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class MethodExecuteTests
    {
        /// <summary>
        /// Delegates find these methods by name, so the names must match the strings RunList
        /// passes.
        /// </summary>
        public class Steps
        {
            /// <summary>
            /// Guarded by the lock in Log because the methods run on the worker; the tests read it
            /// only after the dialog has closed.
            /// </summary>
            public readonly List<string> Ran = new List<string>();
            public Exception Failure;
            public ManualResetEvent Release;
            /// <summary>
            /// Volatile because the running method sets it while the test's condition reads it.
            /// </summary>
            public volatile bool Started;

            /// <summary>
            /// Waits up to ten seconds when Release is given, which leaves time to cancel while
            /// this step still runs.
            /// </summary>
            public void First() { Started = true; if (Release != null) Release.WaitOne(10000); Log("First"); }
            /// <summary>
            /// Throws the preset exception before logging, so a failing Second never appears in
            /// Ran.
            /// </summary>
            public void Second() { if (Failure != null) throw Failure; Log("Second"); }
            public void Third() { Log("Third"); }
            public int Add(int a, int b) { return a + b; }
            /// <summary>
            /// With b zero this throws DivideByZeroException, the error the modal tests expect
            /// back.
            /// </summary>
            public int Divide(int a, int b) { return a / b; }
            private void Log(string name) { lock (Ran) Ran.Add(name); }
        }

        /// <summary>
        /// Builds the list form with three entries named "First step" to "Third step", lets the
        /// test prepare it, then shows it modally and returns how it closed.
        /// </summary>
        private static DialogResult RunList(Steps steps, Action<FrmGenericMethodListExecute> user)
        {
            return Ui.Run(() =>
            {
                FrmGenericMethodListExecute form = new FrmGenericMethodListExecute();
                foreach (string name in new[] { "First", "Second", "Third" })
                    form.MethodDelegateCollection.Add(name + " step", AsyncMethod.CreateGenericDelegate(name, steps));
                if (user != null) user(form);
                return form.ShowDialog();
            });
        }

        [Fact]
        public void ListRunsAllMethodsInOrderAndClosesItselfWithOk()
        {
            Steps steps = new Steps();
            // The worker touches the form's controls only through Invoke.
            Control.CheckForIllegalCrossThreadCalls = true;
            try { Assert.Equal(DialogResult.OK, RunList(steps, null)); }
            finally { Control.CheckForIllegalCrossThreadCalls = false; }
            Assert.Equal(new[] { "First", "Second", "Third" }, steps.Ran);
        }

        [Fact]
        public void ListStopsAtFailureShowsDetailAndOkButtonEndsWithCancel()
        {
            // Second throws, so the run stops after First.
            Steps steps = new Steps { Failure = new InvalidOperationException("disk full") };
            string info = null, button = null;
            Exception kept = null;
            DialogResult result = RunList(steps, form => Ui.When<FrmDetailError>(detail =>
            {
                info = detail.AdditionalInformation;
                // The list form is handled only once the detail dialog is hidden, so its button is
                // read in the error state.
                Ui.When<FrmGenericMethodListExecute>(f => !detail.Visible, f =>
                {
                    button = Ui.Field<Button>(f, "_buttonCancel").Text;
                    kept = Ui.Field<Exception>(f, "_errorException");
                    Ui.Click(f, "_buttonCancel");
                });
                Ui.Click(detail, "_buttonOK");
            }));
            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(new[] { "First" }, steps.Ran);
            // The form keeps the very exception thrown, not a copy.
            Assert.Same(steps.Failure, kept);
            Assert.Equal("disk full", info);
            // After a failure the cancel button reads OK, yet closing through it gives Cancel.
            Assert.Equal("OK", button);
        }

        [Fact]
        public void CancelLetsTheRunningMethodFinishAndRunsNoMore()
        {
            Steps steps = new Steps { Release = new ManualResetEvent(false) };
            // Cancel is clicked only once First has started; First is then released to finish.
            DialogResult result = RunList(steps, form => Ui.When<FrmGenericMethodListExecute>(f => steps.Started, f =>
            {
                Ui.Click(f, "_buttonCancel");
                steps.Release.Set();
            }));
            // Cancelling while a method runs still ends with OK after that method finishes; Second
            // and Third never run.
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(new[] { "First" }, steps.Ran);
        }

        [Fact]
        public void ModalExecuteHandsBackTheMethodsResult()
        {
            // Add receives 2 and 3, so the result holds 5.
            GenericMethodResult result = Ui.Run(() => FormSupport.ModalGenericMethodDelegateExecute("Adding", "Add", new Steps(), 2, 3));
            Assert.Equal(5, result.GetResult());
        }

        [Fact]
        public void ModalExecuteShowsDetailAndResultRethrowsTheError()
        {
            string info = null;
            GenericMethodResult result = Ui.Run(() =>
            {
                Ui.When<FrmDetailError>(detail =>
                {
                    info = detail.AdditionalInformation;
                    Ui.Click(detail, "_buttonOK");
                });
                return FormSupport.ModalGenericMethodDelegateExecute("Dividing", "Divide", new Steps(), 1, 0);
            });
            // The error stays in the result and GetResult throws it again, with the same message
            // the detail dialog showed.
            DivideByZeroException error = Assert.Throws<DivideByZeroException>(() => result.GetResult());
            Assert.Equal(error.Message, info);
        }

        [Fact]
        public void ModalExecuteRejectsEmptyAndUnknownMethodNames()
        {
            // An empty name fails as an invalid parameter; an unknown name fails with
            // SolnovanException.
            Assert.Throws<SolnovanInvalidParameterException>(() =>
                Ui.Run(() => FormSupport.ModalGenericMethodDelegateExecute("Op", "", new Steps())));
            Assert.Throws<SolnovanException>(() =>
                Ui.Run(() => FormSupport.ModalGenericMethodDelegateExecute("Op", "Missing", new Steps())));
        }

        private static string[] Listed(ExToolStripComboBox combo)
        {
            return combo.Items.Cast<object>().Select(item => item.ToString()).ToArray();
        }

        [Fact]
        public void ComboListsExactlyTheCollectionNamesInOrder()
        {
            string[] listed = Ui.Run(() =>
            {
                ExToolStripComboBox combo = new ExToolStripComboBox("combo");
                combo.Items.Add("old");
                NamedItemCollection named = new NamedItemCollection(typeof(int), false);
                named.Add("zeta", 1);
                named.Add("alpha", 2);
                // Setting the collection drops the existing "old" entry and lists the names in
                // insertion order, zeta before alpha, not sorted.
                combo.SetItemCollection(named);
                return Listed(combo);
            });
            Assert.Equal(new[] { "zeta", "alpha" }, listed);
        }

        [Fact]
        public void ComboRejectsNullAndKeepsItsItems()
        {
            string[] listed = Ui.Run(() =>
            {
                ExToolStripComboBox combo = new ExToolStripComboBox();
                combo.Items.Add("old");
                // A null collection throws and the existing items stay.
                Assert.Throws<SolnovanInvalidParameterException>(() => combo.SetItemCollection(null));
                return Listed(combo);
            });
            Assert.Equal(new[] { "old" }, listed);
        }
    }
}
