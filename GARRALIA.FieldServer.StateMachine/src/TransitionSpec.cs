/*
 * Maps between the TransitionSpec model and its database row. The row keeps the name, from-state,
 * serialized config and concrete .NET type name, and Convert rebuilds a model object of that type
 * from them.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GARRALIA.FieldServer.Exceptions;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

namespace GARRALIA.FieldServer.StateMachine
{
	using System;

    public class TRANSITIONSPEC
	{
		public System.Guid ID { get; set; }
		[Required]
		public System.Guid WORKFLOW_ID { get; set; }
        [Required]
		public string NAME { get; set; }
		public string TRANSITION_CONFIG { get; set; }
		// the actual .NET type of the TransitionSpec
		[Required]
        public string TYPE { get; set; }
        [Required]
        public Guid FROM_STATE_ID { get; set; }

        // bi-directional relationship _optional_ 'to principle'
		// http://msdn.microsoft.com/en-us/data/jj591620  
		public virtual STATE STATE { get; set; }

		public virtual WORKFLOW WORKFLOW { get; set; }

		/// <summary>
		/// A spec without an Id gets a new Guid written back onto it, so the caller and the row
		/// share the id. The from-state must already exist in context.States; otherwise a
		/// FieldServerException is thrown.
		/// </summary>
		public static TRANSITIONSPEC CreateFrom(TransitionSpec tSpec, AdoStateMachineStorageContainer context)
		{
            var fromStateId = tSpec.FromState.Id;
            if (!tSpec.Id.HasValue)
            {
                tSpec.Id = Guid.NewGuid();
            }
            var ret = new TRANSITIONSPEC
			{
                ID = tSpec.Id.Value,
                NAME = tSpec.Name,
				STATE = context.States.FirstOrDefault(st => st.ID == fromStateId),
				TRANSITION_CONFIG = tSpec.SerializeConfig()
			};
			if (ret.STATE == null)
			{
                throw new FieldServerException("From state was not found");
			}
            ret.FROM_STATE_ID = ret.STATE.ID;
			ret.TYPE = tSpec.GetType().ToString();
			return ret;
		}

        /// <summary>
        /// Calls CreateFrom only to resolve the from-state and serialize the config, then copies
        /// NAME, STATE and TRANSITION_CONFIG, while ID, TYPE and FROM_STATE_ID keep their stored
        /// values.
        /// </summary>
        public void Update(TransitionSpec tSpec, AdoStateMachineStorageContainer context)
        {
            var dbTransSpec = CreateFrom(tSpec, context);
            NAME = tSpec.Name;
            STATE = dbTransSpec.STATE;
            TRANSITION_CONFIG = dbTransSpec.TRANSITION_CONFIG;
        }

        public TransitionSpec Convert()
		{
            // TYPE is resolved only within the assembly that defines TransitionSpec, and
            // CreateInstance needs a parameterless constructor. STATE must be loaded before this
            // runs.
            var tSpecType = typeof(TransitionSpec).Assembly.GetType(TYPE);
            var tr = (TransitionSpec)Activator.CreateInstance(tSpecType);
            tr.Id = this.ID;
			tr.FromState = this.STATE.Convert();
            tr.Name = NAME;
			tr.RestoreConfig(TRANSITION_CONFIG);
			return tr;
		}
	}
}
