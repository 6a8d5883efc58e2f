/*
 * Abstract base that builds and reads a per-feature team membership cache kept in the state
 * machine storage. Initialize selects the feature services to track from the map viewer
 * configuration and passes them, with the enabled team names, to RefreshTeamFeatures. That method
 * asks the subclass for each team's object ids, stores those assignments, and clears assignments
 * for tracked features found in no team. Progress is reported through CurrentOperation on the
 * state machine service. The read and update methods resolve storage from Ioc.Factory on each call
 * and work only against that cache.
 */
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.Util;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using System;

namespace GARRALIA.FieldServer.StateMachine
{
   public abstract class TeamManagerBase
   {
      protected IInternalStateMachineService _stateMachine;

      public TeamManagerBase(IInternalStateMachineService stateMachine)
      {
         _stateMachine = stateMachine;
      }
      /// <summary>
      /// This property is write-only and casts the service to StateMachine, so it throws
      /// InvalidCastException if another IInternalStateMachineService implementation was passed in.
      /// </summary>
      protected string CurrentOperation
      {
         set
         {
            ((StateMachine)_stateMachine).CurrentOperation = value;
         }
      }

      /// <summary>
      /// May return null, which RefreshTeamFeatures treats as no result for that team and skips.
      /// </summary>
      protected abstract HashSet<string> QueryOIDSForTeamLayer(string staticKey, string team);

      public abstract bool IsFeatureInAnyTeam(string staticKey, string oid);
      public abstract List<string> QueryTeamsForFeature(string staticKey, string oid);

      protected virtual void RefreshTeamFeatures(IEnumerable<FeatureService> featureServices, IEnumerable<string> teams)
      {
         var opStart = DateTime.Now;
         // With 2 services and 3 teams total is 6, so after the third team that returned ids the
         // progress text reads 50.0%. Teams that return null are not counted, so the figure can
         // stop short of 100.
         var total = featureServices.Count() * teams.Count();
         int completedOperationCount = 0;
         try
         {
            foreach (var fs in featureServices)
            {
               var storage = Ioc.Factory.GetOrCreate<IStateMachineStorage>();
               var trackedFeatures = fs.QueryIds(null, "").Select(it => it.ToString()).ToList();
               var trackedTeamFeatures = new HashSet<string>();
               foreach (var team in teams)
               {
                  var foundIds = this.QueryOIDSForTeamLayer(fs.StaticKey, team);
                  if (foundIds != null)
                  {
                     trackedTeamFeatures.UnionWith(foundIds);
                     storage.AddFeaturesToTeam(fs.StaticKey, foundIds.ToArray(), team);
                     ++completedOperationCount;
                     this.CurrentOperation = string.Format("1/3 Building Team Permission Cache for Features {0:0.0}%", ((double)completedOperationCount / (double)total) * 100d);
                  }
               }
               // Every tracked feature id that no team layer returned has its team assignments
               // cleared.
               var featuresThatAreNotinTeams = trackedFeatures.Except(trackedTeamFeatures); //find features that are not in any team
               storage.ClearTeamAssignments(fs.StaticKey, featuresThatAreNotinTeams.ToArray());
            }
         }
         catch (Exception e)
         {
            // An error stops the remaining services, but the elapsed time is still logged below.
            Logger.LogError(e);
         }
         var opEnd = DateTime.Now;
         var diff = new TimeSpan(opEnd.Ticks - opStart.Ticks);
         Logger.LogEvent("Done building team feature cache: Time elapsed - " + diff);
      }

      AutoResetEvent refreshAutoResetEvent = new AutoResetEvent(false);
      public virtual void Initialize()
      {
         try
         {
            this.CurrentOperation = "1/3 Building Team Permission Cache for Features";
            var storage = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var teamConfig = storage.GetMapViewerConfiguration().TeamConfig;
            var teamNames = teamConfig.EnabledTeamNames.ToList();
            // Only services with a StaticKey are used, and when TrackedFeaturesOnly is set only
            // those with state tracking enabled.
            var featureServices = storage.GetMapViewerConfiguration().FeatureServices.Where(the => !string.IsNullOrEmpty(the.StaticKey)).Where(the => teamConfig.TrackedFeaturesOnly ? the.EnableStateTracking : true).ToList();
            this.RefreshTeamFeatures(featureServices, teamNames);
         }
         catch (Exception e)
         {
            Logger.LogError("Error building team permissions table", e);
         }
      }

      /// <summary>
      /// Reads the stored assignments only and does not query the team layers.
      /// </summary>
      public List<string> GetCachedTeamsForFeature(string staticKey, string oid)
      {
         var storage = Ioc.Factory.GetOrCreate<IStateMachineStorage>();
         var teams = storage.GetTeamsForFeature(staticKey, oid).ToList();
         return teams;
      }

      /// <summary>
      /// Every oid is given the whole teams array, and with an empty teams array nothing is
      /// written.
      /// </summary>
      public void UpdateCache(string staticKey, string[] oids, string[] teams)
      {
         var storage = Ioc.Factory.GetOrCreate<IStateMachineStorage>();
         foreach (var t in teams)
         {
            foreach (var oid in oids)
            {
               storage.SetTeamsForFeature(staticKey, oid, teams);
            }
         }
      }

      /// <summary>
      /// Compares with ==, so team names must match exactly, including case.
      /// </summary>
      public virtual bool IsFeatureInTeam(string staticKey, string oid, string team)
      {
         var storage = Ioc.Factory.GetOrCreate<IStateMachineStorage>();
         var foundTeams = storage.GetTeamsForFeature(staticKey, oid);
         return foundTeams.Any(t => t == team);
      }
   }
}
