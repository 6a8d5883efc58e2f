using System;
using System.Linq;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    /// <summary>
    /// Every concrete subclass that can cross a WCF boundary as a TransitionSpec must be listed
    /// here. Otherwise deserialization fails.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ManualTransitionSpec))]
    [KnownType(typeof(AttributeCriteriaTransitionSpec))]
    [KnownType(typeof(EmailAutomaticTransitionSpec))]
    [KnownType(typeof(CSharpCustomTransitionSpec))]
    [KnownType(typeof(AutomaticTransitionSpec))]
    [KnownType(typeof(PostProcessingStatusAutomaticTransitionSpec))]
    [KnownType(typeof(NCSPodsLoaderTransitionSpec))]
    public abstract class TransitionSpec
    {
        /// <summary>
        /// Globally unique identifier of the TransitionSpec
        /// </summary>
        [DataMember]
        public Guid? Id { get; set; }

        /// <summary>
        /// User defined name for the Transition Spec
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// State from which the transiton should begin
        /// </summary>
        [DataMember, DisplayName("From State")]
        public State FromState { get; set; }

        /// <summary>
        /// User defined description of the Transition Spec
        /// </summary>
        [DataMember, DisplayName("Transition Description")]
        public string TransitionDescription { get; set; }

        /// <summary>
        /// Serializes the config of the Spec to string
        /// </summary>
        /// <returns>Returns data required to configure a Spec. Base class returns an empty string.</returns>
        public virtual string SerializeConfig()
        {
            return "";
        }

        /// <summary>
        /// Deserializes the entity. Base class does nothing.
        /// </summary>
        /// <param name="persistedInfo">String data persisted in the database.</param>
        public virtual void RestoreConfig(string persistedInfo)
        {
        }

        /// <summary>
        /// Returns the name of the Spec - allows automatic string values for readability.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Determines if two Specs are the same.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TransitionSpec other)
        {
            return this.Name == other.Name &&
                   object.Equals(this.FromState, other.FromState) &&
                   this.SerializeConfig().Equals(other.SerializeConfig());
        }

        /// <summary>
        /// Uses the more typesafe version of this method - but first check to make sure the object is a TransitionSpec.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a TransitionSpec, including null, is unequal.
            if (!(obj is TransitionSpec))
            {
                return false;
            }
            TransitionSpec toCheck = (TransitionSpec)obj;
            return this.Equals(toCheck);
        }
    }
}
