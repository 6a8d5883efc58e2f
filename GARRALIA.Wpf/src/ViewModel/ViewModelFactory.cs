/*
 * Registry mapping model types to view model types, used to build a view model for a model
 * instance. Registration replaces any earlier entry for the same model type. Creation looks up
 * only the model's exact runtime type, constructs the view model through its parameterless
 * constructor and sets the model through IViewModelModel, all under the lock.
 */
using System;
using GARRALIA.Wpf.View;
using System.Collections.Generic;

namespace GARRALIA.Wpf.ViewModel
{
    public class ViewModelFactory
    {
        private static readonly object _registryLock = new object();
        private static readonly Dictionary<Type, Type> _registry = new Dictionary<Type, Type>();

        public static void RegisterViewModelForModel<ModelType, ViewModelType>() 
            where ViewModelType : ViewModel, IViewModel<ModelType>, IViewModelModel, new()
        {
            lock (_registryLock)
            {
                if (_registry.ContainsKey(typeof(ModelType)))
                    _registry.Remove(typeof(ModelType));

                _registry.Add(typeof(ModelType), typeof(ViewModelType));
            }
        }

        public static ViewModel CreateViewModelForModel(object model)
        {
            ViewModel vm;
            lock (_registryLock)
            {
                if (!_registry.ContainsKey(model.GetType()))
                    throw new Exception("No view registered for the type: " + model.GetType().ToString());

                vm = (ViewModel)Activator.CreateInstance(_registry[model.GetType()]);
                ((IViewModelModel)vm).Model = model;
                return vm;
            }
        }
    }
}
