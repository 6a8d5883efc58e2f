/*
 * Holds the license fields shared with LicenseInfoController. Callers fill the name, machine
 * values and license string, and successful decoding overwrites type, expiry, version, product
 * flag and user limit. DataMember properties are serialized by the data contract serializer, and
 * DisplayName labels name the fields for property displays.
 */
using MidaLia.Licensing;
using System;
using System.Runtime.Serialization;
using System.ComponentModel;

namespace MidaLia.Licensing
{
    [DataContract]
    public class LicenseInfoModel
    {
        public LicenseInfoModel()
        { }

        [DataMember]
        [DisplayName("License Type")]
        public LicenseType Type { get; set; }

        [DataMember]
        [DisplayName("Registered Name")]
        public string RegisteredName { get; set; }

        /// <summary>
        /// Null until set; generation rejects null, and decoding sets it to midnight of the encoded
        /// day.
        /// </summary>
        [DataMember]
        [DisplayName("Valid Until")]
        public Nullable<DateTime> ValidUntil { get; set; }

        [DataMember]
        [DisplayName("Maximum Version")]
        public Version MaximumVersion { get; set; }

        /// <summary>
        /// Raw bits of the ProductFlag enum, compared against the masks passed to IsValidProduct.
        /// </summary>
        [DataMember]
        [DisplayName("Product Flag")]
        public UInt32 ProductFlag { get; set; }

        [DataMember]
        [DisplayName("Machine Name")]
        public string MachineName { get; set; }

        [DataMember]
        [DisplayName("Windows MachineID")]
        public string MachineID { get; set; }

        [DataMember]
        [DisplayName("License Agreement Number")]
        public string LicenseAgreementNumber { get; set; }

        /// <summary>
        /// Derived from ProductFlag and not serialized; Enum.GetName yields null for zero or
        /// combined flags such as 0x03.
        /// </summary>
        [DisplayName("Product")]
        public string Product
        {
            get
            {
                return Enum.GetName(typeof(ProductFlag), this.ProductFlag);
            }
        }

        [DataMember]
        [DisplayName("User Limit")]
        public Int32 UserLimit { get; set; }
    }
}
