/*
 * Configures a manual transition that names a target state and whether the feature's owner may
 * perform it. Its settings round-trip as JSON through SerializeConfig and RestoreConfig, in the
 * same way as the other transition specs.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class ManualTransitionSpec : TransitionSpec
    {
        [DataMember]
        [DisplayName("To State")]
        public State ToState { get; set; }

        [DataMember]
        [DisplayName("Owners can Transition")]
        public bool OwnerCanTransition { get; set; }


        /// <summary>
        /// Writes ToState, TransitionDescription and OwnerCanTransition. RestoreConfig copies the
        /// same three back, and leaves everything as it is when given blank input.
        /// </summary>
        public override string SerializeConfig()
        {
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            return ser.Serialize(new { ToState, TransitionDescription, OwnerCanTransition });
        }

        public override void RestoreConfig(string persistedInfo)
        {
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            var restore = ser.Deserialize<ManualTransitionSpec>(persistedInfo);
            this.ToState = restore.ToState;
            this.TransitionDescription = restore.TransitionDescription;
            this.OwnerCanTransition = restore.OwnerCanTransition;
        }

        public override string ToString()
        {
            return "Type: ManualTransitionSpec, Name: " + this.Name; 
        }

        public static ManualTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // FromState and ToState both start as the first state returned, or as null when there
            // are none, and owner transitions start disabled.
            State firstState = service.GetStates(token).FirstOrDefault();
            ManualTransitionSpec spec = new ManualTransitionSpec()
            {
                Name = "New Manual Transition Spec",
                FromState = firstState,
                ToState = firstState,
                OwnerCanTransition = false
            };
            return spec;
        }


    }
}
