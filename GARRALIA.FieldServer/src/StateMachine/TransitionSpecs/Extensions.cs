/*
 * Re-points the State properties of a transition spec at the current State objects held by the
 * state-machine service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Reflection;

namespace GARRALIA.FieldServer.StateMachine.TransitionSpecs
{
    public static class Extensions
    {
        public static void UpdateStatesForTransition(this TransitionSpec spec, IStateMachineService service)
        {
            // Picks public properties whose name contains State and whose declared type is exactly
            // State. Each one is replaced with the result of service.GetState for its current
            // Name.
            List<PropertyInfo> properties = spec.GetType().GetProperties().Where(prop => prop.Name.Contains("State") && prop.PropertyType == typeof(State)).ToList();
            foreach (PropertyInfo prop in properties)
            {
                try
                {
                    State currentState = prop.GetValue(spec) as State;
                    // A null property value throws here and the catch rethrows it, so the loop
                    // stops and later properties keep their old values.
                    string currentStateName = currentState.Name;
                    State updatedState = service.GetState(currentStateName);
                    prop.SetValue(spec, updatedState);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }
    }
}
