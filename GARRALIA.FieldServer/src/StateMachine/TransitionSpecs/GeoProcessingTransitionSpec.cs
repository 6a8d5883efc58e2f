using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class GeoProcessingTransitionSpec : AutomaticTransitionSpec
    {
        /// <summary>
        /// 
        /// The ID MUST match that in the GP Service Definition to call that GP Service.
        /// This method looks for a GP Service configured for this network with a matching ID, rather than declaring a service URL.  This is done because, in a Cluster with Sticky Sessions
        /// using a load balancer, the URLs for the service will switch on a regular basis.  So we seach for whatever service matches the ID, and call whatever URL is configured for it at
        /// the moment of call.
        /// 
        /// THINK CAREFULLY about whether you should be configuring a single GP Service to be called from every FeatureServer, or creating a GP Service for each Service.  Managing the TaskNames
        /// for each GP Service may be simpler for a single GP Service for multiple FeatureServices - unless you are using the GP Task to modify attribute values, in which case, parameters
        /// must be clearly defined and limited, and you create a GP Service for each collection.
        /// 
        /// </summary>
        [DataMember, DisplayName("GeoProcessing Service Static Key")]
        public string GPServiceStaticKey { get; set; }

        [DataMember, DisplayName("To State")]
        public State ToState { get; set; }

        [DataMember, DisplayName("Timeout in Minutes")]
        public int TimeoutMinutes { get; set; }

        [DataMember, DisplayName("Failure State")]
        public State FailureState { get; set; }

        [DataMember, DisplayName("Task Name")]
        public string TaskName { get; set; }

        /// <summary>
        /// Returns the configuration of the Spec as JSON.
        /// </summary>
        /// <returns></returns>
        public override string SerializeConfig()
        {
            // Includes the full ToState and FailureState objects, so those states' fields take
            // part in Equals.
            JavaScriptSerializer ser = new JavaScriptSerializer();
            return ser.Serialize(
                new
                {
                    GPServiceStaticKey,
                    ToState,
                    TransitionDescription,
                    TimeoutMinutes,
                    FailureState,
                    TaskName,
                }); ;
        }

        /// <summary>
        /// Restores the configuration of the Spec from persisted JSON.
        /// </summary> 
        public override void RestoreConfig(string persistedInfo)
        {
            // An empty or whitespace string keeps the current values instead of clearing them.
            if (string.IsNullOrWhiteSpace(persistedInfo)) {
                return;
            }

            JavaScriptSerializer ser = new JavaScriptSerializer();
            // Deserializes into a temporary instance and copies only the configured fields, so
            // Name, Id and FromState are left unchanged.
            GeoProcessingTransitionSpec temp = ser.Deserialize<GeoProcessingTransitionSpec>(persistedInfo);

            GPServiceStaticKey = temp.GPServiceStaticKey; 
            ToState = temp.ToState;
            TransitionDescription = temp.TransitionDescription;
            TimeoutMinutes = temp.TimeoutMinutes;
            FailureState= temp.FailureState;
            TaskName = temp.TaskName;
        }

        public override string ToString()
        {
            return "Type: GeoProcessing, Name: " + Name;
        }

        public static GeoProcessingTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // All three states default to the first state, or to null if there are none.
            State s = service.GetStates(token).FirstOrDefault();
            GeoProcessingTransitionSpec c = new GeoProcessingTransitionSpec
            {
                Name = "New GeoProcessing Criteria Spec",
                FailureState = s,
                FromState = s,
                ToState = s,
                TimeoutMinutes = 0,
                GPServiceStaticKey = "",
                TaskName = ""
            };
            return c;
        }
    }
}
