/*
 * Keeps a static registry that maps an interface type to one of three things: a concrete type
 * built anew on each request, an IFactory that creates the object, or one shared instance. One
 * lock guards every read and write of the dictionary. Each interface can be registered once unless
 * the caller asks to replace it. GetOrCreate reads the entry under the lock and builds the object
 * after releasing it.
 */
using System;
using System.Collections.Generic;

namespace GARRALIA.Ioc
{

    public static class Factory
    {
        private static readonly object _registryLock = new object();

        /// <summary>
        /// Values are a Type, an IFactory&lt;I&gt; or an instance of I, and GetOrCreate tells them
        /// apart by testing their runtime type.
        /// </summary>
        private static readonly Dictionary<Type, object> _registry = new Dictionary<Type, object>();

        public static void Register<I, T>()
            where T : I, new()
        {
            Register<I, T>(false);
        }
        /// <summary>
        /// The concrete type is stored, not an object, so every GetOrCreate builds a fresh T
        /// through its parameterless constructor.
        /// </summary>
        public static void Register<I, T>(bool replaceIfExist)
            where T : I, new()
        {
            lock (_registryLock)
            {
                // Replacing removes and re-adds inside the same lock, so no other thread sees the
                // key missing in between.
                if (_registry.ContainsKey(typeof(I)))
                {
                    if (!replaceIfExist)
                    {
                        throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
                    }
                    else
                    {
                        _registry.Remove(typeof(I));
                    }
                }

                _registry.Add(typeof(I), typeof(T));
            }
        }

        public static void Register<I>(IFactory<I> factory)
        {
            Register<I>(factory, false);
        }

        public static void Register<I>(IFactory<I> factory, bool replaceIfExist)
        {
            if (factory == null)
            {
                throw new System.ArgumentNullException();
            }

            lock (_registryLock)
            {
                if (_registry.ContainsKey(typeof(I)))
                {
                    if (!replaceIfExist)
                    {
                        throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
                    }
                    else
                    {
                        _registry.Remove(typeof(I));
                    }
                }

                _registry.Add(typeof(I), factory);
            }
        }

        public static void Register<I>(I instance)
        {
            Register<I>(instance, false);
        }

        /// <summary>
        /// The same instance is handed back on every GetOrCreate, so it acts as a shared single
        /// object.
        /// </summary>
        public static void Register<I>(I instance, bool replaceIfExist)
        {
            if (instance == null)
            {
                throw new System.ArgumentNullException();
            }

            lock (_registryLock)
            {
                if (_registry.ContainsKey(typeof(I)))
                {
                    if (!replaceIfExist)
                    {
                        throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
                    }
                    else
                    {
                        _registry.Remove(typeof(I));
                    }
                }

                _registry.Add(typeof(I), instance);
            }
        }


        public static bool IsRegistered<I>()
        {
            lock (_registryLock)
            {
                return _registry.ContainsKey(typeof(I));
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the interface has no entry.
        /// </summary>
        public static I GetOrCreate<I>()
        {
            object o = null;
            lock (_registryLock)
            {
                if (!_registry.ContainsKey(typeof(I)))
                {
                    throw new InvalidOperationException(string.Format("Type not registered: {0}", typeof(I)));
                }
                o = _registry[typeof(I)];
            }

            if (o is I)
            {
                return (I)o;
            }

            if (o is IFactory<I>)
            {
                return ((IFactory<I>)o).Create();
            }

            if (o is System.Type)
            {
                return (I)Activator.CreateInstance((System.Type)o);
            }

            throw new Exception("Unexpected error, code fault.");
        }
    }
}
