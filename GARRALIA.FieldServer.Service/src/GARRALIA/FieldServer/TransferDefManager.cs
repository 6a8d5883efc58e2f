using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;
using GARRALIA.Util.Validation;
using System.Linq;

namespace GARRALIA.FieldServer
{
	public class TransferDefManager : IDisposable
	{
		// This class caches transfer defs to save memory, processing, and wait times when spinning up
		// new instances to offload work.
		private class TransferDefCache
		{
			public readonly string Filename;
			public readonly string Name;
			
			private SolutionInformation _solutionInformation;

			protected bool _isDisposed;
			
			public int NumInstancesToCache { get; set; }

			// transferDefAvailable is used so threads waiting to use transfer defs do not interfere
			// with threads returning unused transfer defs.
			private readonly ManualResetEvent _transferDefAvailable = new ManualResetEvent(false);
			private readonly List<StandaloneTransferDef> _transferDefs = new List<StandaloneTransferDef>();
			/// <summary>
			/// This holds every instance the cache has created, whether idle or lent out, and its
			/// count is the cap checked against NumInstancesToCache.
			/// </summary>
			private readonly SortedList<StandaloneTransferDef, object> _createdTransferDefs = new SortedList<StandaloneTransferDef, object>();

			public TransferDefCache(string filename, int numInstancesToCache)
			{
				Filename = filename;
				Name = Path.GetFileNameWithoutExtension(filename);

				NumInstancesToCache = numInstancesToCache;
			}
			
			~TransferDefCache()
			{
				Dispose(false);
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
			}

			// Dispose the record manager and all child tasks
			protected virtual void Dispose(bool disposing)
			{
				if (_isDisposed) return;
				_isDisposed = true;
				
				if (disposing)
				{
					foreach (var tdef in _transferDefs)
					{
						tdef.Dispose();
					}
				}
			}

			public SolutionInformation SolutionInformation
			{
				get
				{
					// The first read borrows an instance, validates it and returns it, so this
					// call can block until an instance is free.
					if (_solutionInformation == null)
					{
						var tdef = GetTransferDef();
						try
						{
							var validation = tdef.Validate();
							_solutionInformation = new SolutionInformation()
							{
								SolutionName = Name,
								DisplayName = tdef.ProjectName,
								Description = tdef.Description,
								ValidationResult = new ValidationResult()
								{
									Successful = !validation.ValidationFailed,
									ValidationText = validation.ToString()
								}
							};
						}
						finally
						{
							AddToInventory(tdef);
						}
					}

					var ret = _solutionInformation.Clone();
					// The count is filled in on every read because the cached information is
					// cloned, while the instance count keeps changing.
					ret.NumInstancesCached = _createdTransferDefs.Count;
					return ret;
				}
			}

			/// <summary>
			/// Gets a transfer def instance. Waits until a new instance can be obtained or one is returned to be reused.
			/// NOTE: The transfer def returned to this method must be returned to the cache once it is no longer needed
			/// </summary>
			/// <returns></returns>
			public StandaloneTransferDef GetTransferDef()
			{
				if (_isDisposed) throw new ObjectDisposedException(GetType().Name);
				// With zero instances to cache, every call loads the file anew and the result is
				// never tracked, so AddToInventory ignores it later.
				if (NumInstancesToCache == 0)
				{
					return OpenNewTransferDef(Filename);
				}
				StandaloneTransferDef td = null;
				bool reset = false;
				void get()
				{
					bool loaded = false;
					lock (_transferDefs)
					{
						if (_transferDefs.Count > 0)
						{
							td = _transferDefs[0];
							_transferDefs.RemoveAt(0);
							reset = true;
						}
						else if (_createdTransferDefs.Count < NumInstancesToCache)
						{
							td = OpenNewTransferDef(Filename);
							_createdTransferDefs.Add(td, null);
							loaded = true;
						}
						else
						{
							// The event is reset inside the lock so that a Set from
							// AddToInventory, which takes the same lock, cannot be lost between
							// the check and the wait.
							_transferDefAvailable.Reset();
						}
					}
					
					if (loaded)
					{
						Logger.LogEvent("Loaded CSN into cache: " + Name + ". " + _createdTransferDefs.Count + " instances loaded.",
							Logger.EventID.cacheEntryOpened, Logger.Category.TransferDef);
					}
				}

				
				do
				{
					
					get();
					if (td == null)
					{
						_transferDefAvailable.WaitOne();
					}

					// Dispose does not signal the event, so a waiter sees this only after some
					// instance is returned.
					if (_isDisposed) throw new ObjectDisposedException(GetType().Name, "Disposed while waiting for a solution to be returned to the cache.");
				} while (td == null);

				if (reset)
				{
					// Resetting connection strings are not thread-safe, so we'll load a new one to avoid weirdness
					if (!td.DatabaseConnectionsAreOk)
					{
						// A reused instance with broken connections is dropped from the tracked
						// set, which frees one slot, and the call then starts again to load a
						// fresh instance.
						lock (_transferDefs) _createdTransferDefs.Remove(td);
						return GetTransferDef();
					}
					var config = new XmlDocument();
					config.XmlResolver = null;
					config.Load(Filename);
					// A reused instance is reloaded from disk, so it reflects the current file and
					// not any state left by its last user.
					td.Load((XmlElement)config.SelectSingleNode("TransferDefinition"));
				}

				return td;
			}

