// Stand-in for ArcObjects' ESRI.ArcGIS.Geodatabase, which is not served: interop types formerly embedded in 022 (GARRALIA.DataInterchange.ArcGIS), moved here so each type is defined once.
#pragma warning disable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Formerly embedded in 022 as COM interop types; the Guids are the type library's.
    /// </summary>
    [Guid("4C3BE126-84BD-11D2-AB61-000000000000")]
    public enum esriDomainType : int
    {
        /// <summary>
        /// The numbers are the ones the COM library uses, so renumbering changes the meaning of
        /// every value passed to or returned from it. Range starts at 1, so a default enum value of
        /// 0 names no domain type.
        /// </summary>
        esriDTRange = 1,
        esriDTCodedValue = 2,
        esriDTString = 3
    }

    [Guid("6E3D4047-1CAA-43A6-8219-DCE4DEDFAC2F")]
    public enum esriMultiuserEditSessionMode : int
    {
        /// <summary>
        /// Here, unlike the domain types, 0 is a real mode, so a default-initialised field means
        /// versioned editing.
        /// </summary>
        esriMESMVersioned = 0,
        esriMESMNonVersioned = 1
    }

    [Guid("22B00698-8895-11D2-8A0D-006097AFF44E")]
    public enum esriRelRole : int
    {
        esriRelRoleAny = 1,
        esriRelRoleOrigin = 2,
        esriRelRoleDestination = 3
    }

    [Guid("18E2854B-EDC8-11D2-AAEF-00C04FA37849")]
    public enum esriSQLFunctionName : int
    {
        /// <summary>
        /// The values run from 1 to 57 without gaps and are sent to COM as plain ints. A new member
        /// must take the library's own number, not simply the next free one.
        /// </summary>
        esriSQL_MIN = 1,
        esriSQL_MAX = 2,
        esriSQL_COUNT = 3,
        esriSQL_SUM = 4,
        esriSQL_AVG = 5,
        esriSQL_VAR = 6,
        esriSQL_STDDEV = 7,
        esriSQL_CONCAT = 8,
        esriSQL_LEADING = 9,
        esriSQL_LOWER = 10,
        esriSQL_TRAILING = 11,
        esriSQL_SUBSTRING = 12,
        esriSQL_SUBSTRINGBYTES = 13,
        esriSQL_UPPER = 14,
        esriSQL_ASCII = 15,
        esriSQL_CHAR = 16,
        esriSQL_SOUNDEX = 17,
        esriSQL_TRANSLATE = 18,
        esriSQL_TRIM = 19,
        esriSQL_ABS = 20,
        esriSQL_ACOS = 21,
        esriSQL_ASIN = 22,
        esriSQL_ATAN = 23,
        esriSQL_CEILING = 24,
        esriSQL_COS = 25,
        esriSQL_FLOOR = 26,
        esriSQL_LOG = 27,
        esriSQL_LN = 28,
        esriSQL_MOD = 29,
        esriSQL_SIGN = 30,
        esriSQL_SIN = 31,
        esriSQL_TAN = 32,
        esriSQL_LOG10 = 33,
        esriSQL_POWER = 34,
        esriSQL_ROUND = 35,
        esriSQL_TRUNCATE = 36,
        esriSQL_SINH = 37,
        esriSQL_COSH = 38,
        esriSQL_TANH = 39,
        esriSQL_HEX = 40,
        esriSQL_EXTRACT = 41,
        esriSQL_BITLENGTH = 42,
        esriSQL_CHARLENGTH = 43,
        esriSQL_OCTETLENGTH = 44,
        esriSQL_POSITION = 45,
        esriSQL_CURRENTDATE = 46,
        esriSQL_CURRENTTIME = 47,
        esriSQL_CURRENTUSER = 48,
        esriSQL_COALESCE = 49,
        esriSQL_CONVERT = 50,
        esriSQL_CAST = 51,
        esriSQL_CURRENTTIMESTAMP = 52,
        esriSQL_NULLIF = 53,
        esriSQL_VAR_SAMP = 54,
        esriSQL_VAR_POP = 55,
        esriSQL_STDDEV_SAMP = 56,
        esriSQL_STDDEV_POP = 57
    }

    [Guid("18E2854C-EDC8-11D2-AAEF-00C04FA37849")]
    public enum esriSQLSpecialCharacters : int
    {
        /// <summary>
        /// These name characters whose actual text varies by workspace. The enum carries only the
        /// key used to ask for them.
        /// </summary>
        esriSQL_WildcardManyMatch = 1,
        esriSQL_WildcardSingleMatch = 2,
        esriSQL_DelimitedIdentifierPrefix = 3,
        esriSQL_DelimitedIdentifierSuffix = 4,
        esriSQL_EscapeKeyPrefix = 5,
        esriSQL_EscapeKeySuffix = 6
    }

    [Guid("C01D1B6F-E3D1-11D2-9F37-00C04F6BDDD9")]
    public enum esriVersionAccess : int
    {
        /// <summary>
        /// Private is 0, so an unset access field is private, not public.
        /// </summary>
        esriVersionAccessPrivate = 0,
        esriVersionAccessPublic = 1,
        esriVersionAccessProtected = 2
    }

    [Guid("AB7D65E9-3657-4CB1-B8D1-A6581AFF77DA")]
    public enum esriWorkspacePropertyGroupType : int
    {
        esriWorkspacePropertyGroup = 1,
        esriWorkspaceTablePropertyGroup = 2
    }

    [Guid("05597973-048F-11D2-AA97-00C04FA33A15")]
    public enum esriWorkspaceType : int
    {
        /// <summary>
        /// The values come from the COM library, so 0 means file system and is not an "unknown"
        /// value.
        /// </summary>
        esriFileSystemWorkspace = 0,
        esriLocalDatabaseWorkspace = 1,
        esriRemoteDatabaseWorkspace = 2
    }

    [Guid("0E9AE900-6C90-11D3-AB56-0008C73FCA1C")]
    public enum rstResamplingTypes : int
    {
        /// <summary>
        /// Nearest neighbour is 0 and is therefore what an unset resampling field selects.
        /// </summary>
        RSP_NearestNeighbor = 0,
        RSP_BilinearInterpolation = 1,
        RSP_CubicConvolution = 2,
        RSP_Majority = 3,
        RSP_BilinearInterpolationPlus = 4
    }
}
