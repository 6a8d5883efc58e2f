using ESRI.ArcGIS.SOAP;
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System;
using System.Linq;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    class AttributeCriteriaTransitionSpecEvaluator : AutomaticTransitionEvaluator<AttributeCriteriaTransitionSpec>
    {
        /// <summary>
        /// Moves the feature to ToState when its row satisfies the spec's where clause. If it does
        /// not, and a FailureState is set, the feature moves there once TimeoutMinutes have passed
        /// since the last state change. Otherwise it stays in its current state.
        /// </summary>
        public override AutomaticTransitionResult Evaluate(AttributeCriteriaTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            // Get the feature service. This is expected to be a multilayer feature service. The layer defines the rows that will be fed into the 
            // methods.
            FeatureServerProxy proxy = EsriServiceHelper.GetProxy(service);
            var tableObject = EsriServiceHelper.GetLayerInfo(proxy, service.LayerId.ToString());

            // Restricts the spec's clause to this one feature, for example "(STATUS='DONE') and
            // OBJECTID=42". The spec clause is wrapped in parentheses, so a top-level OR in it
            // cannot bypass the OID condition.
            QueryFilter qf = new QueryFilter()
            {
                WhereClause = "(" + spec.WhereStatement + ") and " + tableObject.OIDPropName + "=" + int.Parse(currentFeatureState.OID),
                
            };

            ServiceDataOptions options = new ServiceDataOptions
            {
                TransportType = esriTransportType.esriTransportTypeEmbedded,
                Format = "Native",
                Properties = new PropertySet
                {
                    PropertyArray = new PropertySetProperty[]{
                        new PropertySetProperty{
                            Key = service.MidaLiaProjectIdColumnName
                        }}
                }
            };

            // Any returned row counts as a match. The returned values themselves are not
            // inspected.
            ServiceData queryResult = proxy.Query(tableObject.ID, "", qf, options, "", 0.0);
            // datasets are set independently of the above properties
            var rslt = ((DataObjects)queryResult.Object).DataObjectArray.FirstOrDefault();
            if (rslt == null)
            {
                // With a timeout of 30 and a state timestamp of 10:00, a non-match moves the
                // feature to FailureState only after 10:30 local time.
                if (spec.FailureState != null)
                    if (currentFeatureState.Timestamp.AddMinutes(spec.TimeoutMinutes) < DateTime.Now)
                    {
                        return new AutomaticTransitionResult()
                        {
                            ChangeState = true,
                            NewState = spec.FailureState,
                            Metadata = "Automatic evaluation (False): " + spec.WhereStatement
                        };
                    }

                return new AutomaticTransitionResult()
                {
                    ChangeState = false
                };

            }

            else
            {
                return new AutomaticTransitionResult()
                {
                    ChangeState = true,
                    NewState = spec.ToState,
                    Metadata = "Automatic evaluation (True): " + spec.WhereStatement
                };
            }
        }
    }
}