			public void AddToInventory(StandaloneTransferDef tdef)
			{
				// Instances this cache did not create, including untracked ones made when caching
				// is off, are not pooled.
				if (!_createdTransferDefs.ContainsKey(tdef)) { tdef.Dispose(); return; }
				// After disposal the instance is still added to the idle list and the event is
				// still set, so that waiters wake up and throw.
				if (_isDisposed) tdef.Dispose();
				lock (_transferDefs)
				{
					_transferDefs.Add(tdef);
				}
				_transferDefAvailable.Set();
			}

			public int NumInstances
			{
				get { return _createdTransferDefs.Count; }
			}
		}

		public readonly string SolutionPath;
		
		private readonly FileSystemWatcher _solutionWatcher;
		
		/// <summary>
		/// Keys are stored lower-cased and also compared ignoring case, so lookups by mixed-case
		/// names still find their entry.
		/// </summary>
		private SortedList<string, TransferDefCache> _tdefCache = new SortedList<string, TransferDefCache>(StringComparer.CurrentCultureIgnoreCase);
		private int _numInstancesToCache;
		
		protected bool _isDisposed;
		
		public TransferDefManager(string solutionPath, int numInstancesToCache)
		{
			SolutionPath = solutionPath;
			_numInstancesToCache = numInstancesToCache;
			_solutionWatcher = new FileSystemWatcher(solutionPath, "*.csn");
			_solutionWatcher.Changed += _solutionWatcher_Changed;
			_solutionWatcher.Deleted += _solutionWatcher_Deleted;
			_solutionWatcher.Error += _solutionWatcher_Error;
			_solutionWatcher.EnableRaisingEvents = true;
		}

		~TransferDefManager()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// Dispose this manager
		protected virtual void Dispose(bool disposing)
		{
			if (_isDisposed) return;
			_isDisposed = true;
			if (disposing)
			{
				_solutionWatcher.Dispose();
				foreach (var tdefCache in _tdefCache.Values)
				{
					tdefCache.Dispose();
				}
			}
		}

		/// <summary>
		/// Ensures all information about all available solutions is cached and readily available. This can be run in the
		/// background immediately after service initialization, if desired.
		/// </summary>
		public void RefreshSolutionCache(bool async = true)
		{
			void refreshSolutions()
			{
				foreach (var availableSolution in AvailableSolutions)
				{
					try
					{
						GetSolutionInformation(availableSolution);
					}
					catch (Exception e)
					{
						Logger.LogError("Error refreshing solution cache for CSN named \""
						                + availableSolution + "\". It may have a broken database connection", e);
					}
				}
			}

			if (async)
			{
				ThreadPool.QueueUserWorkItem(del => { refreshSolutions(); });
			}
			else
			{
				refreshSolutions();
			}
		}

		// If a solution changes, uncache it and recache is non-asynchronously
		private void _solutionWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			// Files named with a GUID are sub-files of a solution and not solutions themselves, so
			// changing one never evicts a cache entry.
			if(Guid.TryParse(Path.GetFileNameWithoutExtension(e.FullPath),out var projectGuid))
			{
				//This is a change to a univeral or localized project file, don't bother updating this cache because we don't reference
				//these files in this manner - they are sub files for the CSN files processed by this application.
				return;
			}
			UncacheSolution(Path.GetFileNameWithoutExtension(e.Name));
			Logger.LogEvent("Uncaching solution (file changed). Solution name: " + e.Name);
			// The refresh runs synchronously on the watcher's thread, so every solution is
			// reloaded and validated again before the handler returns.
			RefreshSolutionCache(false);
		}

		// If a solution is deleted, uncache it
		private void _solutionWatcher_Deleted(object sender, FileSystemEventArgs e)
		{
			UncacheSolution(Path.GetFileNameWithoutExtension(e.Name));
			Logger.LogEvent("Uncaching solution (file deleted). Solution name: " + e.Name);
		}

