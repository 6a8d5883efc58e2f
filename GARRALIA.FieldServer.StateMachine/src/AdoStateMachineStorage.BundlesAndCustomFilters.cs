using System;
using System.Linq;
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.FieldServer.StateMachine
{


	public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
	{


		/// <summary>
		/// Clears the Workflow team bundle/teamname table for a feature
		/// </summary>
		/// <remarks>This could be made asynchronous, but I'm not sure it matters</remarks>
		public void ClearTeamAssignments(string staticKey, string[] oids)
		{
			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				// Yields the spec NAME, not its ID, so the feature filter below compares names. An
				// unknown staticKey gives null and matches no features.
				var staticKeyId = (from tf in db.FeatureSpecs where tf.NAME == staticKey select tf.NAME).FirstOrDefault();

				var features = from f in db.Features.Include("TEAM")
							   where f.FEATURESPEC.NAME == staticKeyId && oids.Contains(f.PK_ID)
							   select f;

				var teams = features.Select(f => f.TEAM).Where(t => t != null).ToArray();

				db.Teams.RemoveRange(teams);
				// Only the TEAM rows are removed; the matched features remain. Nothing is deleted
				// when the spec name or every oid fails to match.
				db.SaveChanges();
			}
		}


		/// <summary>
		/// Updates the bundle record (bundle table) with the appropriate name
		/// </summary>
		/// <remarks>This could be made asynchronous, but I'm not sure it matters for the sake of latency</remarks>
		public void CreateOrUpdateBundleRecord(Guid bundleId, string bundleName)
		{
			try
			{
				using (AdoStateMachineStorageContainer db = GetDatabase())
				{
					var bundle = db.Bundles.FirstOrDefault(b => b.ID == bundleId);
					if(bundle == null)
					{
						bundle = new BUNDLE
						{
							ID = bundleId,
							BUNDLE_NAME = bundleName,
						};

						db.Bundles.Add(bundle);
					}
					else
					{
						bundle.BUNDLE_NAME = bundleName;
					}
					db.SaveChanges();
				}
			}
			finally
			{
				// Runs in finally so the bundle is flagged out of sync even when the lookup or
				// SaveChanges throws.
				MarkOutOfSync(bundleId: bundleId);
			}
		}

		public void RemoveBundleRecord(Guid bundleId)
		{
			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				BUNDLE bundle = db.Bundles.FirstOrDefault(b => b.ID == bundleId);

				if (bundle != null)
				{
					db.Bundles.Remove(bundle);
					db.SaveChanges();
				}
			}
		}

		public string GetBundleName(Guid bundleId)
		{
			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				BUNDLE bundle = db.Bundles.FirstOrDefault(b => b.ID == bundleId);

				return bundle == null ? null : bundle.BUNDLE_NAME;
			}
		}

		#region IDisposable Support


		~AdoStateMachineStorage()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			// Do not change this code.  Put cleanup code in Dispose(bool disposing) below.
			Dispose(true);
			// After an explicit dispose the finalizer does not run again.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				// The flag is set before any cleanup, so a second Dispose call does nothing.
				_isDisposed = true;

				if (disposing)
				{
					Logger.LogEvent("Shutting down SM Storage");
					// Managed cleanup only signals the sync thread to exit. It does not wait for
					// the thread, and the finalizer path never sets the flag.
					_exitAutomaticSynchronizationThread = true;
					Logger.LogEvent("Stopped auto Feature Sync thread");
				}
			}
		}


		/// <summary>
		/// Stored procedure-ized method for saving a spatial filter. Expects a 2D dictionary
		/// where the first dimension is featuretype and the second dimension are WIDS/OIDs
		/// </summary>
		public void SaveCustomFilter(string user, IDictionary<string, string[]> features)
		{
			int chunkSize = 250; //databases like the 'in' clause to have a max of 256 items or params

			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				var querySetTypeString = Enum.GetName(typeof(QuerySetType), QuerySetType.Browse);
				// Runs on its own context and commits before the new set is added, so a user keeps
				// at most one Browse set. If saving later fails, the old filter is already gone.
				ClearCustomFilter(user);
				QUERY_SET spatialFilterSet = new QUERY_SET()
					{
						ID = Guid.NewGuid(),
						DATE_ENTERED = DateTime.Now,
						SET_TYPE = querySetTypeString,
						USER_NAME = user,
						METADATA = "Custom FeatureId Filter"
					};
				db.QuerySets.Add(spatialFilterSet);
				// Change detection is turned off before the chunk loop. Entities added with
				// AddRange are still tracked, and this avoids rescanning every tracked entity on
				// each save.
				db.Configuration.AutoDetectChangesEnabled = false;
				db.SaveChanges();

				// Maps spec name to ID once. Feature types with no matching spec are skipped
				// without notice.
				var featureSpecIds = db.FeatureSpecs.ToDictionary(it => it.NAME, it => it.ID);

				foreach (var featureKV in features)
				{
					int z = 0;
					var fsName = featureKV.Key;
					var oids = featureKV.Value;

					if (featureSpecIds.ContainsKey(fsName))
					{
						Guid featureSpecId = featureSpecIds[fsName];

						var rawFeatures = db.Features.Where(f => f.FEATURESPEC_ID == featureSpecId);

						// Each pass takes at most chunkSize oids. For example, 600 oids run as
						// 250, 250 and 100 over three passes. With an empty array the loop still
						// runs once with an empty chunk and adds nothing.
						do
						{
							var currentChunk = oids.Skip(z * chunkSize).Take(chunkSize).ToList();

							// Oids with no feature under this spec are dropped. Only matched
							// feature IDs become members.
							var featureIds = rawFeatures.Where(f => currentChunk.Contains(f.PK_ID)).Select(f => f.ID).ToList();

							var membership = featureIds.Select(id => new QUERY_SET_FEATURE()
								{
									ID = Guid.NewGuid(),
									QUERY_SET = spatialFilterSet,
									FEATURE_ID = id
								});

							db.QuerySetFeatures.AddRange(membership);

							// Saving per chunk keeps each insert batch bounded by the chunk size.
							db.SaveChanges();

							z++;
						}
						while (z * chunkSize < oids.Length);
					}

				}


			}
		}

		public void ClearCustomFilter(string user)
		{
			var querySetTypeString = Enum.GetName(typeof(QuerySetType), QuerySetType.Browse);

			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				// Selects every Browse set for the user, so duplicate sets are all removed.
				var browseMRU = db.QuerySets.Where(qs => qs.SET_TYPE == querySetTypeString && qs.USER_NAME == user).ToList();

				foreach (var reg in browseMRU)
				{
					var filterParam = createDbParameter("filterParam", reg.ID);
					// Member rows are deleted with raw SQL before their parent sets are removed.
					// Doing it the other way round could break the SET_ID reference.
					db.Database.ExecuteSqlCommand("DELETE FROM CP_TEMP_QUERYSET_FEATURE WHERE SET_ID = " + filterParam.ParameterName, filterParam);
				}

				db.QuerySets.RemoveRange(browseMRU);
				db.SaveChanges();
			}

		}

		public bool UserHasCustomFilter(string user)
		{
			var querySetTypeString = Enum.GetName(typeof(QuerySetType), QuerySetType.Browse);

			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				// True if the user has any Browse set, including one whose features all failed to
				// match.
				return db.QuerySets.Where(qs => qs.SET_TYPE == querySetTypeString && qs.USER_NAME == user).Count() > 0;
			}
		}


		/// <summary>
		/// Runs a simple select query to determine the current connection works
		/// </summary>
		/// <returns>null, or an error message if a connection cannot be established</returns>
		internal string ValidateConnection()
		{
			using (AdoStateMachineStorageContainer db = GetDatabase())
			{
				return db.ValidateConnection();
			}
		}


		#region SQL CONSTANTS








		/// <summary>
		/// A structure for laying out the SQL query
		/// </summary>
		private class SQLQueryContainer
		{
			public string SelectClause { get; set; }
			public string WhereClause { get; set; }
			public List<System.Data.Common.DbParameter> Params { get; set; }

			/// <summary>
			/// Merges select and where clauses
			/// </summary>
			public string SelectAndWhereClause { get { return this.SelectClause + " " + this.WhereClause; } }

			/// <summary>
			/// Initializes a new instance of the <see cref="SQLQueryContainer"/> class.
			/// </summary>
			public SQLQueryContainer() { }
		}


		/// <summary>
		/// The returned WhereClause is left null, so the caller has to set it before using
		/// SelectAndWhereClause.
		/// </summary>
		private SQLQueryContainer getBundleSQLusingPermissionFilters(SQLQueryContainer browseViewClause)
		{
			SQLQueryContainer retval = new SQLQueryContainer();

			// {0} is left for the caller to fill with the column list. The inner browse-view query
			// restricts results to bundles the permissions allow.
			string selectClause = @"select {0} from " + SchemaPrefix + @"CP_NEWEST_BUNDLES nb join( " + browseViewClause.SelectAndWhereClause + @") permissionBundles on nb.BUNDLE_ID = permissionBundles.BUNDLE_ID ";
			// The join on MAX_TIMESTAMP keeps only the newest browse-view row for each bundle.
			selectClause += @"join " + SchemaPrefix + @"CP_BROWSE_VIEW bv on nb.BUNDLE_ID = bv.BUNDLE_ID AND nb.MAX_TIMESTAMP = bv.TIMESTAMP";


			retval.SelectClause = selectClause;
			// The same list object is passed on, not a copy, so changes to it show up in both
			// containers.
			retval.Params = browseViewClause.Params;
			return retval;
		}

		#endregion


		#endregion


        private static Random rand = new Random();
        
        /// <summary>
        /// This set holds columns that are not included in calculation of which columns are dynamic
        /// </summary>
        private static readonly HashSet<string> _staticColumns = (new string[]
        {
            //required core columns
            "TRACKED_FEATURE_NAME", "FEATURESTATE_ID", "PK_ID", "STATE_ID", "STATE_NAME", "TIMESTAMP", "METADATA", "USER_NAME", "PROJECTID", "OWNER", "MERGE_DATE", "BUNDLE_ID", "BUNDLE_NAME", "TEAM_NAMES", "WORKFLOW_NAME", "FEATURE_ID", "ROW_NUM"
        }).toHashSet();

    }

}
