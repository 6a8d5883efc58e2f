/*
 * Stores processing notes and team memberships for tracked features, and builds queries for each
 * feature's newest state, opening a database context through GetDatabase for each call. Notes are
 * soft-deleted through DELETED_DATE, and an edit stamps the old row and adds a replacement, so
 * reads choose whether to include stamped rows. Each feature's team membership lives in one TEAM
 * row whose TEAM_NAMES holds names wrapped in commas, such as ",a,b,". teamsToCommaString writes
 * that form and csvToTeams reads it back, and GetFeaturesInTeam relies on the wrapping to match
 * whole names with a substring search.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;
using GARRALIA.FieldServer.Exceptions;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage : IStateMachineStorage, IDisposable
    {


        /// <summary>
        /// Returns only notes that carry a DELETED_DATE, newest CreatedDate first, and throws
        /// FieldServerException when no feature matches both the service name and the oid.
        /// </summary>
        public IEnumerable<ProcessingNote> GetDeletedProcessingNotes(string featureServiceIdentifier, string oid)
        {
            using (var db = GetDatabase())
            {
                var feature =
                    db.Features
                    .FirstOrDefault(it => it.FEATURESPEC.NAME == featureServiceIdentifier && it.PK_ID == oid);
                if (feature == null)
                    throw new FieldServerException($"Could not find tracked feature {featureServiceIdentifier} with OID: {oid}");
                // ToArray runs the filter while the context is still open, before the using block
                // disposes it.
                var processingNotes = feature.PROCESSINGNOTEs.Where(note => note.DELETED_DATE.HasValue).ToArray();
                return processingNotes.Select(note => note.Convert()).ToList().OrderByDescending(it => it.CreatedDate).ToArray();
            }
        }


        /// <summary>
        /// Includes soft-deleted notes because excludeDeleted is passed as false.
        /// </summary>
        public IEnumerable<ProcessingNote> GetAllProcessingNotes(string featureServiceIdentifier, string oid)
        {
            using (var db = GetDatabase())
            {
                return GetAllProcessingNotes(db, featureServiceIdentifier, oid, false).ToArray();
            }
        }

        /// <summary>
        /// The service name is checked first and raises FieldServerException when absent, but the
        /// feature lookup uses First, so a known service with an unknown oid raises
        /// InvalidOperationException instead.
        /// </summary>
        private IEnumerable<ProcessingNote> GetAllProcessingNotes(AdoStateMachineStorageContainer db, string featureServiceIdentifier, string oid, 
            bool excludeDeleted)
        {
            FEATURESPEC fs = db.FeatureSpecs.FirstOrDefault(it => it.NAME == featureServiceIdentifier);
            if (fs == null)
                throw new FieldServerException($"Could not find tracked Feature Service {featureServiceIdentifier}");
            var processingNotes =
                    db.Features
                    .First(f=>f.FEATURESPEC.NAME == featureServiceIdentifier && f.PK_ID == oid)
                    .PROCESSINGNOTEs.AsEnumerable();
            // Only notes without DELETED_DATE survive when excludeDeleted is true.
            if(excludeDeleted)
            {
                processingNotes = processingNotes.Where(it=>!it.DELETED_DATE.HasValue);
            }
            var rawNotes = processingNotes.Select(note => note.Convert());
            // Conversion and sorting finish into an array here, so the result does not depend on
            // the caller's context once it is disposed.
            return rawNotes.ToList().OrderByDescending(it => it.CreatedDate).ToArray();
        }

        /// <summary>
        /// Creates a new ProcessingNote in the database
        /// </summary>
        /// <returns>The note that was created</returns>
        public ProcessingNote AddProcessingNote(string featureServiceIdentifier, string oid, string createdBy, string note)
        {
            using (var db = GetDatabase())
            {
                // No Id is set here; the returned note comes from the saved entity rather than
                // from this object.
                var processingNote = new ProcessingNote()
                {
                    OID = oid,
                    FeatureServiceId = featureServiceIdentifier,
                    CreatedBy = createdBy,
                    CreatedDate = DateTime.Now,
                    Note = note,
                };
                var n = PROCESSINGNOTE.CreateFrom(processingNote, db);
                db.ProcessingNotes.Add(n);
                db.SaveChanges();
                return n.Convert();
            }
        }


        /// <summary>
        /// Always creates a new note in the database and marks the existing note as deleted
        /// </summary>
        public ProcessingNote EditProcessingNote(ProcessingNote note)
        {
            using (var db = GetDatabase())
            {
                var noteId = note.Id;
                var existingNote = db.ProcessingNotes.FirstOrDefault(it => it.ID == noteId);
                if (existingNote == null)
                    throw new UnexpectedException("Processing Note not found!");

                // The replacement keeps the original author and CreatedDate, so it keeps its place
                // in newest-first listings; only Note and ModifiedBy come from the caller.
                ProcessingNote updatedNote = new ProcessingNote()
                {
                    FeatureServiceId = existingNote.FEATURE.FEATURESPEC.NAME,
                    CreatedBy = existingNote.CREATED_BY,
                    CreatedDate = existingNote.CREATED_DATE,
                    LastModified = DateTime.Now,
                    Note = note.Note,
                    OID = existingNote.FEATURE.PK_ID,
                    ModifiedBy = note.ModifiedBy,
                };
                // The old row gets the same time as the new row's LastModified, and one
                // SaveChanges stores both the stamp and the insert.
                existingNote.DELETED_DATE = updatedNote.LastModified;
                PROCESSINGNOTE result = PROCESSINGNOTE.CreateFrom(updatedNote, db);
                db.ProcessingNotes.Add(result);
                db.SaveChanges();
                return result.Convert();
            }
        }

        /// <summary>
        /// Soft delete: the row stays in the table and still appears in GetDeletedProcessingNotes
        /// and GetAllProcessingNotes.
        /// </summary>
        public void DeleteProcessingNote(ProcessingNote note)
        {
            using (var db = GetDatabase())
            {
                var noteId = note.Id;
                var existingNote = db.ProcessingNotes.FirstOrDefault(it => it.ID == noteId);
                if (existingNote == null)
                    throw new UnexpectedException("Processing Note not found!");
                existingNote.DELETED_DATE = DateTime.Now;
                db.SaveChanges();
            }
        }

        public void RebuildFeatureDataTable() { RebuildLatestFeatureStates(); }

        /// <summary>
        /// Builds a deferred query, so the context must still be open when it is enumerated. For
        /// each feature it keeps the states whose TIMESTAMP equals that feature's maximum, so two
        /// states sharing the newest timestamp both come back. The join keys are anonymous types,
        /// so both key selectors need the same property names in the same order.
        /// </summary>
        public IQueryable<FEATURESTATE> NewestFeatureStatesFrom(IQueryable<FEATURE> FEATUREs, AdoStateMachineStorageContainer context)
        {
            var newestDates = FEATUREs
                .Select(feature =>
                    new
                    {        // Create anonymous type on 2 properties to store the feature
                             // id and latest timestamp
                        ID = feature.ID,
                        TIMESTAMP = feature.FEATURESTATEs.Max(fs => fs.TIMESTAMP)
                    });

            var newestFeatureStates = context.FeatureStates
            .Include("FEATURE")
            .Include("FEATURE.FEATURESPEC")
            .Include("FEATURE.TEAM")
            .Join(
              newestDates,
              fs => new { ID = fs.FEATURE_ID, TIMESTAMP = fs.TIMESTAMP },
              a => new { ID = a.ID, TIMESTAMP = a.TIMESTAMP },
              (featureState, compositeAnonymousKey) => featureState);

            return newestFeatureStates;
        }

        /// <summary>
        /// Applies the newest-state query to every feature in the context.
        /// </summary>
        public IQueryable<FEATURESTATE> NewestFeatureStates(AdoStateMachineStorageContainer context)
        {
            return NewestFeatureStatesFrom(context.Features.Include("FEATURESTATEs"), context);
        }

        /// <summary>
        /// Turns ["a","b"] into ",a,b,". An empty list gives "". The outer commas let a search for
        /// ",a," match only the whole name.
        /// </summary>
        private string teamsToCommaString(IEnumerable<string> teams)
        {
            var result = teams.Count() > 0 ? "," + teams.Aggregate((a, b) => a + "," + b) + "," : "";
            return result;
        }

        /// <summary>
        /// Null reads as no teams. For ",a,,b,a," the split gives "", "a", "", "b", "a", and "",
        /// and the filter and Distinct leave ["a","b"].
        /// </summary>
        private IEnumerable<string> csvToTeams(string teams)
        {
            teams = teams == null ? "" : teams;
            var teamArray = teams.Split(',');
            var result = teamArray.Where(s => !String.IsNullOrEmpty(s)).Distinct().ToArray();
            return result;
        }

        public void SetTeamsForFeature(string featureServiceIdentifier, string oid, IEnumerable<string> teams)
        {
            // Null is treated as an empty list, which clears the feature's teams.
            teams = teams ?? new string[] { };
            using (var adoContainer = GetDatabase())
            {
                // The feature and its TEAM row are created when missing, so even clearing teams
                // can add rows.
                var feature = FEATURE.GetOrCreateIfNotExists(featureServiceIdentifier, oid, adoContainer);
                var commaSeperatedTeams = teamsToCommaString(teams);
                var team = TEAM.GetOrCreateIfNotExists(feature.ID, adoContainer);
                // An empty list is stored as null rather than "", which GetTeamsForFeature reads
                // back as no teams.
                if (teams.Count() == 0)
                {
                    team.TEAM_NAMES = null;
                    adoContainer.SaveChanges();
                    return;
                }
                team.TEAM_NAMES = commaSeperatedTeams;
                adoContainer.SaveChanges();
            }
        }

        /// <summary>
        /// Adds one team name to every listed oid and creates any missing FEATURE or TEAM rows.
        /// Work is split into chunks of 500 oids, each sent as one Contains list. For 1200 ids the
        /// chunks start at 0, 500 and 1000, and the loop ends when 3 × 500 ≥ 1200. An empty array
        /// returns before a context is opened.
        /// </summary>
        public void AddFeaturesToTeam(string featureServiceIdentifier, string[] pkIds, string team)
        {
            var totalcount = pkIds.Length;
            if (totalcount == 0) return;
            var chunkIndex = 0;
            var chunkSize = 500;
            using (var adoContainer = GetDatabase())
            {
                do
                {
                    var oidsChunk = pkIds.Skip(chunkIndex * chunkSize).Take(chunkSize).ToArray();
                    Guid featureTableId = FEATURESPEC.GetOrCreateIfNotExists(featureServiceIdentifier, adoContainer).ID;
                    var existingFeaturesQuery = adoContainer.Features
                        .Include("TEAM")
                        .Where(f => f.FEATURESPEC_ID == featureTableId && oidsChunk.Contains(f.PK_ID));

                    var existingFeatures = existingFeaturesQuery.Select(f => f.PK_ID).ToArray();
                    // These oids have no FEATURE row yet under this service.
                    var ostandingFeatures = (from oid in oidsChunk where !existingFeatures.Contains(oid) select oid).ToArray();
                    FEATURE[] outstandingFeatureEntityObjects =
                        (from oid in ostandingFeatures select new FEATURE
                        {
                            ID = System.Guid.NewGuid(),
                            FEATURESPEC_ID = featureTableId,
                            PK_ID = oid
                        }).ToArray();
                    if (outstandingFeatureEntityObjects.Length > 0)
                    {
                        adoContainer.Features.AddRange(outstandingFeatureEntityObjects);
                        adoContainer.SaveChanges();
                        existingFeaturesQuery = adoContainer.Features
                        .Include("TEAM")
                        .Where(f => f.FEATURESPEC_ID == featureTableId && oidsChunk.Contains(f.PK_ID));

                    }
                    // Any feature without a TEAM row gets one with an empty TEAM_NAMES, so the
                    // loop below can dereference feature.TEAM.
                    var featuresWithoutTeams = existingFeaturesQuery.Where(f => f.TEAM == null).ToArray();
                    var team2add = (from f in featuresWithoutTeams select new TEAM
                    {
                        FEATURE_ID = f.ID,
                        TEAM_NAMES = "",
                    }).ToArray();

                    if (team2add.Length > 0)
                    {
                        adoContainer.Teams.AddRange(team2add);
                        adoContainer.SaveChanges();
                        existingFeaturesQuery = adoContainer.Features
                        .Include("TEAM")
                        .Where(f => f.FEATURESPEC_ID == featureTableId && oidsChunk.Contains(f.PK_ID));
                    }
                    foreach (var feature in existingFeaturesQuery.ToArray())
                    {
                        // Appending then normalising makes duplicates harmless. "" plus ",x"
                        // becomes ",x,". ",a," plus ",a" parses back to ["a"] and stays ",a,".
                        feature.TEAM.TEAM_NAMES =
                            teamsToCommaString(
                                csvToTeams(feature.TEAM.TEAM_NAMES + "," + team)
                            );
                    }
                    // Each chunk is saved on its own, so a failure in a later chunk leaves earlier
                    // chunks stored.
                    adoContainer.SaveChanges();
                    chunkIndex++;
                } while (chunkIndex * chunkSize < totalcount);
            }
        }

        public IEnumerable<FeatureState> GetFeaturesInTeam(string team)
        {
            using (var adoContainer = GetDatabase())
            {
                // Wrapping the name in commas keeps "ab" from matching ",abc,".
                var teamValue = "," + team + ",";
                var membershipsForTeams = adoContainer.Teams.Include("FEATURE").Where(t => t.TEAM_NAMES.Contains(teamValue)).ToArray();
                // Conversion finishes with ToArray inside the using block, before the context is
                // disposed.
                var results = membershipsForTeams.Select(t => t.FEATURE.Convert());
                return results.ToArray();
            }
        }

        public IEnumerable<string> GetTeamsForFeature(string staticKey, string oid)
        {
            using (var adoContainer = GetDatabase())
            {
                // A missing feature or TEAM row gives an empty list rather than an exception.
                var feature = adoContainer.Features.Include("TEAM").FirstOrDefault(f => f.PK_ID == oid && f.FEATURESPEC.NAME == staticKey);
                if (feature == null || feature.TEAM == null)
                    return new string[] { };
                return csvToTeams(feature.TEAM.TEAM_NAMES).ToArray();
            }
        }
    }
}
