/*
 * Keeps one cache folder path the same in two configuration files: CacheDirectory in the service's
 * app config and WebCacheFolder in the web server's config. CheckTaskStatusImp reads both through
 * the private path properties, shows the service value in CachePath, and marks the task complete
 * only when the two strings are equal; otherwise TaskComplete is set to null. RunTaskSetupImp
 * writes CachePath back to both files. Every get or set on the private properties opens the file
 * again, so each read and write goes straight to disk.
 */
using System;

using GARRALIA.Util;
using GARRALIA.FieldServer.Web.Models;

namespace GARRALIA.FieldServer.Setup.ViewModels
{
	/// <summary>
	/// View model for the cache location setting
	/// </summary>
	public class CacheLocationViewModel : SetupTaskViewModel
	{

		#region ViewModel Properties

		public override bool SupportsRunTaskSetup
		{
			get
			{
				return true;
			}
		}

		private string _CachePath;
		public string CachePath
		{
			get
			{
				return _CachePath;
			}
			set
			{
				if (_CachePath != value)
				{
					_CachePath = value;
					RaisePropertyChanged("CachePath");
					// Set only when the value actually changes, and without a HasChanges
					// notification; a path loaded by CheckTaskStatusImp also counts as a change.
					_HasChanges = true;
				}
			}
		}

		private bool _HasChanges;
		public bool HasChanges
		{
			get
			{
				return _HasChanges;
			}
			set
			{
				_HasChanges = value;
				RaisePropertyChanged("HasChanges");
			}
		}

		private string ServiceCachePath
		{
			get
			{
				return FieldServerConfiguration.Open(FieldServerAppConfigPath).CacheDirectory;
			}
			set
			{
				// Loads the current file, changes CacheDirectory on the loaded object, then saves
				// it back to the same path.
				FieldServerConfiguration config = FieldServerConfiguration.Open(FieldServerAppConfigPath);
				config.CacheDirectory = value;
				config.Save(FieldServerAppConfigPath);
			}
		}

		private string WebServerCachePath
		{
			get
			{
				return WebConfigurationModel.Load(WebServerConfigPath).WebCacheFolder;
			}
			set
			{
				WebConfigurationModel config = WebConfigurationModel.Load(WebServerConfigPath);
				config.WebCacheFolder = value;
				config.Save(WebServerConfigPath);
			}
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CacheLocationViewModel"/> class.
		/// </summary>
		public CacheLocationViewModel()
		{
			TaskName = "Configure cache location for Server";
			TaskDescription = "The cache location contains all of the " + Configuration.OEM.ShortName + " service files.";
		}

		protected override void CheckTaskStatusImp()
		{
			try
			{
				base.RunTaskSetupImp();

				string serviceCachePath = ServiceCachePath;
				string webConfigCachePath = WebServerCachePath;

				// This is a plain ordinal string comparison, so "C:\Cache" and "C:\Cache\", or
				// paths that differ only in letter case, are reported as inconsistent.
				if (serviceCachePath == webConfigCachePath)
				{
					CachePath = serviceCachePath;
					TaskStatus = "OK";
					TaskComplete = true;
				}
				else
				{
					CachePath = serviceCachePath;
					TaskStatus = "Paths are inconsistent.";
					// TaskComplete is given null here, which is distinct from both true and false.
					TaskComplete = null;
				}
			}
			catch (Exception e)
			{
				// TaskComplete is not changed on this path.
				TaskStatus = "Unexpected error checking for configuration: " + e.ToString();
			}
		}

		protected override void RunTaskSetupImp()
		{
			base.RunTaskSetupImp();

			// Both files get the same value, which is what CheckTaskStatusImp tests for; if the
			// second save throws after the first succeeds, the two files no longer match.
			ServiceCachePath = CachePath;
			WebServerCachePath = CachePath;
		}
	}
}
