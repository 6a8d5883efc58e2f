/*
 * Reports licensing and release details for the single product type given at construction. Version
 * and release date are looked up through Product.Info on every read. The license type is also
 * worked out again on every read, by checking out features through LicenseManager. So ExpiryDate
 * and IsValid each trigger fresh checkouts rather than reusing a stored result.
 */
using System;
using System.Reflection;
using ALRINOR.Zeno.GNSS;
using log4net;

namespace ALRINOR.Zeno
{
    public class LicenseInfo : ILicenseInfo, IReleaseInfo
    {
        private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ProductType m_eProductType;

        public LicenseInfo(ProductType eProductType)
        {
            m_eProductType = eProductType;
        }

        /// <summary>
        /// Being private, this parameterless constructor means outside code can only create an
        /// instance for a specific product type.
        /// </summary>
        private LicenseInfo() { }

        #region ILicenseInfo Members
        public string Version
        {
            get { return Product.Info(m_eProductType).Version; }
        }

        public DateTime ReleaseDate
        {
            get { return Product.Info(m_eProductType).ReleaseDate; }
        }

        public ProductType ProductType
        {
            get { return m_eProductType; }
        }

        DateTime ILicenseInfo.ExpiryDate
        {
            get
            {
                // Any licensed product, commercial or demonstration, is reported as never
                // expiring. Only the not-licensed case throws.
                if (LicenseType == LicenseType.NotLicensed)
                {
                    throw(new Exception("The product is not licensed"));
                }

                return DateTime.MaxValue;
            }
        }

        public LicenseType LicenseType
        {
            get
            {
                LicenseType eLicenseType = LicenseType.NotLicensed;

                switch (m_eProductType)
                {
                    case ProductType.ZenoField:
                        // The basic feature is tried first, so a machine holding both the basic
                        // and demo features reports Commercial. The demo checkout is attempted
                        // only when the basic one fails, and the same order applies to the Connect
                        // product below.
                        if (LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoFieldBasic) == true)
                        {
                            eLicenseType = LicenseType.Commercial;
                        }
                        else if (LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoFieldDemo) == true)
                        {
                            eLicenseType = LicenseType.Demonstration;
                        }
                        break;

                    case ProductType.ZenoFieldConnect:
                        if (LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoConnectBasic) == true)
                        {
                            eLicenseType = LicenseType.Commercial;
                        }
                        else if (LicenseManager.CheckoutFeature(LicenseManager.ZenoFeatures.ZenoConnectDemo) == true)
                        {
                            eLicenseType = LicenseType.Demonstration;
                        }
                        break;

                    // Product types other than these two are never licensed here.
                    default:
                        eLicenseType = LicenseType.NotLicensed;
                        break;
                }

                return eLicenseType;
            }
        }

        bool ILicenseInfo.IsValid()
        {
            // Reading the license type through the interface reaches the same public property, so
            // this repeats the feature checkouts.
            return ((ILicenseInfo)this).LicenseType == LicenseType.NotLicensed ? false : true;
        }
        #endregion
    }
}
