/*
 * A transition spec configured by a type name plus a free-form JSON string. SerializeConfig and
 * RestoreConfig round-trip JSONConfigurationString, TransitionDescription and CustomTypeName
 * through JavaScriptSerializer. CreateDefault builds a starting instance from the service's first
 * state.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class CSharpCustomTransitionSpec : AutomaticTransitionSpec
    {
        [DataMember]
        public string JSONConfigurationString { get; set; }
        [DataMember]
        public string CustomTypeName { get; set; }

        /// <summary>
        /// Returns the configuration of the Spec as JSON.
        /// </summary>
        /// <returns></returns>
        public override string SerializeConfig()
        {
            // Name, Id and FromState are not part of this JSON. The base Equals compares this
            // output, so these three fields decide that part of equality.
            JavaScriptSerializer ser = new JavaScriptSerializer();
            return ser.Serialize(
                new
                {
                    JSONConfigurationString, // JSON that can be serialized from an arbitrary C# class specified at run-time by CustomTypeName, and deserialized later
                    TransitionDescription,
                    CustomTypeName
                }); ;
        }

        /// <summary>
        /// Restores the configuration of the Spec from persisted JSON.
        /// </summary> 
        public override void RestoreConfig(string persistedInfo)
        {
            // Null, empty or whitespace input leaves every field as it was.
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }

            JavaScriptSerializer ser = new JavaScriptSerializer();
            // Deserializes into a throwaway instance and copies only the three config fields, so
            // any other values in the JSON are not applied to this object.
            CSharpCustomTransitionSpec temp = ser.Deserialize<CSharpCustomTransitionSpec>(persistedInfo);

            JSONConfigurationString = temp.JSONConfigurationString;
            TransitionDescription = temp.TransitionDescription;
            CustomTypeName = temp.CustomTypeName;
        }

        public virtual bool Validate(out string validationResult)
        {
            // Performs no checks and always returns true. The message comes from ToString, for
            // example "Type: CSharpCustomTransitionSpec, Name: X is valid."
            validationResult = this.ToString() + " is valid.";
            return true;
        }

        public override string ToString()
        {
            return "Type: CSharpCustomTransitionSpec, Name: " + Name;
        }

        public static CSharpCustomTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // FromState is null when the service returns no states.
            State s = service.GetStates(token).FirstOrDefault();
            CSharpCustomTransitionSpec c = new CSharpCustomTransitionSpec
            {
                Name = "New C# Custom Transition Spec",
                FromState=s
            };

            // The empty anonymous object serializes to {}, so the config starts as an empty JSON
            // object.
            c.JSONConfigurationString = new JavaScriptSerializer().Serialize(new { });
            return c;
        }
    }
}
