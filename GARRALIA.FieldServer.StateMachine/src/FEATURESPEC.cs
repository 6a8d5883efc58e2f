/*
 * Entity row for a tracked feature service, identified by a required NAME and optionally linked to
 * one workflow, with a lookup that creates the row on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

namespace GARRALIA.FieldServer.StateMachine
{
    using System;
    using System.Collections.Generic;
    
    public class FEATURESPEC
    {
        public FEATURESPEC()
        {
            this.FEATUREs = new HashSet<FEATURE>();
        }
    
        public System.Guid ID { get; set; }
        public Nullable<System.Guid> WORKFLOW_ID { get; set; }

        [Required]
        public string NAME { get; set; }

        public virtual ICollection<FEATURE> FEATUREs { get; set; }

        // bi-directional relationship _optional_ 'to principle'
        // http://msdn.microsoft.com/en-us/data/jj591620
        public virtual WORKFLOW WORKFLOW { get; set; }

        /// <summary>
        /// Looks up the row whose NAME equals staticKey; when none exists it inserts one with a
        /// fresh Guid and no workflow, saves at once, then reads it back, so a second call with the
        /// same key finds the saved row instead of adding another.
        /// </summary>
        public static FEATURESPEC GetOrCreateIfNotExists(string staticKey, AdoStateMachineStorageContainer db)
        {
            var spec = db.FeatureSpecs.FirstOrDefault(it => it.NAME == staticKey);
            if (spec == null)
            {
                db.FeatureSpecs.Add(new FEATURESPEC
                {
                    ID = Guid.NewGuid(),
                    NAME = staticKey

                });
                db.SaveChanges();
                return db.FeatureSpecs.FirstOrDefault(it => it.NAME == staticKey);
            }
            return spec;
        }
    }
}