		// If something bad happens, clear the entire cache
		private void _solutionWatcher_Error(object sender, ErrorEventArgs e)
		{
			// Only solutions whose files still exist are evicted, so entries for deleted files
			// stay cached.
			foreach (var s in AvailableSolutions)
			{
				UncacheSolution(s);
			}
		}
		
		/// <summary>
		/// The number of instances of a transfer def to cache.
		/// </summary>
		public int NumInstancesToCache
		{
			get { return _numInstancesToCache; }
			set
			{
				_numInstancesToCache = value;
				lock (_tdefCache)
				{
					foreach (var cache in _tdefCache.Values)
					{
						// Lowering the limit does not dispose instances that were already created;
						// it only stops new ones from being made.
						cache.NumInstancesToCache = value;
					}
				}
			}
		}

		/// <summary>
		/// Retrieves a list of CSN names that are available in this cache.
		/// </summary>
		public string[] AvailableSolutions => Directory.Exists(SolutionPath)
											? Directory
												.GetFiles(SolutionPath, "*.csn")
												.Select(Path.GetFileNameWithoutExtension)
												.ToArray()
											: new string[0];
		
		/// <summary>
		/// Retrieves an instance of a transfer def for the given CSN name
		/// </summary>
		/// <param name="name">The CSN to retrieve. Retrieved from the GetSolutions method.</param>
		/// <returns></returns>
		public StandaloneTransferDef GetTransferDef(string name)
		{
			try
			{
				lock (_tdefCache)
				{
					if (!_tdefCache.ContainsKey(name.ToLower()))
					{
						// The file path uses the name as the caller gave it, while the key is
						// lower-cased.
						_tdefCache.Add(name.ToLower(), new TransferDefCache(Path.Combine(SolutionPath, name + ".csn"), NumInstancesToCache));
					}
				}

				// This lookup and the wait happen outside the lock, so other callers can reach
				// their own caches while this one blocks.
				return _tdefCache[name.ToLower()].GetTransferDef();
			}
			catch (Exception e)
			{
				throw new Exception("Could not load solution.", e);
			}
		}

		/// <summary>
		/// Return a transfer def to the cache when done using it.
		/// </summary>
		public void ReturnToInventory(StandaloneTransferDef transferDef)
		{
			var name = Path.GetFileNameWithoutExtension(transferDef.FileName);
			// If the solution was uncached after this instance was lent out, the instance is
			// dropped here instead of being pooled.
			if (!_tdefCache.ContainsKey(name.ToLower())) return;
			_tdefCache[name.ToLower()].AddToInventory(transferDef);
		}
		
		/// <summary>
		/// Gets the name, description and other high-level information about a certain solution
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public SolutionInformation GetSolutionInformation(string name)
		{
			if (!AvailableSolutions.Contains(name, StringComparer.CurrentCultureIgnoreCase))
			{
				return null;
			}

			if (!_tdefCache.ContainsKey(name.ToLower()))
			{
				// Borrowing and returning one instance forces the cache entry to be created before
				// its information is read.
				ReturnToInventory(GetTransferDef(name));
			}
			return _tdefCache[name.ToLower()].SolutionInformation;
		}

		/// <summary>
		/// Removes a solution from the cache so it is forced to be reloaded before future use
		/// </summary>
		/// <param name="name">The CSN to remove from cache</param>
		public void UncacheSolution(string name)
		{
			lock (_tdefCache)
			{
				if (_tdefCache.ContainsKey(name.ToLower()))
				{
					// Removing the entry does not dispose the cache it held, and instances still
					// lent out from it are ignored when they are returned.
					_tdefCache.Remove(name.ToLower());
				}
			}
		}

		/// <summary>
		/// Get a new transfer def that is not cached
		/// </summary>
		/// <param name="filename">The CSN to load</param>
		/// <returns></returns>
		public static StandaloneTransferDef OpenNewTransferDef(string filename)
		{
			var cDoc = new XmlDocument();
			cDoc.XmlResolver = null;
			cDoc.Load(filename);
			var loadErrors = false;
			// If any database connection cannot be resolved, loading is cancelled and the file is
			// treated as failing to load.
			var tdef = new StandaloneTransferDef(cDoc, delegate(IConnectionStringInfo transferDef, string dbName, DatabaseClass dbaseClass, string architecture, ref string currentPath, out bool cancel)
			{
				loadErrors = true;
				cancel = true;
			}, out var errors);
			tdef.FileName = filename;
			if (loadErrors || tdef == null || (errors != null && errors.Length > 0))
			{
				Logger.LogError("Could not load solution.  Errors:\r\n" + errors);
				throw new Exception("Could not load solution.");
			}

			return tdef;
		}
		
	}
}
