using System;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace GARRALIA.Util.DirectoryServices
{
	#region Helper Enums.
	/// <summary>
	/// Flags used for an <see cref="ADUser"/>.
	/// The numbers in each enumeration correspond to the corresponding ADS_USER_FLAG_ENUM flag in the
	/// iads.h C++ header. See "ADS_USER_FLAG_ENUM enumeration" via MSDN.
	/// </summary>
	[Flags()]
	internal enum ADS_USER_FLAG_ENUM
	{
		/// <summary>
		/// Values are single bit flags and combine with bitwise OR, e.g. NORMAL_ACCOUNT with
		/// ACCOUNTDISABLE gives 0x0202.
		/// </summary>
		ADS_UF_SCRIPT								= 0x0001,
		ADS_UF_ACCOUNTDISABLE						= 0x0002,
		ADS_UF_HOMEDIR_REQUIRED						= 0x0008,
		ADS_UF_LOCKOUT								= 0x0010,
		ADS_UF_PASSWD_NOTREQD						= 0x0020,
		ADS_UF_PASSWD_CANT_CHANGE					= 0x0040,
		ADS_UF_ENCRYPTED_TEXT_PASSWORD_ALLOWED		= 0x0080,
		ADS_UF_TEMP_DUPLICATE_ACCOUNT				= 0x0100,
		/// <summary>
		/// 0x0400 is skipped here, so no member tests that bit.
		/// </summary>
		ADS_UF_NORMAL_ACCOUNT						= 0x0200,
		ADS_UF_INTERDOMAIN_TRUST_ACCOUNT			= 0x0800,
		ADS_UF_WORKSTATION_TRUST_ACCOUNT			= 0x1000,
		ADS_UF_SERVER_TRUST_ACCOUNT					= 0x2000,
		/// <summary>
		/// Values jump from 0x2000 to 0x10000, leaving 0x4000 and 0x8000 undefined in this enum.
		/// </summary>
		ADS_UF_DONT_EXPIRE_PASSWD					= 0x10000,
		ADS_UF_MNS_LOGON_ACCOUNT					= 0x20000,
		ADS_UF_SMARTCARD_REQUIRED					= 0x40000,
		ADS_UF_TRUSTED_FOR_DELEGATION				= 0x80000,
		ADS_UF_NOT_DELEGATED						= 0x100000,
		ADS_UF_USE_DES_KEY_ONLY						= 0x200000,
		ADS_UF_DONT_REQUIRE_PREAUTH					= 0x400000,
		ADS_UF_PASSWORD_EXPIRED						= 0x800000,
		ADS_UF_TRUSTED_TO_AUTHENTICATE_FOR_DELEGATION	= 0x1000000,
	}
	#endregion Helper Enums.

}
