/*
 * Represents a named workflow as an array of transition specs, with an optional id.
 * SpecializedTransitionSpecs picks out the specs of one subtype, and SerializeConfig always
 * produces an empty JSON object, so no workflow settings travel through that string.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ServiceModel;

namespace GARRALIA.FieldServer.StateMachine
{
    [DataContract]
    public class Workflow
    {
        [DataMember]
        public Nullable<Guid> Id { get; set; }

        [DataMember]
        [DisplayName("Workflow Name")]
        public String Name { get; set; }

        [DataMember]
        public TransitionSpecs.TransitionSpec[] Transitions { get; set; }
        
        public virtual string SerializeConfig()
        {
            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();

            var serialized = serializer.Serialize(new
                                                      {
                                                      });

            return serialized;
        }

        public virtual void RestoreConfig(string persistedInfo)
        {
            if (String.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }

            var serializer = new System.Web.Script.Serialization.JavaScriptSerializer();
            var deserialized = serializer.Deserialize<State>(persistedInfo);
        }

        /// <summary>
        /// Replaces a null Transitions with an empty array before filtering, so Transitions is
        /// never null after this call. The is-test keeps subclasses of T, skips null entries and
        /// keeps the original order; one post-processing spec among three transitions gives a
        /// one-item list for T = PostProcessingStatusAutomaticTransitionSpec.
        /// </summary>
        public List<T> SpecializedTransitionSpecs<T>() where T : TransitionSpecs.TransitionSpec
        {
            if (Transitions == null)
            {
                Transitions = new TransitionSpecs.TransitionSpec[] {};
            }

            var tSpecs = new List<T>();

            Transitions.ToList()
                       .Where(it => it is T)
                       .ToList()
                       .ForEach(it => tSpecs.Add((T) it));

            return tSpecs;
        }

        /// <summary>
        /// Returns Name as is, so the result is null for an unnamed workflow.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
