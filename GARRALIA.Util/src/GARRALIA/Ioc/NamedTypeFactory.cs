using System;
using System.Collections.Generic;
using System.Linq;

namespace GARRALIA.Ioc
{
	/// <summary>
	/// Porvides access to an implementation of the service locator pattern.
	/// This class is a singleton.
	/// </summary>
	public static class NamedTypeFactory
	{
		// Access to this object must be synchronized.
		private static readonly object _registryLock = new object();
		/// <summary>
		/// Outer key is the type parameter I, inner key is the registration name. The inner value
		/// is a Type, an IFactory&lt;I&gt; or an instance, and GetOrCreate tells them apart by
		/// runtime type.
		/// </summary>
		private static readonly Dictionary<Type, Dictionary<string, object> > _registry = new Dictionary<Type, Dictionary<string, object>>();

		/// <summary>
		/// Registers an Type with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// a new instance of typeof(T) will be returned. Each request
		/// will result in a new instance being created. That instance will not be
		/// cached.
		/// </summary>
		/// <typeparam name="I">The interface that T implements.</typeparam>
		/// <typeparam name="T">The type that will be instantiated.</typeparam>
		/// <param name="name">The name by which wanted instances will be retrieved.</param>
		public static void Register<I, T>(string name) where T : I, new()
		{
			Register<I, T>(name, false);
		}

		/// <summary>
		/// Registers an Type with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// a new instance of typeof(T) will be returned.
		/// </summary>
		/// <typeparam name="I">The interface that T implements.</typeparam>
		/// <typeparam name="T">The type that will be instantiated.</typeparam>
		/// <param name="name">The name by which wanted instances will be retrieved.</param>
		/// <param name="replaceIfExist">If true an existing registration under the same name will be replaced with this request.</param>
		public static void Register<I, T>(string name, bool replaceIfExist) where T : I, new()
		{
			lock (_registryLock)
			{
				// Get this interface type's dictionary.
				// If there hasn't been an object yet added of this type
				// add a new sub dictionary for this interface.
				if (!_registry.ContainsKey(typeof(I)))
				{
					_registry.Add(typeof(I), new Dictionary<string, object>());
				}

				// Get the interface type's sub dictionary.
				var table = _registry[typeof(I)];

				// Check if an existing instance already exists under this name.
				if (table.ContainsKey(name))
				{
					// Names are scoped per I, so the same name may be registered under two
					// different interfaces without conflict.
					if (!replaceIfExist)
					{
						throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
					}
					// It did exist but we  are replacing the old value.
					table.Remove(name);
				}

				// The Type is stored, not an instance, so every GetOrCreate call builds a new
				// object through its parameterless constructor.
				table.Add(name, typeof(T));
			}
		}

		/// <summary>
		/// Registers an factory method with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// the factory will be used to create an instance. Each request
		/// will result in a new instance being created.
		/// </summary>
		/// <typeparam name="I">The interface that an instance will be returned as.</typeparam>
		/// <param name="name">The name by which wanted instances will be retreived.</param>
		/// <param name="factory">The IFactory implemented interface;</param>
		public static void Register<I>(string name, IFactory<I> factory)
		{
			Register<I>(name, factory, false);
		}

		/// <summary>
		/// Registers an factory method with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// the factory will be used to create an instance. Each request
		/// will result in a new instance being created.
		/// </summary>
		/// <typeparam name="I">The interface that an instance will be returned as.</typeparam>
		/// <param name="name">The name by which wanted instances will be retreived.</param>
		/// <param name="factory">The IFactory implemented interface;</param>
		/// <param name="replaceIfExist">If true an existing registration under the same name will be replaced with this request.</param>
		public static void Register<I>(string name, IFactory<I> factory, bool replaceIfExist)
		{
			// Checked before taking the lock, so a null factory never leaves an empty sub
			// dictionary behind.
			if (factory == null)
			{
				throw new ArgumentNullException();
			}

			lock (_registryLock)
			{
				// Get this interface type's dictionary.
				// If there hasn't been an object yet added of this type
				// add a new sub dictionary for this interface.
				if (!_registry.ContainsKey(typeof(I)))
				{
					_registry.Add(typeof(I), new Dictionary<string, object>());
				}

				// Get the interface type's sub dictionary.
				var table = _registry[typeof(I)];

				// Check if an existing instance already exists under this name.
				if (table.ContainsKey(name))
				{
					if (!replaceIfExist)
					{
						throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
					}
					// It did exist but we  are replacing the old value.
					table.Remove(name);
				}

				// The factory object itself is stored and its Create runs on each GetOrCreate
				// call.
				table.Add(name, factory);
			}
		}

