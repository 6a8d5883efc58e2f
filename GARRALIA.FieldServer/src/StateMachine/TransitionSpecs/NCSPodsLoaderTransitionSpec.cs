/*
 * Configures an automatic transition that holds a loader REST URL plus a success state and a
 * failure state. Its settings round-trip as JSON, in the same way as the other transition specs.
 */
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class NCSPodsLoaderTransitionSpec : AutomaticTransitionSpec
    {
        [DataMember]
        [DisplayName("URL (Server:Port)")]
        public string PodsLoaderRestUrl { get; set; }

        [DataMember]
        [DisplayName("Successful State")]
        public State ToState { get; set; }

        [DataMember]
        [DisplayName("Failure State")]
        public State FailureState { get; set; }


        /// <summary>
        /// Only the URL and the two states are written; Name and FromState are not part of this
        /// payload.
        /// </summary>
        public override string SerializeConfig()
        {
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            return ser.Serialize(new { PodsLoaderRestUrl, ToState, FailureState });
        }

        /// <summary>
        /// Blank input leaves all values as they are. Otherwise the three serialized values replace
        /// the current ones.
        /// </summary>
        public override void RestoreConfig(string persistedInfo)
        {
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            var restore = ser.Deserialize<NCSPodsLoaderTransitionSpec>(persistedInfo);
            this.PodsLoaderRestUrl = restore.PodsLoaderRestUrl;
            this.ToState = restore.ToState;
            this.FailureState = restore.FailureState;
        }

        public static NCSPodsLoaderTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // All three states start as the first state returned, or as null when none exist.
            State firstState = service.GetStates(token).FirstOrDefault();

            NCSPodsLoaderTransitionSpec spec = new NCSPodsLoaderTransitionSpec()
            {
                Name = "New PODS Express Loader Spec",
                FailureState = firstState,
                FromState = firstState,
                ToState = firstState,
                PodsLoaderRestUrl = "http://serverinstance:1234/"
            };

            return spec;
        }
    }
}
