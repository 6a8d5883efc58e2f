/*
 * Configures an automatic transition that moves a feature to ToState based on a where clause, with
 * a timeout and a failure state. Settings travel as a JSON string: SerializeConfig writes a chosen
 * subset, and RestoreConfig copies the same subset back onto the current instance. Validation runs
 * the where clause against every feature service of the workflow, then rejects specs whose target
 * states equal the starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel;
using GARRALIA.FieldServer.MapViewer;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    [DataContract]
    public class AttributeCriteriaTransitionSpec : AutomaticTransitionSpec
    {
        [DataMember]
        [DisplayName("Where Statement")]
        public string WhereStatement { get; set; }

        [DataMember]
        [DisplayName("To State")]
        public State ToState { get; set; }


        [DataMember]
        [DisplayName("Timeout in Minutes")]
        public int TimeoutMinutes { get; set; }

        [DataMember]
        [DisplayName("Failure State")]
        public State FailureState { get; set; }


        /// <summary>
        /// Only these five values are written; Name and FromState are not part of this payload.
        /// </summary>
        public override string SerializeConfig()
        {
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            return ser.Serialize(new { WhereStatement, ToState, TransitionDescription, TimeoutMinutes, FailureState });
        }

        public override void RestoreConfig(string persistedInfo)
        {
            // Blank input leaves every current value untouched.
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            // Deserializes into a separate instance and copies just the listed fields, so other
            // properties of this object keep their values.
            var restore = ser.Deserialize<AttributeCriteriaTransitionSpec>(persistedInfo);
            this.WhereStatement = restore.WhereStatement;
            this.ToState = restore.ToState;
            this.TransitionDescription = restore.TransitionDescription;
            this.TimeoutMinutes = restore.TimeoutMinutes;
            this.FailureState = restore.FailureState;
        }

        public override string ToString()
        {
            return "Type: AttributeCriteria, Name: " + this.Name;
        }

        public static AttributeCriteriaTransitionSpec CreateDefault(IStateMachineService service, string token)
        {
            // All three states start as the first state returned, or as null when there are none.
            // With a non-null first state, the loop check in ValidateAttributeCriteriaTransition
            // rejects this default until ToState and FailureState are changed.
            State firstState = service.GetStates(token).FirstOrDefault();
            AttributeCriteriaTransitionSpec spec = new AttributeCriteriaTransitionSpec(){
                Name = "New Attribute Criteria Spec",
                FailureState = firstState,
                FromState = firstState,
                ToState = firstState,
                TimeoutMinutes = 0,
                WhereStatement = "AttributeName = Value"
            };
            return spec;
        }


        public static void ValidateAttributeCriteriaTransition(AttributeCriteriaTransitionSpec transition, List<FeatureService> featureServicesForThisWorkflow)
        {
            string whereStatement = transition.WhereStatement;

            List<string> failures = new List<string>();

            //  AttributeCriteriaTransition rule verification
            //=======  Need to make sure that all feature services have the attribute that's being checked against  =======
            //=======  If any one of the layers DOES NOT have that attribute, the validation fails  =======

            foreach (FeatureService fSvc in featureServicesForThisWorkflow)
            {
                // A query that throws for any reason counts as a failed service. The loop keeps
                // going so that every failing service key is collected before reporting.
                try
                {
                    //Query each feature service to make sure that the where statement is valid
                    //and that the service contains the attribute being checked against
                    fSvc.Query(null, whereStatement, null, null, false);
                }
                catch (Exception)
                {
                    failures.Add(fSvc.StaticKey);
                    continue; //failed with this featureService!
                }

            }
            // Where-clause failures are thrown first, so the loop check below runs only when every
            // query succeeded.
            if (failures.Count > 0)
            {
                throw new Exception("Warning Only: Where clause validation failed for the following feature services: " + ToFriendlyString(failures));
            }

            // Infinite loop detection!!!
            if (transition.FailureState.Name == transition.FromState.Name || transition.ToState.Name == transition.FromState.Name)
            {
                throw new Exception("Detected infinite loop. Please make sure that this transition does not automatically loop back to itself.");
            }
        }

        /// <summary>
        /// Joins the items with commas; for example, ["A","B"] becomes "A,B", and null or empty
        /// input gives an empty string.
        /// </summary>
        private static string ToFriendlyString(IEnumerable<string> list)
        {
            string str = string.Empty;
            if (list == null || list.Count() == 0) return str;

            list.ToList<string>().ForEach((s) => {
                str += s + ",";
            });

            str = str.TrimEnd(',');

            return str;
        }
    }
}
