/*
 * Generates and checks license strings made of six hyphen-separated parts: type, a five-character
 * name hash, a yyMMdd expiry, a masked major.minor version, a user limit and a five-character
 * product hash. Both hashes are keyed by a seed built from machine name, machine ID, expiry,
 * version and user limit. A string therefore verifies only against the same machine values held in
 * the shared LicenseInfoModel. GenerateLicenseNumber writes the string into that model.
 * ValidateAndDecodeLicense reads it back, recomputes the hashes and, on success, overwrites the
 * model's decoded fields; the date, version and product checks each call it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace MidaLia.Licensing
{
    /// <summary>
    /// Enum names are written as the first license part and parsed back by name, so renaming a
    /// member breaks existing licenses.
    /// </summary>
    public enum LicenseType
    {
        ELA,
        COM,
        EVAL,
        ENG
    }
    /// <summary>
    /// Each value's decimal string is hashed into the product part of a license, so changing a
    /// value invalidates licenses issued for it.
    /// </summary>
    [Flags]
    public enum ProductFlag: uint
    {
        Studio                  = 0x01,
        FieldServer             = 0x02,
        ArcExtension            = 0x04,
        ImageStudio             = 0x08, 
        CAMFieldServer          = 0x10
    };
    public class LicenseInfoController
    {
        /// <summary>
        /// Default number of days past ValidUntil still accepted by the date and grace-period
        /// checks.
        /// </summary>
        public const int GRACE_PERIOD = 7;
        public LicenseInfoModel LicenseInfo { get; private set; }

        public LicenseInfoController(LicenseInfoModel info)
        {
            LicenseInfo = info;
        }

        public LicenseInfoController()
        {
            LicenseInfo = new LicenseInfoModel();
        }

        /// <summary>
        /// Requires a matching key, a non-empty RegisteredName, ValidUntil and MaximumVersion;
        /// MachineName must also be non-null because the seed calls ToUpper on it. Type,
        /// ProductFlag, MachineID and UserLimit are read as they stand, and the result replaces
        /// LicenseAgreementNumber.
        /// </summary>
        public void GenerateLicenseNumber(string apiKey)
        {
            // Use API Key to prevent unauthorized use of this function
            if (apiKey != "YOUR-API-KEY")
            {
                throw new InvalidOperationException();
            }

            if (string.IsNullOrEmpty(LicenseInfo.RegisteredName) ||
                LicenseInfo.ValidUntil == null ||
                LicenseInfo.MaximumVersion == null)
            {
                throw new InvalidOperationException();
            }

            string license = FormatLicenseAgreementNumber(LicenseInfo.Type, LicenseInfo.RegisteredName, LicenseInfo.ValidUntil.Value, LicenseInfo.MaximumVersion, LicenseInfo.ProductFlag, LicenseInfo.MachineName, LicenseInfo.MachineID, LicenseInfo.UserLimit);
            LicenseInfo.LicenseAgreementNumber = license;
        }

        private const int XorObfuscationMask = 127;
        private const int obfuscationMultiplier = 2;

        /// <summary>
        /// Decodes and validates a license number.
        /// The decoded license number is stored in the LicenseInfoModel object.accessible via LicenseInfo.
        /// </summary>
        public bool ValidateAndDecodeLicense()
        {
            if (string.IsNullOrEmpty(LicenseInfo.LicenseAgreementNumber))
            {
                return false;
            }

            String license = LicenseInfo.LicenseAgreementNumber;
            String[] licParts = license.Split('-');

            try
            {
                // A license must have exactly six parts; ComputeHash output contains no hyphen, so
                // the hashes never add extra parts.
                if (licParts.Length != 6)
                {
                    return false;
                }

                LicenseType type = (LicenseType)Enum.Parse(typeof(LicenseType), licParts[0]);
                string signature = licParts[1];
                // The two-digit year is prefixed with "20" to fit the yyyyMMdd pattern, and the
                // parsed value is midnight of that day; any parse failure lands in the catch and
                // returns false.
                DateTime validUntil = DateTime.ParseExact("20" + licParts[2], "yyyyMMdd", CultureInfo.InvariantCulture);
                Version obfuscatedVersion = new Version(licParts[3]);
                Int32 userLimit = Convert.ToInt32(licParts[4]);
                Version maxVersion = deObfuscateVersion(obfuscatedVersion);
                String productSignature = licParts[5];

                // Must match the seed built in FormatLicenseAgreementNumber; maxVersion has two
                // components, so ToString gives the same "major.minor" text. RegisteredName,
                // MachineName and MachineID are not stored in the license, so the caller must
                // preset them to the issued values; a null MachineName throws and is caught as
                // false.
                string hashSeed = LicenseInfo.MachineName.ToUpper() + LicenseInfo.MachineID + validUntil.ToString("yyMMdd") + maxVersion.ToString() + userLimit.ToString();

                if (signature != ComputeHash(AbbreviateName(LicenseInfo.RegisteredName), hashSeed))
                {
                    return false;
                }

                UInt32 productFlag = 0;

                // Each defined flag value is hashed with the same seed; a match sets productFlag
                // to that single value, and no match leaves 0, which is rejected below.
                foreach (ProductFlag p in Enum.GetValues(typeof(ProductFlag)))
                {
                    if (productSignature == ComputeHash(((UInt32)p).ToString(), hashSeed))
                    {
                        productFlag = (UInt32) p;
                    }
                }

                if (productFlag == 0)
                {
                    return false;
                }

                // Decoded values replace the model's fields only after both hashes match; on any
                // failure the model keeps its previous values.
                LicenseInfo.Type = type;
                LicenseInfo.ValidUntil = validUntil;
                LicenseInfo.MaximumVersion = maxVersion;
                LicenseInfo.UserLimit = userLimit;
                LicenseInfo.ProductFlag = productFlag;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a Version object into a new Version object with the version numbers obfuscated with simple multiplication and xor.
        /// For example, version (3,27) would be returned as (121,24) since (3 * 2) ^ 127 gives 121 and 27 ^ 3 gives 24.
        /// </summary>
        /// <param name="version">The version object containing the deobfuscated version numbers.</param>
        /// <returns>A Version object containing the obfuscated version numbers.</returns>
        static private Version obfuscateVersion(Version version)
        {
            return new Version((version.Major * obfuscationMultiplier) ^ XorObfuscationMask, version.Minor ^ version.Major);             
        }

        static private Version deObfuscateVersion(Version version)
        {
            int majorVersion = (version.Major ^ XorObfuscationMask) / 2;             
            return new Version(majorVersion, majorVersion ^ version.Minor); 
        }


        /// <summary>
        /// Abbreviates a name by stripping all vowels and keep all other characters.  
        /// All letters are capitalized.
        /// </summary>
        /// <param name="name">Orginal Name to be Abbreviated</param>
        /// <returns>Abbreviated Name</returns>
        static private string AbbreviateName(String name)
        {
            // Null or empty input is returned unchanged, so ComputeHash then hashes the seed
            // alone.
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }

            string abbrev = "";
            for (int i = 0; i < name.Length; i++)
            {
                // The first character is always kept, even when it is a vowel or separator.
                if (i == 0)
                {
                    abbrev += Char.ToUpper(name[i]);
                    continue;
                }

                const string vowels = "aeiou _-";
                // Vowels, spaces, underscores and hyphens are dropped unless the previous
                // character is a space, underscore or hyphen, so a word-initial vowel survives:
                // "ab ed" becomes "ABED" and "blue sky" becomes "BLSKY".
                if (vowels.Contains(Char.ToLower(name[i]).ToString()))
                {
                    if (name[i - 1] == ' ' || name[i - 1] == '_' || name[i - 1] == '-')
                    {
                        abbrev += Char.ToUpper(name[i]);
                    }
                    continue;
                }

                abbrev += Char.ToUpper(name[i]);
            }

            // Because abbrev is already uppercase, this pass removes only spaces, underscores and
            // apostrophes, including separators kept by the rule above.
            const string remove = "aeiou _'";
            foreach (char c in remove)
            {
                abbrev = abbrev.Replace(c.ToString(), "");
            }

            return abbrev;
        }

        /// <summary>
        /// Returns the encrypted signature license number.
        /// The complete license signature has the form:
        /// Type-NameHash-ValidUntil-ObfuscatedVersion-UserLimit-ProductHash
        /// machineName, machineID, validUntil, maxVersion, userLimit, are inputs that determine the value of the Hash.
        /// </summary>
        static private String FormatLicenseAgreementNumber(LicenseType type, string registeredName, DateTime validUntil, Version maxVersion, UInt32 productFlag, string machineName, string machineID, Int32 userLimit)
        {
            // Only Major and Minor are encoded; build and revision are dropped, so the decoded
            // MaximumVersion always has two components.
            Version obfuscatedVersion = obfuscateVersion(maxVersion);
            const string OBFUSCATED_VERSION_FORMAT = "{0}.{1}";
            string encodedVersionString = string.Format(OBFUSCATED_VERSION_FORMAT, obfuscatedVersion.Major, obfuscatedVersion.Minor);


            // The hashseed is a string constructed with the following format: machineName + machineID + validUntil + maxVersionMajor.maxVersionMinor + userLimit
            // It is ALWAYS the same for the same machine and control number.
            // The hashSeed is used for each hash computation to sign the licence number.
            string hashSeed  = machineName.ToUpper() + machineID + validUntil.ToString("yyMMdd") + maxVersion.Major + "." + maxVersion.Minor + userLimit;

            // Example: type COM, version 2.5 and user limit 10 give
            // COM-xxxxx-yyMMdd-123.7-10-xxxxx, since (2*2)^127=123 and 5^2=7.
            const string LIC_FORMAT = "{0}-{1}-{2}-{3}-{4}-{5}";
            string license = string.Format(LIC_FORMAT, type,
                                                       ComputeHash(AbbreviateName(registeredName), hashSeed),
                                                       validUntil.ToString("yyMMdd"),
                                                       encodedVersionString,
                                                       userLimit,
                                                       ComputeHash(productFlag.ToString(), hashSeed));

            return license;
        }

        static private string ComputeHash(String element, string hashSeed)
        {
            // MD5 of the seed followed by the element is Base64-encoded and uppercased. The listed
            // characters are stripped and Remove(5) keeps the first five, so a returned hash is
            // five characters from A–Z and 1–9.
            string compute = Convert.ToBase64String(MD5.Create().ComputeHash(Encoding.Default.GetBytes(hashSeed + element)));
            return RemoveAny(compute.ToUpper(), "=0+/-").Remove(5); 
        }

        static private String RemoveAny(String s, string charsToRemove)
        {
            String sOut = s;
            foreach (Char c in charsToRemove)
            {
                sOut = sOut.Replace(c.ToString(), "");
            }
            return sOut;
        }

        public bool IsValidVersion(Version currentProductVersion)
        {
            if (!ValidateAndDecodeLicense())
            {
                return false;
            }
            // Only the major and minor parts of the running version are compared, so 3.2.9 passes
            // a license whose maximum is 3.2.
            return LicenseInfo.MaximumVersion >= new Version(currentProductVersion.Major, currentProductVersion.Minor);
        }

        public bool IsValidDate(int numDaysGracePeriod = GRACE_PERIOD)
        {
            if (!ValidateAndDecodeLicense())
            {
                return false;
            }
            // ValidUntil is midnight of its day, so with the default 7 the license passes until
            // midnight seven days later, compared in local time.
            return LicenseInfo.ValidUntil != null && DateTime.Now < LicenseInfo.ValidUntil.Value.AddDays(numDaysGracePeriod);
        }

        public bool IsValidProduct(UInt32 productFlags)
        {
            if (!ValidateAndDecodeLicense())
            {
                return false;
            }
            // Every requested bit must be present: requesting 0x03 against a decoded 0x01 fails,
            // and requesting 0 passes whenever decoding succeeds.
            return (productFlags & LicenseInfo.ProductFlag) == productFlags;
        }

        public bool IsValid(Version currentProductVersion, UInt32 productFlags = 0x00, int numDaysGracePeriod = GRACE_PERIOD)
        {
            // Each check decodes the license again, and the && chain stops at the first failing
            // check.
            return IsValidDate(numDaysGracePeriod) && IsValidVersion(currentProductVersion) && IsValidProduct(productFlags);
        }
        

        /// <summary>
        /// Unlike the other checks, a license that fails to decode throws instead of returning
        /// false; true only strictly after ValidUntil and before the grace period ends.
        /// </summary>
        public bool IsInGracePeriod(int numDaysGracePeriod = GRACE_PERIOD)
        {
            if (!ValidateAndDecodeLicense())
            {
                throw new InvalidOperationException();
            }
            return LicenseInfo.ValidUntil != null && DateTime.Now > LicenseInfo.ValidUntil && DateTime.Now < LicenseInfo.ValidUntil.Value.AddDays(numDaysGracePeriod);
        }

        public bool IsValidUserLimit()
        {
            // Reads UserLimit as currently stored without decoding, so it reflects the license
            // only after a successful ValidateAndDecodeLicense.
            if (LicenseInfo.UserLimit > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The userLimit argument is overwritten by the decoded limit, and the grace period
        /// defaults to 90 days here rather than GRACE_PERIOD.
        /// </summary>
        public static bool IsValid(string registeredName, string licenseNumber, string machineID, string machineName, Version currentProductVersion, int userLimit, UInt32 productFlags = 0x00, int numDaysGracePeriod = 90)
        {
            LicenseInfoModel licenseInfo = new LicenseInfoModel
                                                                          {
                                                                              RegisteredName = registeredName, 
                                                                              LicenseAgreementNumber = licenseNumber, 
                                                                              MachineID = machineID, 
                                                                              MachineName = machineName,
                                                                              UserLimit= userLimit
                                                                          };
            var controller = new LicenseInfoController(licenseInfo);
            if (!controller.ValidateAndDecodeLicense())
            {
                return false;
            }

            return controller.IsValid(currentProductVersion, productFlags, numDaysGracePeriod);
        }

        /// <summary>
        /// Delegates to the model, so it names the product decoded by the last successful
        /// validation.
        /// </summary>
        public string Product
        {
            get
            {
                return LicenseInfo.Product;
            }
        }
    }
}
