/*
 * Exercises the support helpers through their public behaviour: linking a toolbar button with a
 * menu item, loading files into text boxes, tree node lookups, close-button toggling, dialog
 * wrappers and the embedded pictures, icons and animations. Tests that need a live window or
 * message loop go through Ui.Run, which executes them on the shared UI thread, and use Ui.WaitFor
 * to pump messages until the expected state appears. The other tests call the helpers directly on
 * the test thread.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.TalbeVo;
using Talrilia.TalbeVo.Animations;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Icons;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class SupportTests
    {
        [Fact]
        public void CreateLinkSharesPictureHandlersAndTags()
        {
            ToolStripButton button = new ToolStripButton();
            ToolStripMenuItem item = new ToolStripMenuItem();
            int clicks = 0, enabledChanges = 0;
            // Both controls are passed by ref. The asserts below expect each to get a 16x16
            // picture, the other control as its Tag, and the same click and enabled-changed
            // handlers.
            ToolStripItemLink.CreateLink(ref button, ref item, BitmapImage.Add,
                delegate { clicks++; }, null, delegate { enabledChanges++; });

            Assert.Equal(new Size(16, 16), button.Image.Size);
            Assert.Equal(new Size(16, 16), item.Image.Size);
            Assert.Same(item, button.Tag);
            Assert.Same(button, item.Tag);
            button.PerformClick();
            item.PerformClick();
            // Each control's click counts once, so 2 shows that the one handler is attached to
            // both controls.
            Assert.Equal(2, clicks);
            button.Enabled = false;
            item.Enabled = false;
            Assert.Equal(2, enabledChanges);

            ToolStripButton none = null;
            // A null button must be rejected before anything changes. The next assert checks that
            // the item's Tag still points at the earlier button.
            SolnovanInvalidParameterException error = Assert.Throws<SolnovanInvalidParameterException>(
                () => ToolStripItemLink.CreateLink(ref none, ref item, BitmapImage.Add, null, null, null));
            Assert.Same(button, item.Tag);
        }

        [Fact]
        public void LoadFileContentToTextBoxAppendsEveryLine()
        {
            string path = Path.GetTempFileName();
            // Only "\n" separates the lines, and the file has no trailing newline. The expected
            // text uses Environment.NewLine after every line, so the helper re-splits the lines
            // and terminates each one.
            File.WriteAllText(path, "one\ntwo");
            TextBox textBox = new TextBox { Multiline = true, Text = "old" };

            FormSupport.LoadFileContentToTextBox(ref textBox, path, true);
            // With true the old "old" text is gone, leaving just the file's two lines.
            Assert.Equal("one" + Environment.NewLine + "two" + Environment.NewLine, textBox.Text);
            FormSupport.LoadFileContentToTextBox(ref textBox, path, false);
            // With false the two lines are appended to the two already there, giving 4. Only
            // non-empty lines are counted because the trailing newline leaves an empty last entry
            // in Lines.
            Assert.Equal(4, textBox.Lines.Count(l => l.Length > 0));
        }

        [Fact]
        public void LoadFileContentToTextBoxRejectsBadInputAndKeepsTheBox()
        {
            TextBox textBox = new TextBox { Text = "kept" };
            Assert.Throws<SolnovanInvalidParameterException>(() => FormSupport.LoadFileContentToTextBox(ref textBox, "", true));
            // Assert.Throws matches the exact type, so a missing file raises the base
            // SolnovanException, not the parameter one. It carries the path as SupportData.
            SolnovanException missing = Assert.Throws<SolnovanException>(
                () => FormSupport.LoadFileContentToTextBox(ref textBox, "/no/such/file.txt", true));
            Assert.Equal("File does not exist", missing.Message);
            Assert.Equal("/no/such/file.txt", missing.SupportData);
            // Neither failed call touched the box.
            Assert.Equal("kept", textBox.Text);
            TextBox none = null;
            Assert.Throws<SolnovanInvalidParameterException>(() => FormSupport.LoadFileContentToTextBox(ref none, "x", true));
        }

        [Fact]
        public void TreeNodeHelpers()
        {
            TreeNode root = FormSupport.CreateTreeNode("root", BitmapImage.Database);
            TreeNode child = FormSupport.CreateTreeNode("child", BitmapImage.Table);
            TreeNode leaf = new TreeNode("leaf");
            root.Nodes.Add(child);
            child.Nodes.Add(leaf);
            TreeView treeView = new TreeView();
            treeView.Nodes.Add(root);

            // The node's image index is the enum value itself, for both normal and selected state.
            Assert.Equal((int)BitmapImage.Database, root.ImageIndex);
            Assert.Equal((int)BitmapImage.Database, root.SelectedImageIndex);
            // The helper walks up two parents from the leaf. A root node returns itself.
            Assert.Same(root, FormSupport.GetRootNode(leaf));
            Assert.Same(root, FormSupport.GetRootNode(root));
            Assert.Throws<SolnovanInvalidParameterException>(() => FormSupport.GetRootNode(null));
            // A null tree view yields null rather than an exception.
            Assert.Null(FormSupport.SelectClickedNode(null));
        }

        [Fact]
        public void SelectClickedNodeSelectsTheNodeUnderTheCursor()
        {
            // Hit-testing needs a shown window and a real cursor, so the whole test runs on the UI
            // thread.
            Ui.Run(() =>
            {
                using (Form form = new Form())
                {
                    TreeView treeView = new TreeView { Dock = DockStyle.Fill };
                    TreeNode first = treeView.Nodes.Add("first");
                    TreeNode second = treeView.Nodes.Add("second");
                    form.Controls.Add(treeView);
                    form.Show();
                    Rectangle bounds = second.Bounds;
                    // The point is 2 pixels inside the second node's row, halfway down, converted
                    // from tree coordinates to screen coordinates.
                    Cursor.Position = treeView.PointToScreen(new Point(bounds.X + 2, bounds.Y + bounds.Height / 2));
                    // Layout and the cursor move may lag, so messages are pumped for up to ten
                    // seconds until the node under the cursor is selected.
                    Ui.WaitFor(() => FormSupport.SelectClickedNode(treeView) == second);
                    Assert.Same(second, treeView.SelectedNode);
                    // This point is near the bottom of the filled tree, below both nodes, so no
                    // node is under the cursor.
                    Cursor.Position = treeView.PointToScreen(new Point(2, treeView.Height - 2));
                    Ui.WaitFor(() => FormSupport.SelectClickedNode(treeView) == null);
                }
            });
        }

        [Fact]
        public void TextBoxAppendLineAddsALineAndIgnoresNull()
        {
            TextBox textBox = new TextBox { Multiline = true };
            FormSupport.TextBoxAppendLine(textBox, "a");
            FormSupport.TextBoxAppendLine(textBox, null);
            FormSupport.TextBoxAppendLine(null, "b");
            // Only "a" and one newline remain: a null line and a null box are both ignored.
            Assert.Equal("a" + Environment.NewLine, textBox.Text);
        }

        [Fact]
        public void CloseButtonCanBeDisabledAndEnabledUnderMono()
        {
            // This test only requires that disabling, re-enabling and a null form do not throw on
            // a shown form.
            Ui.Run(() =>
            {
                using (Form form = new Form())
                {
                    form.Show();
                    FormSupport.DisableFormCloseButton(form);
                    FormSupport.EnableFormCloseButton(form);
                    FormSupport.DisableFormCloseButton(null);
                }
            });
        }

        [Fact]
        public void DialogWrappersAnswerCancelToNullArguments()
        {
            string path = null;
            // A null path, a null title and a null filter each make the wrappers answer Cancel.
            Assert.Equal(DialogResult.Cancel, FormSupport.ShowFolderBrowserDialog(ref path, "title", true));
            path = "";
            Assert.Equal(DialogResult.Cancel, FormSupport.ShowFolderBrowserDialog(ref path, null, true));
            Assert.Equal(DialogResult.Cancel, FormSupport.ShowOpenFileDialog(ref path, "title", true, true, null, "txt"));
        }

        [Fact]
        public void EveryPictureIsEmbedded()
        {
            BitmapImage[] images = (BitmapImage[])Enum.GetValues(typeof(BitmapImage));
            // The count, together with each index equalling its value, pins the enum values to
            // 0..87 in image-list order. That is why 88 below is out of range and gives null.
            Assert.Equal(88, images.Length);
            Assert.Equal(88, BitmapSupport.ImageList.Images.Count);
            foreach (BitmapImage image in images)
            {
                Assert.NotNull(BitmapSupport.GetBitmap(image));
                Assert.Equal((int)image, BitmapSupport.GetImageIndex(image));
            }
            Assert.Equal(new Size(48, 48), BitmapSupport.GetBitmap(BitmapImage.ErrorButton48).Size);
            Assert.Equal(new Size(64, 64), BitmapSupport.GetBitmap(BitmapImage.UserDefault64x64).Size);
            Assert.Null(BitmapSupport.GetBitmap((BitmapImage)88));

            foreach (IconImage icon in Enum.GetValues(typeof(IconImage)))
            {
                // Default is skipped because GetIcon throws for it, as asserted after the loop.
                if (icon != IconImage.Default) Assert.Equal(16, IconSupport.GetIcon(icon).Width);
            }
            Assert.Throws<SolnovanException>(() => IconSupport.GetIcon(IconImage.Default));

            foreach (AnimationImage animation in Enum.GetValues(typeof(AnimationImage)))
            {
                Assert.NotNull(AnimationSupport.GetAnimation(animation));
            }
            // Casting 3 to AnimationImage must make GetAnimation throw SolnovanException.
            Assert.Throws<SolnovanException>(() => AnimationSupport.GetAnimation((AnimationImage)3));
        }
    }
}
