/*
 * Runs a text search over the records of a geodatabase project and collects the matches as Result
 * objects. FindString walks every database, table and record that lies within a search radius of
 * CurrentLat/CurrentLong, and compares the search text with each readable attribute value. The
 * radius is held in meters but is set in feet, and ClearSpatialFilter resets it to a large
 * default. Matches are appended to the shared Results list, with one Result per table and record,
 * so callers call clear() before a fresh search.
 */
using GARRALIA.GeoDb.Search.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;

namespace GARRALIA.GeoDb.Search
{
    public class SearchHelper
    {
        /// <summary>
        /// Radius passed to the spatial query in FindString. It is written only through
        /// SetSearchDistanceInFeet, which converts feet to meters.
        /// </summary>
        private double _searchDistanceMeters;
        private Project _project;
        /// <summary>
        /// Accumulates matches across FindString calls until clear() or the Results setter replaces
        /// the list.
        /// </summary>
        private List<Result> _results;

        #region -- MEMBERS --

        /// <summary>
        /// Latitude of the search center, read by FindString. It stays 0 unless a caller sets it.
        /// </summary>
        private double _currentLat;
        public double CurrentLat
        {
            get { return _currentLat; }
            set { _currentLat = value; }
        }
        /// <summary>
        /// Longitude of the search center, paired with CurrentLat in the spatial query.
        /// </summary>
        private double _currentLong;
        public double CurrentLong
        {
            get { return _currentLong; }
            set { _currentLong = value; }
        }
        #endregion

        #region -- CONSTRUCTORS --

        /// <summary>
        /// Starts with an empty Results list and the default radius from ClearSpatialFilter, so
        /// FindString can run as soon as the coordinates are set.
        /// </summary>
        public SearchHelper(Project project)
        {
            this.Project = project;
            Results = new List<Result>();
            ClearSpatialFilter();
        }

        #endregion

        public List<Result> Results
        {
            get
            {
                return _results;
            }

            set
            {
                _results = value;
            }
        }

        public Project Project
        {
            get
            {
                return _project;
            }

            set
            {
                _project = value;
            }
        }

        private double SearchDistanceMeters
        {
            get
            {
                return _searchDistanceMeters;
            }

            set
            {
                _searchDistanceMeters = value;
            }
        }

        /// <summary>
        /// Multiplies by 0.3048 meters per foot, so 100 feet is stored as 30.48 meters.
        /// </summary>
        public void SetSearchDistanceInFeet(double feet)
        {
            SearchDistanceMeters = feet * 0.3048;
        }

        /// <summary>
        /// Gives Results a new empty list, so matches from earlier searches are not merged into the
        /// next one.
        /// </summary>
        public void clear()
        {
            Results = new List<Result>();
        }

        /// <summary>
        /// Stores 32868000 × 0.3048 = 10018166.4 meters as the radius.
        /// </summary>
        public void ClearSpatialFilter()
        {
            this.SetSearchDistanceInFeet(32868000);
        }

