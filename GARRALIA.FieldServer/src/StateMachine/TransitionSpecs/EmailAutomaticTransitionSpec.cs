/*
 * Configures an automatic transition that holds an email subject and message, a recipient list and
 * an owner-notification flag, and moves the feature to ToState. Its settings round-trip as JSON
 * through SerializeConfig and RestoreConfig. Validation rejects line breaks in the subject, then
 * scans both texts for {{Name}} placeholders. It checks the extracted names against the fields of
 * every feature service in the workflow.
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
    public class EmailAutomaticTransitionSpec : AutomaticTransitionSpec
    {
        [DataMember]
        public string SubjectText { get; set; }

        [DataMember]
        public string MessageText { get; set; }

        [DataMember]
        public List<string> SendToUserList { get; set; }

        [DataMember]
        [DisplayName("From Email")]
        public string FromEmail { get; set; }

        [DataMember]
        public State ToState { get; set; }

        [DataMember]
        public bool NotifyOwner { get; set; }



        /// <summary>
        /// TransitionDescription, Name and FromState are not written in this payload.
        /// </summary>
        public override string SerializeConfig()
        {
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            return ser.Serialize(new { SubjectText, MessageText, FromEmail, SendToUserList, ToState, NotifyOwner });
        }

        public override void RestoreConfig(string persistedInfo)
        {
            if (string.IsNullOrWhiteSpace(persistedInfo))
            {
                return;
            }
            var ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            var restore = ser.Deserialize<EmailAutomaticTransitionSpec>(persistedInfo);
            this.SubjectText = restore.SubjectText;
            this.MessageText = restore.MessageText;
            this.SendToUserList = restore.SendToUserList;
            // A list missing from the JSON becomes an empty one, so SendToUserList is non-null
            // after any non-blank restore.
            if (this.SendToUserList == null)
                this.SendToUserList = new List<string>();
            this.FromEmail = restore.FromEmail;
            this.ToState = restore.ToState;
            this.NotifyOwner = restore.NotifyOwner;
        }

        public override string ToString()
        {
            return "EmailTransitionSpec, Name: " + this.Name;
        }


        public static EmailAutomaticTransitionSpec CreateDefault(IStateMachineService service, string token)
        {

            State firstState = service.GetStates(token).FirstOrDefault();

            EmailAutomaticTransitionSpec spec = new EmailAutomaticTransitionSpec()
            {
                Name = "New Email Spec",
                FromEmail = "",
                ToState = firstState,
                FromState = firstState,
                SubjectText = "Subject Text",
                MessageText = "Message Text",
                SendToUserList = new List<string>() { @"domain\user", "user@domain.com" }
            };
            return spec;
        }

        /// <summary>
        /// A null subject throws here, but MessageText goes straight to ValidateMessageText, which
        /// calls Contains on it, so it must be non-null. The message is checked before the subject,
        /// and both follow the same placeholder rules.
        /// </summary>
        public static void ValidateEmailAutomaticTransition(string SubjectText, string MessageText, List<FeatureService> featureServicesForThisWorkflow)
        {
            if (SubjectText == null)
            {
                throw new Exception("Subject text is required");
            } if (SubjectText.Contains("\r") || SubjectText.Contains("\n"))
            {
                throw new Exception("Subject text is required and cannot contain tab or newline characters");
            }

            ValidateMessageText(featureServicesForThisWorkflow, MessageText);
            ValidateMessageText(featureServicesForThisWorkflow, SubjectText);
        }

        public static void ValidateMessageText(List<FeatureService> featureServicesForThisWorkflow, string messageText)
        {
            // Any run of three braces is rejected before scanning, so the pair logic below sees
            // only doubled braces.
            if (messageText.Contains("{{{") || messageText.Contains("}}}"))
            {
                throw new Exception("Triple curlie ( {{{ or }}} ) detected. This sequence is not supported");
            }

            int leftIndex = -1;
            int rightIndex = -1;
            string word = "anErrorOccured";
            List<string> extractedListOfAttributes = new List<string>();

            // Scanning starts at index 1 so each character can be compared with the one before it.
            // Trace for "Hi {{Name}}!": at i=4 the pair opens, leftIndex becomes 5 and i jumps to
            // 6. At i=10 the closing pair sets rightIndex to 9, and Substring(5, 4) extracts
            // "Name". For "{{}}", leftIndex and rightIndex are both 2, which raises the empty-name
            // error.
            for (int i = 1; i < messageText.Length; i++)
            {
                char currentChar = messageText[i];
                if (currentChar.Equals('{'))
                {
                    char prevChar = messageText[i - 1];
                    if (prevChar.Equals('{'))
                    {
                        if (leftIndex < 0)
                        {
                            leftIndex = i + 1;
                            i = i + 2;//checks the 3rd char
                        }
                        else
                        {
                            // We have an error. There's a syntax error in someone's code
                            throw new Exception("Syntax Error: All opening double curlie braces \"{{\" must be closed before another set may be opened");
                        }
                    }
                }

                // This also runs in the same iteration as an opening pair, because i was advanced;
                // the length check covers a jump past the end of the text.
                if (leftIndex > 0 && i < messageText.Length)
                {
                    char currentChar2 = messageText[i];
                    if (currentChar2.Equals('}'))
                    {
                        char prevChar = messageText[i - 1];
                        if (prevChar.Equals('}'))
                        {
                            rightIndex = (i - 1);

                            if (leftIndex == rightIndex)
                            {
                                throw new Exception("Empty Attribute Name Detected");
                            }

                            word = messageText.Substring(leftIndex, rightIndex - leftIndex);
                            extractedListOfAttributes.Add(word);

                            //This is to avoid issues when calling Replace when the attribute string contains curlies
                            messageText = messageText.Replace("{{" + word + "}}", "--" + word + "--");
                            leftIndex = -1;
                            rightIndex = -1;
                            word = "anErrorOccured";
                        }
                    }
                }// end if
            }//loop messageText chars

            // A pair still open at the end of the text was never closed.
            if (leftIndex > 0 && rightIndex < 0)
            {
                // We have an error. There's a syntax error in someone's code
                throw new Exception("Syntax Error: All opening double curlie braces \"{{\" must be closed");
            }


            //Validate the extracted list against the feature services' attributes
            if (!extractedListOfAttributes.All(z => string.IsNullOrWhiteSpace(z)))
            {
                if (!ValidateAttributeList(featureServicesForThisWorkflow, extractedListOfAttributes))
                {
                    throw new Exception("At least one attribute not resolved or not all attributes were not found in a single record");
                }
            }
        }

        /// <summary>
        /// Returns true only when every feature service has every remaining name, so an empty
        /// service list passes. A name may list alternatives separated by commas and is satisfied
        /// when any of them equals a field name, ignoring case. For example, "STATUS,STAT" passes
        /// if a table has either field.
        /// </summary>
        private static bool ValidateAttributeList(List<FeatureService> featureServicesForThisWorkflow, List<string> list)
        {
            // Names starting with one of these prefixes, compared ignoring case, are left out of
            // the field check.
            var workingList = list.Where(it => !it.StartsWith(@":FeatureService,", StringComparison.CurrentCultureIgnoreCase)
                && !it.StartsWith(@":FeatureState,", StringComparison.CurrentCultureIgnoreCase)
                && !it.StartsWith(@":FieldServerConfiguration,", StringComparison.CurrentCultureIgnoreCase)
                && !it.StartsWith(@":History,", StringComparison.CurrentCultureIgnoreCase)
                ).ToList();

            var notFound = featureServicesForThisWorkflow.All(fSvc =>
            {
                var tableInfo = fSvc.GetTableInfo(null);
                var found = workingList.All(attr =>
                {
                    var attrArr = attr.Split(',');
                    var fInfo = tableInfo.PropertyInfos.FirstOrDefault(p => attrArr.Contains(p.Name, StringComparer.CurrentCultureIgnoreCase));
                    return (fInfo != null);
                });

                return found;
            });

            return notFound;
        }
    }
}
