/*
 * Tests the property-editing dialogs and three UITypeEditors. FormSupport.ShowObjectPropertiesForm
 * takes the object by ref. An ObjectProperties object is edited as a copy in FrmObjectProperties
 * and handed back only on OK, with its Error text shown as a warning when validity is asserted; a
 * plain object such as Holder is shown as it is in FrmPropertyGrid. The editor tests host a real
 * PropertyGrid, find the property's grid item with Find and call the editor through Edit. Holder
 * ties each property to its editor with an Editor attribute.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Talrilia.CALLAREL_Operations.CustomCollections;
using Talrilia.CALLAREL_Operations.Exceptions;
using Talrilia.CALLAREL_Operations.Serialize;
using Talrilia.TalbeVo;
using Talrilia.TalbeVo.Editors;
using Talrilia.TalbeVo.Support;
using Xunit;

namespace TalbeVo.Tests
{
    public class PropertyEditingTests
    {
        public class Settings : ObjectProperties
        {
            public string Host { get; set; }
            /// <summary>
            /// A new Settings with no Host gives "Host is required"; any non-empty Host gives null.
            /// </summary>
            public override string Error { get { return string.IsNullOrEmpty(Host) ? "Host is required" : null; } }
        }

        public class Holder
        {
            /// <summary>
            /// Each Editor attribute names the UITypeEditor for the property; Edit reads it back
            /// through GetEditor.
            /// </summary>
            [Editor(typeof(StringCollectionEditor), typeof(UITypeEditor))] public StringCollection Lines { get; set; }
            [Editor(typeof(ItemCollectionEditor), typeof(UITypeEditor))] public ItemCollection Items { get; set; }
            [Editor(typeof(ObjectPropertiesEditor), typeof(UITypeEditor))] public Settings Options { get; set; }
        }

        /// <summary>
        /// obj is passed on by ref, so the returned tuple carries whichever object the form handed
        /// back, the original or a copy.
        /// </summary>
        private static (DialogResult, object) ShowProperties(object obj, bool assertValidity, Action<FrmPropertyGrid> user)
        {
            return Ui.Run(() =>
            {
                Ui.When(user);
                DialogResult result = FormSupport.ShowObjectPropertiesForm(ref obj, "Server", assertValidity);
                return (result, obj);
            });
        }

        /// <summary>
        /// Works on whatever object the form shows; for FrmObjectProperties that is the copy, as
        /// the asserts on the original show.
        /// </summary>
        private static void SetHost(FrmPropertyGrid form, string host)
        {
            ((Settings)form.SelectedObject).Host = host;
        }

        [Fact]
        public void ObjectPropertiesOkHandsBackEditedCopyAndKeepsOriginal()
        {
            Settings original = new Settings { Host = "alpha" };
            Type shown = null;
            string title = null;
            var (result, obj) = ShowProperties(original, false, f =>
            {
                shown = f.GetType();
                title = f.Text;
                ((Settings)((FrmObjectProperties)f).SelectedProperties).Host = "beta";
                Ui.Click(f, "_buttonOK");
            });
            Assert.Equal(typeof(FrmObjectProperties), shown);
            Assert.Equal("Server", title);
            Assert.Equal(DialogResult.OK, result);
            // OK returns a new object carrying the edit, while the original keeps alpha.
            Assert.NotSame(original, obj);
            Assert.Equal("beta", ((Settings)obj).Host);
            Assert.Equal("alpha", original.Host);
        }

        [Fact]
        public void ObjectPropertiesCancelHandsBackOriginalUntouched()
        {
            Settings original = new Settings { Host = "alpha" };
            var (result, obj) = ShowProperties(original, false, f =>
            {
                SetHost(f, "beta");
                Ui.Click(f, "_buttonCancel");
            });
            Assert.Equal(DialogResult.Cancel, result);
            // Cancel hands back the same reference, and the edit made on the shown object never
            // reached it.
            Assert.Same(original, obj);
            Assert.Equal("alpha", original.Host);
        }

        [Fact]
        public void InvalidObjectIsWarnedAboutAndDialogStaysOpen()
        {
            string[] warning = new string[1];
            // assertValidity is true, so OK with an empty Host is refused.
            var (result, obj) = ShowProperties(new Settings(), true, f =>
            {
                Ui.WhenMessageBox(warning);
                Ui.Click(f, "_buttonOK");
                // Once the warning is in, the dialog that is still open gets a valid Host and is
                // confirmed.
                Ui.When<FrmObjectProperties>(g => warning[0] != null, g =>
                {
                    SetHost(g, "gamma");
                    Ui.Click(g, "_buttonOK");
                });
            });
            Assert.Equal("Host is required", warning[0]);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("gamma", ((Settings)obj).Host);
        }

        [Fact]
        public void PlainObjectOpensPropertyGridAndOkHandsBackSameObject()
        {
            Holder holder = new Holder();
            Type shown = null;
            string title = null;
            var (result, obj) = ShowProperties(holder, false, f =>
            {
                shown = f.GetType();
                title = f.Text;
                Ui.Click(f, "_buttonOK");
            });
            Assert.Equal(typeof(FrmPropertyGrid), shown);
            Assert.Equal("Server", title);
            Assert.Equal(DialogResult.OK, result);
            // No copy is made for a plain object: the same instance comes back.
            Assert.Same(holder, obj);
        }

        [Fact]
        public void ShowObjectPropertiesRejectsNull()
        {
            object none = null;
            // Null is rejected before any form is shown.
            Assert.Throws<SolnovanInvalidParameterException>(() => FormSupport.ShowObjectPropertiesForm(ref none, "Server", false));
        }

        /// <summary>
        /// Calls the property's editor as the grid's button does: the grid item is the context, and the
        /// services are the item's own plus the grid's editor service (Mono's grid item has none of its
        /// own). Without a user answer it passes no service provider at all.
        /// </summary>
        private static object Edit<TForm>(Holder holder, string property, Action<TForm> user) where TForm : Form
        {
            return Ui.Run(() =>
            {
                using (Form host = new Form())
                {
                    PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill };
                    host.Controls.Add(grid);
                    host.Show();
                    grid.SelectedObject = holder;
                    // SelectedGridItem may be any item, so the walk climbs to the root before
                    // searching.
                    GridItem root = grid.SelectedGridItem;
                    while (root.Parent != null) root = root.Parent;
                    GridItem item = Find(root, property);
                    // Any service not added here is asked of the grid item itself.
                    ServiceContainer services = new ServiceContainer((IServiceProvider)item);
                    services.AddService(typeof(IWindowsFormsEditorService), Ui.Field<object>(grid, "property_grid_view"));
                    UITypeEditor editor = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                    if (user != null) Ui.When(user);
                    // The grid item also serves as the type-descriptor context, and its current
                    // value is the starting value.
                    return editor.EditValue((ITypeDescriptorContext)item, user == null ? null : services, item.Value);
                }
            });
        }

        /// <summary>
        /// Depth-first search for the item whose descriptor has the given name; category items have
        /// no descriptor and are only searched through. Select is lazy, so FirstOrDefault stops at
        /// the first match and gives null when there is none.
        /// </summary>
        private static GridItem Find(GridItem parent, string label)
        {
            if (parent.PropertyDescriptor != null && parent.PropertyDescriptor.Name == label) return parent;
            return parent.GridItems.Cast<GridItem>().Select(child => Find(child, label)).FirstOrDefault(found => found != null);
        }

        [Fact]
        public void StringCollectionEditorOkReturnsTheTypedLines()
        {
            string title = null;
            string[] loaded = null;
            object value = Edit<FrmStringCollectionEditor>(new Holder { Lines = new StringCollection { "old" } }, "Lines", f =>
            {
                title = f.Text;
                TextBox text = Ui.Field<TextBox>(f, "_textBox");
                // The editor starts from the property's current lines.
                loaded = text.Lines;
                text.Lines = new[] { "one", "two" };
                Ui.Click(f, "_buttonOK");
            });
            // The caption is Edit followed by the property name.
            Assert.Equal("Edit Lines", title);
            Assert.Equal(new[] { "old" }, loaded);
            Assert.Equal(new[] { "one", "two" }, Assert.IsType<StringCollection>(value));
        }

        [Fact]
        public void ItemCollectionEditorAddsAndRemovesItems()
        {
            string title = null;
            object value = Edit<FrmItemCollectionEditor>(new Holder { Items = new ItemCollection { "a" } }, "Items", f =>
            {
                title = f.Text;
                TextBox text = Ui.Field<TextBox>(f, "_textBoxItem");
                // The empty entry is ignored: "a" plus b and c gives a, b, c, and removing index 0
                // leaves b, c.
                foreach (string typed in new[] { "b", "", "c" })
                {
                    text.Text = typed;
                    Ui.Click(f, "_buttonAdd");
                }
                Ui.Field<ListBox>(f, "_listBox").SelectedIndex = 0;
                Ui.Click(f, "_buttonRemove");
                Ui.Click(f, "_buttonOK");
            });
            Assert.Equal("Edit Items", title);
            Assert.Equal(new object[] { "b", "c" }, Assert.IsType<ItemCollection>(value));
        }

        [Fact]
        public void ObjectPropertiesEditorOkReturnsTheEditedCopy()
        {
            Settings old = new Settings { Host = "alpha" };
            string title = null;
            object value = Edit<FrmObjectProperties>(new Holder { Options = old }, "Options", f =>
            {
                title = f.Text;
                SetHost(f, "beta");
                Ui.Click(f, "_buttonOK");
            });
            Assert.Equal("Edit Options", title);
            // The editor also works on a copy and returns it on OK, while the old object keeps
            // alpha.
            Assert.NotSame(old, value);
            Assert.Equal("beta", Assert.IsType<Settings>(value).Host);
            Assert.Equal("alpha", old.Host);
        }

        [Fact]
        public void EditorsCancelReturnTheOldValue()
        {
            Holder holder = new Holder { Lines = new StringCollection(), Items = new ItemCollection(), Options = new Settings { Host = "alpha" } };
            // Cancel returns the very instance passed in; for Options the edit on the shown object
            // leaves holder.Options at alpha.
            Assert.Same(holder.Lines, Edit<FrmStringCollectionEditor>(holder, "Lines", f =>
            {
                Ui.Field<TextBox>(f, "_textBox").Text = "typed";
                Ui.Click(f, "_buttonCancel");
            }));
            Assert.Same(holder.Items, Edit<FrmItemCollectionEditor>(holder, "Items", f => Ui.Click(f, "_buttonCancel")));
            Assert.Same(holder.Options, Edit<FrmObjectProperties>(holder, "Options", f =>
            {
                SetHost(f, "beta");
                Ui.Click(f, "_buttonCancel");
            }));
            Assert.Equal("alpha", holder.Options.Host);
        }

        [Fact]
        public void EditorsWithoutServiceProviderReturnNull()
        {
            Holder holder = new Holder { Lines = new StringCollection(), Items = new ItemCollection(), Options = new Settings() };
            // With no service provider, each editor returns null and opens no form.
            foreach (string property in new[] { "Lines", "Items", "Options" })
                Assert.Null(Edit<Form>(holder, property, null));
        }
    }
}
