/*
 * Hands out per-product license information through a COM-visible ILicenseManager, but only after
 * the static LicenseManager reports a successful startup.
 */
using System;
using System.Runtime.InteropServices;

namespace ALRINOR.Zeno
{
    //!< license manager handing out license information per product
    [ProgId("ALRINOR.Zeno.AlrinorLicenseManager")]
    [Guid("51F6FB4C-ED8F-4AFD-8E33-51956623E56F")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class AlrinorLicenseManager : ILicenseManager
    // ================================================================== 
    {
        // ############ PUBLIC  INTERFACE ######################  
        // ==== constructors / desctructor ==============================
        #region ConstructorDestructor
        public AlrinorLicenseManager() //!< constructor
        {
        }
        #endregion CtorDtors

        // ==== overloaded methods ======================================

        public ILicenseInfo QueryLicenseInfo(ProductType eProduct)
        {
            // Startup is checked on every query, and a false result reaches the caller as a plain
            // Exception rather than as a null result.
            if (!(LicenseManager.Startup()))
                throw new Exception("License Manager not installed!");

            // A new LicenseInfo is built for each call, so nothing is cached between queries.
            return new LicenseInfo(eProduct);
        }
    }
    // ################################################################## 
}
