/*
 * Drives the database item picker dialog over a fixed two-database configuration. It checks how
 * deep the tree goes, which images the nodes carry, how a preset item is shown and which nodes the
 * accept button takes. Each test builds the form and hands Show an action that reads the tree and
 * presses a button. The test then asserts, once ShowDialog has returned, on what the action
 * captured. All flattens the tree so the checks can find nodes by level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Talrilia.CALLAREL_Softwin3.Config;
using Talrilia.CALLAREL_Softwin3.Config.Database;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class DatabaseItemPickerTests
    {
        /// <summary>
        /// The tests rely on these levels: the tree's root node is level 0, databases 1, tables 2
        /// and fields 3. Sales holds Orders (Id, Total) and Customers (Name), and Stock holds Items
        /// (Sku).
        /// </summary>
        private readonly Softwin3Config _config = new Softwin3Config
        {
            DatabaseArray = new[]
            {
                new Softwin3Database("Sales", new Softwin3Table("Orders", new Softwin3Field("Id"), new Softwin3Field("Total")),
                    new Softwin3Table("Customers", new Softwin3Field("Name"))),
                new Softwin3Database("Stock", new Softwin3Table("Items", new Softwin3Field("Sku")))
            }
        };

        [Theory]
        [InlineData(DatabaseItemType.Database, "Select Database", 1)]
        [InlineData(DatabaseItemType.Table, "Select Table", 2)]
        [InlineData(DatabaseItemType.Field, "Select Field", 3)]
        public void TreeGoesOnlyAsDeepAsTheSelectionTypeNeeds(DatabaseItemType type, string title, int depth)
        {
            // Filled inside the dialog and checked after it closes, so the asserts run outside the
            // form's action.
            string text = null;
            List<TreeNode> nodes = null;
            Show(new FrmSelectSoftwin3DatabaseItem { Softwin3Config = _config, SelectionType = type }, (f, tree) =>
            {
                text = f.Text;
                nodes = All(tree.Nodes).ToList();
                Ui.Click(f, "_buttonCancel");
            });
            // Indexed by level minus one: a table node at level 2 must show images[1], the table
            // image. The root at level 0 is left out of the check.
            BitmapImage[] images = { BitmapImage.Database, BitmapImage.Table, BitmapImage.TableCellField };
            Assert.Equal(title, text);
            // The deepest level equals the depth the kind needs: a Table picker has no field
            // nodes, so its deepest nodes are tables at level 2.
            Assert.Equal(depth, nodes.Max(n => n.Level));
            Assert.All(nodes.Where(n => n.Level > 0),
                n => Assert.Equal(BitmapSupport.GetImageIndex(images[n.Level - 1]), n.ImageIndex));
        }

        [Theory]
        [InlineData(DatabaseItemType.Database)]
        [InlineData(DatabaseItemType.Table)]
        [InlineData(DatabaseItemType.Field)]
        public void PreselectedItemIsSelectedWithParentExpandedAndCancelKeepsIt(DatabaseItemType type)
        {
            // A separate Stock/Items/Sku tree that equals the config's items by kind, name and
            // parent chain but holds other objects. The picker must therefore find the node by
            // Equals, not by reference.
            Softwin3DatabaseItem sku = new Softwin3Database("Stock", new Softwin3Table("Items", new Softwin3Field("Sku"))).TableArray[0].FieldArray[0];
            // Field picks Sku, Table its table Items, and Database the Stock database.
            Softwin3DatabaseItem wanted = type == DatabaseItemType.Field ? sku : type == DatabaseItemType.Table ? sku.Parent : sku.Parent.Parent;
            FrmSelectSoftwin3DatabaseItem picker = new FrmSelectSoftwin3DatabaseItem
                { Softwin3Config = _config, SelectionType = type, SelectedDatabaseItem = wanted };
            object selected = null;
            bool expanded = false;
            DialogResult result = Show(picker, (f, tree) =>
            {
                selected = tree.SelectedNode?.Tag;
                // For a database the parent is the root node, which must be expanded as well.
                expanded = tree.SelectedNode?.Parent?.IsExpanded == true;
                // Moves the selection before cancelling. (int)type + 1 is the level of the chosen
                // kind, so Field (2) picks the first node at level 3, the Id field of Orders.
                tree.SelectedNode = All(tree.Nodes).First(n => n.Level == (int)type + 1);
                Ui.Click(f, "_buttonCancel");
            });
            // Equal by value but not the same instance, because the selected node carries the
            // config's item, not the one handed in.
            Assert.Equal(wanted, selected);
            Assert.NotSame(wanted, selected);
            Assert.True(expanded);
            Assert.Equal(DialogResult.Cancel, result);
            // Cancel must leave the preset item untouched even though the selection moved.
            Assert.Same(wanted, picker.SelectedDatabaseItem);
        }

        [Fact]
        public void AcceptRefusesRootAndOtherKindsAndTakesTheRightKind()
        {
            FrmSelectSoftwin3DatabaseItem picker = new FrmSelectSoftwin3DatabaseItem { Softwin3Config = _config, SelectionType = DatabaseItemType.Table };
            // One-slot arrays that receive the text of the message box each refused click raises.
            string[] onRoot = new string[1], onDatabase = new string[1];
            bool open = false;
            DialogResult result = Show(picker, (f, tree) =>
            {
                TreeNode root = tree.Nodes[0];
                // Set before each click so its warning is caught. The root and a database are both
                // the wrong kind for a Table picker.
                Ui.WhenMessageBox(onRoot);
                tree.SelectedNode = root;
                Ui.Click(f, "_buttonAccept");
                Ui.WhenMessageBox(onDatabase);
                tree.SelectedNode = root.Nodes[0];
                Ui.Click(f, "_buttonAccept");
                // After the refused accepts, the form must still be showing with no dialog result.
                open = f.Visible && f.DialogResult == DialogResult.None;
                // Nodes[0].Nodes[1] is the second table of Sales, Customers, which the last assert
                // expects back.
                tree.SelectedNode = root.Nodes[0].Nodes[1];
                Ui.Click(f, "_buttonAccept");
            });
            Assert.Equal("Please select a valid item", onRoot[0]);
            Assert.Equal("Please select a valid item", onDatabase[0]);
            Assert.True(open);
            Assert.Equal(DialogResult.OK, result);
            // The picker hands back the configuration's own table object.
            Assert.Same(_config.DatabaseArray[0].TableArray[1], picker.SelectedDatabaseItem);
        }

        /// <summary>
        /// Registers the action before ShowDialog, since ShowDialog blocks until the form closes.
        /// The action gets the form and its private tree view.
        /// </summary>
        private static DialogResult Show(FrmSelectSoftwin3DatabaseItem picker, Action<FrmSelectSoftwin3DatabaseItem, TreeView> action)
        {
            return Ui.Run(() =>
            {
                Ui.When<FrmSelectSoftwin3DatabaseItem>(f => action(f, Ui.Field<TreeView>(f, "_treeView")));
                return picker.ShowDialog();
            });
        }

        /// <summary>
        /// Depth-first: each node comes before all of its descendants, so a search by level finds
        /// the node in the first branch.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }
    }
}
