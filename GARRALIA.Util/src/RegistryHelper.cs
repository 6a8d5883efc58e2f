using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace GARRALIA.Util
{
	/// <summary>
	/// Class used to assist in working with the Windows registry.
	/// </summary>
	public class RegistryHelper
	{
		/// <summary>
		/// An enumeration of values used to get or set security permissions
		/// relative to a given key.
		/// </summary>
		public enum RegistryRights
		{
			/// <summary>
			/// Specifies permission to read the data or determine the key's existence,
			/// and to list the key's subkeys.
			/// </summary>
			ReadKey = 0x20019,
			/// <summary>
			/// Specifies permission to create subkeys, set values, remove values, and
			/// write to the registry. 
			/// </summary>
			WriteKey = 0x20006
		}

		public enum RegistryType
		{
			HKEY_CLASSES_ROOT = 0,
			HKEY_LOCAL_MACHINE = 1,
			HKEY_CURRENT_USER = 2,
			HKEY_USERS = 3,
			HKEY_CURRENT_CONFIG = 4,
		}

		[DllImport("advapi32.dll", CharSet = CharSet.Auto)]
		public static extern int RegOpenKeyEx(IntPtr hKey, string subKey, int ulOptions, int samDesired, out IntPtr phkResult);

		public RegistryKey _openSubKey(RegistryKey parentKey, string subKeyName, bool writable, RegWow64Options options)
		{
			// A failed OpenSubKey earlier in a chain gives null here, so the whole chain ends up
			// null instead of throwing.
			if (parentKey == null || _getRegistryKeyHandle(parentKey) == IntPtr.Zero)
				return null;

			IntPtr result;

			int access = (int)RegistryRights.ReadKey;
			// Write access replaces read access; the two are not combined.
			if (writable) access = (int)(RegistryRights.WriteKey);

			// The WOW64 flag is combined with the access mask, which picks the 64-bit or 32-bit
			// registry view no matter how many bits the process has.
			int num = RegOpenKeyEx(_getRegistryKeyHandle(parentKey), subKeyName, 0, access | (int)options, out result);

			if (num != 0)
				throw new System.Exception("Exception encountered opening registry key.", new Win32Exception(num));

			// ownsHandle true makes the returned RegistryKey close the native handle when it is
			// disposed.
			RegistryKey key = _pointerToRegistryKey(result, writable, true);

			return key;


		}

		public IntPtr _getRegistryKeyHandle(RegistryKey registryKey)
		{
			Type type = typeof(RegistryKey);
			// Reads the private hkey field by reflection, so this depends on the framework's
			// internal field name.
			FieldInfo info = type.GetField("hkey", BindingFlags.NonPublic | BindingFlags.Instance);
			SafeHandle value = (SafeHandle)info.GetValue(registryKey);
			IntPtr ptr = value.DangerousGetHandle();
			return ptr;
		}

		public RegistryKey _pointerToRegistryKey(IntPtr hKey, bool writable, bool ownsHandle)
		{
			BindingFlags privateConstructors = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
			// Create a SafeRegistryHandle wrapping the raw handle
			Type safeRegistryHandleType = typeof(SafeHandleZeroOrMinusOneIsInvalid).Assembly.GetType("Microsoft.Win32.SafeHandles.SafeRegistryHandle");
			Type[] safeRegistryHandleConstructorTypes = new Type[] { typeof(IntPtr), typeof(bool) };
			ConstructorInfo safeRegistryHandleConstructor = safeRegistryHandleType.GetConstructor(privateConstructors, null, safeRegistryHandleConstructorTypes, null);
			object safeHandle = safeRegistryHandleConstructor.Invoke(new object[] { hKey, ownsHandle });

			// Create a new Registry key using the private constructor using the (SafeRegistryHandle, Boolean) signiture
			Type registryKeyType = typeof(Microsoft.Win32.RegistryKey);
			Type[] registryKeyConstructorTypes = new Type[] { safeRegistryHandleType, typeof(bool) };
			ConstructorInfo registryKeyConstructor = registryKeyType.GetConstructor(privateConstructors, null, registryKeyConstructorTypes, null);
			

			// If no constructor with (SafeRegistryHandle, bool) exists, this falls back to the
			// static FromHandle method.
			if(registryKeyConstructor == null)
			{ //then .net 3.5 machine, old MS architecture, need to do it old skool
				return (RegistryKey)registryKeyType.InvokeMember("FromHandle", BindingFlags.InvokeMethod, null, null, new object[] { safeHandle });
			}//if

			return (RegistryKey)registryKeyConstructor.Invoke(new object[] { safeHandle, writable });
		}

		/// <summary>
		/// Example: "SOFTWARE\\Microsoft" opens SOFTWARE normally, then opens Microsoft with the
		/// 64-bit flag.
		/// </summary>
		public RegistryKey _getHiddenRegistryKey(string key, RegWow64Options key_opt = RegWow64Options.KEY_WOW64_64KEY, RegistryType type = RegistryType.HKEY_LOCAL_MACHINE)
		{
			// The first part of the key path is opened under the chosen root key,
			// the remaining parts are opened with the given WOW64 option.
			String[] strKey = key.Split('\\');
			RegistryKey baseRegKey;
			switch(type)
			{
				case RegistryType.HKEY_CLASSES_ROOT:
					baseRegKey = Registry.ClassesRoot.OpenSubKey(strKey[0]);
					break;
				case RegistryType.HKEY_CURRENT_USER:
					baseRegKey = Registry.CurrentUser.OpenSubKey(strKey[0]);
					break;
				case RegistryType.HKEY_USERS:
					baseRegKey = Registry.Users.OpenSubKey(strKey[0]);
					break;
				case RegistryType.HKEY_CURRENT_CONFIG:
					baseRegKey = Registry.CurrentConfig.OpenSubKey(strKey[0]);
					break;
				default:
					baseRegKey = Registry.LocalMachine.OpenSubKey(strKey[0]);
					break;
			}

			// Intermediate keys opened in this loop are not disposed here.
			for(int i = 1; i < strKey.Length; i++)
				baseRegKey = _openSubKey(baseRegKey, strKey[i], false, key_opt);

			return baseRegKey;
		}

		public string _getWindowsProductId()
		{
			String strKeyValue = string.Empty;    // to store the key-value (value part of the subkey)
			RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE").OpenSubKey("Microsoft").OpenSubKey("Windows NT").OpenSubKey("CurrentVersion");
			// for key values...
			// not in SYSTEM\CurrentControlSet..., as stated in backupreg file, but in CurrentVersion...
			strKeyValue = (string)regKey.GetValue("ProductId") ?? "";
			// An empty ProductId from the default view is retried through the 64-bit view, which
			// matters when a 32-bit process sees only the redirected branch.
			if(strKeyValue == string.Empty)
			{
				var regkResult = _openSubKey(Registry.LocalMachine, "SOFTWARE", false, RegWow64Options.KEY_WOW64_64KEY);
				var regkResult2 = _openSubKey(regkResult, "Microsoft", false, RegWow64Options.KEY_WOW64_64KEY);
				var regkResult3 = _openSubKey(regkResult2, "Windows NT", false, RegWow64Options.KEY_WOW64_64KEY);
				regKey = _openSubKey(regkResult3, "CurrentVersion", false, RegWow64Options.KEY_WOW64_64KEY);
				strKeyValue = (string)regKey.GetValue("ProductId") ?? "";
			}
			return strKeyValue;
		}

		public enum RegWow64Options
		{
			None = 0,
			/// <summary>
			/// These are the Win32 KEY_WOW64 access flags and are ORed into samDesired.
			/// </summary>
			KEY_WOW64_64KEY = 0x0100,
			KEY_WOW64_32KEY = 0x0200
		}
	}
}
