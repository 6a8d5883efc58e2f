/*
 * Defines filter shapes and helpers over them. A mixed IValueFilter sequence is split by runtime
 * type into single-value and range lists. FixQuotes then maps each filter to a copy whose column
 * name is wrapped in double quotes, leaving the originals unchanged. MultiValueFilter is a
 * separate shape pairing a key column and a value column with a dictionary of value lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace GARRALIA.FieldServer.StateMachine
{
    public static class IValueFilterExtensions
    {
        /// <summary>
        /// A null sequence yields an empty list; filters of any other IValueFilter type are
        /// dropped.
        /// </summary>
        public static List<SingleValueFilter> GetSingleValueFilters(this IEnumerable<IValueFilter> filters)
        {
            if (filters == null)
            {
                filters = new List<IValueFilter>();
            }
            return filters.OfType<SingleValueFilter>().ToList();
        }

        public static List<RangeValueFilter> GetRangeValueFilters(this IEnumerable<IValueFilter> filters)
        {
            if (filters == null)
            {
                filters = new List<IValueFilter>();
            }
            return filters.OfType<RangeValueFilter>().ToList();
        }
    }

    [DataContract]
    public class RangeValueFilter : IValueFilter
    {
        /// <summary>
        /// Both constructors make the range inclusive by default.
        /// </summary>
        public RangeValueFilter()
        {
            IncludeExtremes = true;
        }

        public RangeValueFilter(string columnName, object minValue, object maxValue)
        {
            ColumnName = columnName;
            IncludeExtremes = true;
            MinimumRangeValue = minValue;
            MaximumRangeValue = maxValue;
        }

        [DataMember]
        public string ColumnName { get; set; }
        [DataMember]
        public object MinimumRangeValue { get; set; }
        [DataMember]
        public object MaximumRangeValue { get; set; }
        [DataMember]
        public bool IncludeExtremes { get; set; }

        /// <summary>
        /// Trim first strips any quotes already present, so Status and "Status" both become
        /// "Status" and quoting twice changes nothing. A null ColumnName throws
        /// NullReferenceException.
        /// </summary>
        public RangeValueFilter QuotifyColumnName()
        {
            return new RangeValueFilter
            {
                ColumnName = "\"" + this.ColumnName.Trim('"') + "\"",
                MinimumRangeValue = this.MinimumRangeValue, 
                MaximumRangeValue = this.MaximumRangeValue,
                IncludeExtremes = this.IncludeExtremes
            };
        }

    }

    [DataContract]
    public class SingleValueFilter : IValueFilter
    {
        public SingleValueFilter()
        {
        }

        public SingleValueFilter(string columnName, object filterValue)
        {
            ColumnName = columnName;
            FilterValue = filterValue;
        }

        [DataMember]
        public string ColumnName { get; set; }
        [DataMember]
        public object FilterValue { get; set; }

        public SingleValueFilter QuotifyColumnName()
        {
            return new SingleValueFilter
            {
                ColumnName = "\"" + this.ColumnName.Trim('"') + "\"",
                FilterValue = this.FilterValue
            };
        }
    }

    public static class FilterHelper
    {
        /// <summary>
        /// Unlike the Get methods above, a null sequence returns null rather than an empty array.
        /// </summary>
        public static SingleValueFilter[] FixQuotes(this IEnumerable<SingleValueFilter> filters)
        {
            if (filters == null)
            {
                return null;
            }

            return filters.Select(f => f.QuotifyColumnName()).ToArray();
        }

        public static RangeValueFilter[] FixQuotes(this IEnumerable<RangeValueFilter> filters)
        {
            if (filters == null)
            {
                return null; ;
            }

            return filters.Select(f => f.QuotifyColumnName()).ToArray();
        }
    }

    [DataContract]
    public class MultiValueFilter
    {
        public MultiValueFilter()
        {
            FilterValues = new Dictionary<string, List<object>>();
        }

        [DataMember]
        public string KeyColumnName { get; set; }
        [DataMember]
        public string ValueColumnName { get; set; }
        /// <summary>
        /// The parameter constructor stores the dictionary reference it is given, which may be
        /// null, in place of the empty one.
        /// </summary>
        [DataMember]
        public Dictionary<string, List<object>> FilterValues { get; set; }

        public MultiValueFilter(string keyColumnName, string valueColumnName, Dictionary<string, List<object>> values)
        {
            KeyColumnName = keyColumnName;
            ValueColumnName = valueColumnName;
            FilterValues = values;
        }
    }
}