        /// <summary>
        /// Appends matches to Results and returns nothing. A cancelled token ends the search early
        /// and keeps the matches found so far. Because values are checked with Contains, an empty
        /// or all-space input matches every value of a readable attribute.
        /// </summary>
        public void FindString(String input, CancellationToken token)
        {
            // Only the search text is trimmed. Stored values are compared as they are, so an input
            // of " oak " matches "Oakwood".
            input = input.Trim();
            for (int d = 0; d < Project.NumDatabases; ++d)
            {
                DBase dbase = Project.GetDatabase(d);
                // Databases whose names start with "$$$" and tables whose names start with "$" are
                // not searched.
                if (!dbase.Name.StartsWith("$$$"))
                {
                    for (int t = 0; t < dbase.NumTables; ++t)
                    {
                        DbTable table = dbase.GetTable(t);
                        if (!table.Name.StartsWith("$"))
                        {
                            // Cancellation is checked before each table's query is built, so no
                            // query is left open at this return.
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }
                            TableQuery tableQuery = new TableQuery(table);
                            // Only tables with features are searched, because the record list
                            // comes from a spatial query around the current point.
                            if (!table.IsDataOnly)
                            {
                                // Fills the query with the table's records that lie within the
                                // current radius of CurrentLat/CurrentLong. Per record,
                                // tableQuery.Distance(i) then supplies the distance.
                                tableQuery.Include_Feature(this.CurrentLat, this.CurrentLong, 0, this._searchDistanceMeters, true);
                                if (tableQuery.NumResults > 0)
                                {
                                    System.Console.WriteLine(table.Name + "(" + tableQuery.NumResults + ")");
                                }
                                for (int i = 0; i < tableQuery.NumResults; ++i)
                                {
                                    int entryNum = 0;
                                    try
                                    {
                                        // Maps the query's result index to the table's record
                                        // number. A record whose lookup throws is skipped, as are
                                        // deleted records.
                                        entryNum = tableQuery.EntryNum(i);
                                        if (table.EntryDeleted(entryNum))
                                        {
                                            // skip deleted records
                                            continue;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        continue;
                                    }
                                    for (int a = 0; a < table.Attributes.NumAttributes; ++a)
                                    {
                                        // Cancellation is also checked before each attribute is
                                        // read. The open query is disposed before returning.
                                        if (token.IsCancellationRequested)
                                        {
                                            tableQuery.Dispose();
                                            return;
                                        }
                                        Attribute attribute = table.Attributes[a];
                                        table.Attributes.Find(attribute.Name);
                                        // Attributes whose names start with "$" are not compared.
                                        if (!attribute.Name.StartsWith("$"))
                                        {
                                            try
                                            {
                                                // Only these six attribute types are read as strings
                                                // and compared. Values of any other type are never
                                                // matched, and an exception while reading a value
                                                // skips just that attribute.
                                                if (attribute.Type == GeoDbAttributeType.Character
                                                    || attribute.Type == GeoDbAttributeType.AString
                                                    || attribute.Type == GeoDbAttributeType.Integer
                                                    || attribute.Type == GeoDbAttributeType.Double
                                                    || attribute.Type == GeoDbAttributeType.Float
                                                    || attribute.Type == GeoDbAttributeType.Geocode)
                                                {

                                                    // A null value or label becomes "", so the
                                                    // comparison and the label text below never work on
                                                    // null.
                                                    String value = table.GetString(entryNum, attribute.Name);
                                                    if (value == null)
                                                    {
                                                        value = "";
                                                    }
                                                    String labelValue = "";
                                                    // When the table names a label attribute, that
                                                    // record's label is shown next to the table's
                                                    // friendly name in the Result.
                                                    if (!String.IsNullOrEmpty(table.Properties.LabelAttribute))
                                                    {
                                                        labelValue = table.GetString(entryNum, table.Properties.LabelAttribute);
                                                    }
                                                    if (labelValue == null)
                                                    {
                                                        labelValue = "";
                                                    }

                                                    double distance = tableQuery.Distance(i);
                                                    // Case-insensitive substring match: lowercasing both
                                                    // sides makes "OAK" match "Oakwood".
                                                    if (value.ToLower().Contains(input.ToLower()))
                                                    {     
                                                        // A record is identified by its table's native
                                                        // pointer plus its record number. A second matching
                                                        // attribute on the same record is appended to the
                                                        // existing MatchDescription instead of creating a
                                                        // new Result, so a hit in Name and City reads "Name
                                                        // : x, City : y".
                                                        if (Results.Where(it => it.TablePointer == table.NativePtr && it.RecordId == entryNum).Count() > 0)
                                                        {
                                                            Result theResult = Results.Where(it => it.TablePointer == table.NativePtr && it.RecordId == entryNum).FirstOrDefault();
                                                            theResult.MatchDescription += ", " + attribute.Name + " : " + value;
                                                        }
                                                        else
                                                        {
                                                            // create a new result
                                                            if (!String.IsNullOrEmpty(labelValue))
                                                            {
                                                                // With a label, FeatureFriendlyName becomes, for
                                                                // example, "Hydrants -- (H-12)". The distance is
                                                                // shown with two decimals, so 12.3456 becomes
                                                                // "12.35", between the Distance and FeetAbbreviation
                                                                // resource strings.
                                                                Results.Add(new Result
                                                                {
                                                                    FeatureName = table.Name,
                                                                    MatchDescription = attribute.Name + " : " + value,
                                                                    FeatureFriendlyName = table.FriendlyName + " -- (" + labelValue + ")",
                                                                    TablePointer = table.NativePtr,
                                                                    RecordId = entryNum,
                                                                    Distance = distance,
                                                                    DistanceLabel = Resources.Distance + " " + String.Format("{0:0.00}", distance) + " " + Resources.FeetAbbreviation
                                                                });
                                                            }
                                                            else
                                                            {
                                                                Results.Add(new Result
                                                                {
                                                                    FeatureName = table.Name,
                                                                    MatchDescription = attribute.Name + " : " + value,
                                                                    FeatureFriendlyName = table.FriendlyName,
                                                                    TablePointer = table.NativePtr,
                                                                    RecordId = entryNum,
                                                                    Distance = distance,
                                                                    DistanceLabel = Resources.Distance + " " + String.Format("{0:0.00}", distance) + " " + Resources.FeetAbbreviation
                                                                });
                                                            }
                                                        }                                                        
                                                    }                                                   
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                        }
                                    }
                                }
                                // Disposes each table's query after all its records are checked.
                                tableQuery.Dispose();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds one search match: the table name and display name, the matched "attribute : value"
    /// pairs joined by ", ", the table pointer and record number that together identify the record,
    /// and the distance from the spatial query with its formatted label.
    /// </summary>
    public class Result
    {
        public String FeatureName { get; set; }
        public String FeatureFriendlyName { get; set; }
        public String MatchDescription { get; set; }
        public IntPtr TablePointer { get; set; }
        public int RecordId { get; set; }
        public double Distance { get; set; }
        public String DistanceLabel { get; set; }
    }
}
