/*
 * Storage entity for a state-machine state that converts to and from the State model. CreateFrom
 * writes any generated id back onto the caller's State, so the model and entity share it. Update
 * then requires that same id before copying the name and config.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace GARRALIA.FieldServer.StateMachine
{
    public class STATE
    {
        /// <summary>
        /// Both navigation collections start empty, so a newly built entity has no null
        /// collections.
        /// </summary>
        public STATE()
        {
            this.FEATURESTATEs = new HashSet<FEATURESTATE>();
            this.TRANSITIONSPECs = new HashSet<TRANSITIONSPEC>();
        }
    
        public System.Guid ID { get; set; }

        [Required]
        public string NAME { get; set; }

        public string STATE_CONFIG { get; set; }

        public virtual ICollection<FEATURESTATE> FEATURESTATEs { get; set; }

        public virtual ICollection<TRANSITIONSPEC> TRANSITIONSPECs { get; set; }

        public static STATE CreateFrom(State state)
        {
            // Generate Reliable Id
            if (state.Id == null)
                state.Id = System.Guid.NewGuid();

            var entity = new STATE
            {
                ID = state.Id.Value,
                NAME = state.Name,
                STATE_CONFIG = state.StateConfig
            };

            return entity;
        }

        public State Convert()
        {
            var state = new State
            {
                Id = this.ID,
                Name = this.NAME,
                StateConfig = this.STATE_CONFIG
            };

            return state;
        }

        public void Update(State state)
        {
            // If state.Id is null, .Value throws InvalidOperationException, the same exception
            // type as an id mismatch.
            if (state.Id.Value != this.ID)
                throw new System.InvalidOperationException("Make sure the ID of the updated state matches");

            this.NAME = state.Name;
            this.STATE_CONFIG = state.StateConfig;
        }
    }
}
