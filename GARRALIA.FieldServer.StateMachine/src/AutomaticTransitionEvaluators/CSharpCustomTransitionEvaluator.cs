/*
 * Runs a transition spec whose class lives in a plugin assembly and is named in the stored spec.
 * The named type is looked up in the assemblies of all registered plugins, instantiated and filled
 * from the stored JSON configuration. It is then passed to whichever evaluator GetEvaluator
 * returns for that type. Any exception along the way is logged and reported as no state change.
 */
using GARRALIA.FieldServer.MapViewer;
using GARRALIA.FieldServer.Plugin;
using GARRALIA.FieldServer.StateMachine.TransitionSpecs;
using GARRALIA.Ioc;
using GARRALIA.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;

namespace GARRALIA.FieldServer.StateMachine.AutomaticTransitionEvaluators
{
    public class CSharpCustomTransitionEvaluator : AutomaticTransitionEvaluator<CSharpCustomTransitionSpec>
    {
        public override AutomaticTransitionResult Evaluate(CSharpCustomTransitionSpec spec, FeatureService service, FeatureState currentFeatureState)
        {
            try
            {
                var plugins = Factory.GetOrCreate<IEnumerable<IFieldServerPlugin>>();

                // Distinct keeps an assembly that hosts several plugins from being searched more
                // than once.
                var assemblies = plugins.Select(p => p.GetType().Assembly).Distinct();

                // The name lookup ignores case and returns null instead of throwing; if several
                // assemblies define the name, the first in plugin order wins.
                var customTypes = assemblies.Select(asm => asm.GetType(spec.CustomTypeName, throwOnError: false, ignoreCase: true)).Where(type => type != null);

                var type = customTypes.FirstOrDefault();

                if (type == null)
                    throw new Exception("Did not find type: " + spec.CustomTypeName
                        + " loaded into the current process. If this was just added, try restarting the service. Otherwise make sure the class is defined in the plugin.");

                // make sure its an acceptable inheritance
                if (!typeof(AutomaticTransitionSpec).IsAssignableFrom(type))
                    throw new Exception("Found the type: " + spec.CustomTypeName + " in the process space, but it is not assignable to an AutomaticTransitionSpec type. Check the inheritance of the custom type.");

                // The custom type needs a public parameterless constructor, otherwise Activator
                // throws and the catch below handles it.
                var deserializedConfigObject = (AutomaticTransitionSpec)Activator.CreateInstance(type);

                // create an evaluator for this guy
                var evaluator = GetEvaluator(deserializedConfigObject);

                deserializedConfigObject.RestoreConfig(spec.JSONConfigurationString);
                var result = evaluator.Evaluate(deserializedConfigObject, service, currentFeatureState);
                return result;
                
            }
            catch(Exception e)
            {
                // This catch covers a missing or wrongly typed class, construction, config restore
                // and the inner evaluator's own exceptions, and turns every one into ChangeState
                // false.
                Logger.LogError("Error processing CSharpCustomTransitionSpec", e);
                return new AutomaticTransitionResult
                {
                    ChangeState = false
                };
            }
        }
    }
}
