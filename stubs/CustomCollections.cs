// Stand-in for the maker's CALLAREL_Operations.CustomCollections library, which cannot be had: the
// collections the library's lists, combo boxes and property-grid editors take.
using System;
using System.Collections.Generic;
using Talrilia.CALLAREL_Operations.Exceptions;

namespace Talrilia.CALLAREL_Operations.CustomCollections
{
    /// <summary>
    /// Items of one type under unique names, in the order added or sorted by name.
    /// </summary>
    public class NamedItemCollection
    {
        private readonly Type _itemType;
        private readonly bool _sorted;
        private readonly List<NamedItem> _items = new List<NamedItem>();

        public NamedItemCollection(Type itemType, bool sorted)
        {
            _itemType = itemType;
            _sorted = sorted;
        }

        public void Add(string name, object item)
        {
            if (string.IsNullOrEmpty(name) || _items.Exists(named => named.Name == name))
                throw new SolnovanInvalidParameterException("name", name, Environment.StackTrace);
            if (!_itemType.IsInstanceOfType(item))
                throw new SolnovanInvalidParameterException("item", item, Environment.StackTrace);
            _items.Add(new NamedItem(name, item));
            if (_sorted)
                _items.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
        }

        public string[] GetItemNames()
        {
            return _items.ConvertAll(named => named.Name).ToArray();
        }

        /// <summary>
        /// The item under that name, or null when there is none.
        /// </summary>
        public object GetItem(string name)
        {
            NamedItem found = _items.Find(named => named.Name == name);
            return found == null ? null : found.Item;
        }

        public NamedItem[] GetNamedItemArray()
        {
            return _items.ToArray();
        }
    }

    /// <summary>
    /// An entry of a NamedItemCollection; it shows its name.
    /// </summary>
    public class NamedItem
    {
        public NamedItem(string name, object item)
        {
            Name = name;
            Item = item;
        }

        public string Name { get; private set; }

        public object Item { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// The items of a list control.
    /// </summary>
    public class ItemCollection : List<object>
    {
    }

    public class StringCollection : List<string>
    {
    }
}
