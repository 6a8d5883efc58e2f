using System;
using ALRINOR.Zeno;
using ALRINOR.Zeno.GNSS;

// Does what the field application does with the plug-in: create the engine and its licence manager,
// ask for the licence, start the engine.
static class Program
{
    static int Main()
    {
        ILicenseManager licenseManager = new AlrinorLicenseManager();
        ILicenseInfo info = licenseManager.QueryLicenseInfo(ProductType.ZenoField);
        Console.WriteLine("ZenoField licence: {0} (valid: {1})", info.LicenseType, info.IsValid());

        ISurveyEngine engine = new GNSSSurveyEngine();
        try
        {
            engine.Startup();
            Console.WriteLine("Engine started");
            engine.Shutdown();
            return 0;
        }
        catch (Exception ex)
        {
            Console.WriteLine("Engine not started: " + ex.Message);
            return 1;
        }
    }
}
