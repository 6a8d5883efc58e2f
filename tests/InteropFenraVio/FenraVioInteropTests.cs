using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Forms;
using Xunit;

namespace GARRALIA.Tests.InteropFenraVio
{
    public class FenraVioInteropTests
    {
        // Job: each interop assembly compiles once with every type its users need. The forms editor
        // (025) reaches each coclass through its coclass interface, hands every I*Control to code
        // taking IInputControl, and Mono needs one definition per type across the libraries.
        [Fact]
        public void InteropAssembliesHoldOneDefinitionOfEachTypeTheirUsersNeed()
        {
            Assembly fenraVio = typeof(FenraVio.IInputControl).Assembly;
            var names = new[] { fenraVio, typeof(GalsaTor._IInputFormCtrlEvents).Assembly, typeof(LorreDex.IGlobalData).Assembly,
                                typeof(DralaRix.IGPSData).Assembly, typeof(AxFenraVio.AxTextCtrl).Assembly }
                .SelectMany(a => a.GetExportedTypes()).Select(t => t.FullName).ToList();
            Assert.Empty(names.GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key));

            foreach (Type cls in fenraVio.GetTypes().Where(t => t.IsClass && t.IsImport))
            {
                Type coclassInterface = fenraVio.GetType(cls.FullName.Substring(0, cls.FullName.Length - "Class".Length));
                Assert.True(coclassInterface != null && coclassInterface.IsAssignableFrom(cls), cls.Name);
                var coClass = coclassInterface.GetCustomAttribute<CoClassAttribute>();
                Assert.True(coClass == null || coClass.CoClass == cls || !coClass.CoClass.IsImport, cls.Name);
            }
            foreach (Type control in new[] { typeof(FenraVio.ISummaryControl), typeof(FenraVio.IPictureControl), typeof(FenraVio.IIndexingControl) })
                Assert.True(typeof(FenraVio.IInputControl).IsAssignableFrom(control), control.Name);
        }

        // The event provider tlbimp writes for GalsaTor._IInputFormCtrlEvents: each subscription
        // advises its own sink on the control's connection point, the sink forwards the call to the
        // handler, and removing the handler or disposing the provider unadvises that sink's cookie.
        [Fact]
        public void InputFormCtrlEventsReachTheHandlerUntilItIsRemoved()
        {
            var point = new FakeConnectionPoint();
            Type providerType = typeof(FenraVio.IInputControl).Assembly.GetType("FenraVio._IInputFormCtrlEvents_EventProvider");
            object provider = Activator.CreateInstance(providerType, new object[] { new FakeContainer(point) });
            var events = (FenraVio._IInputFormCtrlEvents_Event)provider;

            var seen = new List<string>();
            FenraVio._IInputFormCtrlEvents_DataChangedEventHandler handler = (table, field, record) => seen.Add(field + "@" + record);
            FenraVio._IInputFormCtrlEvents_TabChangedEventHandler tabHandler = index => seen.Add("tab " + index);
            events.DataChanged += handler;
            events.TabChanged += tabHandler;
            Assert.Equal(2, point.Sinks.Count);
            foreach (GalsaTor._IInputFormCtrlEvents sink in point.Sinks.Values.ToList())
            {
                sink.DataChanged(7, "DEPTH", 3);
                sink.TabChanged(2);
            }
            Assert.Equal(new[] { "DEPTH@3", "tab 2" }, seen);

            events.DataChanged -= handler;
            var left = (GalsaTor._IInputFormCtrlEvents)point.Sinks.Values.Single();
            left.DataChanged(7, "DEPTH", 4);
            Assert.Equal(2, seen.Count);
            ((IDisposable)provider).Dispose();   // unadvises the sinks still held
            Assert.Empty(point.Sinks);

            // GalsaTor's own provider (InputFormCtrlClass's events) does the same on Dispose.
            object galsaTor = Activator.CreateInstance(typeof(GalsaTor.InputFormCtrl).Assembly.GetType("GalsaTor._IInputFormCtrlEvents_EventProvider"), new object[] { new FakeContainer(point) });
            ((GalsaTor._IInputFormCtrlEvents_Event)galsaTor).TabChanged += index => seen.Add("tab " + index);
            Assert.Single(point.Sinks);
            ((IDisposable)galsaTor).Dispose();
            Assert.Empty(point.Sinks);
        }

        // Job: creating the custom input form control the way 025's dialog frames do must not abort
        // under Mono: the control is sited and shown, and GetOcx() gives null (no server), which the
        // frames check for; creating a FenraVio coclass with no stand-in fails with a catchable exception instead.
        [Fact]
        public void CustomInputFormCreationTakesTheNotInstalledBranch()
        {
            using (var frame = new UserControl())
            {
                var ax = new AxFenraVio.AxCustomInputFormCtrl();
                ((System.ComponentModel.ISupportInitialize)ax).BeginInit();
                frame.Controls.Add(ax);
                ax.ContainingControl = frame;
                ax.Enabled = true;
                ax.Size = new System.Drawing.Size(230, 192);
                ((System.ComponentModel.ISupportInitialize)ax).EndInit();
                ax.Visible = false;
                frame.CreateControl();
                Assert.Null((FenraVio.ICustomInputFormCtrl)ax.GetOcx());
                ax.Dispose();
            }
            Assert.ThrowsAny<Exception>(() => new FenraVio.CSVFile());
        }

        class FakeContainer : IConnectionPointContainer
        {
            readonly FakeConnectionPoint point;
            public FakeContainer(FakeConnectionPoint point) { this.point = point; }
            public void EnumConnectionPoints(out IEnumConnectionPoints ppEnum) { throw new NotSupportedException(); }
            public void FindConnectionPoint(ref Guid riid, out IConnectionPoint ppCP)
            {
                Assert.Equal(typeof(GalsaTor._IInputFormCtrlEvents).GUID, riid);
                ppCP = point;
            }
        }

        class FakeConnectionPoint : IConnectionPoint
        {
            public readonly Dictionary<int, object> Sinks = new Dictionary<int, object>();
            int next = 1;
            public void Advise(object pUnkSink, out int pdwCookie) { pdwCookie = next++; Sinks.Add(pdwCookie, pUnkSink); }
            public void Unadvise(int dwCookie) { Assert.True(Sinks.Remove(dwCookie)); }
            public void EnumConnections(out IEnumConnections ppEnum) { throw new NotSupportedException(); }
            public void GetConnectionInterface(out Guid pIID) { throw new NotSupportedException(); }
            public void GetConnectionPointContainer(out IConnectionPointContainer ppCPC) { throw new NotSupportedException(); }
        }
    }
}
