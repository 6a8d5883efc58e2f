/*
 * Maps a stored feature row, keyed by a feature spec ID and a primary-key string, to a
 * FeatureState, and finds or inserts such rows. The lookup first gets or creates the spec for the
 * static key, then matches the row on both the OID and the spec ID.
 */
using System;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.Util;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
    public class FEATURE
    {
        public FEATURE()
        {
            this.FEATURESTATEs = new HashSet<FEATURESTATE>();
            this.PROCESSINGNOTEs = new HashSet<PROCESSINGNOTE>();
        }

        public System.Guid ID { get; set; }
        [Required]
        public System.Guid FEATURESPEC_ID { get; set; }
        [Required]
        public string PK_ID { get; set; }

        public virtual ICollection<FEATURESTATE> FEATURESTATEs { get; set; }
        public virtual ICollection<PROCESSINGNOTE> PROCESSINGNOTEs { get; set; }
        public virtual FEATURESPEC FEATURESPEC { get; set; }
        public virtual TEAM TEAM { get; set; }
        
        /// <summary>
        /// Copies only the service name, the OID and the team names, so the stored states and notes
        /// are not carried over, and FEATURESPEC must be non-null.
        /// </summary>
        public FeatureState Convert()
        {
            // A TEAM_NAMES value of ",a,b," becomes "a,b", since only leading and trailing commas
            // are trimmed, and a missing team or empty names give null.
            var feature = new FeatureState
            {
                FeatureServiceIdentifier = this.FEATURESPEC.NAME,
                OID = PK_ID,
                SerializedTeamInfo = (this.TEAM != null &&  !String.IsNullOrEmpty(this.TEAM.TEAM_NAMES)) ? this.TEAM.TEAM_NAMES.Trim(new char[] { ',' }) : null,
            };
            return feature;
        }

        public static FEATURE GetOrCreateIfNotExists(String staticKey, String oid, AdoStateMachineStorageContainer db)
        {
            var table = FEATURESPEC.GetOrCreateIfNotExists(staticKey, db);
            var ret = db.Features.FirstOrDefault(f => f.PK_ID == oid && f.FEATURESPEC_ID == table.ID);
            if (ret == null)
            {
                db.Features.Add(new FEATURE { 
                    ID = Guid.NewGuid(), 
                    FEATURESPEC_ID = table.ID, 
                    PK_ID = oid
                });
                // The new row is saved at once and then read back by the same two keys, rather
                // than returning the instance that was added.
                db.SaveChanges();
                return db.Features.FirstOrDefault(f => f.PK_ID == oid && f.FEATURESPEC_ID == table.ID);
            }
            return ret;
        }

    }
}
