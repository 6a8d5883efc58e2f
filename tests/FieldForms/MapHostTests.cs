/*
 * Wires an engine object through its GlobalData to system options, a zoom toolbar and a map
 * window. The engine's FileOptions action switches multitouch from off to automatic. The test then
 * calls ucMidaLia.FileOptions and checks the effects: gestures become enabled and drag zoom is
 * hidden, while the zoom toolbar stays visible.
 */
using System;
using IxvoMex;
using LorreDex;
using SDTVIEWMENULib;
using TalleZa;
using TalleZa.Example;
using Xunit;
using ZenreRel;

namespace GARRALIA.Tests.FieldForms
{
    [Collection("FieldForms")]
    public class MapHostTests
    {
        [Fact]
        public void EngineOptionsTurningMultitouchToAutomaticEnableGesturesAndHideDragZoom()
        {
            // 007 ucMidaLia.FileOptions on a stand-in engine whose options dialog switches multitouch on.
            SystemOptions system = StandIn.Of<SystemOptions>("MultitouchControl", MULTITOUCH_CONTROL.MC_OFF);
            ZoomToolbar zoom = StandIn.Of<ZoomToolbar>("ShowDragZoom", true);
            MapWindow mapWindow = StandIn.Of<MapWindow>("ZoomToolbarVisible", true);
            GlobalData globaldata = StandIn.Of<GlobalData>("Options", StandIn.Of<Options>("SystemOptions", system), "ZoomToolbar", zoom,
                "MapClientWindow", StandIn.Of<MapClientWindow>("MapWindow", mapWindow));
            WndProc engine = StandIn.Of<WndProc>("GlobalData", globaldata,
                "FileOptions", (Action)(() => system.MultitouchControl = MULTITOUCH_CONTROL.MC_AUTO));
            // The using block disposes the control once FileOptions returns, and the assertions
            // then read the engine objects directly.
            using (ucMidaLia map = new ucMidaLia { WndProcPtr = engine })
                map.FileOptions();
            Assert.True(globaldata.GesturesEnabled);
            Assert.False(zoom.ShowDragZoom);
            Assert.True(mapWindow.ZoomToolbarVisible);
        }
    }
}
