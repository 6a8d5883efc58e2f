/*
 * Entity row holding the team names of one feature, keyed by FEATURE_ID, with a get-or-create
 * lookup.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

namespace GARRALIA.FieldServer.StateMachine
{
    using System;
    
    public class TEAM
    {
        public System.Guid FEATURE_ID { get; set; }
        /// <summary>
        /// All of the feature's team names share this one string column.
        /// </summary>
        public string TEAM_NAMES { get; set; }

        // bi-directional relationship _optional_ 'to principle'
        // http://msdn.microsoft.com/en-us/data/jj591620
        public virtual FEATURE FEATURE { get; set; }

        /// <summary>
        /// When no row exists it inserts one with only FEATURE_ID set and TEAM_NAMES left null,
        /// saves immediately, then re-reads the stored row.
        /// </summary>
        public static TEAM GetOrCreateIfNotExists(Guid featureId, AdoStateMachineStorageContainer db)
        {
            var team = db.Teams.FirstOrDefault(it => it.FEATURE_ID == featureId);
            if (team == null)
            {
                db.Teams.Add(new TEAM
                {
                    FEATURE_ID = featureId
                });
                db.SaveChanges();
                return db.Teams.FirstOrDefault(it => it.FEATURE_ID == featureId);
            }
            return team;
        }
    }
}