		/// <summary>
		/// Registers an instance of a type with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// ths instance of I supplied to the Register method will be returned.
		/// </summary>
		/// <typeparam name="I">The type under which this instance will be known.</typeparam>
		/// <param name="name">The name by which wanted instances will be retrieved.</param>
		/// <param name="instance">The instance to register.</param>
		public static void Register<I>(string name, I instance)
		{
			Register<I>(name, instance, false);
		}

		/// <summary>
		/// Registers an instance of a type with the factory by a known name.
		/// When the GetOrCreate method is called for the name supplied here
		/// ths instance of I supplied to the Register method will be returned.
		/// </summary>
		/// <typeparam name="I">The type under which this instance will be known.</typeparam>
		/// <param name="name">The name by which wanted instances will be retrieved.</param>
		/// <param name="instance">The instance to register.</param>
		/// <param name="replaceIfExist">If true an existing registration under the same name will be replaced with this request.</param>
		public static void Register<I>(string name, I instance, bool replaceIfExist)
		{
			// Check input arguments
			if (instance == null)
			{
				// For a value type I, instance is never null and this check never fires.
				throw new ArgumentNullException();
			}

			lock (_registryLock)
			{
				// Get this interface type's dictionary.
				// If there hasn't been an object yet added of this type
				// add a new sub dictionary for this interface.
				if (!_registry.ContainsKey(typeof(I)))
				{
					_registry.Add(typeof(I), new Dictionary<string, object>());
				}

				// Get the interface type's sub dictionary.
				var table = _registry[typeof(I)];

				// Check if an existing instance alreay exists under this name.
				if (table.ContainsKey(name))
				{
					if (replaceIfExist == false)
					{
						throw new InvalidOperationException(string.Format("Type already registered {0}", typeof(I)));
					}
					// It did exist but we  are replacing the old value.
					table.Remove(name);
				}

				// All set, register the instance with the factory
				table.Add(name, instance);
			}
		}

		/// <summary>
		/// Determines whether something is registered for the type supplied under the given name.
		/// </summary>
		/// <typeparam name="I">The interface that identifies the registration.</typeparam>
		/// <returns>True if a registration exists for the name.</returns>
		public static bool IsRegistered<I>(string name)
		{
			lock (_registryLock)
			{
				// ContainsKey on the outer dictionary comes first because indexing a missing type
				// would throw KeyNotFoundException.
				return _registry.ContainsKey(typeof(I)) && _registry[typeof(I)].ContainsKey(name);
			}
		}

		/// <summary>
		/// Returns an array containing the registered names for the specified type <typeparamref name="I" />.
		/// </summary>
		public static string[] NamesForType<I>()
		{
			lock (_registryLock)
			{
				return !_registry.ContainsKey(typeof(I)) ? new string[0] : _registry[typeof(I)].Keys.ToArray();
			}
		}

		/// <summary>
		/// Queries the factory to get an instance of the type supplied.
		/// </summary>
		/// <typeparam name="I">The interface that identified the type that was to be instantiated.</typeparam>
		/// <returns>An instance of the type specified by the I typeparameter.</returns>
		public static I GetOrCreate<I>(string name)
		{
			// Only the lookup is done under the lock; creating the object happens after release,
			// so a slow constructor or factory does not block other registrations.
			object typeOrInstance;

			// Get the type or instance that the service is to return.
			lock (_registryLock)
			{
				// First see if that type was ever registered.
				if (!_registry.ContainsKey(typeof(I)))
				{
					throw new InvalidOperationException(string.Format("Type not registered: {0}", typeof(I)));
				}

				// Next, see if a there has ever been an instance registered for the specified name.
				if (!_registry[typeof(I)].ContainsKey(name))
				{
					throw new InvalidOperationException(string.Format("No {0} type known by name: {1}", typeof(I), name));
				}

				// A later replacement of this name does not affect the value already read here.
				typeOrInstance = _registry[typeof(I)][name];
			}

			// Is the thing an instance?
			if (typeOrInstance is I)
			{
				// Hey, it's an instance, return it.
				return (I)typeOrInstance;
			}

			// Is the thing a factory?
			if (typeOrInstance is IFactory<I>)
			{
				// The factory's Create runs outside the lock, so it may itself call GetOrCreate
				// without deadlocking on _registryLock.
				return ((IFactory<I>)typeOrInstance).Create();
			}

			// Is it a type?
			if (typeOrInstance is Type)
			{
				// Throws if the registered type has no public parameterless constructor; the new()
				// constraint on Register makes sure one exists.
				return (I)Activator.CreateInstance((Type)typeOrInstance);
			}

			// This probably will never happen, it'll likely be caught as a cast exception earlier.
			throw new Exception("Unexpected error, code fault.");
		}
	}
}
