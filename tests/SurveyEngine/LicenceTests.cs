using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace GARRALIA.Tests.SurveyEngine
{
    public class LicenceTests
    {
        /// <summary>
        /// The host example creates the engine and its licence manager as the field application does:
        /// the licence engine refuses every feature, so the licence is not valid and Startup throws.
        /// </summary>
        [Fact]
        public void HostExampleReachesTheLicenceCheckAndIsRefused()
        {
            StringWriter output = new StringWriter();
            TextWriter stdout = Console.Out;
            Console.SetOut(output);
            int nExit;
            try
            {
                nExit = (int)Assembly.Load("SurveyEngineHost").EntryPoint.Invoke(null, null);
            }
            finally
            {
                Console.SetOut(stdout);
            }

            Assert.Equal(1, nExit);
            Assert.Contains("(valid: False)", output.ToString());
            Assert.Contains("Engine not started: " + ALRINOR.Zeno.SurveyEngines.Resource.MsgLicenseNotValid, output.ToString());
        }
    }
}
