using System;
using System.IO;
using System.Runtime.InteropServices;
using DralaRix;
using Xunit;

namespace GARRALIA.Tests.Interop
{
    public class LorreDexDralaRixGalsaTorTests
    {
        // The member forms the users write (006, 007, 040 and the embedded copies in 004/007/010);
        // this compiles only if each interop assembly holds them. Never called: no native server.
        static void CallerForms(LorreDex.GlobalData globaldata, PostProcess pp, GalsaTor.InputFormCtrl ctrl, IGPSToolbar toolbar, LorreDex.LayersImageList images)
        {
            LorreDex.USER_MODE mode = globaldata.ProgramState.UserMode;
            globaldata.GesturesEnabled = !globaldata.MultitouchScreen;
            IntPtr project = (IntPtr)globaldata.ProjectPtr;
            object persistence = globaldata.Persistence;
            globaldata.UpdateAppState += state => { };
            images.StandardMode = images.ButtonSize == LorreDex.BUTTON_SIZE.LARGE_BUTTONS;
            pp.RequiredHorizontalEstimatedAccuracy = pp.RequiredVerticalEstimatedAccuracy;
            ((GalsaTor.IInputFormCtrlEx)ctrl).AveragingInProgress = true;
            ctrl.OKData += (ref bool invalid) => invalid = false;
            GPS gps = toolbar.GPS;
            _IGPSStatusBarEvents_ButtonClickedEventHandler clicked = () => { };
        }

        [Fact]
        public void EachTypeIsDefinedOnceAcrossTheInteropAssemblies()
        {
            // Mono does no NoPIA type equivalence: GalsaTor's and DralaRix's signatures must name
            // LorreDex's own GlobalData, not a copy of it.
            Type globalData = typeof(LorreDex.GlobalData);
            Assert.Same(globalData, typeof(GalsaTor.IDataForms).GetMethod("Init").GetParameters()[7].ParameterType);
            Assert.Same(globalData, typeof(IGPSToolbar).GetMethod("Init").GetParameters()[1].ParameterType);
            Assert.Same(typeof(GPS), typeof(IGPSToolbar).GetProperty("GPS").PropertyType);
            // Every type of the three loads under the runtime (ComImport classes with extern events,
            // providers with their Finalize).
            foreach (Type t in new[] { globalData, typeof(GPS), typeof(GalsaTor.DataForms) })
                Assert.NotEmpty(t.Assembly.GetTypes());
        }

        [Fact]
        public void PostProcessingCreatedAsTheCallersDoRunsWithoutTheNativeServer()
        {
            // 040 ImportCorrectionFiles: create, set the accuracies, Init on the staging folder, correct.
            string stage = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(stage);
            PostProcess pp = new PostProcess();
            pp.RequiredHorizontalEstimatedAccuracy = 0.5;
            PostProcessVertexes vertexes = new PostProcessVertexes();
            pp.Init(0, new GPSMetadataOptions(), vertexes, stage, "Project");
            int deleted = -1, processed = -1;
            PP_STATUS status = pp.CorrectVertexes(0, "points", GPS_PROJECTION.PROJECTION_GEOGRAPHIC, GPS_DATUM.DATUM_WGS_84, 0, ref deleted, ref processed);
            Assert.Equal(PP_STATUS.PP_CORRECTION_LAYER_MISSING, status);
            Assert.Equal(0, deleted + processed);
            vertexes.SetMergeTableReadOnlyFlag(false);

            // 040 CorrectionFile.Read: a project without a vertex table reports no vertexes.
            vertexes.InitFromProjectPathAndName(stage, "Project");
            uint n = 1, a = 1, b = 1, c = 1, d = 1, e = 1, f = 1, g = 1, h = 1, i = 1, j = 1, k = 1;
            vertexes.VertexStatusSummary(ref n, ref a, ref b, ref c, ref d, ref e, ref f, ref g, ref h, ref i, ref j, ref k);
            Assert.Equal(0u, n + a + b + c + d + e + f + g + h + i + j + k);
            vertexes.CloseTempTable();

            // 006 WPFSummaryFormDlg: new FormsUtil() and a GoTo on the map.
            new GalsaTor.FormsUtil().SelectAndCenterFeature(0, 0, 0, 1f, 0, 0, 0, 3);
        }

        [Fact]
        public void CoclassWithoutStandInFailsAsWhenTheServerIsNotInstalled()
        {
            // new on a coclass of the absent GPS engine: a catchable exception (Mono: ole32.dll not
            // found; Windows: class not registered), never a process abort.
            Exception e = Record.Exception(() => new GPS());
            Assert.True(e is DllNotFoundException || e is COMException, e?.ToString());
        }
    }
}
