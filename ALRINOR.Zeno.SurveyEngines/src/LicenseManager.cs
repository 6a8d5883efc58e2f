/*
 * Wraps the licensing client so the application can check out licensed features by enum value.
 * Startup initializes local-only licensing once and creates a feature handle for each feature.
 * CheckoutFeature calls Startup and keeps one checked-out licence per feature until Shutdown
 * checks everything in, frees the handles and releases the factory. Feature handles sit in column
 * 0 and checked-out handles in column 1 of a shared static array, which the property queries read.
 */
using System;
using System.Diagnostics;

using Bririvo.Licensing.Clm;

namespace ALRINOR.Zeno
{
    internal static class LicenseManager
    {
        /// <summary>
        /// Values index the rows of m_arrZenoFeatures. ZenoFieldNumFeatures is the count (5) that
        /// sizes the array, so new features must come before it.
        /// </summary>
        public enum ZenoFeatures
        {
            ZenoFieldDemo = 0,
            ZenoFieldBasic,
            ZenoConnectDemo,
            ZenoConnectBasic,
            ZenoGlonassOptionGG02plus,
            ZenoFieldNumFeatures            
        }
        /// <summary>
        /// Makes Startup return early once set up and keeps Shutdown from running when nothing was
        /// set up.
        /// </summary>
        static private bool m_bStarted;
        static private ClmFactory m_clmFactory;
        /// <summary>
        /// Column 0 holds the created feature handle and column 1 the checked-out handle, or null
        /// while none is held.
        /// </summary>
        static private IClmHandle[,] m_arrZenoFeatures;

        static LicenseManager()
        {
            m_bStarted = false;
            m_clmFactory = new ClmFactory();
            m_arrZenoFeatures = new IClmHandle[(int)ZenoFeatures.ZenoFieldNumFeatures, 2];
        }

        // just some convenience names
        static public string CLM_PROP_PRODUCT { get { return "CLM_PRODUCT"; } }
        static public string CLM_PROP_PLATFORM { get { return "CLM_FNO_URL"; } }
        static public string CLM_PROP_HOSTNAME { get { return "CLM_HOSTNAME"; } }
        static public string CLM_PROP_SW_VERSION { get { return "CLM_SW_VERSION"; } }
        static public string CLM_PROP_FEATURENAME { get { return "CLM_FEATURENAME"; } }
        static public string CLM_PROP_ACTIVATIONID { get { return "CLM_ACTIVATIONID"; } }
        static public string CLM_PROP_LICENSE_TYPE { get { return "CLM_LICENSE_TYPE"; } }
        static public string CLM_PROP_LICENSE_MODEL { get { return "CLM_LICENSE_MODEL"; } }
        static public string CLM_PROP_VERSION_LIMIT { get { return "CLM_VERSION_LIMIT"; } }
        static public string CLM_PROP_ENTITLEMENTID { get { return "CLM_ENTITLEMENTID"; } }
        static public string CLM_PROP_FEATUREVERSION { get { return "CLM_FEATUREVERSION"; } }
        static public string CLM_PROP_EXPIRATION_DATE { get { return "CLM_EXPIRATION_DATE"; } }
        static public string CLM_PROP_FEATUREVERSION_DEFINED { get { return "CLM_FEATUREVERSION_DEFINED"; } }

        /// <summary>
        /// Feature names given to the licence engine in Startup, one for each enum value except the
        /// count.
        /// </summary>
        static private string FEATURE_ZENOFIELD_DEMO { get { return "ZENO_Field.Demo"; } }
        static private string FEATURE_ZENOFIELD_BASIC { get { return "ZENO_Field.Basic"; } }
        static private string FEATURE_ZENOCONNECT_DEMO { get { return "ZENO_Connect.Demo"; } }
        static private string FEATURE_ZENOCONNECT_BASIC { get { return "ZENO_Connect.Basic"; } }
        static private string FEATURE_GLONASSOPTION_GG02PLUS { get { return "ZENO_GNSS.GlonassGG02plus"; } }
       

        /// <summary>
        /// Returns true when licensing is ready. Only ClmException is caught; it leaves m_bStarted
        /// false, so a later call retries the whole setup.
        /// </summary>
        public static bool Startup()
        {
            try
            {
                if (m_bStarted) return true;

                // use local licensing, only (i.e., no server based licensing for now)
				Conf conf = new Conf();
				conf.AppProduct = "ZENO";
				conf.DefaultJob = new ConfJob();
				conf.AppVersion = Product.Info(ProductType.Zeno).Version;
				conf.AppBuildDate = Product.Info(ProductType.Zeno).ReleaseDate;
				conf.VMPermittedOperations = ClmOperation.LocalOnly;

				const bool restricted = false;
				m_clmFactory.InitializeLocal(conf, restricted);

                m_clmFactory.Clm.Signal += new EventHandler<SignalEventArgs>(OnLicenseEvent);

                // Only the basic field feature gets a version, the release date formatted as year,
                // then month and day; the other features pass null.
                string releasedate = Product.Info(ProductType.Zeno).ReleaseDate.ToString("yyyy.MMdd");
                m_arrZenoFeatures[(int)ZenoFeatures.ZenoFieldDemo, 0] = m_clmFactory.Clm.CreateFeature(FEATURE_ZENOFIELD_DEMO, null);
                m_arrZenoFeatures[(int)ZenoFeatures.ZenoFieldBasic, 0] = m_clmFactory.Clm.CreateFeature(FEATURE_ZENOFIELD_BASIC, releasedate);
                m_arrZenoFeatures[(int)ZenoFeatures.ZenoConnectDemo, 0] = m_clmFactory.Clm.CreateFeature(FEATURE_ZENOCONNECT_DEMO, null);
                m_arrZenoFeatures[(int)ZenoFeatures.ZenoConnectBasic, 0] = m_clmFactory.Clm.CreateFeature(FEATURE_ZENOCONNECT_BASIC, null);
                m_arrZenoFeatures[(int)ZenoFeatures.ZenoGlonassOptionGG02plus, 0] = m_clmFactory.Clm.CreateFeature(FEATURE_GLONASSOPTION_GG02PLUS, null);

                // Set only after all five feature handles were created.
                m_bStarted = true;

                return true;
            }
            // ignore failure on setting up clm yet
            // i.e., continue as usual with the app
            catch (ClmException)
            {
            }
            return false;
        }

