using System;
using System.Runtime.InteropServices;

namespace GARRALIA.DataInterchange
{
	/// <summary>
	/// Adds and removes assemblies in the Global Assembly Cache through fusion.dll's IAssemblyCache
	/// (Windows only). A failing HRESULT is thrown as an exception.
	/// </summary>
	internal static class FusionInstall
	{
		[DllImport("fusion.dll")]
		private static extern int CreateAssemblyCache(out IAssemblyCache ppAsmCache, uint dwReserved);

		public static void AddAssemblyToCache(string assemblyPath)
		{
			IAssemblyCache cache;
			Marshal.ThrowExceptionForHR(CreateAssemblyCache(out cache, 0));
			Marshal.ThrowExceptionForHR(cache.InstallAssembly(0, assemblyPath, IntPtr.Zero));
		}

		public static void RemoveAssemblyFromCache(string assemblyName)
		{
			IAssemblyCache cache;
			uint disposition;
			Marshal.ThrowExceptionForHR(CreateAssemblyCache(out cache, 0));
			Marshal.ThrowExceptionForHR(cache.UninstallAssembly(0, assemblyName, IntPtr.Zero, out disposition));
		}
	}
}
