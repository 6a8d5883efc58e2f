/*
 * Assigns features to teams by location. Each enabled team owns a polygon stored in the team
 * table, and a feature belongs to every team whose polygon it intersects. Initialize loads these
 * polygons into a map keyed by lowercased team name, then passes the tracked feature services and
 * team names to RefreshTeamFeatures on the base class. QueryOIDSForTeamLayer returns the OIDs in
 * one layer that intersect one team's polygon. QueryTeamsForFeature works the other way, querying
 * the team table with the feature's own geometry. IsFeatureInAnyTeam tests a feature against every
 * cached polygon, so it and the OID query depend on a prior scan.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{
    public class BoundaryTeamManager : TeamManagerBase
    {
        /// <summary>
        /// Keys are team names lowercased so lookups ignore case; each scan replaces the whole
        /// dictionary instead of clearing it.
        /// </summary>
        ConcurrentDictionary<string, Polygon> _boundaries;
        Polygon _allBoundariesPolygon;

        public BoundaryTeamManager(IInternalStateMachineService stateMachine) : base(stateMachine)
        {
            _boundaries = new ConcurrentDictionary<string, Polygon>();
        }

        void ScanPolygons()
        {
            var filter = new QueryFilter();
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var mapConfig = fieldServer.GetMapViewerConfiguration();
            var teamConfig = mapConfig.TeamConfig;
            var teamTable = mapConfig.FeatureServices.FirstOrDefault(it => it.StaticKey.Equals(teamConfig.TeamTableStaticKey, StringComparison.CurrentCultureIgnoreCase));
            try
            {
                var start = DateTime.Now;
                // The new empty map is assigned before the enabled-team check, so a scan with no
                // enabled teams leaves no boundaries and QueryOIDSForTeamLayer then returns null
                // for every team.
                _boundaries = new ConcurrentDictionary<string, Polygon>();
                var teamNames = teamConfig.EnabledTeamNames.ToList();
                if (teamNames.Count == 0)
                {
                    // No teams enabled.
                    return;
                }
                // Trim the results to only enabled teams.
                var teamList = teamNames.Select(it => "'" + (it ?? "").Replace("'", "''") + "',").Aggregate((a, b) => a + b).TrimEnd(',');
                filter.WhereClause = teamConfig.TeamNameColumn + " IN (" + teamList + ")";
                var proxy = EsriServiceHelper.GetProxy(teamTable);

                var dataOptions = new ServiceDataOptions
                {
                    Format = "Native",
                    Properties = new PropertySet()
                    {
                        PropertyArray = new PropertySetProperty[] { }
                    }
                };
                var results = proxy.Query(EsriExtensions.GetLayerId(teamTable, proxy), "", filter, dataOptions, "", 0);
                var teamsData = results.Object as DataObjects;
                foreach (var rowData in teamsData.DataObjectArray)
                {
                    var props = rowData.Properties.PropertyArray;
                    // First throws when a row lacks the team name column, which is matched here by
                    // exact, case-sensitive key.
                    var boundaryName = props.First(it => it.Key == teamConfig.TeamNameColumn).Value.ToString();
                    // A geometry that is not a Polygon becomes null and is stored as a null
                    // boundary.
                    var boundaryPolygon = ((GraphicFeature)rowData).Geometry as Polygon;
                    // Names that differ only in case map to the same key, so the last row read
                    // wins.
                    _boundaries[boundaryName.ToLower()] = boundaryPolygon;
                }
                var end = DateTime.Now;
                var totalTime = (end - start);
                var totalSpan = TimeSpan.FromTicks(totalTime.Ticks);
                Logger.LogEvent("Scanned boundary polygons: " + _boundaries.Count + " Shapes found. " + totalSpan + " elapsed.");
            }
            catch (Exception ex)
            {
                // The failing WHERE clause is logged for diagnosis, and the exception is rethrown
                // so Initialize fails as well.
                Logger.LogError("Error scanning polygons. The following 'WHERE' clause failed. [" + filter.WhereClause + "]. Are all of the boundary names spelled correctly?", ex);
                throw;
            }
        }

        public override void Initialize()
        {
            // The scan runs before the feature cache is built, so the polygon map is filled by the
            // time RefreshTeamFeatures is called.
            CurrentOperation = "1/3 Scanning Team Boundary Polygons";
            ScanPolygons();
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var mapConfig = fieldServer.GetMapViewerConfiguration();
            var teamConfig = mapConfig.TeamConfig;
            var teamNames = teamConfig.EnabledTeamNames.ToList();
            // When TrackedFeaturesOnly is set, only services with state tracking are kept; every
            // kept service also needs a geometry type and a static key.
            var trackedFeatures = mapConfig.FeatureServices
                .Where(the => teamConfig.TrackedFeaturesOnly ? the.EnableStateTracking : true)
                .Where(the => !string.IsNullOrEmpty(the.GeometryType))
                .Where(the => !string.IsNullOrEmpty(the.StaticKey))
                .ToList();
            CurrentOperation = "1/3 Building Team Permission Cache for Features";
            RefreshTeamFeatures(trackedFeatures, teamNames);
        }
        protected override HashSet<string> QueryOIDSForTeamLayer(string staticKey, string team)
        {
            // An unknown team gives null. This differs from an empty set, which means the team's
            // polygon intersects no features in the layer.
            if (!_boundaries.ContainsKey(team.ToLower()))
            {
                return null;
            }
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var userManager = Ioc.Factory.GetOrCreate<IInternalUserManagementService>();
            var mapConfig = fieldServer.GetMapViewerConfiguration();
            var teamConfig = mapConfig.TeamConfig;
            var dynamicLayer = fieldServer.GetFeatureService(staticKey);
            var proxy = EsriServiceHelper.GetProxy(dynamicLayer);
            var boundaryPolygon = _boundaries[team.ToLower()];
            var filter = new SpatialFilter();
            filter.FilterGeometry = boundaryPolygon;
            filter.FilterOwnsGeometry = true;
            filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            // QueryIDs returns numeric ids, which are turned into strings to match the string OIDs
            // used by the rest of the team code.
            var oids = proxy.QueryIDs(dynamicLayer.GetLayerId(proxy), "", filter, "").Select(it => it.ToString()).ToArray();
            var hash = new HashSet<string>(oids);
            return hash;
        }
        public override List<string> QueryTeamsForFeature(string staticKey, string oid)
        {
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var mapConfig = fieldServer.GetMapViewerConfiguration();
            var teamConfig = mapConfig.TeamConfig;
            var oTeamBoundaryTable = fieldServer.GetFeatureService(teamConfig.TeamTableStaticKey);
            var oTeamBoundProxy = EsriServiceHelper.GetProxy(oTeamBoundaryTable);
            var teamBoundaries = fieldServer.GetFeatureService(staticKey);
            // Null is returned when either service cannot be found, or when the feature's layer
            // has no geometry type to intersect with.
            if (oTeamBoundaryTable == null ||
                teamBoundaries == null ||
                string.IsNullOrEmpty(teamBoundaries.GeometryType))
            {
                return null;
            }
            oTeamBoundaryTable.GetTableInfo(null);

            // Builds the same quoted, comma-separated IN list as ScanPolygons, or an empty string
            // when no teams are enabled.
            var enabledTeamsWhere = teamConfig.EnabledTeamNames.Count > 0 ?
                teamConfig.EnabledTeamNames.Select(it => "'" + (it ?? "").Replace("'", "''") + "',").Aggregate((a, b) => a + b).TrimEnd(',') : "";

            // Null is returned when no record has this OID; a non-numeric OID throws.
            var record = teamBoundaries.GetRecordByOID(null, int.Parse(oid));
            if (record == null)
            {
                return null;
            }
            var boundary = ((GraphicFeature)record).Geometry;
            var filter = new SpatialFilter();
            filter.FilterGeometry = boundary;
            filter.FilterOwnsGeometry = true;
            filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
            // The spatial filter and the WHERE clause together keep only team rows whose polygon
            // intersects the feature and whose name is enabled.
            filter.WhereClause = teamConfig.TeamNameColumn + " IN (" + enabledTeamsWhere + ")";
            var dataOptions = new ServiceDataOptions
            {
                TransportType = esriTransportType.esriTransportTypeEmbedded,
                Format = "Native"
            };
            var response = oTeamBoundProxy.Query(oTeamBoundaryTable.GetLayerId(oTeamBoundProxy), "", filter, dataOptions, "", 0);
            var teamRecords = (DataObjects)response.Object;
            var propertySets = teamRecords.DataObjectArray.Select(it => it.Properties.PropertyArray);
            var teams = propertySets.Select(delegate (PropertySetProperty[] it)
            {
                // Unlike the project id lookup, this key match uses plain Equals and so is
                // case-sensitive.
                var theTeam = it.FirstOrDefault(prop => prop.Key.Equals(teamConfig.TeamNameColumn));

                if (theTeam == null)
                {
                    // Rows without the team column or with a null value become an empty string,
                    // and Distinct merges them. Example: rows East, East and null give [East, ""].
                    return "";
                }
                var teamValue = theTeam.Value;
                if (teamValue != null)
                {
                    return teamValue.ToString();
                }

                return "";
            }).ToList();
            return teams.Distinct().ToList();
        }

        public override bool IsFeatureInAnyTeam(string staticKey, string oid)
        {
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var dynamicLayer = fieldServer.GetFeatureService(staticKey);
            var mapConfig = fieldServer.GetMapViewerConfiguration();
            var teamConfig = mapConfig.TeamConfig;
            var proxy = EsriServiceHelper.GetProxy(dynamicLayer);
            var options = new ServiceDataOptions()
            {
                Format = "Native"
            };
            options.Properties = new PropertySet()
            {
                PropertyArray = new PropertySetProperty[]
                {

                }
            };
            var isInTeam = false;
            // The layer is queried once per cached boundary, with no early exit. The result is
            // true if any polygon's intersecting ids contain the OID's exact string.
            foreach (var kv in _boundaries)
            {
                var filter = new SpatialFilter();
                filter.FilterGeometry = kv.Value;
                filter.FilterOwnsGeometry = true;
                filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
                var ids = proxy.QueryIDs(int.Parse(dynamicLayer.LayerId), "", filter, "").Select(it => it.ToString());
                isInTeam |= ids.Contains(oid);
            }
            return isInTeam;
        }
    }
}
