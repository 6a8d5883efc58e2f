/*
 * Database row for a workflow: a name plus serialized config, with transition specs and tracked
 * feature specs as related collections, converted to and from the Workflow model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GARRALIA.FieldServer.Exceptions;

namespace GARRALIA.FieldServer.StateMachine
{
    using System;
    using System.Collections.Generic;
    
    public class WORKFLOW
    {
        public WORKFLOW()
        {
            this.TRACKEDFEATUREs = new HashSet<FEATURESPEC>();
            this.TRANSITIONSPECs = new HashSet<TRANSITIONSPEC>();
        }
    
        public System.Guid ID { get; set; }
        public string WORKFLOW_CONFIG { get; set; }

        [Required]
        public string NAME { get; set; }

        public virtual ICollection<FEATURESPEC> TRACKEDFEATUREs { get; set; }
        public virtual ICollection<TRANSITIONSPEC> TRANSITIONSPECs { get; set; }

        /// <summary>
        /// Always assigns a fresh Guid and ignores wf.Id. Only the name and config are stored here;
        /// transitions are not copied.
        /// </summary>
        public static WORKFLOW CreateFrom(Workflow wf)
        {
            var dbWorkflow = new WORKFLOW
            {
                ID = Guid.NewGuid(),
                NAME = wf.Name,
                WORKFLOW_CONFIG = wf.SerializeConfig(),
            };

            return dbWorkflow;
        }

        /// <summary>
        /// Transitions come from the related TRANSITIONSPEC rows, each converted separately, so
        /// those rows and their states must be loaded.
        /// </summary>
        public Workflow Convert()
        {
            var wf = new Workflow
            {
                Id = ID,
                Name = NAME,
                Transitions = TRANSITIONSPECs.Select(dbTr => dbTr.Convert()).ToArray()
            };

            return wf;
        }

        /// <summary>
        /// Rejects with InvalidOperationException a workflow whose Id is null or differs from this
        /// row. Only NAME and WORKFLOW_CONFIG change, and transitions are left untouched.
        /// </summary>
        public void Update(Workflow workflow)
        {
            if (workflow.Id == null || workflow.Id != ID)
            {
                throw new InvalidOperationException("Make sure the ID of the updated workflow matches");
            }
            this.NAME = workflow.Name;
            this.WORKFLOW_CONFIG = workflow.SerializeConfig();
        }
    }
}
