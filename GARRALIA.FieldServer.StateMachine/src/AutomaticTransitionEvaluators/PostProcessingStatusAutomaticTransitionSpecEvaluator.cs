/*
 * Decides whether a tracked feature may leave its current state, based on the post-processing
 * status of the project the feature belongs to. It reads the feature's project id column from the
 * feature service by OID, parses the value as a Guid and loads that project through the field
 * server service. The result moves to the spec's ToState when the project's status matches
 * RequiredStatus. It moves to FailureState when any lookup comes up empty or the wait since the
 * merge has run out. Otherwise it asks for no state change.
 */
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using System;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    internal class PostProcessingStatusAutomaticTransitionSpecEvaluator : AutomaticTransitionEvaluator<PostProcessingStatusAutomaticTransitionSpec>
    {
        public override AutomaticTransitionResult Evaluate(PostProcessingStatusAutomaticTransitionSpec spec, FeatureService service, FeatureState currentState)
        {
            // First query the feature service to get the Project ID.
            var features = EsriServiceHelper.GetProxy(service);
            var layerId = EsriServiceHelper.GetLayerId(features, service.LayerId.ToString());
            // The filter selects only the feature whose OID is the current state's; int.Parse
            // throws on a non-numeric OID instead of producing a FailureState result.
            var filter = new QueryFilter
            {
                FIDSet = new FIDSet
                {
                    FIDArray = new[]
                    {
                        int.Parse(currentState.OID)
                    }
                }
            };
            // Only the project id column is requested, and the returned value is later found by
            // that same key.
            var dataOptions = new ServiceDataOptions
            {
                TransportType = esriTransportType.esriTransportTypeEmbedded,
                Format = "Native",
                Properties = new PropertySet
                {
                    PropertyArray = new[]
                    {
                        new PropertySetProperty
                        {
                            Key = service.MidaLiaProjectIdColumnName
                        }
                    }
                }
            };
            var result = features.Query(layerId, "", filter, dataOptions, "", 0);
            var data = result.Object as DataObjects;
            var oFeature = data.DataObjectArray.FirstOrDefault();
            if (oFeature == null)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "OID: " + currentState.OID + " not found in feature service.",
                    NewState = spec.FailureState
                };
            }
            // The key match ignores case under the current culture, so a returned key that differs
            // from the configured column name only in case still matches.
            var idProp = oFeature.Properties.PropertyArray.FirstOrDefault(it => it.Key.Equals(service.MidaLiaProjectIdColumnName, StringComparison.CurrentCultureIgnoreCase));
            if (idProp == null)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "MidaLia Key Field '" + service.MidaLiaProjectIdColumnName + "' not found in feature service.",
                    NewState = spec.FailureState
                };
            }
            // This case is separate from the missing-column case: the column came back, but the
            // feature has no project id in it.
            if (idProp.Value == null)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "Project ID is null for OID " + currentState.OID + ".",
                    NewState = spec.FailureState
                };
            }
            // The value is cast to string and then parsed, so a non-string value or a string that
            // is not in Guid format throws rather than returning FailureState.
            var projectId = Guid.Parse((string)idProp.Value);
            var fieldServer = Ioc.Factory.GetOrCreate<IInternalFieldServerService>();
            var project = fieldServer.GetProject(projectId, false);
            if (project == null)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "Project status record not found for project ID: {" + projectId.ToString() + "}.",
                    NewState = spec.FailureState
                };
            }
            // The status check runs before the timeout check, so a project that reaches the
            // required status passes even after the wait period has ended.
            if (project.PostProcessingStatus == spec.RequiredStatus)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "Status = " + spec.RequiredStatus.ToString() + ".",
                    NewState = spec.ToState
                };
            }
            // Example: merged at 08:00 on day 1 with WaitTimeoutDays 3 gives a deadline of 08:00
            // on day 4. Any evaluation after that, with the status still not reached, gives
            // FailureState. Both times are local.
            if (project.MergedDateTime.AddDays(spec.WaitTimeoutDays) < DateTime.Now)
            {
                return new AutomaticTransitionResult()
                {
                    Metadata = "Post processing failed, waited " + spec.WaitTimeoutDays + " days.",
                    NewState = spec.FailureState
                };
            }

            // Neither the required status nor the timeout was reached, so the feature keeps its
            // current state.
            return new AutomaticTransitionResult()
            {
                ChangeState = false
            };
        }
    }
}
