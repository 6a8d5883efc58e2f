using System.Linq;

namespace GARRALIA.FieldServer.StateMachine
{
    public partial class AdoStateMachineStorage
    {
        /// <summary>A history row as a FeatureState, without the processing-note flag.</summary>
        private FeatureState ToFeatureState(FEATURESTATE featureState)
        {
            return featureState.Convert(null);
        }

        /// <summary>
        /// Brings every state-tracked layer of the enabled map services into the tracked feature
        /// specs, so their features can be found by the automatic transitions.
        /// </summary>
        public void FixUnTracked(StateMachine stateMachine)
        {
            var staticKeys = stateMachine.MapViewerConfiguration.DynamicMaps.Where(dm => dm.Enabled)
                .SelectMany(dm => dm.MapLayers)
                .Where(f => f.EnableStateTracking && !string.IsNullOrEmpty(f.StaticKey))
                .Select(f => f.StaticKey).Distinct().ToList();
            using (var db = GetDatabase())
            {
                foreach (var staticKey in staticKeys)
                    FEATURESPEC.GetOrCreateIfNotExists(staticKey, db);
            }
        }
    }
}
