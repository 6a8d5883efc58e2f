/*
 * Holds fixed GUID identifiers for GNSS device drivers and antennas. Each one is kept twice: as a
 * Guid value for comparisons at runtime, and as the same text in a const string. The two forms of
 * each pair must stay identical, because nothing in the code ties them together.
 */
using System;

namespace ALRINOR.Zeno
{
    // Preliminary part of the SDD 
    internal class AlrinorSurveyDeviceDriverIDs
    // ################################################################## 
    {
        /// <summary>
        /// The class holds only the nested GNSS class, so the IDs are reached as
        /// AlrinorSurveyDeviceDriverIDs.GNSS.&lt;name&gt;.
        /// </summary>
        public AlrinorSurveyDeviceDriverIDs() { }

        // ************************ GNSS *************************
        internal class GNSS
        {
            // Update @ 20.04.2007
            public static Guid GG02 = new Guid("{BB787B29-838A-448A-A096-79EB1B45866F}");
            /// <summary>
            /// A Guid cannot be declared const, so this string copy serves places that need a
            /// compile-time constant, such as attribute arguments or switch labels.
            /// </summary>
            public const string c_strGG02 = "{BB787B29-838A-448A-A096-79EB1B45866F}";

            // Update @ 20.04.2007
            public static Guid GG03 = new Guid("{852B3FBC-6877-4EAE-90C1-6A36485F8833}");
            public const string c_strGG03 = "{852B3FBC-6877-4EAE-90C1-6A36485F8833}";

            // Update @ 20.04.2007
            public static Guid GS0506 = new Guid("{9CFE3188-C33A-412C-A6B7-2EA0F988A681}");
            public const string c_strGS0506 = "{9CFE3188-C33A-412C-A6B7-2EA0F988A681}";

            // Update @ 20.04.2007
            public static Guid CS25GNSS = new Guid("{A895065E-0014-4412-8FAD-26C5C0A52475}");
            public const string c_strCS25GNSS = "{A895065E-0014-4412-8FAD-26C5C0A52475}";

            // Update @ 20.04.2007
            public static Guid SirfStar = new Guid("{4676845E-FBD5-4A92-B3AF-11167AD39AAF}");
            public const string c_strSirfStar = "{4676845E-FBD5-4A92-B3AF-11167AD39AAF}";

            /// <summary>
            /// The entry for the other antenna uses the same Guid and const string pairing as the
            /// driver IDs above it.
            /// </summary>
            public static Guid OtherAntenna = new Guid("{712BFEA8-9B5A-496E-8CC2-FC1589A796A0}");
            public const string c_strOtherAntenna = "{712BFEA8-9B5A-496E-8CC2-FC1589A796A0}";
        }
    }
    // ################################################################## 
}
