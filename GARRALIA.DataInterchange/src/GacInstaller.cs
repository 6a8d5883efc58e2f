using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

namespace GARRALIA.DataInterchange
{
	/// <summary>
	/// This class will be executed when an assembly is installed or uninstalled using InstallUtil.exe
	/// </summary>
	[RunInstaller(true)]
	public class GacInstaller : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Location is used for install and FullName for removal, since the cache is filled from a
		/// file path and cleared by assembly name.
		/// </summary>
		private Assembly asm = Assembly.GetExecutingAssembly();

		public GacInstaller()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}
		
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// The base install runs first so a failed cache add happens after the standard install
		/// steps.
		/// </summary>
		public override void Install(IDictionary stateSaver)
		{
			base.Install(stateSaver);
			RegisterServer();
		}

		/// <summary>
		/// The assembly leaves the cache before the base uninstall rolls back saved state.
		/// </summary>
		public override void Uninstall(IDictionary savedState)
		{
			UnRegisterServer();
			base.Uninstall(savedState);
		}
        
		private void RegisterServer()
		{
			// Any failure is wrapped in ApplicationException, which makes InstallUtil report the
			// install as failed.
			try 
			{
                // Find the Global Assembly Cache.
                FusionInstall.AddAssemblyToCache(asm.Location);
			}
			catch (Exception e) 
			{
				// Rethrow the exception.
				throw new ApplicationException("Unable to install registered assembly into GAC " + e.Message.ToString());
			}
		}

		private void UnRegisterServer()
		{
			try 
			{
                FusionInstall.RemoveAssemblyFromCache(asm.FullName);
			}
			catch (Exception e) 
			{
				throw new ApplicationException("Unable to remove assembly from GAC " + e.Message.ToString());
			}
		}
	}
}
