/*
 * Lets the user pick one database, table or field from the Softwin3 configuration in a modal tree
 * dialog. Before showing it, the caller sets SelectionType and can also set SelectedDatabaseItem
 * to preselect an item, or Softwin3Config to use something other than the global instance. Load
 * builds the tree once, stopping at the depth that SelectionType asks for and storing each config
 * object in its node's Tag. Accept checks the chosen node against SelectionType, stores its Tag in
 * SelectedDatabaseItem and closes with OK, which the caller then reads.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Talrilia.TalbeVo.Bitmaps;
using Talrilia.TalbeVo.Icons;
using Talrilia.CALLAREL_Softwin3.Config;
using Talrilia.CALLAREL_Softwin3.Config.Database;

namespace Talrilia.TalbeVo.Support
{
    public class FrmSelectSoftwin3DatabaseItem : Form
    {
        private IContainer components;
        private TreeView _treeView;
        /// <summary>
        /// Defaults to the global configuration. Load reads it only once, so a replacement set
        /// after the form has loaded won't reach the tree.
        /// </summary>
        protected Softwin3Config _softwin3Config = Softwin3Config.GlobalInstance;
        private Button _buttonCancel;
        private Button _buttonAccept;
        /// <summary>
        /// Decides both how deep the tree goes and which node level Accept allows.
        /// </summary>
        private DatabaseItemType _selectionType;
        /// <summary>
        /// Works both ways: it is read on Load to preselect a node and written by Accept with the
        /// user's choice.
        /// </summary>
        private Softwin3DatabaseItem _selectedDatabaseItem;

        // ************************************************************
        // Constructor
        // ************************************************************
        public FrmSelectSoftwin3DatabaseItem()
        {
            InitializeComponent();
        }
        
        // ************************************************************
        // Form events
        // ************************************************************

        private void FrmSelectSoftwin3DatabaseItem_Load(object sender, EventArgs e)
        {
            // Any value not listed here keeps the designer title "Select Database Item".
            switch(_selectionType)
            {
                case DatabaseItemType.Database:
                    Text = "Select Database";
                    break;
                case DatabaseItemType.Table:
                    Text = "Select Table";
                    break;
                case DatabaseItemType.Field:
                    Text = "Select Field";
                    break;
            }
          
            Icon = IconSupport.GetIcon(IconImage.Properties);
            _treeView.ImageList = BitmapSupport.ImageList;
            // The root sits at level 0 and has no Tag. Databases sit at level 1, tables at 2 and
            // fields at 3.
            TreeNode configNode = _treeView.Nodes.Add("Config", "Softwin3 Configuration");

            foreach (Softwin3Database database in _softwin3Config.DatabaseArray)
            {
                TreeNode databaseNode = FormSupport.CreateTreeNode(database.Name, BitmapImage.Database);

                databaseNode.Tag = database;
                configNode.Nodes.Add(databaseNode);

                // A preselected item is found with Equals. Its parent is expanded so the node is
                // visible, and if several nodes match, the last one added stays selected.
                if (_selectedDatabaseItem != null && _selectedDatabaseItem.Equals(database))
                {
                    databaseNode.Parent.Expand();
                    _treeView.SelectedNode = databaseNode;
                }

                // With SelectionType Database, no table nodes are built, so only databases can be
                // picked; Table likewise skips the field nodes.
                if ( _selectionType != DatabaseItemType.Database )
                {
                    foreach (Softwin3Table table in database.TableArray)
                    {
                        TreeNode tableNode = FormSupport.CreateTreeNode(table.Name, BitmapImage.Table);

                        tableNode.Tag = table;
                        databaseNode.Nodes.Add(tableNode);
                        
                        if (_selectedDatabaseItem != null && _selectedDatabaseItem.Equals(table))
                        {
                            tableNode.Parent.Expand();
                            _treeView.SelectedNode = tableNode;
                        }

                        if ( _selectionType != DatabaseItemType.Table )
                        {
                            foreach (Softwin3Field field in table.FieldArray)
                            {
                                TreeNode fieldNode = FormSupport.CreateTreeNode(field.Name, BitmapImage.TableCellField);

                                fieldNode.Tag = field;
                                tableNode.Nodes.Add(fieldNode);

                                if (_selectedDatabaseItem != null && _selectedDatabaseItem.Equals(field))
                                {
                                    fieldNode.Parent.Expand();
                                    _treeView.SelectedNode = fieldNode;
                                }
                            }
                        }
                    }
                }
            }

            configNode.Expand();
        }

        private void _buttonAccept_Click(object sender, EventArgs e)
        {
            // Before accept verify if selected item is a valid item
            if( _treeView.SelectedNode.Level == 0 || ((Softwin3DatabaseItem)_treeView.SelectedNode.Tag).ItemType != _selectionType )
            {
                FormSupport.ShowErrorDialog("Please select a valid item", null);
                return;
            }

            _selectedDatabaseItem = (Softwin3DatabaseItem)_treeView.SelectedNode.Tag;
            
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }


        private void _buttonCancel_Click(object sender, EventArgs e)
        {
            // SelectedDatabaseItem is left as it was, so after a Cancel it still holds any
            // preselected value.
            DialogResult = DialogResult.Cancel;    
        }
        

        // ************************************************************
        // Properties
        // ************************************************************
        public Softwin3Config Softwin3Config
        {
            // The tree is built from this config on Load, so assign a replacement before the
            // dialog is shown.
            get { return _softwin3Config;  }
            set { _softwin3Config = value; }
        }

        public DatabaseItemType SelectionType
        {
            get { return _selectionType;  }
            set { _selectionType = value; }
        }

        public Softwin3DatabaseItem SelectedDatabaseItem
        {
            get { return _selectedDatabaseItem;  }
            set { _selectedDatabaseItem = value; }
        }

        // ************************************************************
        // Windows Form Designer Generated
        // ************************************************************
        protected override void Dispose( bool disposing )
        {
            // Standard designer disposal: when disposing is true, the component container is
            // released before the base form.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this._treeView = new System.Windows.Forms.TreeView();
            this._buttonCancel = new System.Windows.Forms.Button();
            this._buttonAccept = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // _treeView
            // 
            this._treeView.Dock = System.Windows.Forms.DockStyle.Top;
            this._treeView.Location = new System.Drawing.Point(0, 0);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(539, 426);
            this._treeView.TabIndex = 0;
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(452, 432);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(75, 23);
            this._buttonCancel.TabIndex = 1;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this._buttonCancel_Click);
            // 
            // _buttonAccept
            // 
            this._buttonAccept.Location = new System.Drawing.Point(371, 432);
            this._buttonAccept.Name = "_buttonAccept";
            this._buttonAccept.Size = new System.Drawing.Size(75, 23);
            this._buttonAccept.TabIndex = 2;
            this._buttonAccept.Text = "Accept";
            this._buttonAccept.UseVisualStyleBackColor = true;
            this._buttonAccept.Click += new System.EventHandler(this._buttonAccept_Click);
            // 
            // FrmSelectSoftwin3DatabaseItem
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 467);
            this.Controls.Add(this._buttonAccept);
            this.Controls.Add(this._buttonCancel);
            this.Controls.Add(this._treeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelectSoftwin3DatabaseItem";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select Database Item";
            this.Load += new System.EventHandler(this.FrmSelectSoftwin3DatabaseItem_Load);
            this.ResumeLayout(false);
        }
    }
}
