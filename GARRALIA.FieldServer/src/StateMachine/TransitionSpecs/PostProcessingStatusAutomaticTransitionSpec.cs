/*
 * Defines an automatic workflow transition tied to a post-processing status, carrying the state to
 * move to, a failure state and a wait timeout in days. Its settings are persisted as a JSON
 * string: SerializeConfig writes a fixed set of five members and RestoreConfig reads the same five
 * back, so Name and FromState are not part of that string. CreateDefault builds a starting spec
 * from the first state that the state-machine service returns.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using GARRALIA.Project;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class PostProcessingStatusAutomaticTransitionSpec : AutomaticTransitionSpec
    {
        public PostProcessingStatusAutomaticTransitionSpec()
        {
            // A new spec waits for FinalAndComplete unless told otherwise.
            RequiredStatus = PostProcessingStatus.FinalAndComplete;
        }

        [DisplayName("Required Status")]
        [DataMember]
        public PostProcessingStatus RequiredStatus { get; set; }

        [DisplayName("To State")]
        [DataMember]
        public State ToState { get; set; }

        [DataMember]
        [DisplayName("Wait for Timeout (Days)")] 
        public int WaitTimeoutDays { get; set; }

        [DataMember]
        [DisplayName("Failure State")]
        public State FailureState { get; set; }

        /// <summary>
        /// Adding a persisted setting means adding it both here and in RestoreConfig; a member left
        /// out of either is lost on reload.
        /// </summary>
        public override string SerializeConfig()
        {
            var serializer = new JavaScriptSerializer();

            var serialized = serializer.Serialize(new
                                                      {
                                                          RequiredStatus,
                                                          ToState,
                                                          TransitionDescription,
                                                          FailureState,
                                                          WaitTimeoutDays
                                                      });

            return serialized;
        }

        public override void RestoreConfig(string persistedInfo)
        {
            if (String.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }

            var serializer = new JavaScriptSerializer();
            // Deserializing into a fresh spec runs the constructor first, so JSON that lacks
            // RequiredStatus restores FinalAndComplete rather than keeping this object's current
            // value.
            var deserialized = serializer.Deserialize<PostProcessingStatusAutomaticTransitionSpec>(persistedInfo);
            RequiredStatus = deserialized.RequiredStatus;
            ToState = deserialized.ToState;
            TransitionDescription = deserialized.TransitionDescription;
            FailureState = deserialized.FailureState;
            WaitTimeoutDays = deserialized.WaitTimeoutDays;
        }

        public override string ToString()
        {
            return String.Format("Type: PostProcessingSpec, Name: {0}", Name);
        }

        public static PostProcessingStatusAutomaticTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // FirstOrDefault yields the type's default value when the service returns no states,
            // and that one value then fills the failure, from and to states alike.
            var stateToUse = service.GetStates(token).FirstOrDefault();

            PostProcessingStatusAutomaticTransitionSpec spec = new PostProcessingStatusAutomaticTransitionSpec()
            {
                Name = "New Post Processing Spec",
                FailureState = stateToUse,
                FromState = stateToUse,
                ToState = stateToUse,
                WaitTimeoutDays = 30
            };

            return spec;
        }

    }
}
