/*
 * Defines a drop-down filter whose choices are read at download time from a table in one of the
 * TransferDef's databases. ProcessForDownload substitutes the mobile user's name into TableFilter,
 * runs the query and returns a StaticDropdownFilterTemplate holding the display/store pairs, so
 * the mobile only ever receives a static list. GetExampleValue and Validate rely on the same
 * checks, that the database, table and both attributes exist, before touching the data. Save and
 * Load round-trip the five settings as XML attributes on the element that the base class produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GARRALIA.DataInterchange;

namespace GARRALIA.Project.Selection
{
    /// <summary>
    /// Holds the query settings that are resolved against TransferDef.Databases whenever a value
    /// list or an example is needed.
    /// </summary>
    public class DynamicDropDownFilterTemplate : ProcessedFilterTemplate
    {
        /// <summary>
        /// TableFilter is later passed to Regex.Replace, which throws on a null input, so it starts
        /// as an empty string. QueryDatabase and QueryTable start as null, which the empty checks
        /// treat the same as "".
        /// </summary>
        public DynamicDropDownFilterTemplate()
        {
            // Ensure that these properties are not null, even if they are empty.
            this.TableFilter = "";
            this.DisplayAttribute = "";
            this.StoreAttribute = "";
        }

        /// <summary>
        /// Key into TransferDef.Databases; QueryTable must then be a key in that database's Tables.
        /// </summary>
        public string QueryDatabase
        {
            get;
            set;
        }

        public string QueryTable { get; set; }

        /// <summary>
        /// Filter text for GetFilteredTransferList; any %username% in it, in any letter case, is
        /// replaced before the query runs.
        /// </summary>
        public string TableFilter { get; set; }

        public string DisplayAttribute { get; set; }

        public string StoreAttribute { get; set; }

        /// <summary>
        /// The developer readable type description of this filter template.
        /// </summary>
        public override string Type
        {
            get
            {
                return "Queried Drop-down";
            }
        }

        /// <summary>
        /// Gets the example value for this query -- gets the first result in the list, if any.
        /// </summary>
        public override string GetExampleValue()
        {
            // Any blank setting or any name that doesn't resolve gives an empty example instead of
            // an exception.
            if (string.IsNullOrEmpty(QueryDatabase) || string.IsNullOrEmpty(QueryTable) || string.IsNullOrEmpty(DisplayAttribute) || string.IsNullOrEmpty(StoreAttribute) || !TransferDef.Databases.Contains(QueryDatabase) || !TransferDef.Databases[QueryDatabase].Tables.Contains(QueryTable) || !TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable].Attributes.Contains(this.DisplayAttribute) || !TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable].Attributes.Contains(this.StoreAttribute))
            {
                return "";
            }
            ITable table = TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable];

            GARRALIA.DataInterchange.Base.TableTransferList filter = table.GetSampleTransferList(1);
            using (IDataReader reader = table.GetDataReader(filter))
            {
                // The loop body returns, so at most the first row read is used, and its store
                // attribute value is the example, not its display value.
                while (reader.Next())
                {
                    return reader.Row.GetMidaLiaString(table.Attributes[StoreAttribute]);
                }
                // No rows read gives an empty example.
                return "";
            }
        }

        /// <summary>
        /// Replace %username% with the string being sent by the mobile.
        /// </summary>
        public override FilterTemplate ProcessForDownload(string username)
        {
            Regex regex = new Regex("%username%", RegexOptions.IgnoreCase);
            // Doubling single quotes keeps a name such as O'Neil as literal text inside a quoted
            // filter value: "Owner = '%USERNAME%'" becomes "Owner = 'O''Neil'".
            string literalUsername = username.Replace("'", "''");
            // A MatchEvaluator is used so the name is inserted as is; a plain replacement string
            // would treat characters such as '$' as substitution syntax.
            string tableFilter = regex.Replace(TableFilter, match => literalUsername);

            if (string.IsNullOrEmpty(QueryDatabase) || string.IsNullOrEmpty(QueryTable) || string.IsNullOrEmpty(DisplayAttribute) || string.IsNullOrEmpty(StoreAttribute) || !TransferDef.Databases.Contains(QueryDatabase) || !TransferDef.Databases[QueryDatabase].Tables.Contains(QueryTable) || !TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable].Attributes.Contains(this.DisplayAttribute) || !TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable].Attributes.Contains(this.StoreAttribute))
            {
                // Incomplete or unresolvable settings give a static drop-down with only the prompt
                // and placeholder name, and no values are set.
                return new StaticDropdownFilterTemplate()
               {
                   FilterPlaceholderName = this.FilterPlaceholderName,
                   Prompt = this.Prompt,
               };
            }
            ITable table = TransferDef.Databases[this.QueryDatabase].Tables[this.QueryTable];
            GARRALIA.DataInterchange.Base.TableTransferList filter = table.GetFilteredTransferList(tableFilter);
            List<Util.StringKeyValuePair> values = new List<Util.StringKeyValuePair>();
            using (IDataReader reader = table.GetDataReader(filter))
            {
               while (reader.Next())
               {
                   // Each row becomes one pair, built from its display attribute value and its
                   // store attribute value in that order.
                   values.Add(new Util.StringKeyValuePair(reader.Row.GetMidaLiaString(table.Attributes[this.DisplayAttribute]), reader.Row.GetMidaLiaString(table.Attributes[this.StoreAttribute])));
               }
            }

            // The list is ordered by each pair's Value property before it is handed over.
            return new StaticDropdownFilterTemplate()
            {
               Prompt = this.Prompt,
               FilterPlaceholderName = this.FilterPlaceholderName,
               DisplayStoreDropDownValues = values.OrderBy(it => it.Value).ToList()
            };
        }

        public override Util.Validation.ValidationResult Validate()
        {
            Util.Validation.ValidationResult result = base.Validate();
            if (string.IsNullOrEmpty(this.QueryDatabase))
            {
                result.AddFailedMessage("Query database is required.", "Query Database", this);
            }
            if (string.IsNullOrEmpty(this.QueryTable))
            {
                result.AddFailedMessage("Query table is required.", "Query Table", this);
            }
            if (string.IsNullOrEmpty(this.DisplayAttribute))
            {
                result.AddFailedMessage("Display attribute is required.", "Display Attribute", this);
            }
            if (string.IsNullOrEmpty(this.StoreAttribute))
            {
                result.AddFailedMessage("Store attribute is required.", "Store Attribute", this);
            }

            try
            {
                // Runs the real query with a dummy user name so that a bad TableFilter shows up as
                // a validation message; the returned template is discarded. When the settings are
                // incomplete no query runs, and only the required-field messages above appear.
                this.ProcessForDownload("validationTestUserNameShouldReturnNoResults");
            }
            catch (Exception e)
            {
               result.AddFailedMessage("Could not execute query. Error: " + e.Message,  "Table Filter", this);
            }

            return result;
        }

        /// <summary>
        /// Saves this template's data
        /// </summary>
        /// <param name="document">The document that the data will be written into.</param>
        /// <returns>A standalone element representing this template's data.</returns>
        public override System.Xml.XmlElement Save(System.Xml.XmlDocument document)
        {
            System.Xml.XmlElement result = base.Save(document);
            result.SetAttribute("QueryDatabase", this.QueryDatabase);
            result.SetAttribute("QueryTable", this.QueryTable);
            result.SetAttribute("TableFilter", this.TableFilter);
            result.SetAttribute("DisplayAttribute", this.DisplayAttribute);
            result.SetAttribute("StoreAttribute", this.StoreAttribute);
            return result;
        }

        /// <summary>
        /// Loads this template's data
        /// </summary>
        public override void Load(System.Xml.XmlElement savedData)
        {
            // The base class reads its own attributes first. Attributes that are absent keep their
            // current values, and unrecognised names are ignored.
            base.Load(savedData);
            foreach (System.Xml.XmlAttribute at in savedData.Attributes)
            {
                switch (at.Name)
                {
                    case "QueryDatabase":
                        this.QueryDatabase = at.Value;
                        break;
                    case "QueryTable":
                        this.QueryTable = at.Value;
                        break;
                    case "TableFilter":
                        this.TableFilter = at.Value;
                        break;
                    case "DisplayAttribute":
                        this.DisplayAttribute = at.Value;
                        break;
                    case "StoreAttribute":
                        this.StoreAttribute = at.Value;
                        break;
                }
            }
        }
    }
}
