/*
 * Wraps a COM export component for .NET: dispatch interfaces describe the export commands, its
 * statistics object and its outgoing events, and a provider turns .NET event subscriptions into
 * COM connection-point advisories. Each add on an event lazily finds the connection point from the
 * container given to the provider, creates a fresh sink helper, advises it and records the
 * returned cookie. When the source raises an event through IDispatch, the sink forwards it to the
 * one delegate it holds. Each remove finds the first sink with an equal delegate, unadvises it by
 * cookie, and releases the connection point once the list empties, so a later add starts over.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MelsaVex
{
    /// <summary>
    /// The COM source calls this object as IExportEvents. ClassInterfaceType.None keeps any
    /// generated class interface out of the way, so only the DispIds 1 to 3 declared on
    /// IExportEvents are exposed.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IExportEvents_SinkHelper : IExportEvents
    {
        /// <summary>
        /// Each sink instance gets exactly one of these three delegates set by the provider, so an
        /// event with no delegate on this sink is ignored here and handled by another sink.
        /// </summary>
        public IExportEvents_ProgressEventHandler m_ProgressDelegate;
        public IExportEvents_LogEventHandler m_LogDelegate;
        public IExportEvents_ProcessingCompleteEventHandler m_ProcessingCompleteDelegate;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink. The provider passes it back to
        /// Unadvise, so it must stay unchanged while the sink is advised.
        /// </summary>
        public int m_dwCookie;

        public void Progress(short Percent, string Operation)
        {
            // Copying the field to a local keeps the null check and the call on the same delegate
            // even if the field is cleared between them.
            IExportEvents_ProgressEventHandler progressDelegate = m_ProgressDelegate;
            if (progressDelegate != null)
            {
                progressDelegate(Percent, Operation);
                return;
            }
        }

        /// <summary>
        /// TheTime arrives already converted from the COM date to a DateTime by the interop
        /// marshaller and is passed on unchanged.
        /// </summary>
        public void Log(short DetailLevel, DateTime TheTime, string Description)
        {
            IExportEvents_LogEventHandler logDelegate = m_LogDelegate;
            if (logDelegate != null)
            {
                logDelegate(DetailLevel, TheTime, Description);
                return;
            }
        }

        /// <summary>
        /// Statistics is passed straight through as the interface pointer the source supplied; the
        /// handler can call GetOutputFilename on it.
        /// </summary>
        public void ProcessingComplete(bool Successful, ExportStatistics Statistics, string Results, string MoreDetailsFileName)
        {
            IExportEvents_ProcessingCompleteEventHandler processingCompleteDelegate = m_ProcessingCompleteDelegate;
            if (processingCompleteDelegate != null)
            {
                processingCompleteDelegate(Successful, Statistics, Results, MoreDetailsFileName);
                return;
            }
        }

        /// <summary>
        /// Internal, so only the provider in this assembly creates sinks; fields are set to their
        /// default values explicitly.
        /// </summary>
        internal IExportEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ProgressDelegate = null;
            m_LogDelegate = null;
            m_ProcessingCompleteDelegate = null;
        }
    }

    internal sealed partial class IExportEvents_EventProvider : IExportEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and used only by Init, which asks it for the connection
        /// point each time the provider has been torn down.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds every advised sink across all three events in one list; it is null until the first
        /// add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected. Each add tests this to decide whether Init must run first.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Asks the container for the connection point matching the interface ID built from the 16
        /// bytes below. If the container has none, FindConnectionPoint throws and the add that
        /// triggered Init fails before any sink is advised.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint ppCP = null;
            Guid riid = new Guid(new byte[]
            {
                247,
                83,
                150,
                62,
                132,
                231,
                209,
                17,
                136,
                79,
                0,
                32,
                175,
                109,
                140,
                169
            });
            m_ConnectionPointContainer.FindConnectionPoint(ref riid, out ppCP);
            m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)ppCP;
            // A new list is created on every Init, so sinks from an earlier connection never mix
            // with the new one.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event IExportEvents_ProgressEventHandler Progress
        {
            add
            {
                // The lock makes the null test, the lazy Init and the list append one step, so two
                // threads adding at once cannot each run Init.
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // A separate sink is advised per handler, so adding the same delegate twice
                    // creates two COM advisories and the handler runs twice per event.
                    IExportEvents_SinkHelper iExportEvents_SinkHelper = new IExportEvents_SinkHelper();
                    int dwCookie = 0;
                    // Advise is called before the delegate is stored; if Advise throws, nothing is
                    // added to the list and the sink is dropped.
                    m_ConnectionPoint.Advise(iExportEvents_SinkHelper, out dwCookie);
                    iExportEvents_SinkHelper.m_dwCookie = dwCookie;
                    iExportEvents_SinkHelper.m_ProgressDelegate = value;
                    m_aEventSinkHelpers.Add(iExportEvents_SinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    // A remove before any add, or after the provider was torn down, finds a null
                    // list and does nothing.
                    if (m_aEventSinkHelpers != null)
                    {
                        // Count is read before RemoveAt, so count of 1 means the list has just
                        // become empty. Example: with a Progress and a Log handler, removing Log
                        // sees count 2 and keeps the connection; removing Progress then sees count
                        // 1 and releases it.
                        int count = m_aEventSinkHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IExportEvents_SinkHelper iExportEvents_SinkHelper = (IExportEvents_SinkHelper)m_aEventSinkHelpers[num];
                                // Only the first sink whose Progress delegate equals the value is
                                // removed; a delegate added twice needs two removes. A value with
                                // no match leaves everything unchanged.
                                if (iExportEvents_SinkHelper.m_ProgressDelegate != null && iExportEvents_SinkHelper.m_ProgressDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(num);
                                    m_ConnectionPoint.Unadvise(iExportEvents_SinkHelper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    // Releasing the connection point and nulling both fields
                                    // returns the provider to its unconnected state, so the next
                                    // add on any of the three events runs Init again.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                                num++;
                            }
                            while (num < count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove logic as Progress, matching on the Log delegate instead.
        /// </summary>
        public event IExportEvents_LogEventHandler Log
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IExportEvents_SinkHelper iExportEvents_SinkHelper = new IExportEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(iExportEvents_SinkHelper, out dwCookie);
                    iExportEvents_SinkHelper.m_dwCookie = dwCookie;
                    iExportEvents_SinkHelper.m_LogDelegate = value;
                    m_aEventSinkHelpers.Add(iExportEvents_SinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IExportEvents_SinkHelper iExportEvents_SinkHelper = (IExportEvents_SinkHelper)m_aEventSinkHelpers[num];
                                // Matching uses delegate equality, so a new delegate built from
                                // the same method and target also matches.
                                if (iExportEvents_SinkHelper.m_LogDelegate != null && iExportEvents_SinkHelper.m_LogDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(num);
                                    m_ConnectionPoint.Unadvise(iExportEvents_SinkHelper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                                num++;
                            }
                            while (num < count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove logic as Progress, matching on the ProcessingComplete delegate.
        /// </summary>
        public event IExportEvents_ProcessingCompleteEventHandler ProcessingComplete
        {
            add
            {
                lock (this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IExportEvents_SinkHelper iExportEvents_SinkHelper = new IExportEvents_SinkHelper();
                    int dwCookie = 0;
                    m_ConnectionPoint.Advise(iExportEvents_SinkHelper, out dwCookie);
                    iExportEvents_SinkHelper.m_dwCookie = dwCookie;
                    iExportEvents_SinkHelper.m_ProcessingCompleteDelegate = value;
                    m_aEventSinkHelpers.Add(iExportEvents_SinkHelper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        int count = m_aEventSinkHelpers.Count;
                        int num = 0;
                        if (0 < count)
                        {
                            do
                            {
                                IExportEvents_SinkHelper iExportEvents_SinkHelper = (IExportEvents_SinkHelper)m_aEventSinkHelpers[num];
                                if (iExportEvents_SinkHelper.m_ProcessingCompleteDelegate != null && iExportEvents_SinkHelper.m_ProcessingCompleteDelegate.Equals(value))
                                {
                                    m_aEventSinkHelpers.RemoveAt(num);
                                    m_ConnectionPoint.Unadvise(iExportEvents_SinkHelper.m_dwCookie);
                                    if (count > 1)
                                    {
                                        break;
                                    }
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                    break;
                                }
                                num++;
                            }
                            while (num < count);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The container is cast here, so an object that is not an IConnectionPointContainer fails
        /// at construction, not at the first add.
        /// </summary>
        public IExportEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
        }

        public void Dispose()
        {
            // The base Finalize is reached through reflection and invoked virtually, so any
            // finalizer this class defines runs now; SuppressFinalize then keeps the runtime from
            // running it a second time.
            typeof(object).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Members take the default values 0, 1 and 2 in declaration order; reordering them changes the
    /// numbers any caller sees.
    /// </summary>
    public enum DuplicateFilesAction
    {
        pfoOverwriteFiles,
        pfoFailOnOverwrite,
        pfoQueryBeforeOverwrite
    }

    /// <summary>
    /// As a ComImport class with FCanCreate, creating it with new asks COM for an instance by the
    /// CLSID in the Guid attribute, and its methods are forwarded to that object.
    /// </summary>
    [ComImport]
    [Guid("3E9653F9-E784-11D1-884F-0020AF6D8CA9")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class ExportStatisticsClass : IExportStatistics, ExportStatistics
    {
        /// <summary>
        /// Uses the same DispId 21 as IExportStatistics.GetOutputFilename; the returned BSTR is
        /// converted to a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetOutputFilename(int Index);
    }

    /// <summary>
    /// This is a dispatch-only interface, so calls go through IDispatch by DispId.
    /// </summary>
    [ComImport]
    [Guid("3E9653F6-E784-11D1-884F-0020AF6D8CA9")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExport
    {
        // The properties' DispIds (below 9) are not in the dump.
        string Version { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Read-only; pairs with GetSetupName, which takes a short index.
        /// </summary>
        short NumberOfSetupNames { get; }

        /// <summary>
        /// Write-only, so the current setup name cannot be read back through this property.
        /// </summary>
        string SetupName { [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// The output files of the last export, separated by NUL characters.
        /// </summary>
        string OutputFiles { [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Omitted arguments are sent as VARIANTs holding -1 and 0, because UnmanagedType.Struct on
        /// an object parameter marshals it as a VARIANT.
        /// </summary>
        [DispId(9)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void PerformExport([In][Optional][DefaultParameterValue(-1), MarshalAs(UnmanagedType.Struct)] object ShowProgress, [In][Optional][DefaultParameterValue(0), MarshalAs(UnmanagedType.Struct)] object ParentWindow);

        /// <summary>
        /// No arguments and no result; the call goes through IDispatch with DispId 10.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        void Stop();

        /// <summary>
        /// ParentWindow defaults to a VARIANT holding 0 when omitted, as in PerformExport and
        /// NewSetup.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ShowSettingsDialog([In][Optional][DefaultParameterValue(0), MarshalAs(UnmanagedType.Struct)] object ParentWindow);

        /// <summary>
        /// File is passed as a BSTR; the bool result comes back from the COM call.
        /// </summary>
        [DispId(12)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool AddInputFile([MarshalAs(UnmanagedType.BStr)] string File);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(13)]
        bool SetInputFolder([MarshalAs(UnmanagedType.BStr)] string Path);

        /// <summary>
        /// Index is a short, matching the type of NumberOfSetupNames.
        /// </summary>
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        string GetSetupName(short Index);

        [DispId(15)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool NewSetup([In][Optional][DefaultParameterValue(0), MarshalAs(UnmanagedType.Struct)] object ParentWindow);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(16)]
        bool DeleteSetup();

        /// <summary>
        /// FHidden hides this method from type-library browsers but it can still be called by
        /// DispId 17.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(17)]
        void ChangeTimeZone(double NewTimeZoneOffset);

        /// <summary>
        /// Also hidden; the flag is passed as a plain int, not a bool.
        /// </summary>
        [DispId(18)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void SetExportUncorrected(int ExportUncorrected);
    }

    /// <summary>
    /// Outgoing interface implemented by the sink helper; the source invokes it through IDispatch
    /// using DispIds 1 to 3.
    /// </summary>
    [ComImport]
    [Guid("3E9653F7-E784-11D1-884F-0020AF6D8CA9")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExportEvents
    {
        [DispId(1)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Progress(short Percent, [MarshalAs(UnmanagedType.BStr)] string Operation);

        [DispId(2)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Log(short DetailLevel, DateTime TheTime, [MarshalAs(UnmanagedType.BStr)] string Description);

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        void ProcessingComplete(bool Successful, [MarshalAs(UnmanagedType.Interface)] ExportStatistics Statistics, [MarshalAs(UnmanagedType.BStr)] string Results, [MarshalAs(UnmanagedType.BStr)] string MoreDetailsFileName);
    }

    /// <summary>
    /// ComVisible(false) keeps these delegates out of COM; each signature matches its IExportEvents
    /// method so the sink can pass arguments straight through.
    /// </summary>
    [ComVisible(false)]
    public delegate void IExportEvents_LogEventHandler(short DetailLevel, DateTime TheTime, [MarshalAs(UnmanagedType.BStr)] string Description);

    [ComVisible(false)]
    public delegate void IExportEvents_ProcessingCompleteEventHandler(bool Successful, [MarshalAs(UnmanagedType.Interface)] ExportStatistics Statistics, [MarshalAs(UnmanagedType.BStr)] string Results, [MarshalAs(UnmanagedType.BStr)] string MoreDetailsFileName);

    [ComVisible(false)]
    public delegate void IExportEvents_ProgressEventHandler(short Percent, [MarshalAs(UnmanagedType.BStr)] string Operation);

    /// <summary>
    /// Dispatch-only interface with the single DispId 21 method that ExportStatisticsClass also
    /// declares.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("3E9653F8-E784-11D1-884F-0020AF6D8CA9")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IExportStatistics
    {
        [DispId(21)]
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetOutputFilename(int Index);
    }
}
