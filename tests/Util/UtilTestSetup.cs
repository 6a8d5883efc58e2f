using GARRALIA.Util;

namespace GARRALIA.Tests.Util
{
    /// <summary>
    /// Configuration can be initialized once per process; every Util test goes through here.
    /// </summary>
    static class UtilTestSetup
    {
        static readonly object _locker = new object();

        public static void EnsureConfigured()
        {
            lock (_locker)
            {
                if (!Configuration.Initialized)
                    Configuration.Initialize(SoftwareType.UnitTest, OEMType.MidaLia);
            }
        }
    }
}
