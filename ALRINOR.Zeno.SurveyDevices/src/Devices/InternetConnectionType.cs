/*
 * Lists internet connection kinds; the upper-case names alias values 0 to 2, and the later names
 * add values 3 to 7.
 */
namespace ALRINOR.Zeno.Devices
{
    internal enum InternetConnectionType
    {
        DialUp			= 0,
        AccessPointName	= 1,
        Active			= 2,
    // names the survey engine (015) uses
    DIALUP_INTERNET_CONNECTION = DialUp,
    APN_GPRS_INTERNET_CONNECTION = AccessPointName,
    Active_INTERNET_CONNECTION = Active,
    GPRS = 3,
    InternalGPRS = 4,
    Internet = 5,
    mobiledataconnection = 6,
    wifi = 7
  }
}
