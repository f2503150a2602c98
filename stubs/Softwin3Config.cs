// Stand-in for the maker's CALLAREL_Softwin3.Config library, which cannot be had: a configuration of
// databases, their tables and their fields, built by its callers from names.
using System;
using Talrilia.CALLAREL_Softwin3.Config.Database;

namespace Talrilia.CALLAREL_Softwin3.Config
{
    public class Softwin3Config
    {
        private static readonly Softwin3Config _globalInstance = new Softwin3Config();

        public Softwin3Config()
        {
            DatabaseArray = new Softwin3Database[0];
        }

        /// <summary>
        /// The configuration of this process.
        /// </summary>
        public static Softwin3Config GlobalInstance
        {
            get { return _globalInstance; }
        }

        public Softwin3Database[] DatabaseArray { get; set; }
    }
}

namespace Talrilia.CALLAREL_Softwin3.Config.Database
{
    public enum DatabaseItemType
    {
        Database,
        Table,
        Field
    }

    /// <summary>
    /// A database, table or field; two items are the same when kind, name and parent match.
    /// </summary>
    public abstract class Softwin3DatabaseItem
    {
        protected Softwin3DatabaseItem(DatabaseItemType itemType, string name)
        {
            ItemType = itemType;
            Name = name;
        }

        public DatabaseItemType ItemType { get; private set; }

        public string Name { get; private set; }

        public Softwin3DatabaseItem Parent { get; private set; }

        protected T[] Adopt<T>(T[] children) where T : Softwin3DatabaseItem
        {
            foreach (T child in children)
            {
                child.Parent = this;
            }
            return children;
        }

        public override bool Equals(object obj)
        {
            Softwin3DatabaseItem other = obj as Softwin3DatabaseItem;
            return other != null && other.ItemType == ItemType && other.Name == Name && Equals(other.Parent, Parent);
        }

        public override int GetHashCode()
        {
            return ItemType.GetHashCode() ^ (Name ?? string.Empty).GetHashCode();
        }
    }

    public class Softwin3Database : Softwin3DatabaseItem
    {
        public Softwin3Database(string name, params Softwin3Table[] tables)
            : base(DatabaseItemType.Database, name)
        {
            TableArray = Adopt(tables);
        }

        public Softwin3Table[] TableArray { get; private set; }
    }

    public class Softwin3Table : Softwin3DatabaseItem
    {
        public Softwin3Table(string name, params Softwin3Field[] fields)
            : base(DatabaseItemType.Table, name)
        {
            FieldArray = Adopt(fields);
        }

        public Softwin3Field[] FieldArray { get; private set; }
    }

    public class Softwin3Field : Softwin3DatabaseItem
    {
        public Softwin3Field(string name)
            : base(DatabaseItemType.Field, name)
        {
        }
    }
}
