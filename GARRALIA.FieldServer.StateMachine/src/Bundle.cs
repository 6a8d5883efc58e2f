/*
 * Holds a named group of feature states: a Guid key, a required name, and a FEATURESTATE
 * collection that the constructor starts empty.
 */
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace GARRALIA.FieldServer.StateMachine
{
    public class BUNDLE
    {
        public BUNDLE()
        {
            FEATURESTATEs = new HashSet<FEATURESTATE>();
        }
        public Guid ID { get; set; }
        [Required]
        public string BUNDLE_NAME { get; set; }

        public virtual ICollection<FEATURESTATE> FEATURESTATEs { get; set; }
    }
}
