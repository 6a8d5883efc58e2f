/*
 * Adds sorting to BindingList so that a bound grid can sort on a column. ApplySortCore reorders
 * the underlying list in place by one property's value and raises a Reset. The Core overrides
 * report the last sort back to the grid from three fields that RemoveSortCore clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace GARRALIA.Util
{
    /// <summary>
    /// A BindingList that a grid can sort by clicking a column: items are ordered by the
    /// column's property value (Comparer.Default, nulls first), stably.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        bool _isSorted;
        PropertyDescriptor _sortProperty;
        ListSortDirection _sortDirection;

        public SortableBindingList()
        {
        }

        public SortableBindingList(IEnumerable<T> items)
            : base(items.ToList())
        {
        }

        protected override bool SupportsSortingCore
        {
            get { return true; }
        }

        protected override bool IsSortedCore
        {
            get { return _isSorted; }
        }

        protected override PropertyDescriptor SortPropertyCore
        {
            get { return _sortProperty; }
        }

        protected override ListSortDirection SortDirectionCore
        {
            get { return _sortDirection; }
        }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            var items = (List<T>)Items;
            // OrderBy is stable, so items with equal values keep their order; Comparer.Default
            // puts nulls before any value.
            var sorted = direction == ListSortDirection.Ascending
                ? items.OrderBy(i => prop.GetValue(i), Comparer<object>.Create(Comparer.Default.Compare)).ToList()
                : items.OrderByDescending(i => prop.GetValue(i), Comparer<object>.Create(Comparer.Default.Compare)).ToList();
            // The sorted copy is written back into the same inner list, so the list object that
            // BindingList wraps is kept.
            items.Clear();
            items.AddRange(sorted);

            _sortProperty = prop;
            _sortDirection = direction;
            _isSorted = true;
            // Editing the inner list directly raises no events, so a single Reset tells the grid
            // to reread every row.
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            // The items stay in their sorted order; only the reported sort state is cleared.
            _isSorted = false;
            _sortProperty = null;
        }
    }
}
