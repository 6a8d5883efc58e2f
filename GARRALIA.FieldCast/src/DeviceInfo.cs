/*
 * Maps each DeviceType to a per-platform description object that holds device-side registry
 * folders, host-side install source folders, a screen ratio and a project size limit.
 * CreateDeviceInfo picks a private subclass of BaseInfo. BaseInfo answers the shared questions by
 * switching on the DeviceType each subclass reports, so subclasses add only the type, ratio and
 * byte limit. Device's DeviceType setter calls the factory and keeps the result, which
 * Device.ProjectRegFileName and Device.CanRunProject then read. The install sources are read from
 * disk on every access: contents.xml for the action list and build.txt for the build number.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GARRALIA.Util;

namespace GARRALIA.FieldCast
{
	public static class DeviceInfo
	{
		/// <summary>
		/// These public constants keep their backslashes with no separator conversion, unlike the
		/// source folders below.
		/// </summary>
		public const string DEVICE_WINDOWS_DIR = @"\Windows\";
		public const string GETAC_PS236_SECURITY_UNLOCK = "Getac Remove Security Protection.cab";
		public const string GARRALIA_MIDALIACEEXE = @"\Program Files\GARRALIA\MidaLiaCe\MidaLiaCE.exe";
		public const string GARRALIA_LEICAMOBILEEXE = @"\Program Files\GARRALIA\MidaLiaCe\AlrinorMobile.exe";
		public const string GARRALIA_MIDALIATPCEXE = @"\Program Files\GARRALIA\MidaLiaCe\ZentaNor.exe";
		public const string GARRALIA_FINDCEFLASHEXE = @"\Program Files\GARRALIA\MidaLiaCe\FindCEFlash.exe";
		public const string GETAC_PS236_SECURITY_UNLOCK_CAB = @"\Program Files\GARRALIA\MidaLiaCe\Getac Remove Security Protection.cab";
		public const string GARRALIA_FINDCEFLASH_RESULT = @"\Application Data\GARRALIA\Flash.txt";
		public const string WIN_REGSVRCE = @"\Program Files\GARRALIA\MidaLiaCe\RegsvrCE.exe";
      public const string WIN_NOTEPRJ = "Note_Prj.dll";

        #region GARRALIA Device Program File Relative Paths

		/// <summary>
		/// Device.ProjectRegFileName appends DirectoryProjectRegistration to the application data
		/// location, then the project name and ".txt", so a project "Roads" lands at
		/// DatasetsV2\Projects\Roads.txt under that location.
		/// </summary>
		private const string DEVICE_DATASETS_REG_DIRECTORY = @"\DatasetsV2\Projects\";
      private const string DEVICE_CDI_REG_DIRECTORY = @"\CDI\LocalProjects\";
		private const string DEVICE_IMAGESETS_REG_DIRECTORY = @"\DatasetsV2\Mapsets\";
		public const string GARRALIA_VERSION = "Build.txt";
        #endregion
        // source/device specific install (dll registration) locations
		private static readonly string GETAC_PS236_SOURCEDIR = @"\Getac PS236\".Replace('\\', Path.DirectorySeparatorChar);
		/// <summary>
		/// The leading and trailing backslashes are swapped for the local separator once, at type
		/// load, so these folders join MobilePlatformsDirectory by plain string concatenation.
		/// </summary>
		private static readonly string WM_5_SOURCEDIR = @"\Windows Mobile 5\".Replace('\\', Path.DirectorySeparatorChar);
		private static readonly string PC_SOURCEDIR = @"\TPC\".Replace('\\', Path.DirectorySeparatorChar);
		private static readonly string WM_6_SOURCEDIR = @"\Windows Mobile 6\".Replace('\\', Path.DirectorySeparatorChar);
		/// <summary>
		/// Casting before dividing keeps the fraction: LQVGA is 320/240 ≈ 1.333 and PQVGA is
		/// 240/320 = 0.75, whereas int division would give 1 and 0.
		/// </summary>
		internal const double LQVGA = (double)320 / 240;
		internal const double PQVGA = (double)240 / 320;

        /// <summary>
        /// Device type factory.
        /// </summary>
        public static IDeviceInfo CreateDeviceInfo(DeviceType deviceType)
        {
            // Each call returns a new instance. Any value not listed, DeviceType.Unknown included,
            // gets UnknownDeviceInfo, whose zero byte limit makes Device.CanRunProject reject
            // every project of zero bytes or more.
            switch (deviceType)
            {
					case DeviceType.WindowsMobile5:
						return new WM5();
					case DeviceType.WindowsMobile6:
						return new WM6();
					case DeviceType.GetacPS236:
						return new GetacPS236();
					case DeviceType.WindowsXP:
						return new WindowsXP();
					default:
						return new UnknownDeviceInfo();
				}
        }

		/// <summary>
		/// Subclasses override only the three abstract members, and everything else switches on the
		/// overridden DeviceType, so a type with no case here falls to the default branches.
		/// </summary>
		private abstract class BaseInfo : IDeviceInfo
        {
            public string ProgramFilesSourceDirectory
            {
                get
                {
                    switch (DeviceType)
                    {
                        case DeviceType.WindowsMobile5:
                            return Configuration.Instance.MobilePlatformsDirectory + WM_5_SOURCEDIR;
                        case DeviceType.WindowsMobile6:
                            return Configuration.Instance.MobilePlatformsDirectory + WM_6_SOURCEDIR;
                        case DeviceType.GetacPS236:
                            return Configuration.Instance.MobilePlatformsDirectory + GETAC_PS236_SOURCEDIR;
                        case DeviceType.WindowsXP:
                            return Configuration.Instance.MobilePlatformsDirectory + PC_SOURCEDIR;
                        // With an empty source folder, InstallActions looks for a bare
                        // "contents.xml" relative to the current directory, and
                        // AvailableBuildNumber does the same for build.txt.
                        default:
                            return "";
                    }
                }
            }

			/// <summary>
			/// This is an explicit implementation, so it is reachable only through an IDeviceInfo
			/// reference. The WindowsXP case reads SystemRoot on the machine running this code; if
			/// that variable is unset, the concatenation yields just "\Fonts\".
			/// </summary>
			string IDeviceInfo.FontsDirectory
			{
				get 
				{
					switch(DeviceType)
					{
						case DeviceType.WindowsXP:
							return Environment.GetEnvironmentVariable("SystemRoot") + @"\Fonts\";
						default:
							return DEVICE_WINDOWS_DIR + @"\Fonts\";
					}
				}
			}

            string IDeviceInfo.DirectoryProjectRegistration { get { return DEVICE_DATASETS_REG_DIRECTORY; } }
            string IDeviceInfo.DirectoryCdiRegistration { get { return DEVICE_CDI_REG_DIRECTORY; } }
            string IDeviceInfo.DirectoryImagesetsRegistration { get { return DEVICE_IMAGESETS_REG_DIRECTORY; } }

            /// <summary>
            /// 4 &lt;&lt; 20 is 4,194,304 bytes, or 4 MiB.
            /// </summary>
            int IDeviceInfo.AmountOfMemoryToReserveForProgram { get { return (4 << 20); } }

            public List<InstallAction> InstallActions
            {
					 // Each access re-reads and re-parses contents.xml; a missing file surfaces as
					 // the FileNotFoundException thrown by LoadInstallActionList.
					 get { return InstallAction.LoadInstallActionList(Path.Combine(ProgramFilesSourceDirectory, "contents.xml")); }
            }

            public int AvailableBuildNumber
            {
                get
                {
						  // Only the third dotted field is used: "1.2.345" gives 345, while "1.2"
						  // or a missing file gives 0. int.Parse accepts trailing whitespace, so a
						  // final newline still parses; any other read or parse failure is caught
						  // and returns 0.
						  string buildPath = Path.Combine(ProgramFilesSourceDirectory, "build.txt");

						  if (!File.Exists(buildPath))
						  {
							  return 0;
						  }
						  try
						  {
							  string text = File.ReadAllText(buildPath);
							  var split = text.Split('.');
							  if (split.Length != 3)
							  {
								  return 0;
							  }
							  return int.Parse(split[2]);
						  }
						  catch
						  {
							  return 0;
						  }
                }
            }

			[Flags]
			protected enum CommonFileFlags : uint
			{
				TrimbleDlls	= 0x1,
				TopconDlls	= 0x2,
				MagellanDlls = 0x4
			}

			abstract public DeviceType DeviceType { get; }
			abstract public double ScreenRatio { get; }
			/// <summary>
			/// Device.CanRunProject compares this against the project download size with a strict
			/// less-than.
			/// </summary>
			abstract public long MaxProjectBytes { get; }
		}

		private class UnknownDeviceInfo : BaseInfo
        {
            public override DeviceType DeviceType { get { return DeviceType.Unknown; } }
            public override double ScreenRatio { get { return 1; } }
            public override long MaxProjectBytes { get { return 0; } }
        }

		/// <summary>
		/// Just a windows mobile label.
		/// </summary>
		private class WM5 : BaseInfo
        {
            public override DeviceType DeviceType { get { return DeviceType.WindowsMobile5; } }
            public override double ScreenRatio { get { return PQVGA; } }
            /// <summary>
            /// 9 &lt;&lt; 20 is 9,437,184 bytes (9 MiB); the three mobile types share this limit
            /// and the 0.75 ratio.
            /// </summary>
            public override long MaxProjectBytes { get { return 9 << 20; } }
        }

		/// <summary>
		/// Just a windows mobile label.
		/// </summary>
		private class WM6 : BaseInfo
        {
            public override DeviceType DeviceType { get { return DeviceType.WindowsMobile6; } }
            public override double ScreenRatio { get { return PQVGA; } }
            public override long MaxProjectBytes { get { return 9 << 20; } }
        }

		/// <summary>
		/// Windows Mobile 5 based device with sub-par screen dims and
		/// a perpendicular screen ratio (usually thought of LQVGA, but reversed).
		/// </summary>
		private class GetacPS236 : BaseInfo
        {
            public override DeviceType DeviceType { get { return DeviceType.GetacPS236; } }
            public override double ScreenRatio { get { return PQVGA; } }
            public override long MaxProjectBytes { get { return 9 << 20; } }
        }

		private class WindowsXP : BaseInfo
        {
            public override DeviceType DeviceType { get { return DeviceType.WindowsXP; } }
            public override double ScreenRatio { get { return 1; } }
            /// <summary>
            /// 1000 * 1024 * 1024 = 1,048,576,000 is computed in int, which it fits, and then
            /// widened to long.
            /// </summary>
            public override long MaxProjectBytes { get { return 1000 * 1024 * 1024; } }
        }
    }
}
