/*
 * Checks the correction interop assemblies in three ways. A method that is never called spells
 * out, in compiled form, the properties, methods and events that callers use, so the build fails
 * if an interop lacks one. One test walks every interface marked with CoClassAttribute and checks
 * that its coclass implements it. Two tests create coclasses: they expect an exception rather than
 * a process abort where no server answers, and they pin the exact HRESULT the export server
 * returns.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using DiffCorr;
using MelsaVex;
using PFOCorrectCommonLib;
using PFOCorrectControllerLib;
using Xunit;

namespace GARRALIA.Tests.InteropCorrection
{
    public class CorrectionInteropTests
    {
        // The members 040 reaches through these libraries, written as 040 writes them. Compiled
        // only: this fails to build when the interop lacks one of them.
        static void UsesOf040(BaseProviderManager manager, BaseProviderGroupArray groups, IBaseProviderGroupManager groupManager,
            SessionSegmentSetBuilder builder, Export export, PFOConfiguration config, PFOProperties props)
        {
            // Reading BaseProviderSet from the class and assigning it through IBaseProviderManager
            // requires the getter on one type and the setter on the interface.
            BaseProviderSet set = manager.BaseProviderSet;
            ((IBaseProviderManager)manager).BaseProviderSet = set.FindByName("x");
            set.SortByDistance(1, 2);
            double d = set[0].Distance(1, 2) + set[0].IntegrityIndex(1, 2, tgaCorrectProcessingMethod.tgaCorrectSingleBaseStation);
            string name = set[set.Count - 1].Name + groups[groups.Count - 1].Name + groups.FindByName("x").Providers.Count;
            // The group is created through its class and used through the interface, as in the
            // creation test below.
            BaseProviderGroup group = new BaseProviderGroupClass();
            group.Providers = new BaseProviderSetClass();
            groups.Add(group);
            groupManager.SaveGroups();
            builder.MaximumGapTime = 7200;
            builder.AddSSFFile("a.ssf");
            tgaBaseCarrierType carrier = default(tgaBaseCarrierType);
            bool hstar = false, valid = false;
            builder.BuildSet(new SessionSegmentSet(), ref carrier, ref hstar, ref valid);
            ControllerEvents(new CorrectControllerClass());
            export.SetupName = export.GetSetupName(export.NumberOfSetupNames) + export.Version + export.OutputFiles;
            export.Progress += (percent, operation) => { };
            export.Log += (level, time, text) => { };
            export.ProcessingComplete += (ok, statistics, results, details) => statistics.GetOutputFilename(0);
            Array names = null;
            object values = null;
            ((ITGAProperties)props).GetAllProperties(ref names, ref values);
            int n = ((ITGAProperties)props).Count + ((ITGAConfiguration)config).ItemCount;
        }

        /// <summary>
        /// Kept in its own method so the lambdas bind against CorrectController's event delegate
        /// types, including their ref parameters.
        /// </summary>
        static void ControllerEvents(CorrectController controller)
        {
            // Sets cancel true for error-level messages and false for every other level.
            controller.OnLog += (tgaCorrectLogDetailLevel level, string text, ref bool cancel) =>
                cancel = level == tgaCorrectLogDetailLevel.tgaCorrectLogErrors;
            controller.OnProgress += (int value, string text, ref bool cancel) => { };
        }

        [Fact]
        public void EachInteropLoadsUnderMonoAndItsCoclassInterfacesNameTheirClasses()
        {
            foreach (Type t in new[] { typeof(BaseProviderSet), typeof(Export), typeof(CorrectController) })
            {
                Type[] types = t.Assembly.GetTypes();
                // Passing inherit false counts only CoClassAttribute declared on the interface
                // itself.
                foreach (Type coclassInterface in types.Where(x => x.IsInterface && x.IsDefined(typeof(CoClassAttribute), false)))
                {
                    Type coclass = coclassInterface.GetCustomAttribute<CoClassAttribute>().CoClass;
                    // The message names the interface, so a failure shows which one broke the
                    // rule.
                    Assert.True(coclassInterface.IsAssignableFrom(coclass), coclassInterface.FullName);
                }
            }
        }

        [Fact]
        public void CreationPathsOf040RunOrFailWithoutAbortingTheProcess()
        {
            // Correction controller: 040's install check expects creation to throw when the server is absent.
            Assert.ThrowsAny<Exception>(() => new CorrectControllerClass());
            // Base provider group: 040 makes a new group and fills it in.
            BaseProviderGroup group = new BaseProviderGroupClass();
            // Creating the group is expected to succeed, unlike creating the controller just
            // above.
            Assert.NotNull(group);
        }

        [Fact]
        public void ExportServerGrantsNoLicenceSeat()
        {
            // SSFPostProcessing.GetLicense creates `new Export()` and maps HRESULT 2148007941
            // (0x80080005) to LICENSE_UNAVAILABLE.
            COMException e = Assert.Throws<COMException>(() => new Export());
            // ErrorCode is an int, so the HRESULT reads as -2146959355; the uint cast turns it
            // back into 2148007941 for the comparison.
            Assert.Equal(2148007941u, (uint)e.ErrorCode);
        }
    }
}
