/*
 * Holds a tree of table names. Each TableList stores TableListItem entries in a SortedList keyed
 * by the upper-cased name, and each item owns a TableList of children. Every lookup, add and
 * remove upper-cases the name, so names that differ only in case collide. Add throws
 * ArgumentException on such a duplicate. Save and Load nest TableList and TableListItem elements
 * recursively, and Clone, IsSame, ContainsSomewhere, RecursiveRemove and GetAllTablesInList walk
 * the tree in the same way.
 */
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace GARRALIA.DataInterchange.Base
{
    public class TableListItem : IPersistable
    {
        public const string XML_ELEMENT_NAME = "TableListItem";

        private string _name;
        public string Name { get { return _name; } }

        /// <summary>
        /// Readonly, so this list object can only be filled, not replaced; the two-argument
        /// constructor stores the list it is given.
        /// </summary>
        public readonly TableList Children = new TableList();

        public TableListItem() {}
        
        public TableListItem(string name)
        {
            _name = name;
        }

        public TableListItem(string name, TableList children)
        {
            _name = name;
            Children = children;
        }

        /// <summary>
        /// Names must match exactly, case included, and the child lists must match recursively
        /// under TableList.IsSame.
        /// </summary>
        public bool IsSame(TableListItem item)
        {
            if (Name != item.Name)
            {
                return false;
            }

            return Children.IsSame(item.Children);
        }

        #region IPersistable Implementation
        public XmlElement Save(XmlDocument document)
        {
            XmlElement result = document.CreateElement(TableListItem.XML_ELEMENT_NAME);

            result.SetAttribute("Name", Name);
            result.AppendChild(Children.Save(document));

            return result;
        }

        /// <summary>
        /// Null input leaves the item unchanged. Items from a TableList child element are added to
        /// Children, so a duplicate name throws ArgumentException.
        /// </summary>
        public void Load(XmlElement savedData)
        {
            if (savedData == null) { return; }

            foreach (XmlAttribute attrData in savedData.Attributes)
            {
                switch (attrData.Name)
                {
                    case "Name":
                        _name = attrData.Value;
                        break;

                    default:
                        /* ignore attributes we don't understand. It could've come from a later version */
                        break;
                }
            }

            foreach (XmlNode node in savedData.ChildNodes)
            {
                if (node is XmlElement)
                {
                    switch (((XmlElement)node).Name)
                    {
                        case "TableList":
                            Children.Load((XmlElement)node);
                            break;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// A deep copy: Children.Clone clones every descendant.
        /// </summary>
        public TableListItem Clone()
        {
            TableListItem result = new TableListItem(Name, Children.Clone());

            return result;
        }

        /// <summary>
        /// Union drops repeated names using case-sensitive comparison, so a table listed under two
        /// parents appears once.
        /// </summary>
        public IEnumerable<string> GetAllTablesInList()
        {
            return (new[] {Name}).Union(Children.GetAllTablesInList());
        }
    }

    public class TableList : IEnumerable<TableListItem>, IPersistable
    {
        public const string XML_ELEMENT_NAME = "TableList";
        
        /// <summary>
        /// Indexes values in sorted upper-cased key order, not insertion order; after adding "b"
        /// and then "A", index 0 holds "A".
        /// </summary>
        public TableListItem this[int index]
        {
            get { return _internalList.Values[index]; }
        }

        /// <summary>
        /// An unknown name throws KeyNotFoundException from SortedList.
        /// </summary>
        public TableListItem this[string name]
        {
            get { return _internalList[name.ToUpper()]; }
        }

        SortedList<string, TableListItem> _internalList = new SortedList<string, TableListItem>();

        public bool Contains(string name)
        {
            return _internalList.ContainsKey(name.ToUpper());
        }

        public bool Contains(TableListItem item)
        {
            return _internalList.ContainsKey(item.Name.ToUpper());
        }

        public bool ContainsSomewhere(string name)
        {
            if (_internalList.ContainsKey(name.ToUpper()))
            {
                return true;
            }

            foreach (TableListItem item in _internalList.Values)
            {
                if (item.Children.ContainsSomewhere(name.ToUpper()))
                {
                    return true;
                }
            }

            return false;
        }

        public void Add(TableListItem item)
        {
            if (Contains(item))
            {
                throw new System.ArgumentException("Duplicate key on table list item collection.");
            }

            _internalList.Add(item.Name.ToUpper(), item);
        }

        public void AddRange(IEnumerable<TableListItem> items)
        {
            foreach (TableListItem item in items)
            {
                Add(item);
            }
        }

        public void Remove(TableListItem item)
        {
            if (!Contains(item))
            {
                throw new System.ArgumentException("Item not found in table list item collection.");
            }

            _internalList.Remove(item.Name.ToUpper());
        }

        public void Remove(string name)
        {
            if (!Contains(name))
            {
                throw new System.ArgumentException("Item not found in table list item collection.");
            }

            _internalList.Remove(name.ToUpper());
        }

        /// <summary>
        /// Unlike Remove, a missing name does not throw; because the removal happens first, the
        /// removed item's own children are not visited.
        /// </summary>
        public void RecursiveRemove(string name)
        {
            if (Contains(name))
            {
                Remove(name);
            }

            foreach (TableListItem item in _internalList.Values)
            {
                item.Children.RecursiveRemove(name);
            }
        }

        public int Count
        {
            get { return _internalList.Count; }
        }

        /// <summary>
        /// The comparison ignores order and looks keys up case-insensitively, but
        /// TableListItem.IsSame compares names exactly, so items named "Orders" and "ORDERS"
        /// compare unequal.
        /// </summary>
        public bool IsSame(TableList list)
        {
            if (list.Count != Count)
            {
                return false;
            }

            foreach (TableListItem item in list)
            {
                if (! Contains(item.Name.ToUpper()))
                {
                    return false;
                }

                if (!this[item.Name].IsSame(item))
                {
                    return false;
                }
            }

            return true;
        }
        #region IEnumerable<TableListItem> Members

        public IEnumerator<TableListItem> GetEnumerator()
        {
            return _internalList.Values.GetEnumerator();
        }
        #endregion
        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _internalList.Values.GetEnumerator();
        }
        #endregion


        #region IPersistable Implementation

        public XmlElement Save(XmlDocument document)
        {
            XmlElement result = document.CreateElement(TableList.XML_ELEMENT_NAME);
           
            foreach (TableListItem item in _internalList.Values)
            {
                result.AppendChild(item.Save(document));
            }

            return result;
        }

        /// <summary>
        /// Items are added to any already held; a name already present, in any case, throws
        /// ArgumentException after the earlier items have been added.
        /// </summary>
        public void Load(XmlElement savedData)
        {
            if (savedData == null) { return; }

            TableListItem item;
            foreach (XmlNode node in savedData.ChildNodes)
            {
                if (node is XmlElement)
                {
                    switch (((XmlElement)node).Name)
                    {
                        case "TableListItem":
                            item = new TableListItem();
                            item.Load((XmlElement)node);
                            Add(item);
                            break;

                        default:
                            /* It's some other item we don't know about - ignore it */
                            break;
                    }
                }
            }
        }


        #endregion

        public TableList Clone()
        {
            TableList result = new TableList();
            foreach (TableListItem item in _internalList.Values)
            {
                result.Add(item.Clone());
            }

            return result;
        }

        /// <summary>
        /// Aggregate without a seed throws on an empty sequence, hence the early return. For
        /// example, items A (child C) and B (child C) give A, C, B.
        /// </summary>
        public IEnumerable<string> GetAllTablesInList()
        {
            if (_internalList.Count == 0)
            {
                return new string[]{};
            }

            return (_internalList.Values.Select(c => c.GetAllTablesInList()).Aggregate((l1, l2) => l1.Union(l2)));
        }
    }
}
