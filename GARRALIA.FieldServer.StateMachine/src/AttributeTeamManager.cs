/*
 * Resolves team membership from a feature's own attribute, where one column holds a
 * comma-separated list of team names. The column name comes from the feature service's TeamKey,
 * and the feature service is found by static key through the factory-created field server service.
 * Each method first checks that the column exists in the layer's table info and returns an empty
 * result or false when it does not. QueryOIDSForTeamLayer goes from a team to feature OIDs with a
 * where clause, while QueryTeamsForFeature and IsFeatureInAnyTeam read one feature's column and
 * split it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARRALIA.FieldServer.MapViewer;
using ESRI.ArcGIS.SOAP;
using GARRALIA.Util;
using GARRALIA.FieldServer;
using Npgsql;
using System.Data;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators;
using System.Web.Script.Serialization;
using GARRALIA.FieldServer.Plugin;
using GARRALIA.Ioc;

namespace GARRALIA.FieldServer.StateMachine
{
    public class AttributeTeamManager : TeamManagerBase
    {
        public AttributeTeamManager(IInternalStateMachineService stateMachine) : base(stateMachine) { }

        /// <summary>
        /// Finds the OIDs of features whose team column equals the given team, with both sides
        /// lowercased, and returns them as strings in a set. An empty TeamKey or a column missing
        /// from the table info gives an empty set without querying.
        /// </summary>
        protected override HashSet<string> QueryOIDSForTeamLayer(string staticKey, string team)
        {
            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();
            var featureService = fieldServerService.GetFeatureService(staticKey);

            var teamAttribute = featureService.TeamKey;

            if (String.IsNullOrEmpty(teamAttribute))
                return new HashSet<string>();

            var tableObject = featureService.GetTableInfo();
            if (!tableObject.PropertyInfos.Any(prop => prop.Name.Equals(teamAttribute, StringComparison.CurrentCultureIgnoreCase)))
                return new HashSet<string>();

            // Single quotes in the team name are doubled for the SQL literal, so with a column
            // TEAM and team "North's" the clause is "LOWER(TEAM) = 'north''s'".
            var whereClause = "LOWER(" + teamAttribute + ") = '" + team.ToLower().Replace("'", "''") + "'";
            var idList = featureService.QueryIds(null, whereClause);
            return idList.Select(it => it.ToString()).toHashSet();
        }

        /// <summary>
        /// Reads one feature's team column and returns its comma-separated names, or an empty list
        /// when TeamKey is empty, the column is absent, the feature is not found or the value is
        /// null.
        /// </summary>
        public override List<string> QueryTeamsForFeature(string staticKey, string oid)
        {
            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();
            var featureService = fieldServerService.GetFeatureService(staticKey);

            var teamAttribute = featureService.TeamKey;

            if (String.IsNullOrEmpty(teamAttribute))
                return new List<string>();

            var tableObject = featureService.GetTableInfo();

            if (!tableObject.PropertyInfos.Any(prop => prop.Name.Equals(teamAttribute, StringComparison.CurrentCultureIgnoreCase)))
                return new List<string>();


            // The OID string must parse as an int, otherwise int.Parse throws FormatException;
            // only the first returned feature is used.
            var result = EsriExtensions.Query(featureService, proxy: null, whereClause: "", oids: new int[] { int.Parse(oid) }).FirstOrDefault();
            if (result == null)
                return new List<string>();

            // Null attribute values stay null rather than becoming strings, so the check below can
            // tell an unassigned team apart; duplicate keys would make ToDictionary throw.
            var props = result.Properties.PropertyArray.ToDictionary(keySelector: prop => prop.Key, elementSelector: prop => (prop.Value == null) ? null : prop.Value.ToString());

            // no key
            if (!props.ContainsKey(teamAttribute) || props[teamAttribute] == null)
                return new List<string>();
            // A value of "North,South" gives ["North", "South"]; parts are not trimmed and empty
            // parts are kept.
            return props[teamAttribute].Split(new char[] { ',' }).ToList<string>();
        }

        /// <summary>
        /// Returns true only when at least one name in the feature's team column equals an enabled
        /// team name from the map viewer team configuration. One proxy serves both the table info
        /// lookup and the query, which asks only for the team field and no geometry.
        /// </summary>
        public override bool IsFeatureInAnyTeam(string staticKey, string oid)
        {
            var fieldServerService = Factory.GetOrCreate<IInternalFieldServerService>();
            var featureService = fieldServerService.GetFeatureService(staticKey);
            var teamAttribute = featureService.TeamKey;
            FeatureServerProxy proxy = EsriServiceHelper.GetProxy(featureService);
            var tmConfig = fieldServerService.GetMapViewerConfiguration().TeamConfig;

            var tableInfo = featureService.GetTableInfo(proxy: proxy);
            // A null TeamKey matches no property name here, so the method returns false.
            if (! tableInfo.PropertyInfos.Any(prop => prop.Name.Equals(teamAttribute)))
                return false;



            DataObject[] t = EsriExtensions.Query(featureService, proxy: proxy, whereClause: null, oids: new int[] { int.Parse(oid) },
                subFields: new string[] {teamAttribute }, returnGeometry:false);

            if (t.Length == 0)
                return false;

            var result = t.FirstOrDefault();

            // The team property is matched by key ignoring case.
            var team = result.Properties.PropertyArray.FirstOrDefault(prop => prop.Key.Equals(teamAttribute, StringComparison.CurrentCultureIgnoreCase));
            // its empty no team was assigned
            if (team == null || team.Value == null)
                return false;

            // The stored value is split on commas, as in QueryTeamsForFeature, and each part is
            // compared against each enabled team name.
            bool toReturn = team.Value.ToString().Split(new char[] { ',' }).Any(name => tmConfig.EnabledTeamNames.Any(teamName => teamName.Equals(name)));

            return toReturn;
        }
    }
}
