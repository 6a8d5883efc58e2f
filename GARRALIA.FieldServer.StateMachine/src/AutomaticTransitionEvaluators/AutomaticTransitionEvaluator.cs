/*
 * Maps each automatic transition spec type to the evaluator that handles it, using the spec type's
 * full name as the key in NamedTypeFactory. RegisterKnownTypes, or Register for other pairs, has
 * to run before GetEvaluator can find anything. GetEvaluator looks up by the runtime type of the
 * spec it is given. The generic subclass turns the untyped Evaluate into a typed one by casting,
 * so concrete evaluators implement only the typed overload.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public abstract class AutomaticTransitionEvaluator : IAutomaticTransitionEvaluator
    {
        public static string GetRegisteredName(Type t)
        {
            return t.FullName;
        }

        /// <summary>
        /// Registers the six built-in spec/evaluator pairs.
        /// </summary>
        public static void RegisterKnownTypes()
        {
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, PostProcessingStatusAutomaticTransitionSpecEvaluator>( GetRegisteredName(typeof(PostProcessingStatusAutomaticTransitionSpec )));
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, AttributeCriteriaTransitionSpecEvaluator>(GetRegisteredName(typeof(AttributeCriteriaTransitionSpec)));
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, EmailAutomaticTransitionSpecEvaluator>(GetRegisteredName(typeof(EmailAutomaticTransitionSpec)));
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, NCSPodsLoaderTransitionSpecEvaluator>(GetRegisteredName(typeof(NCSPodsLoaderTransitionSpec)));
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, GeoProcessingTransitionSpecEvaluator>(GetRegisteredName(typeof(GeoProcessingTransitionSpec)));
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, CSharpCustomTransitionEvaluator>(GetRegisteredName(typeof(CSharpCustomTransitionSpec)));

        }
        /// <summary>
        /// The new() constraint on TEvaluator lets the factory construct the evaluator when it is
        /// first requested.
        /// </summary>
        public static void Register<TEvaluator, TTransition>() where TEvaluator: IAutomaticTransitionEvaluator, new()
                                                                      where TTransition: AutomaticTransitionSpec
        {
            NamedTypeFactory.Register<IAutomaticTransitionEvaluator, TEvaluator>(GetRegisteredName(typeof(TTransition)));
        }

        public abstract AutomaticTransitionResult Evaluate(AutomaticTransitionSpec spec, FeatureService service, FeatureState currentFeatureState);
        /// <summary>
        /// The key comes from GetType(), so a subclass of a registered spec type needs its own
        /// registration to be found.
        /// </summary>
        public static IAutomaticTransitionEvaluator GetEvaluator(AutomaticTransitionSpec automaticTransitionSpec)
        {
            var result = NamedTypeFactory.GetOrCreate<IAutomaticTransitionEvaluator>(GetRegisteredName(automaticTransitionSpec.GetType()));
            return result;
        }
    }


    public abstract class AutomaticTransitionEvaluator<T>: AutomaticTransitionEvaluator where T: AutomaticTransitionSpec
    {
        public abstract AutomaticTransitionResult Evaluate(T spec, FeatureService service, FeatureState currentFeatureState);


        public override AutomaticTransitionResult Evaluate(AutomaticTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            // The cast throws InvalidCastException if spec is not a T; evaluators found through
            // GetEvaluator receive the spec type they were registered for.
            return Evaluate((T)spec, service, currentFeatureState);
        }
    }
}
