/*
 * Runs a geoprocessing job for a feature and moves the feature to ToState or FailureState
 * depending on how the job ends. The GP service is found by static key in the map viewer
 * configuration. The feature's state is serialized to JSON and passed as the job's single string
 * parameter, and the status is polled every 500 ms until it leaves the in-progress statuses. The
 * job messages are joined into the transition metadata. Every return sets ChangeState to true, and
 * exceptions inside the try block also go to FailureState.
 */
using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System;
using System.Linq;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    class GeoProcessingTransitionSpecEvaluator : AutomaticTransitionEvaluator<GeoProcessingTransitionSpec>
    {
        public override AutomaticTransitionResult Evaluate(GeoProcessingTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            // Get the feature service. This is expected to be a multilayer feature service. The layer defines the rows that will be fed into the 
            // methods.
            FeatureServerProxy proxy = EsriServiceHelper.GetProxy(service);
            var layerId = service.LayerId.ToString();
            var tableObject = EsriServiceHelper.GetLayerInfo(proxy, layerId);

            // Declared outside the try block so the catch can include any messages collected
            // before an exception.
            var messages = "";

            try
            {
                // Find the GP Service (using the static key)
                var fsConfig = Factory.GetOrCreate<IInternalFieldServerService>();
                var mapViewerConfig = fsConfig.GetMapViewerConfiguration();
                // Takes the first configured GP service whose StaticKey exactly equals the spec's
                // key.
                var geoProcessingService = mapViewerConfig.GeoProcessingServices.FirstOrDefault(it => it.StaticKey == spec.GPServiceStaticKey);

                if (geoProcessingService == null)
                {
                    throw new Exception("Did not find geoprocessing service with static key: " + spec.GPServiceStaticKey);
                }

                var proxy2 = EsriServiceHelper.GetProxy(geoProcessingService);

                GPValue[] values = new GPValue[1];
                GPString param0 = new GPString();

                var serializer = new JavaScriptSerializer();
                // The GP task receives these six feature-state fields as one JSON object;
                // JavaScriptSerializer writes the Timestamp in its "\/Date(milliseconds)\/" form.
                var args = new
                {
                    FSId = currentFeatureState.FeatureServiceIdentifier,
                    OID = currentFeatureState.OID,
                    Owner = currentFeatureState.Owner,
                    Timestamp = currentFeatureState.Timestamp,
                    Metadata = currentFeatureState.Metadata,
                    ProjectId = currentFeatureState.ProjectId
                };

                param0.Value = serializer.Serialize(args);
                values[0] = param0;

                // The returned job id is used for every later status and message call.
                var jobId = proxy2.SubmitJob(spec.TaskName, values, null, null);

                var status = proxy2.GetJobStatus(jobId);
                // Polling continues while the status is one of these six values, and any other
                // status ends the loop. There is no iteration limit, so the calling thread waits
                // until the job leaves these statuses.
                while (status == esriJobStatus.esriJobNew
                    || status == esriJobStatus.esriJobCancelling
                    || status == esriJobStatus.esriJobExecuting
                    || status == esriJobStatus.esriJobSubmitted
                    || status == esriJobStatus.esriJobWaiting
                    || status == esriJobStatus.esriJobDeleting)
                {
                    System.Threading.Thread.Sleep(500);
                    // Each polled status is written to the console.
                    Console.WriteLine(status.ToString());
                    status = proxy2.GetJobStatus(jobId);
                }

                // note - esriJobDeleted status is dangerous, because it might result in an endless loop
                JobMessage[] jMessages = proxy2.GetJobMessages(jobId);
                // Each message description ends with a newline, so two messages "A" and "B" give
                // "A\nB\n" in the metadata.
                foreach(var msg in jMessages)
                {
                    messages += msg.MessageDesc + "\n";
                }

                // Only esriJobSucceeded leads to ToState; any other final status, such as failed
                // or cancelled, falls through to FailureState.
                if (status == esriJobStatus.esriJobSucceeded)
                {
                    return new AutomaticTransitionResult()
                    {
                        ChangeState = true,
                        NewState = spec.ToState,
                        Metadata = "GeoProcessing evaluation (success): " + messages
                    };
                }
                
                return new AutomaticTransitionResult()
                    {
                        ChangeState = true,
                        NewState = spec.FailureState,
                        Metadata = "GeoProcessing evaluation (failed): " + messages
                    };
            }
            catch (Exception ex)
            {
                // Failures such as a missing GP service or an error while submitting or polling
                // end here; the exception message is appended after whatever job messages were
                // already gathered.
                return new AutomaticTransitionResult()
                {
                    ChangeState = true,
                    NewState = spec.FailureState,
                    Metadata = "GeoProcessing evaluation (failed): " + messages + " Exception: " + ex.Message
                };
            }
        }
    }
}
