/*
 * Contract for evaluating an automatic transition spec against a feature service and a feature's
 * current state, yielding a result.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public interface IAutomaticTransitionEvaluator
    {
        AutomaticTransitionResult Evaluate(AutomaticTransitionSpec spec, FeatureService service, FeatureState currentState);
    }
}
