/*
 * Maps view model types to view types and builds the view for a given view model instance.
 * Registration replaces any earlier mapping for the same view model type under a lock. Creation
 * first looks up the exact runtime type, then walks up its base classes, so a view registered for
 * a base view model also serves derived ones. The view is constructed and given its view model
 * inside a synchronous dispatcher Invoke, because WPF controls must be created on a dispatcher
 * thread.
 */
using System;
using GARRALIA.Wpf.ViewModel;
using System.Collections.Generic;
using System.Windows;

namespace GARRALIA.Wpf.View
{

    public static class ViewFactory
    {

        private static readonly object _registryLock = new object();
        private static readonly Dictionary<Type, Type> _registry = new Dictionary<Type, Type>();

        public static void RegisterViewForViewModel<ViewType, ViewModelType>() 
            where ViewType : View, IView<ViewModelType>, new()
            where ViewModelType : IViewModel
        {
            lock(_registryLock)
            {
                if (_registry.ContainsKey(typeof(ViewModelType)))
                    _registry.Remove(typeof(ViewModelType));

                _registry.Add(typeof(ViewModelType), typeof(ViewType));
            }
        }

        public static View CreateViewForViewModel(IViewModel viewModel)
        {
            // A copy taken under the lock, so no lock is held while waiting on the dispatcher below.
            Dictionary<Type, Type> registry;
            lock(_registryLock)
                registry = new Dictionary<Type, Type>(_registry);
            {
                if (!registry.ContainsKey(viewModel.GetType()))
                {
                    Type baseType = viewModel.GetType();

                    // Example: for a view model C deriving from B, with only B registered, the
                    // loop checks B first and returns B's view, so the closest registered base
                    // wins.
                    while ((baseType = baseType.BaseType) != null)
                    {
                        if (registry.ContainsKey(baseType))
                        {
                            View returnView = null;
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    returnView = (View)Activator.CreateInstance(registry[baseType]);
                                    returnView.ViewModel = viewModel;
                                }));
                            return returnView;
                        }
                    }

                    throw new Exception("No view registered for the type: " + viewModel.GetType().ToString());
                }

                View view = null;
                DispatcherHunter.Dispatcher.Invoke(new Action
                    (() => {
                        view = (View) Activator.CreateInstance(registry[viewModel.GetType()]);
                        view.ViewModel = viewModel;
                    }));
                return view;
            }
        }
    }
}
