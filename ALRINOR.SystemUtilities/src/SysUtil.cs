using System;
using System.IO;
using System.Reflection;
using System.Management;

namespace ALRINOR.SystemUtilities
{
	/// <summary>
	/// Class to give constants and C functions
	/// </summary>
	public class SysUtil
	{
		static public long GetTickCount ()
		{
			return Win32.GetTickCount();
		}

		/// <summary>
		/// String representing the manufacturer of Zeno devices
		/// </summary>
		private const string c_strManufacturer = "Alrinor Valleren";

		/// <summary>
		/// Will be initialized by the get-methode
		/// </summary>
		static private string m_strAppDataDir;

        /// <summary>
        /// Returns the application data folder.
        /// </summary>
        public static string ApplicationDataFolder
		{
			get
			{
				if (string.IsNullOrEmpty(m_strAppDataDir))
				{
                    // The folder path is looked up once and then reused.
                    m_strAppDataDir = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				}
				return m_strAppDataDir;
			}
		}

		/// <summary>
		/// returns an array of enum values 
		/// for usage for example in combo boxes database to retrieve possible values   
		/// </summary>

		static public Enum[] EnumToArray(Enum enumeration)
		{
			Type enumType = enumeration.GetType();
			FieldInfo[] fields = enumType.GetFields(
				BindingFlags.Static | BindingFlags.Public);

			Enum[] arrValues = new Enum[fields.Length];
			for (int i = 0; i <= arrValues.GetUpperBound(0); i++)
			{
                // Static public fields of an enum type are exactly its named members, so the array
                // gets one entry per member in declaration order; an enum with no members yields
                // an empty array.
                arrValues[i] = (Enum)fields[i].GetValue(enumeration);
			}
			return arrValues;
		}

		/// <summary>
		/// Gives the path to the logging directory for this instrument
		/// </summary>
		static public string LogfilePath
		{
			get
			{
				string strLogfilePath = "";

				strLogfilePath = Path.Combine(ApplicationDataFolder, ".", "Alrinor Valleren", "Zeno", "Logging", "Logs") + Path.DirectorySeparatorChar;

				// create log directory if not present
				try
				{
					// CreateDirectory does nothing if the folder already exists; any failure is
					// swallowed, so callers get the path even when the folder could not be
					// created.
					Directory.CreateDirectory(strLogfilePath);
				}
				catch
				{
				}

				return strLogfilePath;
			}
		}

		public static bool IsAlrinorDevice ()
		{
		    // This always returns true, whatever the device.
		    bool isAlrinorDevice = true;

		    return isAlrinorDevice;
		}

	}
}
