/*
 * Backs a browse page that lists features and bundles in grids and can start bulk state
 * transitions on whatever the current filters match. Index renders the page with a placeholder
 * row. The grid then calls BrowseFeaturesAjaxHandler or BrowseBundlesAjaxHandler, which first run
 * saveFilters to copy the query-string filters into the user's session and then build single-value
 * and range filter lists from that session state and query the state machine service.
 * GetSearchParamInfo, GetFilteredFeaturesSummary, GetBatchTransitionStates and StartBatch rebuild
 * the same filters from session, so they act on whatever the last grid request selected in that
 * session. Actions open service clients from ClientFactory and close them in finally blocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.Services;
using System.Xml.Serialization;
using GARRALIA.FieldServer.StateMachine;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Web.Controllers;
using GARRALIA.FieldServer.Web.Areas.DataProcessing.Models;
using GARRALIA.FieldServer.Web.Models.Shared;
using ESRI.ArcGIS.SOAP;

namespace GARRALIA.FieldServer.Web.Areas.DataProcessing.Controllers
{
    /// <summary>
    /// The class-level Authorize requires a signed-in user for every action; actions marked
    /// AllowAnonymous lift that requirement, and FieldServerAuthorize adds a named permission check
    /// on Index and StartBatch.
    /// </summary>
    [Authorize]
    public class BrowseController : BaseController
    {
        /// <summary>
        /// Most of these strings serve twice: saveFilters reads Request.QueryString[key] and writes
        /// the result to Session[key] under the same string, so renaming one changes both the
        /// parameter the page must send and the stored state. PAGE_SIZE, PAGE_NUMBER,
        /// SORT_COL_DIR_KEY, INDEX_KEY, INDEX_STRINGS, SPATIAL_FILTER and INCLUDE_ARCHIVE_KEY are
        /// only used as session keys.
        /// </summary>
        private static readonly String FEATURE_TYPE_KEY = "SelectedFeatureType";
        private static readonly String STATE_KEY = "SelectedState";
        private static readonly String STATE_CHANGED_BY_KEY = "SelectedStateChangedBy";
        private static readonly String OWNER_KEY = "SelectedOwner";
        private static readonly String TEAM_KEY = "SelectedTeam";
        private static readonly String BUNDLE_TYPE_KEY = "BundleType";
        private static readonly String MIN_MERGE_KEY = "SelectedMinMergeDate";
        private static readonly String MAX_MERGE_KEY = "selectedMaxMergeDate";
        private static readonly String BASIC_SEARCH_KEY = "BasicSearchString";
        private static readonly String BUNDLE_ID_KEY = "BundleId";
        private static readonly String PAGE_SIZE = "PageSize";
        private static readonly String PAGE_NUMBER = "PageNumber";
        private static readonly String INDEX_KEY = "Custom_Indexes";
        private static readonly String INDEX_STRINGS = "CustomFieldStringValues";
        private static readonly String SPATIAL_FILTER = "SpatialFilter";
        private static readonly String SORT_COL_DIR_KEY = "SortColumnAndDirection";
        private static readonly String INCLUDE_ARCHIVE_KEY = "IncludeArchive";

        /// <summary>
        /// Each filter property below wraps one session entry, so a value stored during one request
        /// is read back by later requests of the same user session. The string getters cast
        /// directly and return null until saveFilters has stored a value; after that they hold ""
        /// rather than null when nothing was chosen.
        /// </summary>
        public String Selected_Feature_Type
        {
            get
            {
                return (String)Session[FEATURE_TYPE_KEY];
            }
            private set
            {
                Session[FEATURE_TYPE_KEY] = value;
            }
        }

        public String Selected_State
        {
            get
            {
                return (String)Session[STATE_KEY];
            }
            private set
            {
                Session[STATE_KEY] = value;
            }
        }

        public String Selected_State_Changed_By
        {
            get
            {
                return (String)Session[STATE_CHANGED_BY_KEY];
            }
            private set
            {
                Session[STATE_CHANGED_BY_KEY] = value;
            }
        }

        public String Selected_Owner
        {
            get
            {
                return (String)Session[OWNER_KEY];
            }
            private set
            {
                Session[OWNER_KEY] = value;
            }
        }

        public String Selected_Team
        {
            get
            {
                return (String)Session[TEAM_KEY];
            }
            private set
            {
                Session[TEAM_KEY] = value;
            }
        }

        public String Selected_Bundle_Type
        {
            get
            {
                return (String)Session[BUNDLE_TYPE_KEY];
            }
            private set
            {
                Session[BUNDLE_TYPE_KEY] = value;
            }
        }

        public String Selected_Min_Merge_Date
        {
            get
            {
                return (String)Session[MIN_MERGE_KEY];
            }
            private set
            {
                Session[MIN_MERGE_KEY] = value;
            }
        }

        public String Selected_Max_Merge_Date
        {
            get
            {
                return (String)Session[MAX_MERGE_KEY];
            }
            private set
            {
                Session[MAX_MERGE_KEY] = value;
            }
        }

        public String Basic_Search_String
        {
            get
            {
                return (String)Session[BASIC_SEARCH_KEY];
            }
            private set
            {
                Session[BASIC_SEARCH_KEY] = value;
            }
        }

        public String Selected_Bundle_Id
        {
            get
            {
                return (String)Session[BUNDLE_ID_KEY];
            }
            private set
            {
                Session[BUNDLE_ID_KEY] = value;
            }
        }

        /// <summary>
        /// Holds the sort column and direction joined by one space, for example "State desc", as
        /// built by saveFilters from the grid parameters; only GetFilteredFeaturesAsEnumerable
        /// reads it back, while the paged queries take sorting straight from the request.
        /// </summary>
        public String Sort_Column_And_Direction
        {
            get
            {
                return (String)Session[SORT_COL_DIR_KEY];
            }
            set
            {
                Session[SORT_COL_DIR_KEY] = value;
            }
        }

        /// <summary>
        /// Stores the grid's iDisplayLength as text, for example "25", so GetSearchParamInfo can
        /// hand it back to the page after a reload.
        /// </summary>
        public String Page_Size
        {
            get
            {
                return (String)Session[PAGE_SIZE];
            }
            private set
            {
                Session[PAGE_SIZE] = value;
            }
        }

        /// <summary>
        /// Stores iDisplayStart, the zero-based row offset and not a page index: the third page of
        /// 25 rows is saved as "50".
        /// </summary>
        public String Page_Number
        {
            get
            {
                return (String)Session[PAGE_NUMBER];
            }
            private set
            {
                Session[PAGE_NUMBER] = value;
            }
        }

        /// <summary>
        /// Holds the parsed custom-column filters, a mix of SingleValueFilter and RangeValueFilter
        /// objects; the query methods split it with GetSingleValueFilters and GetRangeValueFilters.
        /// It stays null until saveFilters runs, so every query path relies on a grid request
        /// having happened earlier in the session.
        /// </summary>
        public List<IValueFilter> Custom_Columns
        {
            get
            {
                return (List<IValueFilter>)Session[INDEX_KEY];
            }
            private set
            {
                Session[INDEX_KEY] = value;
            }
        }

        /// <summary>
        /// A missing entry reads as false, so archived items are left out by default; Index
        /// overwrites the flag from its archive argument on every page load and the later ajax and
        /// batch calls read it.
        /// </summary>
        public bool Include_Archive
        {
            get
            {
                return (Session[INCLUDE_ARCHIVE_KEY] != null && (bool)Session[INCLUDE_ARCHIVE_KEY]);
            }
            set
            {
                Session[INCLUDE_ARCHIVE_KEY] = value;
            }
        }

        /// <summary>
        /// Keeps the text the user typed into the custom-column inputs, keyed by column name, or by
        /// name plus "_Min"/"_Max" for range columns, so GetSearchParamInfo can refill the form
        /// with the raw text rather than the converted values.
        /// </summary>
        public Dictionary<String, String> Custom_Field_Values
        {
            get
            {
                return (Dictionary<String, String>)Session[INDEX_STRINGS];
            }
            private set
            {
                Session[INDEX_STRINGS] = value;
            }
        }

        public SpatialFilter Spatial_Filter
        {
            get
            {
                // The as cast makes a missing entry, or one holding some other type, read as null
                // instead of throwing.
                return Session[SPATIAL_FILTER] as SpatialFilter;
            }
            private set
            {
                Session[SPATIAL_FILTER] = ValueProvider;
            }
        }

        /// <summary>
        /// Copies every browse filter from the current request's query string into session and
        /// rebuilds the custom-column filter list. The ajax handlers call it before filterFeatures
        /// or filterBundles, which read only the session values, so it must run first for a
        /// request's filters to take effect. It also overwrites param.sSearch with
        /// BasicSearchString from the query string, or "" when that parameter is absent.
        /// </summary>
        private void saveFilters(ref jQueryDataTableParamModel param, CustomColumnConfiguration columnConfiguration)
        {
            // A drop-down left on "-- select --" and a missing parameter both store "", which the
            // later IsNullOrEmpty checks treat as no filter; for example an absent
            // SelectedFeatureType leaves Selected_Feature_Type as "".
            Selected_Feature_Type = (Request.QueryString[FEATURE_TYPE_KEY] != null 
                && Request.QueryString[FEATURE_TYPE_KEY] != "-- select --")
                ? Request.QueryString[FEATURE_TYPE_KEY]
                : "";

            Selected_State = (Request.QueryString[STATE_KEY] != null
                && Request.QueryString[STATE_KEY] != "-- select --")
                ? Request.QueryString[STATE_KEY]
                : "";

            Selected_State_Changed_By = (Request.QueryString[STATE_CHANGED_BY_KEY] != null
                && Request.QueryString[STATE_CHANGED_BY_KEY] != "-- select --")
                ? Request.QueryString[STATE_CHANGED_BY_KEY]
                : "";

            Selected_Owner = (Request.QueryString[OWNER_KEY] != null
                && Request.QueryString[OWNER_KEY] != "-- select --")
                ? Request.QueryString[OWNER_KEY]
                : "";

            Selected_Team = (Request.QueryString[TEAM_KEY] != null
                && Request.QueryString[TEAM_KEY] != "-- select --")
                ? Request.QueryString[TEAM_KEY]
                : "";

            Selected_Bundle_Type = (Request.QueryString[BUNDLE_TYPE_KEY] != null
             && Request.QueryString[BUNDLE_TYPE_KEY] != "-- select --")
             ? Request.QueryString[BUNDLE_TYPE_KEY]
                 : "";

            // Merge dates are kept as raw text here and only go through DateTime.Parse when a
            // query is built, so text that is not a date is accepted now and throws a
            // FormatException in the query method.
            Selected_Min_Merge_Date = Request.QueryString[MIN_MERGE_KEY] != null
                ? Request.QueryString[MIN_MERGE_KEY]
                : "";

            Selected_Max_Merge_Date = Request.QueryString[MAX_MERGE_KEY] != null
                ? Request.QueryString[MAX_MERGE_KEY]
                : "";

            Basic_Search_String = Request.QueryString[BASIC_SEARCH_KEY] != null
                ? Request.QueryString[BASIC_SEARCH_KEY]
                : "";

            // From here on the grid's own search text is replaced, so filterFeatures and
            // filterBundles send the BasicSearchString value as their free-text search.
            param.sSearch = Basic_Search_String;

            // Joins the grid's sort column and direction with a space; with SortColumn "State" and
            // sSortDir_0 "desc" the stored value is "State desc".
            Sort_Column_And_Direction = param.SortColumn + " " + param.sSortDir_0 ?? "";

            // save the page number and size for requery
            Page_Number = param.iDisplayStart.ToString();
            // Both values are stored as text; GetSearchParamInfo returns them to the page
            // unparsed.
            Page_Size = param.iDisplayLength.ToString();

            // Kept as text; BrowseFeaturesAjaxHandler treats "{}" as a request for no rows, while
            // filterFeatures and StartBatch parse any other value with Guid.Parse.
            Selected_Bundle_Id = Request.QueryString[BUNDLE_ID_KEY] != null
                ? Request.QueryString[BUNDLE_ID_KEY]
                : "";

            // The list and the string dictionary are rebuilt on every call and replace the session
            // copies wholesale, so an input the user has cleared simply drops out instead of
            // lingering from the previous request.
            List<IValueFilter> valueFilters = new List<IValueFilter>();

            // Add the custom index filters
            var customFieldStringValues = new Dictionary<String, String>();
            // Only columns in the index column configuration can be filtered; query-string keys
            // that match no configured column are ignored.
            foreach (var index in columnConfiguration.Columns)
            {
                if (index.UseRange)
                {
                    // ind_name_Min, ind_name_Max
                    var minValueString = Request.QueryString[index.Name + "_Min"];
                    // Range columns take two inputs named after the column with "_Min" and "_Max"
                    // appended, for example "depth_Min" and "depth_Max".
                    var maxValueString = Request.QueryString[index.Name + "_Max"];

                    // With both bounds empty the column adds no filter. With one bound the filter
                    // is open on the other side: depth_Min=5 alone on a Numeric column yields a
                    // RangeValueFilter whose MinimumRangeValue is 5.0 and whose MaximumRangeValue
                    // is left unset.
                    if (string.IsNullOrEmpty(minValueString) && string.IsNullOrEmpty(maxValueString))
                    {
                        continue;                        
                    }

                    RangeValueFilter rangeFilter = new RangeValueFilter();
                    rangeFilter.ColumnName = index.Name;

                    if (!String.IsNullOrEmpty(minValueString))
                    {
                        // The typed value goes into the filter while the untouched text goes into
                        // the dictionary, so the form is refilled with exactly what was entered.
                        rangeFilter.MinimumRangeValue = convertToCLRObject(index, minValueString);
                        customFieldStringValues[index.Name + "_Min"] = minValueString;
                    }

                    if (!String.IsNullOrEmpty(maxValueString))
                    {
                        rangeFilter.MaximumRangeValue = convertToCLRObject(index, maxValueString);
                        customFieldStringValues[index.Name + "_Max"] = maxValueString;
                    }

                    valueFilters.Add(rangeFilter);
                    // Skips the single-value branch below; a range column never also produces a
                    // SingleValueFilter.
                    continue;
                }

                // just a regular filter ?
                var filterValueString = Request.QueryString[index.Name];
                // An empty value and a missing parameter are treated alike, and no filter is added
                // for that column.
                if (string.IsNullOrEmpty(filterValueString))
                {
                    continue;
                }

                // Single-value filters carry the converted value, so a Numeric column filtered
                // with "12" sends the double 12.0, not the string.
                valueFilters.Add(new SingleValueFilter()
                {
                    ColumnName = index.Name,
                    FilterValue = convertToCLRObject(index, filterValueString)
                });
                customFieldStringValues[index.Name] = filterValueString;
            }

            Custom_Columns = valueFilters;
            Custom_Field_Values = customFieldStringValues;
        }


        /// <summary>
        /// Turns filter text into a typed value according to the column's DataType. Date text goes
        /// through DateTime.TryParse and falls back to the original string when parsing fails;
        /// Numeric text goes through double.TryParse and falls back to the int 0, so "12.5" becomes
        /// 12.5 while "abc" becomes 0; Text and any other type return the string unchanged. Both
        /// parses use the current culture.
        /// </summary>
        private object convertToCLRObject(ColumnConfig column, string strValue)
        {
            switch (column.DataType)
            {
                case ColumnType.Date:
                    {
                        DateTime convertedDate;
                        bool convertedSuccessfully = DateTime.TryParse(strValue, out convertedDate);
                        if (convertedSuccessfully) { return convertedDate; }
                        return strValue;
                    }
                case ColumnType.Numeric:
                    {
                        double convertedNumber;
                        if (double.TryParse(strValue, out convertedNumber)) { return convertedNumber; }
                        return 0;
                    }
                case ColumnType.Text:
                default:
                    return strValue;
            }
        }

        /// <summary>
        /// Supplies the page with the option lists for its filter drop-downs together with the
        /// selections stored in session, so the form can be rebuilt after a reload. A single
        /// QueryUniqueBrowseFeatureValues call returns distinct values for five columns, keyed by
        /// column name, and the indexer lookups below rely on each requested column being present
        /// in that result.
        /// </summary>
        [AllowAnonymous]
        public JsonResult GetSearchParamInfo(bool archive = false)
        {
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            var token = Session.GetMidaLiaToken();
            IUserManagementService umProxy = ClientFactory.GetUserManagementClient();
            var mapConfig = GetMapViewerConfiguration();
            
            try
            {
                var infosList = smProxy.QueryUniqueBrowseFeatureValues(token,
                    new List<string>() { FeatureState.FeatureNameColumn, FeatureState.StateColumn, FeatureState.UserColumn, FeatureState.OwnerColumn, FeatureState.BundleTypeColumn });

                // Unless the archive was requested, the "Archived" state is dropped from the list,
                // compared ignoring case under the current culture.
                if (!archive)
                {
                    infosList[FeatureState.StateColumn] = infosList[FeatureState.StateColumn].Where(it => !it.ToString().Equals("Archived", StringComparison.CurrentCultureIgnoreCase)).ToList();
                }

                var featureNamesQueryResult = infosList[FeatureState.FeatureNameColumn];
                
                // Feature names arrive as static keys and are shown by layer name from the map
                // configuration; a key with no matching feature service shows as "Missing(key)".
                // Key keeps the static key, which is what the page sends back as
                // SelectedFeatureType. The sequence stays lazy, but it reads only mapConfig, so it
                // works even when evaluated after the finally block closes the clients.
                var selectedFeatureTypes = featureNamesQueryResult.Select(sk =>
                    {
                        var staticKey = sk.ToString();
                        var layerName = mapConfig.FeatureServices.FirstOrDefault(f => f.StaticKey.Equals(staticKey, StringComparison.CurrentCultureIgnoreCase));
                        return new
                        {
                            Key = staticKey,
                            Value = (layerName == null) ? "Missing(" + staticKey + ")" : layerName.LayerName
                        };
                    });
                // Sorted by display name, not by static key.
                var selectedFeatureTypesSorted = selectedFeatureTypes.OrderBy(it => it.Value);

                // States, users and owners are shown as their own text for both key and label and
                // sorted alphabetically.
                var statesList = infosList[FeatureState.StateColumn].Select(st => new { Key = st.ToString(), Value = st.ToString() }).OrderBy(it => it.Value).ToList();
                var userList = infosList[FeatureState.UserColumn].Select(u => new { Key = u.ToString(), Value = u.ToString() }).OrderBy(it => it.Value).ToList();
                var ownerList = infosList[FeatureState.OwnerColumn].Select(u => new { Key = u.ToString(), Value = u.ToString() }).OrderBy(it => it.Value).ToList();
                // Team options come from the enabled teams in the configuration rather than from
                // the stored data, and each one needs a TokenUserHasPermission call, so a user
                // sees only the teams they hold the team permission for.
                var teamsList = mapConfig.TeamConfig.EnabledTeamNames.Where(team => umProxy.TokenUserHasPermission(token, FieldServerPermissions.GetTeamPermissionName(team))).Select(t => new { Key = t, Value = t }).ToList();
                // Bundle types can be database nulls; both null and DBNull are removed before
                // ToString is called.
                var bundleTypes = infosList[FeatureState.BundleTypeColumn].Where(ob => !(ob is DBNull) && ob != null).Select(b => new { Key = b.ToString(), Value = b.ToString() }).OrderBy(it => it.Value).ToList();
                
                // The property names of this object are the JSON names the page reads, so renaming
                // one changes the response format.
                var result = new
                {
                    featureNames = selectedFeatureTypesSorted,
                    states = statesList,
                    users = userList,
                    owners = ownerList,
                    teams = teamsList,
                    bundleTypes = bundleTypes,
                    selected_feature_type = this.Selected_Feature_Type,
                    selected_state = this.Selected_State,
                    selected_state_by = this.Selected_State_Changed_By,
                    selected_owner = this.Selected_Owner,
                    selected_team = this.Selected_Team,
                    selected_bundle_type = this.Selected_Bundle_Type,
                    selected_min_merge_date = this.Selected_Min_Merge_Date,
                    selected_max_merge_date = this.Selected_Max_Merge_Date,
                    selected_bundle_id = this.Selected_Bundle_Id,
                    page_number = this.Page_Number,
                    page_size = this.Page_Size,
                    customFieldValues = this.Custom_Field_Values
                };

                // The boolean passed first marks the response as a success; the catch below sends
                // false with the exception message.
                return new FieldServerJsonResult(true, result);
            }
            catch (Exception e)
            {
                Logger.LogError(e);
                return new FieldServerJsonResult(false, e.Message, e);
            }
            finally
            {
                // Closed in finally so the clients are released whether or not the query
                // succeeded.
                ClientFactory.CloseClient(umProxy);
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Renders the browse page shell; grid rows are loaded afterwards through
        /// BrowseFeaturesAjaxHandler. The cleanup flag only triggers CleanUpOldFeatures when the
        /// user holds CAM_ADMINISTRATOR; for anyone else it is ignored without an error.
        /// </summary>
        [FieldServerAuthorize(Permissions = "access")]
        public ActionResult Index(Boolean refresh = false, Boolean cleanup = false, Boolean archive = false)
        {
            BrowseFeaturesModel results = new BrowseFeaturesModel();

            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            IUserManagementService umProxy = ClientFactory.GetUserManagementClient();
            var mapConfig = GetMapViewerConfiguration();
            var columnConfig = mapConfig.IndexColumnConfig;
            var token = Session.GetMidaLiaToken();

            try
            {
                if (cleanup && umProxy.TokenUserHasPermission(token, "CAM_ADMINISTRATOR"))
                {
                    smProxy.CleanUpOldFeatures(token);
                    refresh = true;
                }
                // Stored in session so that the ajax handlers, the summary and StartBatch, which
                // receive no archive argument, follow the choice made when the page was loaded.
                Include_Archive = archive;
                results.IndexedFields = columnConfig;
                // Tells the view whether the service reports a custom spatial filter for this
                // user's token.
                results.UseSpatialFilter = smProxy.UserHasCustomFilterSet(token);
                // One placeholder row filled with "processing..." gives the view a row to render
                // until the first ajax response replaces the grid contents.
                results.FeatureStates = new List<FeatureState> {
                    new FeatureState
                    {
                        FeatureServiceIdentifier ="processing...",
                        FeatureServiceDisplayName="", 
                        State = new State() 
                        { 
                            Name = "processing..." 
                        },
                        MergeDate = DateTime.Now,
                        Timestamp = DateTime.Now,
                        User = "processing...",
                        Owner  = "processing...",
                        SearchResultDetails = ""
                    }
                };

                return View(results);
            }
            catch (Exception e)
            {
                // On failure the view is still rendered, with whatever parts of the model were
                // filled in before the exception.
                Logger.LogError(e);
                return View(results);
            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
                ClientFactory.CloseClient(umProxy);
            }
        }

        /// <summary>
        /// Formats a date as its short date plus an age suffix in one of three bands: minutes while
        /// under 60 minutes old, hours when older than 60 minutes and under 24 hours, and days when
        /// older than 24 hours. Only one of the three format arguments is non-empty, so the
        /// "{0}{1}{2}" join yields a single phrase. For example, 205 minutes ago gives TotalHours
        /// 3.42, floored to "(3h ago)", and 50 hours ago gives "(2d ago)". DateTime.MinValue stands
        /// for an unset date and yields "Missing".
        /// </summary>
        private string friendlyDate(DateTime date)
        {
            if (date == DateTime.MinValue)
            {
                return "Missing";
            }

            var spanTemplate = "{0}{1}{2}";
            var building = string.Format(spanTemplate,
                (DateTime.Now - date).TotalMinutes < 60 ? string.Format("{0} ({1}{2} ago)", date.ToShortDateString(), Math.Floor((DateTime.Now - date).TotalMinutes), "m") : "",
                (DateTime.Now - date).TotalHours < 24 && ((DateTime.Now - date).TotalMinutes > 60) ? string.Format("{0} ({1}{2} ago)", date.ToShortDateString(), Math.Floor((DateTime.Now - date).TotalHours), "h") : "",
                (DateTime.Now - date).TotalHours > 24 ? string.Format("{0} ({1}{2} ago)", date.ToShortDateString(), Math.Floor((DateTime.Now - date).TotalDays), "d") : ""
            );
            return building;
        }

        /// <summary>
        /// Builds the full filter set from session and asks the state machine service for the
        /// matching features as one unpaged sequence, sorted by the stored sort string;
        /// GetFilteredFeaturesSummary is its caller. The smProxy passed in is owned by the caller
        /// and is not closed here.
        /// </summary>
        private IEnumerable<FeatureState> GetFilteredFeaturesAsEnumerable(IStateMachineService smProxy)
        {
            var fieldServerClient = ClientFactory.GetFieldServerClient();
            var token = Session.GetMidaLiaToken();

            try
            {
                fieldServerClient.GetMapViewerConfiguration(token);

                RangeValueFilter dateRangeFilter = null;
                // Date range filter: a minimum date is parsed as given, which for a date-only text
                // means midnight. The maximum is moved forward by 863999999999 ticks, one tick
                // short of a day (864,000,000,000 ticks of 100 ns), so a maximum of some day
                // becomes 23:59:59.9999999 on that day and features merged at any time during it
                // are included.
                if (!String.IsNullOrEmpty(Selected_Min_Merge_Date) || !String.IsNullOrEmpty(Selected_Max_Merge_Date))
                {
                    dateRangeFilter = new RangeValueFilter()
                    {
                        ColumnName = FeatureState.MergeDateColumn,
                        MinimumRangeValue = (String.IsNullOrEmpty(Selected_Min_Merge_Date)) ? null : (DateTime?)DateTime.Parse(Selected_Min_Merge_Date),
                        MaximumRangeValue = (String.IsNullOrEmpty(Selected_Max_Merge_Date)) ? null : DateTime.Parse(Selected_Max_Merge_Date).AddTicks(863999999999)
                    };
                }

                // Since we no longer get the distinct value list from the table columns,
                // the date range filter is direct mapping into the single/range filter list.
                var singleValueFilters = this.Custom_Columns.GetSingleValueFilters();
                // Custom range filters and the merge-date range travel together in the range list,
                // while the fixed drop-down filters below are appended to the single-value list.
                var regularFilters = this.Custom_Columns.GetRangeValueFilters();
                if (dateRangeFilter != null)
                {
                    regularFilters.Add(dateRangeFilter);
                }

                if (!String.IsNullOrEmpty(Selected_Feature_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.FeatureNameColumn,
                        FilterValue = this.Selected_Feature_Type
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.StateColumn,
                        FilterValue = this.Selected_State
                    });
                }


                if (!String.IsNullOrEmpty(Selected_State_Changed_By))
                {  
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.UserColumn,
                        FilterValue = this.Selected_State_Changed_By
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Owner))
                {   
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.OwnerColumn,
                        FilterValue = this.Selected_Owner
                    });
                }

                // A team is matched by pattern: "North" becomes "%,North,%", the same %-wrapped
                // form AutoComplete sends for its like-style search; the bounding commas keep the
                // match to a whole entry of a comma-separated team list, so "North" does not hit
                // "Northwest".
                if (!String.IsNullOrEmpty(Selected_Team))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.TeamsColumn,
                        FilterValue = "%," + this.Selected_Team + ",%"
                    });
                }

                // The bundle id is passed as the stored text here.
                if (!String.IsNullOrEmpty(Selected_Bundle_Id))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleIdColumn,
                        FilterValue = this.Selected_Bundle_Id
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleTypeColumn,
                        FilterValue = Selected_Bundle_Type
                    });
                }

                // The third and fourth arguments are passed as null, and 2000 is passed as the
                // last argument.
                var features = smProxy.QueryFeatureStatesAsEnumerable(
                    token,
                    singleValueFilters,
                    regularFilters,
                    null,
                    null,
                    Basic_Search_String,
                    Include_Archive,
                    Sort_Column_And_Direction,
                    2000);

                return features;
            }
            catch (Exception e)
            {
                // Logs and rethrows; the finally block still closes the field server client this
                // method opened.
                Logger.LogError("Error in feature filters.", e);
                throw e;
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Returns one page of features for the feature grid. It reads the session filters that
        /// saveFilters has just stored, adds the paging and sorting from the grid parameters, and
        /// calls QueryFeatureStatesWithPermission, whose Total and FilteredTotal feed the grid
        /// counts. An advanced search string short-circuits to an empty result set.
        /// </summary>
        private FeatureResultSet filterFeatures(jQueryDataTableParamModel param)
        {
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            var token = Session.GetMidaLiaToken();

            try
            {
                fieldServerClient.GetMapViewerConfiguration(token);
                // After saveFilters has run, param.sSearch already equals the stored search text,
                // so this assignment stores the same value again.
                Basic_Search_String = param.sSearch;
                RangeValueFilter dateRangeFilter = null;
                if (!String.IsNullOrEmpty(Selected_Min_Merge_Date) || !String.IsNullOrEmpty(Selected_Max_Merge_Date))
                {
                    dateRangeFilter = new RangeValueFilter()
                    {
                        ColumnName = FeatureState.MergeDateColumn,
                        MinimumRangeValue = (String.IsNullOrEmpty(Selected_Min_Merge_Date)) ? null : (DateTime?)(DateTime.Parse(Selected_Min_Merge_Date)),
                        MaximumRangeValue = (String.IsNullOrEmpty(Selected_Max_Merge_Date)) ? null : DateTime.Parse(Selected_Max_Merge_Date).AddTicks(863999999999)
                    };
                }

                // Since we no longer get the distinct value list from the table columns,
                // the date range filter is direct mapping into the single/range filter list.
                var singleValueFilters = this.Custom_Columns.GetSingleValueFilters();
                var regularFilters = this.Custom_Columns.GetRangeValueFilters();
                if (dateRangeFilter != null)
                {
                    regularFilters.Add(dateRangeFilter);
                }

                if (!String.IsNullOrEmpty(Selected_Feature_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.FeatureNameColumn,
                        FilterValue = this.Selected_Feature_Type
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.StateColumn,
                        FilterValue = this.Selected_State
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State_Changed_By))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.UserColumn,
                        FilterValue = this.Selected_State_Changed_By
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Owner))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.OwnerColumn,
                        FilterValue = this.Selected_Owner
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Team))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.TeamsColumn,
                        FilterValue = "%," + this.Selected_Team + ",%"
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Id))
                {
                    // This path parses the bundle id into a Guid; text that is not a GUID throws a
                    // FormatException, which the outer catch logs and rethrows, and
                    // BrowseFeaturesAjaxHandler then answers with its error row.
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleIdColumn,
                        FilterValue = System.Guid.Parse(this.Selected_Bundle_Id)
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleTypeColumn,
                        FilterValue = Selected_Bundle_Type
                    });
                }

                // Any non-empty AdvancedSearchString skips the query and leads to the empty
                // FeatureResultSet returned further down.
                String advSearchString = Request.QueryString["AdvancedSearchString"] != null ? Request.QueryString["AdvancedSearchString"] : "";

                MultiValueFilter advanceFilters = null;

                if (advSearchString == "")
                {
                    try
                    {
                        // Normal search without advanced Q.
                        var pageNumber = 1;
                        // DataTables sends a row offset, and this converts it to a 1-based page
                        // number with integer division: start 50 with length 25 gives 50/25+1 = 3,
                        // start 60 also gives 3, and start 0 gives 1. A length of 0 throws
                        // DivideByZeroException, which is swallowed so the page number stays 1.
                        try
                        {
                            pageNumber = param.iDisplayStart / param.iDisplayLength + 1;
                        }
                        catch (DivideByZeroException) {}

                        // Sorting comes from the request parameters rather than the stored
                        // Sort_Column_And_Direction, and the page length is passed through
                        // unchanged.
                        var features = smProxy.QueryFeatureStatesWithPermission(
                            token,
                            singleValueFilters,
                            regularFilters,
                            null,
                            advanceFilters,
                            param.sSearch,
                            Include_Archive,
                            param.SortColumn + " " + param.sSortDir_0,
                            pageNumber,
                            param.iDisplayLength);

                        return features;
                    }
                    catch (Exception e)
                    {
                        GARRALIA.Util.Logger.LogError("Error filtering features: Feature - static key: friendly name: ", e);
                        // A bare throw keeps the original stack trace; the outer catch then logs
                        // the same exception again before rethrowing it.
                        throw;
                    }
                }

                return new FeatureResultSet()
                {
                    Features = new List<FeatureState>()
                };
            }
            catch (Exception e)
            {
                Logger.LogError("Error in feature filters.", e);
                throw e;
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(smProxy);
            }
        }
	
	    /// <summary>
	    /// Bundle counterpart of filterFeatures: it builds the same session filters except the
	    /// bundle id, computes the page the same way, and calls QueryBundlesWithPermission. It
	    /// returns null, not an empty set, when an advanced search string is present.
	    /// </summary>
	    private BundleResultSet filterBundles(jQueryDataTableParamModel param)
        {
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            var token = Session.GetMidaLiaToken();

            try
            {
                fieldServerClient.GetMapViewerConfiguration(token);
                Basic_Search_String = param.sSearch;
                RangeValueFilter dateRangeFilter = null;
                if (!String.IsNullOrEmpty(Selected_Min_Merge_Date) || !String.IsNullOrEmpty(Selected_Max_Merge_Date))
                {
                    dateRangeFilter = new RangeValueFilter()
                    {
                        ColumnName = FeatureState.MergeDateColumn,
                        MinimumRangeValue = (String.IsNullOrEmpty(Selected_Min_Merge_Date)) ? null : (DateTime?)(DateTime.Parse(Selected_Min_Merge_Date)),
                        MaximumRangeValue = (String.IsNullOrEmpty(Selected_Max_Merge_Date)) ? null : DateTime.Parse(Selected_Max_Merge_Date).AddTicks(863999999999)
                    };
                }

                // Since we no longer get the distinct value list from the table columns,
                // the date range filter is direct mapping into the single/range filter list.
                var singleValueFilters = this.Custom_Columns.GetSingleValueFilters();
                var regularFilters = this.Custom_Columns.GetRangeValueFilters();
                if (dateRangeFilter != null)
                {
                    regularFilters.Add(dateRangeFilter);
                }

                if (!String.IsNullOrEmpty(Selected_Feature_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.FeatureNameColumn,
                        FilterValue = this.Selected_Feature_Type
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.StateColumn,
                        FilterValue = this.Selected_State
                    });
                }


                if (!String.IsNullOrEmpty(Selected_State_Changed_By))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.UserColumn,
                        FilterValue = this.Selected_State_Changed_By
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Owner))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.OwnerColumn,
                        FilterValue = this.Selected_Owner
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Team))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.TeamsColumn,
                        FilterValue = "%," + this.Selected_Team + ",%"
                    });
                }

                // Bundle type is the last filter; no BundleIdColumn filter is added on this path.
                if (!String.IsNullOrEmpty(Selected_Bundle_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleTypeColumn,
                        FilterValue = Selected_Bundle_Type
                    });
                }

                String advSearchString = Request.QueryString["AdvancedSearchString"] != null ? Request.QueryString["AdvancedSearchString"] : "";

                MultiValueFilter advanceFilters = null;

                if (advSearchString == "")
                {
                    try
                    {
                        // Normal search without advanced Q.
				
                        var pageNumber = 1;
						try {
							// Same offset-to-page conversion as in filterFeatures: start 75 with
							// length 25 gives page 4, and a zero length leaves page 1.
							pageNumber = param.iDisplayStart / param.iDisplayLength + 1;
						}
						catch (DivideByZeroException) {}
						
                        // Note the Include_Archive session flag is passed here, so the archive
                        // choice made on Index also applies to the bundle grid.
                        var bundles = smProxy.QueryBundlesWithPermission(
                            token,
                            singleValueFilters,
                            regularFilters,
                            null,
                            advanceFilters,
                            param.sSearch,
                            Include_Archive,
                            param.SortColumn + " " + param.sSortDir_0 ?? "",
                            pageNumber,
                            param.iDisplayLength);

                        return bundles;

                    }
                    catch (Exception e)
                    {
                        GARRALIA.Util.Logger.LogError("Error filtering features: Feature - static key: friendly name: ", e);
                        throw;
                    }
                }

                // Reached only when AdvancedSearchString is non-empty.
                return null;
            }
            catch (Exception e)
            {
                Logger.LogError("Error in feature filters.", e);
                throw e;
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(smProxy);
            }
        }
        /// <summary>
        /// Serves the DataTables feature grid. It reads the map configuration, calls saveFilters
        /// and then filterFeatures, turns each feature into an array of display cells, and wraps
        /// them in the DataTables JSON fields sEcho, iTotalRecords, iTotalDisplayRecords and
        /// aaData. Any failure still yields a well-formed grid response holding a single "server
        /// error" row.
        /// </summary>
        [AllowAnonymous]
        public ActionResult BrowseFeaturesAjaxHandler(jQueryDataTableParamModel param)
        {
            var smProxy = ClientFactory.GetStateMachineClient();
            var fieldServerClient = ClientFactory.GetFieldServerClient();
            var umProxy = ClientFactory.GetUserManagementClient();

            var token = Session.GetMidaLiaToken();
            var helper = this.GetHtmlHelper();

            // Saved Filters.
            var usedCount = 0;

            try
            {
                MapViewerConfiguration mapConfig = fieldServerClient.GetMapViewerConfiguration(token);
                var customColumnConfig = mapConfig.IndexColumnConfig;
                var usedIndexes = customColumnConfig.Columns;
                // Set before any query so that the catch block can size its error row to match the
                // configured custom columns; it stays 0 if the configuration call itself fails.
                usedCount = usedIndexes.Count;
                saveFilters(ref param, customColumnConfig);

                var data = new FeatureResultSet();


                // A bundle id of "{}" produces an empty result without querying; any other
                // non-blank id, or no id, runs the filtered query.
                if (!string.IsNullOrWhiteSpace(this.Selected_Bundle_Id))
                {
                    if (this.Selected_Bundle_Id == "{}")
                    {
                        data = new FeatureResultSet();
                    }
                    else
                    {
                        data = filterFeatures(param);
                    }
                }
                else
                {
                    data = filterFeatures(param);
                }


                // User and owner names are gathered and de-duplicated first so each address is
                // fetched once: 50 rows touched by 3 people cost 3 GetUserEmail calls instead of
                // 100. Because the dictionary is built from the same rows, the later
                // userEmails[it.Owner] and userEmails[it.User] lookups always find their key.
                IEnumerable<String> emails =
                    data.Features.Select(the => new []{the.User,the.Owner})
                    .SelectMany(it => it)
                    .Distinct();
                Dictionary<String, String> userEmails = emails.ToDictionary(str => str, str => umProxy.GetUserEmail(token, str, false));
                // Static keys of the feature services that have processing notes enabled, held in
                // a hash set for a quick per-row check.
                HashSet<string> pNoteEnabledFeatures = (from it in mapConfig.FeatureServices where !String.IsNullOrEmpty(it.StaticKey) && it.EnableProcessingNotes select it.StaticKey).toHashSet();
                // The projection is lazy and runs when rows.ToList() executes inside the Json call
                // below; that call stays inside the try so the rows are built before the finally
                // block closes smProxy, which the projection uses for processing notes and
                // hyperlinks.
                var rows = data.Features.Select(it =>
                   {
                       var results = new List<String>();
                       bool hasNote = pNoteEnabledFeatures.Contains(it.FeatureServiceIdentifier);
                       if (hasNote)
                       {
                           // Processing notes are fetched only for services that enable them, and
                           // the comment button appears only when at least one note exists.
                           hasNote &= smProxy.GetAllProcessingNotes(token, it.FeatureServiceIdentifier, it.OID).Count() > 0;
                       }
						String emailAddress = userEmails[it.Owner];						
                        String linkHrefOwner = "";
						
						// The feature hyperlink is URL-encoded before it goes into the mailto
						// body, so its own ? and & characters cannot break the mailto query
						// string.
						var owner = string.Format("{0}", smProxy.GetFeatureHyperlink(this.Session.GetMidaLiaToken(), it.FeatureServiceIdentifier, it.OID));
						owner = this.Server.UrlEncode(owner);
						linkHrefOwner = string.Format("mailto:{0}?Subject={1}&body=Feature Link: {2}", emailAddress, "MidaLia Feature", owner);
						
						String worker = userEmails[it.User];
						String linkHrefWorker = "";
						
						var workerWork = string.Format("{0}", smProxy.GetFeatureHyperlink(this.Session.GetMidaLiaToken(), it.FeatureServiceIdentifier, it.OID));
						workerWork = this.Server.UrlEncode(workerWork);
					
						linkHrefWorker = string.Format("mailto:{0}?Subject={1}&body=Feature Link: {2}", worker, "MidaLia Feature", workerWork);

                        // The Map button appears only when the feature has a geometry type;
                        // otherwise an empty string is concatenated in its place.
                        var mapboxControls = (!string.IsNullOrEmpty(it.GeometryType)) ?
                            helper.ButtonNavigationLink("Map", Url.Action("Index", "Default", new { area = "MapViewer", id = it.OID, startingFeatureServiceKey = it.FeatureServiceIdentifier }), String.Empty, "btn btn-success") :
                            MvcHtmlString.Empty;

                        var featureDetailsLink = helper.ButtonNavigationLink("Details", Url.Action("FeatureDetails", "Default", new { featureId = it.OID, featureServiceName = it.FeatureServiceIdentifier }), String.Empty, "btn btn-info detailsBtn");
                        var processingNoteLink = hasNote ?
                            helper.ButtonNavigationLink(String.Empty, Url.Action("FeatureDetails", "Default", new { featureId = it.OID, featureServiceName = it.FeatureServiceIdentifier, viewerTabIndex = 3 }), "icon-comment icon-white", "btn btn-warning detailsBtn") :
                            MvcHtmlString.Empty;
                        var projectLink = helper.ButtonNavigationLink(String.Empty, Url.Action("Details", "ProjectStatus", new { id = String.Empty, projectId = it.ProjectId }), "icon icon-info-sign", "btn", showText: true);
                        // The first cell is raw HTML: a button group holding the optional Map
                        // button, the Details button and the optional note button.
                        results.Add("<div class='btn-group enable-tooltips'><span class='icon-chevron-right'></span>" + mapboxControls.Concat(false, featureDetailsLink).Concat(false, processingNoteLink) + "</div>");
                        results.Add(it.FeatureServiceDisplayName);
                        results.Add(it.State.Name);
                        // Merge date and last-change timestamp both use the friendlyDate age
                        // format.
                        results.Add(friendlyDate(it.MergeDate));
                        results.Add(friendlyDate(it.Timestamp));
						
						
						// A user with an email address gets a mailto link; without one the name is
						// shown as plain text, HTML-encoded in both cases.
						if(!string.IsNullOrEmpty(worker))						
						{
							results.Add(String.Format("<a href=\"{0}\">{1}</a>", linkHrefWorker, HttpUtility.HtmlEncode(it.User)));
						}
						else
						{
							results.Add(HttpUtility.HtmlEncode(it.User));
						}
						
						if(!string.IsNullOrEmpty(emailAddress))						
						{
							results.Add(String.Format("<a href=\"{0}\">{1}</a>", linkHrefOwner, HttpUtility.HtmlEncode(it.Owner)));
						}
						else
						{
							results.Add(HttpUtility.HtmlEncode(it.Owner));
						}
						

                        // Custom values are emitted in configuration order, the same list whose
                        // count sized usedCount; a column missing from CustomValues or holding
                        // null shows as "".
                        foreach (var i in usedIndexes.Select(i => i.Name))
                        {
                            var indexValue = 
                            it.CustomValues.ContainsKey(i) ? it.CustomValues[i] : "";
                            var indexString = indexValue == null ? "" : indexValue.ToString();
                            results.Add(HttpUtility.HtmlEncode(indexString));
                        }

                        // Outer commas are trimmed for display, so ",North,South," shows as
                        // "North,South"; a null value stays null in the cell.
                        results.Add(it.SerializedTeamInfo == null ? null : it.SerializedTeamInfo.Trim(new char[] { ',' }));
                        results.Add(it.SearchResultDetails);

                        return results.ToArray();
                    }
                );

                // sEcho is echoed back unchanged so DataTables can match this response to the
                // request that asked for it.
                return Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = data.Total,
                    iTotalDisplayRecords = data.FilteredTotal,
                    aaData = rows.ToList()
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                var emptyRow = new List<string>();
                // The error row has the width of a normal row: seven fixed cells before the custom
                // values and two after, so 9 + usedCount cells, or 12 with three configured
                // columns. "server error" sits at index 2, the state column, and the totals of 1
                // make the grid show that single row.
                for (int i = 0; i < 9 + usedCount; i++)
                {
                    if (i == 2)
                    {
                        emptyRow.Add("server error");
                        continue;
                    }
                    emptyRow.Add("");
                }

                var r = Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = 1,
                    iTotalDisplayRecords = 1,
                    aaData = new string[][] { emptyRow.ToArray() }
                }, JsonRequestBehavior.AllowGet);
                
                Logger.LogError("Error in Ajax DataTable", e);
                return r;

            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(umProxy);
            }
        }

        /// <summary>
        /// Serves the DataTables bundle grid: saveFilters, then filterBundles, then each bundle
        /// becomes nine display cells summarising its features. Failures yield a single error row,
        /// as in the feature grid.
        /// </summary>
        [AllowAnonymous]
        public ActionResult BrowseBundlesAjaxHandler(jQueryDataTableParamModel param)
        {
            var smProxy = ClientFactory.GetStateMachineClient();
            var fieldServerClient = ClientFactory.GetFieldServerClient();
            var umProxy = ClientFactory.GetUserManagementClient();

            var token = Session.GetMidaLiaToken();
            var helper = this.GetHtmlHelper();

            // Saved Filters.
            var usedCount = 0;

            try
            {
                MapViewerConfiguration mapConfig = fieldServerClient.GetMapViewerConfiguration(token);
                CustomColumnConfiguration customColumnConfig = mapConfig.IndexColumnConfig;
                
                // Must run before filterBundles, which reads the filters from session;
                // custom-column filters therefore apply to bundles as well as features.
                saveFilters(ref param, customColumnConfig);
                
                var bundles = filterBundles(param);
                var bundlesEnum = bundles.Bundles;
                // Layer name lookup
                Func<FeatureState, string> getLayerName = (featureState) =>
                    {
                        // Static keys are compared here with ==, which is case-sensitive, whereas
                        // GetSearchParamInfo matches them ignoring case.
                        var fs = mapConfig.FeatureServices.FirstOrDefault(it => it.StaticKey == featureState.FeatureServiceIdentifier);
                        if (fs != null)
                        {
                            return fs.LayerName;
                        }
                        return "Missing Config(" + featureState.FeatureServiceIdentifier + ")";
                    };

                // The bundles don't always have a feature layer name
                // from a database view call so assume the layer name from our featureService list.
                foreach (var bundle in bundlesEnum)
                {
                    var features = bundle.Features;
                    features.ForEach(f =>
                    {
                        // Every feature's display name is overwritten with the configured layer
                        // name, or "Missing Config(key)", before the summaries below group on it.
                        f.FeatureServiceDisplayName = getLayerName(f);
                    });
                }

                // Counts features per layer name as "count-name <br />" pieces joined together:
                // two features on Poles and one on Spans give "2-Poles <br />1-Spans <br />".
                // Aggregate has no seed, so each bundle must contain at least one feature or it
                // throws and the request ends in the error row.
                Func<List<FeatureState>, String> generateBundleFeatureList = bundle =>
                    {
                        String template = "{0}-{1} <br />".Trim();
                        var r = bundle.GroupBy(the => the.FeatureServiceDisplayName)
                            .Select(f =>
                        {
                            return String.Format(template, f.Count(), f.Key);
                        })
                            .Aggregate((a, b) => a + b);

                        return r;
                    };


                // Same format as the layer list, grouped by state name, for example "3-Review <br
                // />".
                Func<List<FeatureState>, String> generateBundleStateList = bundle =>
                {
                    String template = "{0}-{1} <br />".Trim();
                    var r = bundle.GroupBy(the => the.State.Name)
                        .Select(f =>
                    {
                        return String.Format(template, f.Count(), f.Key);
                    })
                        .Aggregate((a, b) => a + b);

                    return r;
                };

                // Owner names are HTML-encoded because they come from user data; the count format
                // matches the other summaries.
                Func<List<FeatureState>, String> generateBundleOwnerList = bundle =>
                {
                    String template = "{0}-{1} <br />".Trim();
                    var r = bundle.GroupBy(the => the.Owner)
                        .Select(f =>
                    {
                        return String.Format(template, f.Count(), HttpUtility.HtmlEncode(f.Key));
                    })
                        .Aggregate((a, b) => a + b);

                    return r;
                };

                // Collects the distinct non-blank team names across all of the bundle's features,
                // each followed by "<br />"; unlike the summaries above, an empty team set is
                // guarded and yields "".
                Func<List<FeatureState>, String> generateBundleTeamList = bundle =>
               {
                   String template = "{0}<br />".Trim();
                   var teamGroups = bundle.ToList().SelectMany(b => { return b.Teams.Where(team => !String.IsNullOrWhiteSpace(team)); }).ToList().Distinct().ToList();
                   var r = (teamGroups.Count > 0) ? teamGroups.Select(f =>
                   {
                       return String.Format(template, f);
                   }).Aggregate((a, b) => a + b) : "";

                   return r;
               };

                // Each bundle becomes nine cells in a fixed order, and the error row in the catch
                // block relies on that same nine-cell layout with the bundle id in position 0.
                var rows = bundlesEnum.Select(it =>
                   {
                       var results = new List<String>();
                       // Bundles with a processing note get a comment icon placed in front of the
                       // bundle type text.
                       String hasNote = it.HasProcessingNote ? "<i class='icon-comment'></i> " : "";
                       results.Add(it.BundleId);
                       results.Add("<i class='browseRowSelect'></i>");
                       results.Add(hasNote + it.BundleType);
                       results.Add(generateBundleFeatureList(it.Features));
                       results.Add(generateBundleStateList(it.Features));
                       results.Add(friendlyDate(it.TimeStamp));
                       results.Add(friendlyDate(it.MergeDate));
                       results.Add(generateBundleOwnerList(it.Features));
                       results.Add(generateBundleTeamList(it.Features));

                       return results.ToArray();
                   }
                );

                return Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = bundles.Total,
                    iTotalDisplayRecords = bundles.FilteredTotal,
                    aaData = rows.ToList()
                }, JsonRequestBehavior.AllowGet);
            }
            catch (Exception e)
            {
                var emptyRow = new List<String>();
                // usedCount is never updated in this method, so the error row has exactly nine
                // cells, matching a bundle row; position 0 gets Guid.Empty as a placeholder bundle
                // id.
                for (int i = 0; i < 9 + usedCount; i++)
                {
                    if (i == 0)
                    {
                        emptyRow.Add(Guid.Empty.ToString());
                        continue;
                    }
                    if (i == 2)
                    {
                        emptyRow.Add("server error");
                        continue;
                    }
                    emptyRow.Add("");
                }

                var r = Json(new
                {
                    sEcho = param.sEcho,
                    iTotalRecords = 1,
                    iTotalDisplayRecords = 1,
                    aaData = new[] { emptyRow.ToArray() }
                }, JsonRequestBehavior.AllowGet);

                Logger.LogError("Error in Bundle Ajax Grid", e);
                return r;

            }
            finally
            {
                ClientFactory.CloseClient(smProxy);
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(umProxy);
            }
        }

        /// <summary>
        /// Returns up to 15 distinct values for an autocomplete box. With a SearchString argument
        /// it searches all fields ("*"); otherwise the first posted form field names both the
        /// column and the text, so a post of depth_Max=3 searches column "depth" for "%3%". The
        /// text is wrapped in % on both sides for a contains-style match. There is no catch block,
        /// so service errors propagate to the caller after the client is closed.
        /// </summary>
        [AllowAnonymous]
        public JsonResult AutoComplete(String SearchString)
        {
            // field name to query against
            String fieldName = "*";
            if (string.IsNullOrEmpty(SearchString))
            {
                // get the index name from the NameValueCollection key list
                fieldName = Request.Form.GetKey(0);
                // Range inputs are named with "_Min"/"_Max" suffixes, which are stripped so both
                // inputs search their base column; the suffix test is ordinal, so "_min" in lower
                // case is left in place.
                if (fieldName.EndsWith("_Min", StringComparison.Ordinal))
                {
                    fieldName = fieldName.Substring(0, fieldName.Length - "_Min".Length);
                }
                if (fieldName.EndsWith("_Max", StringComparison.Ordinal))
                {
                    fieldName = fieldName.Substring(0, fieldName.Length - "_Max".Length);
                }
                // get the value we are about to search with
                SearchString = "%" + Request.Form.Get(0) + "%";
            }
            else
            {
                SearchString = "%" + SearchString + "%";
            }

            Func<List<String>, JsonResult> jsonResultWithList = (list) =>
                {
                    // Take runs before Distinct, so the 15 values are cut first and duplicates
                    // among them can leave fewer than 15 in the response.
                    var data = list.Take(15).Distinct().ToArray();
                    var result = Json(new { autoComplete = data }, JsonRequestBehavior.AllowGet);
                    return result;
                };

            var sessionToken = Session.GetMidaLiaToken();
            var stateMachineService = ClientFactory.GetStateMachineClient();
            try
            {
                var emptyJsonResult = jsonResultWithList(new List<String>());
                // The service result is cast to List<Object> and every value is turned into text
                // with ToString.
                var autoCompleteList = 
                    ((List<Object>)stateMachineService.QueryUniqueBrowseFeatureValuesLike(sessionToken, fieldName, SearchString))
                    .Select(val => val.ToString())
                    .ToList();

                emptyJsonResult = jsonResultWithList(autoCompleteList);

                return emptyJsonResult;
            }
            finally
            {
                ClientFactory.CloseClient(stateMachineService);
            }
        }

        /// <summary>
        /// Counts the features matching the current session filters per layer display name and per
        /// state name; features A, A and B give {A: 2, B: 1}. The features sequence is walked once
        /// for each tally.
        /// </summary>
        [AllowAnonymous]
        public JsonResult GetFilteredFeaturesSummary()
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            var token = Session.GetMidaLiaToken();
            try
            {
                fieldServerClient.GetMapViewerConfiguration(token);

                var features = GetFilteredFeaturesAsEnumerable(smProxy);

                // Aggregate is seeded with an empty dictionary, so an empty feature sequence
                // yields empty tallies instead of throwing.
                var featureTypeTallys = features.Aggregate(new Dictionary<String, int>(), (accumulator, f) => // setup the accumulator
                {
                    if (!accumulator.ContainsKey(f.FeatureServiceDisplayName))
                    {
                        accumulator[f.FeatureServiceDisplayName] = 0;
                    }
                    accumulator[f.FeatureServiceDisplayName] = accumulator[f.FeatureServiceDisplayName] + 1;
                    return accumulator;
                });

                var featureStateTallys = features.Aggregate(new Dictionary<String, int>(), (accumulator, f) => // setup the accumulator
                {
                    if (!accumulator.ContainsKey(f.State.Name))
                    {
                        accumulator[f.State.Name] = 0;
                    }
                    accumulator[f.State.Name] = accumulator[f.State.Name] + 1;
                    return accumulator;
                });

                var result = new
                {
                    FeatureTallys = featureTypeTallys,
                    StateTallys = featureStateTallys

                };
                var r = new FieldServerJsonResult(true, "", result);

                return r;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception in Filtered Feature Summary", e);
                var j = new FieldServerJsonResult(false, e.Message, new object());
                return j;
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(smProxy);
            }
        }

        /// <summary>
        /// Builds the HTML options for the batch-transition drop-down. It finds the workflows used
        /// by the features that match the current filters, keeps only the states that every one of
        /// those workflows contains, removes states the user may not set, and marks the configured
        /// default batch transition as selected.
        /// </summary>
        [AllowAnonymous]
        public JsonResult GetBatchTransitionStates()
        {
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IUserManagementService umProxy = ClientFactory.GetUserManagementClient();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            var token = Session.GetMidaLiaToken();
            try
            {
                var smConfig = smProxy.GetConfiguration(token);
                var mapConfig = fieldServerClient.GetMapViewerConfiguration(token);

                // One workflow lookup per distinct static key; services without a workflow give
                // null values, which the lines below skip.
                var workflows =
                    mapConfig.FeatureServices.Select(it => it.StaticKey).Distinct().ToDictionary(it => it, it => smProxy.GetWorkflowForFeatureService(token, it)).Distinct().ToList();

                // Maps each workflow name to its states; DistinctBy keeps the first entry when
                // several services share a workflow.
                var workflow_states_lookup = workflows.Where(lkp => lkp.Value != null)
                    .DistinctBy(lkp => lkp.Value.Name)
                    .ToDictionary(lkp => lkp.Value.Name, lkp => lkp.Value.GetStatesUsedInWorkflow());

                RangeValueFilter dateRangeFilter = null;
                if (!String.IsNullOrEmpty(Selected_Min_Merge_Date) || !String.IsNullOrEmpty(Selected_Max_Merge_Date))
                {
                    dateRangeFilter = new RangeValueFilter()
                    {
                        ColumnName = FeatureState.MergeDateColumn,
                        MinimumRangeValue = (String.IsNullOrEmpty(Selected_Min_Merge_Date)) ? null : (DateTime?)(DateTime.Parse(Selected_Min_Merge_Date)),
                        MaximumRangeValue = (String.IsNullOrEmpty(Selected_Max_Merge_Date)) ? null : DateTime.Parse(Selected_Max_Merge_Date).AddTicks(863999999999)
                    };
                }

                // Since we no longer get the distinct value list from the table columns,
                // the date range filter is direct mapping into the single/range filter list.
                var singleValueFilters = this.Custom_Columns.GetSingleValueFilters();
                var regularFilters = this.Custom_Columns.GetRangeValueFilters();
                // From here the filter set is built the same way as in
                // GetFilteredFeaturesAsEnumerable, including the bundle id as text, so the offered
                // states match the features that grid filters select.
                if (dateRangeFilter != null)
                {
                    regularFilters.Add(dateRangeFilter);
                }

                if (!String.IsNullOrEmpty(Selected_Feature_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.FeatureNameColumn,
                        FilterValue = this.Selected_Feature_Type
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.StateColumn,
                        FilterValue = this.Selected_State
                    });
                }


                if (!String.IsNullOrEmpty(Selected_State_Changed_By))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.UserColumn,
                        FilterValue = this.Selected_State_Changed_By
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Owner))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.OwnerColumn,
                        FilterValue = this.Selected_Owner
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Team))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.TeamsColumn,
                        FilterValue = "%," + this.Selected_Team + ",%"
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Id))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleIdColumn,
                        FilterValue = this.Selected_Bundle_Id
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleTypeColumn,
                        FilterValue = Selected_Bundle_Type
                    });
                }

                // get a server side FS lookup of feature service names
                var allFeatureServices = ((List<Object>)smProxy.QueryUniqueBrowseFeatureValuesWithFilters(
                   token,
                   GARRALIA.FieldServer.StateMachine.FeatureState.FeatureNameColumn,
                   singleValueFilters,
                   regularFilters,
                   null,
                   null,
                   Basic_Search_String)).Cast<string>().ToList();

                // Keeps the workflows whose service appears among the matching feature names,
                // compared ignoring case, one per workflow name. The state list below is then an
                // intersection: workflows with states {New, Review, Done} and {New, Done} leave
                // New and Done, and with no matching workflows the list is empty.
                var workflowsUsedByCWMFilter =
                    workflows.Where(lookup => lookup.Value != null && allFeatureServices.Contains(lookup.Key, StringComparer.CurrentCultureIgnoreCase)).DistinctBy(lookup => lookup.Value.Name).Select(lookup => lookup.Value);

                // Collect the states that are shared by every workflow used in the current query.
                var currentTransitionStates =
                    workflowsUsedByCWMFilter
                        .SelectMany(workflow => workflow_states_lookup[workflow.Name]).DistinctBy(st => st.Name)
                        .Where(state => workflowsUsedByCWMFilter.All(wf => workflow_states_lookup[wf.Name].Select(st => st.Name).Contains(state.Name)))
                        .Select(st => st.Name).ToList();

                // get list of possible transition states
                bool hasSetAnyState = umProxy.TokenUserHasPermission(token, "CAM_SET_ANY_STATE");
                // CAM_SET_ANY_STATE allows every shared state; without it each state needs its own
                // batch-transition permission, one service call per state.
                var orderedPossibleTransitions = currentTransitionStates.Where(st => hasSetAnyState || umProxy.TokenUserHasPermission(token, StateMachinePermissions.GetStateBatchTransitionPermissionName(st))).ToList();

                var defaultState = smConfig.DefaultBatchTransition;
                // No allowed state yields one empty option; otherwise each state becomes an
                // option, joined by newlines, so states New and Done with default Done give a New
                // option followed by a Done option carrying selected='selected'.
                var states = orderedPossibleTransitions.Count == 0 ? "<option value=\"\"></option>" :
                    orderedPossibleTransitions.Select(st => "<option value=\"" + st + "\"" + (st == defaultState ? " selected='selected'" : "") + ">" + st + "</option>")
                    .Aggregate((a, b) => a + Environment.NewLine + b);

                var result = new
                {
                    options = states
                };
                var r = new FieldServerJsonResult(true, "", result);

                return r;
            }
            catch (Exception e)
            {
                Logger.LogError("Exception in GetBatchTransitionStates", e);
                var j = new FieldServerJsonResult(false, e.Message, new object());
                return j;
            }
            finally
            {
                ClientFactory.CloseClient(umProxy);
                ClientFactory.CloseClient(smProxy);
                ClientFactory.CloseClient(fieldServerClient);
            }
        }

        /// <summary>
        /// Starts a bulk transition of every feature matching the filters stored in session, not
        /// just the page shown, since no paging is passed. It rebuilds the filter set, saves it on
        /// the service with SaveFeatureQuery, and starts the transition to toState from that saved
        /// query, returning the batch id to the page.
        /// </summary>
        [FieldServerAuthorize(Permissions = "BULK_TRANSITION")]
        public JsonResult StartBatch(String toState, String commitMessage)
        {
            var token = Session.GetMidaLiaToken();
            IFieldServerService fieldServerClient = ClientFactory.GetFieldServerClient();
            IStateMachineService smProxy = ClientFactory.GetStateMachineClient();
            
            try
            {
                fieldServerClient.GetMapViewerConfiguration(token);

                RangeValueFilter dateRangeFilter = null;
                if (!String.IsNullOrEmpty(Selected_Min_Merge_Date) || !String.IsNullOrEmpty(Selected_Max_Merge_Date))
                {
                    dateRangeFilter = new RangeValueFilter()
                    {
                        ColumnName = FeatureState.MergeDateColumn,
                        MinimumRangeValue = (String.IsNullOrEmpty(Selected_Min_Merge_Date)) ? null : (DateTime?)(DateTime.Parse(Selected_Min_Merge_Date)),
                        MaximumRangeValue = (String.IsNullOrEmpty(Selected_Max_Merge_Date)) ? null : DateTime.Parse(Selected_Max_Merge_Date).AddTicks(863999999999)
                    };
                }

                // Since we no longer get the distinct value list from the table columns,
                // the date range filter is direct mapping into the single/range filter list.
                var singleValueFilters = this.Custom_Columns.GetSingleValueFilters();
                var regularFilters = this.Custom_Columns.GetRangeValueFilters();
                if (dateRangeFilter != null)
                {
                    regularFilters.Add(dateRangeFilter);
                }

                if (!String.IsNullOrEmpty(Selected_Feature_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.FeatureNameColumn,
                        FilterValue = this.Selected_Feature_Type
                    });
                }

                if (!String.IsNullOrEmpty(Selected_State))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.StateColumn,
                        FilterValue = this.Selected_State
                    });
                }


                if (!String.IsNullOrEmpty(Selected_State_Changed_By))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.UserColumn,
                        FilterValue = this.Selected_State_Changed_By
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Owner))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.OwnerColumn,
                        FilterValue = this.Selected_Owner
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Team))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.TeamsColumn,
                        FilterValue = "%," + this.Selected_Team + ",%"
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Id))
                {
                    // As in filterFeatures, the bundle id must parse as a GUID; otherwise the
                    // catch below reports that the batch was not started.
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleIdColumn,
                        FilterValue = System.Guid.Parse(this.Selected_Bundle_Id)
                    });
                }

                if (!String.IsNullOrEmpty(Selected_Bundle_Type))
                {
                    singleValueFilters.Add(new SingleValueFilter()
                    {
                        ColumnName = FeatureState.BundleTypeColumn,
                        FilterValue = Selected_Bundle_Type
                    });
                }

                String advSearchString = Request.QueryString["AdvancedSearchString"] != null ? Request.QueryString["AdvancedSearchString"] : "";

                MultiValueFilter advanceFilters = null;
                // With a non-empty AdvancedSearchString no query is saved and no batch starts, and
                // the response still reports success with Guid.Empty as batchId.
                Guid batchId = Guid.Empty;

                if (advSearchString == "")
                {

                    // The state name is resolved to a State object before the query is saved.
                    var transitionState = smProxy.GetState(toState);

                    // Normal search without advanced Q.
                    batchId = smProxy.SaveFeatureQuery(
                        token,
                        singleValueFilters,
                        regularFilters,
                        null, // pruning filters
                        advanceFilters,
                        basicSearch: Basic_Search_String,
                        includeArchive: Include_Archive
                        );
                    // The saved query's id is passed in, and the id returned from
                    // StartBatchTransition replaces it as the value the page receives.
                    batchId = smProxy.StartBatchTransition(token, batchId, transitionState, commitMessage);
                }

                var result = new
                {
                    batchId = batchId
                };
                return new FieldServerJsonResult(true, result);

            }
            catch (Exception e)
            {
                Logger.LogError("Error starting batch operation", e);
                // The user-facing message embeds CRLF line breaks and the exception text after a
                // fixed prefix.
                return new FieldServerJsonResult(false, "Error: Batch operation was not started.\r\nErrorDetails:\r\n" + e.Message, new object());
            }
            finally
            {
                ClientFactory.CloseClient(fieldServerClient);
                ClientFactory.CloseClient(smProxy);
            }
        }
    }
}