        /// <summary>
        /// Checks in each held licence before freeing its feature handle, then uninitializes and
        /// disposes the factory. Any exception is swallowed.
        /// </summary>
        public static void Shutdown()
        {
            try
            {
                if (!m_bStarted) return;

                IClm clm = m_clmFactory.Clm;

                // Length counts every cell of the two-column array, so half of it is the number of
                // feature rows.
                for (int nIdx = 0; nIdx < (m_arrZenoFeatures.Length / 2); nIdx++)
                {
                    if (m_arrZenoFeatures[nIdx, 1] != null)
                    {
                        clm.Checkin(m_arrZenoFeatures[nIdx,1]);
                        m_arrZenoFeatures[nIdx, 1] = null;
                    }

                    if (m_arrZenoFeatures[nIdx, 0] != null)
                    {
                        clm.FreeFeature(m_arrZenoFeatures[nIdx, 0]);
                        m_arrZenoFeatures[nIdx, 0] = null;
                    }
                }

                m_bStarted = false;
                m_clmFactory.Uninitialize();
                m_clmFactory.Dispose();

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Checks out one licence of the feature (once; the handle is kept in column 1 until
        /// Shutdown). False when licensing is not started or the licence engine refuses.
        /// </summary>
        public static bool CheckoutFeature(ZenoFeatures eFeature)
        {
            try
            {
                // Starts licensing on demand. A repeated checkout of the same feature returns true
                // without asking the engine again.
                if (!Startup()) return false;
                if (m_arrZenoFeatures[(int)eFeature, 1] != null) return true;

                IClmHandle pendingFeature = null;
                // Requests a count of 1; the returned handle is stored only when the engine
                // reports success.
                if (m_clmFactory.Clm.Checkout(null, m_arrZenoFeatures[(int)eFeature, 0], 1, null,
                                              ClmCheckoutDup.Default, ref pendingFeature))
                {
                    m_arrZenoFeatures[(int)eFeature, 1] = pendingFeature;
                    return true;
                }
            }
            catch (ClmException e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Reads version, expiry and entitlement from the checked-out handle in column 1. If a
        /// query throws, values read before it keep their content and false is returned.
        /// </summary>
        public static bool GetFeatureInfo(
            ZenoFeatures eFeature,
            out string strEntitlementID,
            out string strVersion,
            out string strExpiryDate)
        {
            strVersion = "";
            strExpiryDate = "";
            strEntitlementID = "";

            try
            {
                IClm clm = m_clmFactory.Clm;

                strVersion = clm.QueryProperty(m_arrZenoFeatures[(int)eFeature, 1], CLM_PROP_FEATUREVERSION);
                strExpiryDate = clm.QueryProperty(m_arrZenoFeatures[(int)eFeature, 1], CLM_PROP_EXPIRATION_DATE);
                strEntitlementID = clm.QueryProperty(m_arrZenoFeatures[(int)eFeature, 1], CLM_PROP_ENTITLEMENTID);
                return true;
            }
            catch(Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
            return false;
        }

        /// <summary>
        /// Queries any named property, such as one of the CLM_PROP_ names, on the checked-out
        /// handle. strValue stays empty when the query throws.
        /// </summary>
        public static bool GetProperty(ZenoFeatures eFeature, string strProperty, out string strValue)
        {
            strValue = "";
            try
            {
                strValue = m_clmFactory.Clm.QueryProperty(m_arrZenoFeatures[(int)eFeature, 1], strProperty);
                return true;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine(e.ToString());
            }
            return false;
        }
        /// <summary>
        /// Event handler for CLM Config regarding Signals.
        /// </summary>
        static private void OnLicenseEvent(object sender, SignalEventArgs e)
        {
            // A null SignalKind is coalesced to 0 before the switch; each of the two listed kinds
            // only breaks.
            switch (e.SignalKind ?? 0)
            {
                // signal: reread config
                case ClmSignalKind.ClmSignalRereadconfig:
                    {
                        break;
                    }
                // signal: check id
                case ClmSignalKind.ClmSignalCheckid:
                    {
                        break;
                    }
            }
        }
    }
}
