/*
 * Sends notification emails as an automatic state transition. Evaluate first forces the feature
 * into the target state. It then builds recipients from the spec's user list, the optional owner
 * and the members of any listed roles, turns usernames into addresses, and mails a subject and
 * body whose placeholders have been filled in. evaluateAndReplaceMessageText scans for
 * double-brace placeholders and resolves each one from the feature service, the feature state, the
 * configuration, the feature's state history or, through retrieveAttributeValueFromDB, the
 * feature's stored attributes. Services are fetched from the Ioc factory on every call, and the
 * class keeps no fields between evaluations.
 */
using System;
using System.Linq;
using System.Reflection;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Util;
using ESRI.ArcGIS.SOAP;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public class EmailAutomaticTransitionSpecEvaluator : AutomaticTransitionEvaluator<EmailAutomaticTransitionSpec>
    {
        /// <summary>
        /// Evaluates the specified specification.
        /// </summary>
        /// <param name="spec">The specification.</param>
        public override AutomaticTransitionResult Evaluate(EmailAutomaticTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            // RETRIEVE DEPENDENCIES
            var mailer = Ioc.Factory.GetOrCreate<IMailSender>();

            // Return earily if transition is trivial. No need to send emails if from state == to state.
            if (spec.FromState.Id == spec.ToState.Id)
            { return new AutomaticTransitionResult() { ChangeState = false }; }

            // These services are needed only for a non-trivial transition, so they are fetched
            // after the early return.
            var userManager = Ioc.Factory.GetOrCreate<IInternalUserManagementService>();
            var internalFieldServerService = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var internalStateMachineService = Ioc.Factory.GetOrCreate<IInternalStateMachineService>();
            var externalStateMachine = Ioc.Factory.GetOrCreate<IStateMachineService>();

            // CHANGE STATE OF FEATURE
            internalStateMachineService.ForceSetFeatureState(service.Id, currentFeatureState.OID, spec.ToState, "Sent email notifications", currentFeatureState.ProjectId);

            // add owner to list if requested.
            // remove dupes, happens if owner was explicity in original list.
            // and ignore case when comparing users
            if (spec.NotifyOwner)
            { spec.SendToUserList.Add(currentFeatureState.Owner); }
            // The owner is added to the spec's own list, and that list is then replaced by a
            // case-insensitive distinct copy, so the spec object itself changes; for example
            // ["Ann", "ann"] becomes ["Ann"], keeping the first spelling.
            spec.SendToUserList = spec.SendToUserList.Distinct(StringComparer.CurrentCultureIgnoreCase).ToList();

            // SEND MAIL

            // Convert Roles to Users
            // Evaluate Roles (ignoring "$" which indicates type of user specified)
            var roles = spec.SendToUserList.Where(it => it.StartsWith("$.")).Select(i => i.Replace("$.", ""));
            // Entries with the "$." prefix are role names, so "$.Inspectors" yields the role
            // "Inspectors"; every other entry is a username or an address and is kept as given.
            var userList = spec.SendToUserList.Where(it => !it.StartsWith("$.")).ToList();

            foreach (var role in roles)
            {
                // A null result from GetRoleUsers is handled as a role with no members.
                var userListFromRole = userManager.GetRoleUsers(role);
                if (userListFromRole != null)
                {
                    foreach (var user in userListFromRole)
                    {
                        // This Contains uses the default case-sensitive comparison, unlike the
                        // earlier Distinct, so a role member who differs from a listed user only
                        // in case is added again.
                        if (!userList.Contains(user))
                        { userList.Add(user); }
                    }
                }
            }


            // Replace userNames with emails when necessary
            var recipientEmailList = userList.Select(user =>
            {
                // if no at sign is present, then this is a username and needs to be translated
                if (!user.Contains("@"))
                {
                    // check permissions and setting first
                    var token = userManager.IssueToken(user, 1);
                    var settings = userManager.GetUserDefinedSettings(user);

                    // A username is dropped when the user cannot view this feature with a freshly
                    // issued token or has turned email alerts off; the empty string returned for
                    // such a user is removed by the filter below.
                    var canViewFeature = externalStateMachine.CanViewFeature(token, currentFeatureState.FeatureServiceIdentifier, currentFeatureState.OID);
                    var emailEnabled = !settings.EmailAlertsDisabled;
                    var cantViewOrDisabled = !canViewFeature || !emailEnabled;
                    if (cantViewOrDisabled)
                    { return ""; }

                    // A null or empty address from GetUserEmail is also removed by the
                    // IsNullOrEmpty filter.
                    return userManager.GetUserEmail(user, false);
                }
                // Entries that contain "@" are taken as ready-made addresses and pass without the
                // view or settings checks.
                return user;
            }).Where(result => !String.IsNullOrEmpty(result)).ToList();

            // remove duplicates
            recipientEmailList = recipientEmailList.Distinct().ToList();

            // Append some basic information about the email.
            var newEmail = Environment.NewLine + Environment.NewLine
                           + "Additional Info:" + Environment.NewLine
                           + "Feature: " + service.LayerName;
            newEmail += " was transitioned to the " + spec.ToState.Name + " state";

            // Create a link to the feature in question
            newEmail += $"{Environment.NewLine}{Environment.NewLine}Feature Link: {internalStateMachineService.GetFeatureHyperlink(currentFeatureState.FeatureServiceIdentifier, currentFeatureState.OID)}";

            // provide a link to manage email settings
            newEmail += $"{Environment.NewLine}{Environment.NewLine}{Environment.NewLine}Modify email settings" + Environment.NewLine;
            // The footer holds the layer name, the new state name, a feature hyperlink and the
            // client app's settings page URL; it is appended after placeholder substitution, so
            // any braces in it stay as plain text.
            newEmail += $"{internalFieldServerService.GetClientAppUrl()}/Administration/User/ManageUserDefinedSettings";

            // Subject and body are resolved separately, so a failing placeholder in one leaves the
            // other untouched.
            var subject = evaluateAndReplaceMessageText(service, currentFeatureState, spec.SubjectText);
            var body = evaluateAndReplaceMessageText(service, currentFeatureState, spec.MessageText);

            mailer.SendMail(recipientEmailList, spec.FromEmail, subject, body + newEmail);

            // ForceSetFeatureState already moved the feature to ToState before any mail went out,
            // and nothing here undoes that change if a later step throws.
            return new AutomaticTransitionResult() { ChangeState = true, NewState = null };
        }

        /// <summary>
        /// Evals and replace message text.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        private string evaluateAndReplaceMessageText(FeatureService service, FeatureState currentFeatureState, string messageText)
        {
            // The configuration and the history service are fetched on every call, even when the
            // text has no placeholders.
            var config = Ioc.Factory.GetOrCreate<IInternalFieldServerService>().GetFieldServerConfiguration();
            var externalStateMachine = Ioc.Factory.GetOrCreate<IInternalStateMachineService>();
            // Text with triple braces gets a warning prefix and is returned with no placeholder
            // replaced.
            if (messageText.Contains("{{{") || messageText.Contains("}}}"))
            {
                return ("Triple curlie ( {{{ or }}} ) detected. This sequence is not supported.\n\n" + messageText);
            }
            // attributeStartIndex holds the index just after an opening "{{" and attributeEndIndex
            // the index of the first closing brace; -1 means no placeholder is open or closed.
            var attributeStartIndex = -1;
            var attributeEndIndex = -1;
            var attribute = "anErrorOccured"; //backup in ininite loop case
            var error = " - Not Resolved";

            // For "Hi {{Name}}", the pair at indexes 3 and 4 sets attributeStartIndex to 5, the
            // pair at 9 and 10 sets attributeEndIndex to 9, and the name is the four characters
            // "Name"; the scan starts at 1 because each test looks back one character.
            for (var i = 1; i < messageText.Length; i++)
            {
                var previousChar = messageText[i];
                if (previousChar.Equals('{'))
                {
                    var curChar = messageText[i - 1];
                    if (curChar.Equals('{'))
                    {
                        if (attributeStartIndex < 0)
                        {
                            attributeStartIndex = i + 1;
                            i += 2;
                        }
                        else
                        {
                            // A second opening pair before a close prepends an error that quotes
                            // the text from the open "{{" up to the current brace, and then
                            // scanning stops, so later placeholders stay unresolved while earlier
                            // substitutions remain.
                            messageText = "Syntax Error: All opening double curlie braces \"{{\" must be closed before another set may be opened.\n" +
                                          $"Problematic section -> {messageText.Substring(attributeStartIndex - 2, i - attributeStartIndex + 3)}\n\n" + messageText;
                            attributeStartIndex = -1;
                            attributeEndIndex = -1;
                            break;
                        }
                    }
                }
                // The length guard is needed because the skip after an opening pair can move i
                // past the end of the text.
                if (attributeStartIndex > 0 && i < messageText.Length)
                {
                    var charection = messageText[i];
                    if (charection.Equals('}'))
                    {
                        var nextChar = messageText[i - 1];
                        if (nextChar.Equals('}'))
                        {
                            attributeEndIndex = i - 1;
                            // For "{{}}" both indexes are 2, and the marker is inserted between
                            // the braces, giving "{{EmptyAttributeNameDetected}}".
                            if (attributeStartIndex == attributeEndIndex)
                            {
                                messageText = messageText.Substring(0, attributeStartIndex) + "EmptyAttributeNameDetected" +
                                              messageText.Substring(attributeEndIndex, messageText.Length - attributeEndIndex);
                            }
                            else
                            {
                                attribute = messageText.Substring(attributeStartIndex, attributeEndIndex - attributeStartIndex);
                                // A name that already ends in " - Not Resolved" was marked by the
                                // catch below, so it is stepped over and not retried.
                                if (!attribute.EndsWith(error))
                                {
                                    try
                                    {
                                        object target = null;
                                        string attributeValue;

                                        // Prefixes match case-insensitively; for example
                                        // ":FeatureState,OID" reads the OID property of the
                                        // current feature state through reflection.
                                        if (attribute.StartsWith(":FeatureService,", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            target = service;
                                        }
                                        else if (attribute.StartsWith(":FeatureState,", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            target = currentFeatureState;
                                        }
                                        else if (attribute.StartsWith(":FieldServerConfiguration,", StringComparison.CurrentCultureIgnoreCase))
                                        {
                                            target = config;
                                        }

                                        if (target != null)
                                        {
                                            var propName = attribute.Split(',').LastOrDefault();
                                            var curProps = target.GetType().GetProperties();
                                            // Properties whose names contain "pwd" in any case are
                                            // excluded, so asking for one finds nothing; a missing
                                            // property or a null value then throws, and the catch
                                            // marks the placeholder.
                                            var passwordsRemoved = curProps.Where(p => !p.Name.Contains("pwd", StringComparison.CurrentCultureIgnoreCase));
                                            var propInfo = passwordsRemoved.FirstOrDefault(p => p.Name.Equals(propName, StringComparison.CurrentCultureIgnoreCase));

                                            attributeValue = propInfo.GetValue(target).ToString();

                                        }
                                        // History query type
                                        else if (attribute.StartsWith(":History,", StringComparison.CurrentCultureIgnoreCase))
                                        {

                                            // ":History,3" takes the three newest history entries,
                                            // one per line, with state name, timestamp, user and
                                            // metadata separated by tabs; a non-numeric count or
                                            // an empty history throws into the catch.
                                            var numberOfStates = int.Parse(attribute.Split(',').LastOrDefault());
                                            var serviceId = service.Id;

                                            var history = externalStateMachine.GetHistory(serviceId, currentFeatureState.OID).OrderByDescending(it => it.Timestamp).Take(numberOfStates);

                                            attributeValue = history.Select(it => it.State.Name + "\t" + it.Timestamp.ToString() + "\t" + it.User + "\t" + it.Metadata).Aggregate((a, b) => a + Environment.NewLine + b);
                                        }
                                        else
                                        {
                                            // Any other name is looked up among the feature's
                                            // stored attributes.
                                            attributeValue = retrieveAttributeValueFromDB(service, currentFeatureState, attribute);
                                        }
                                        // Only this occurrence is replaced; repeats are resolved
                                        // when the scan reaches them. Scanning then resumes just
                                        // after the substituted value, so it is not scanned.
                                        messageText = messageText.Substring(0, attributeStartIndex - 2) + attributeValue + messageText.Substring(attributeEndIndex + 2);
                                        i = attributeStartIndex - 2 + attributeValue.Length;
                                    }
                                    catch (Exception)
                                    {
                                        // Every occurrence of this exact placeholder is marked,
                                        // not only the current one, and i moves forward past the
                                        // inserted suffix so the scan goes on after this
                                        // placeholder.
                                        messageText = messageText =
                                            messageText.Replace("{{" + attribute + "}}", "{{" + attribute + error + "}}");
                                        i += error.Length + 1;
                                    }
                                }
                                else
                                {
                                    i++;
                                }
                            }
                            // Resetting these lets the next "{{" open a new placeholder.
                            attributeStartIndex = -1;
                            attributeEndIndex = -1;
                            attribute = "anErrorOccured";
                        }
                    }
                }

            }
            // An opening pair still unclosed at the end gets a syntax-error line prepended;
            // substitutions made before it stay in place.
            if (attributeStartIndex > 0 && attributeEndIndex < 0)
            {
                messageText = "Syntax Error: All opening double curlie braces \"{{\" must be closed.\n\n" + messageText;
            }
            return messageText;
        }

        /// <summary>
        /// Retrieves the attribute value from database.
        /// </summary>
        /// <param name="attributeString">The attribute string.</param>
        private string retrieveAttributeValueFromDB(FeatureService service, FeatureState currentFeatureState, string attributeString)
        {
            // The feature's OID string must parse as an int, and the record is fetched again for
            // each placeholder that needs it.
            var feature = service.GetRecordByOID(null, int.Parse(currentFeatureState.OID));

            var attributeList = attributeString.Split(',');

            // Each comma-separated name maps to the first feature property whose key matches it
            // case-insensitively, or to null when none does; a name repeated in the list makes
            // ToDictionary throw.
            var attributeNameToPropertyInfoDict = attributeList.ToDictionary(attrName => attrName, attrName => feature.Properties.PropertyArray.FirstOrDefault(p => p.Key.Equals(attrName, StringComparison.CurrentCultureIgnoreCase)));

            // The first name in list order that has a match wins, so "STATUS,Status2" returns
            // STATUS when both exist and Status2 only when STATUS is absent.
            var relevantAttributeName = attributeList.FirstOrDefault(opt => attributeNameToPropertyInfoDict[opt] != default(PropertySetProperty));

            var attributeObject = String.IsNullOrEmpty(relevantAttributeName) ? null : attributeNameToPropertyInfoDict[relevantAttributeName];

            if (attributeObject == null)
            {
                // The caller catches this exception and marks the placeholder as not resolved.
                throw new Exception("Attribute " + attributeString + " not resolved");
            }
            // A matching attribute with a null value is rendered as the text "null".
            return attributeObject.Value == null ? "null" : attributeObject.Value.ToString();
        }
    }
}
