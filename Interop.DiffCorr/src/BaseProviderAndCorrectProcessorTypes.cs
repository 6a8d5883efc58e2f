/*
 * Declares managed bindings for COM types that correct session segments against base data gathered
 * from base providers. The three creatable classes stand for a provider manager, a provider set
 * and a correction processor; the interfaces cover base data, base data search, event callbacks,
 * providers and provider group arrays. No member here has a managed body: every extern member
 * marked InternalCall is forwarded by the runtime to the underlying COM object. Because of that,
 * member order, DispIds and marshaling attributes must match the COM type exactly, or calls reach
 * the wrong slot or get misread arguments.
 */
namespace DiffCorr {

    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// FCanCreate together with ComImport and the Guid means `new BaseProviderManagerClass()` asks
    /// COM to create the object for that class id. ComSourceInterfaces names the outgoing event
    /// interface as a null-separated, double-null-terminated list, which is what lets OnProgress
    /// and OnLog below be wired as .NET events.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DiffCorr.IBaseProviderManagerEvents\0\0")]
    [Guid("CD420476-DA95-4677-A09D-E8B46131F8F9")]
    public class BaseProviderManagerClass : IBaseProviderManager, BaseProviderManager, IBaseProviderManagerEvents_Event {

        /// <summary>
        /// Subscribing attaches a sink to the COM object's connection point for the named event
        /// interface; the handler's signature comes from a delegate type declared elsewhere.
        /// </summary>
        public virtual extern event IBaseProviderManagerEvents_OnProgressEventHandler OnProgress;

        public virtual extern event IBaseProviderManagerEvents_OnLogEventHandler OnLog;

        /// <summary>
        /// The getter and setter exchange a BaseProviderSet as a COM interface pointer, so the
        /// manager and the caller work on the same native set rather than on a managed copy.
        /// </summary>
        [DispId(0x60010000)]
        public virtual extern BaseProviderSet BaseProviderSet { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Load();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Save();

        /// <summary>
        /// Returns the COM result converted to bool; what counts as success is decided by the
        /// native implementation, so callers should check the value rather than assume the download
        /// finished.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Download();

        /// <summary>
        /// Declared separately from Download so a caller can request cancellation from a handler or
        /// another thread while Download is still running.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void CancelDownload();
    }

    /// <summary>
    /// Creatable COM collection of BaseProvider objects. Count, the indexer and GetEnumerator allow
    /// both index loops and foreach. The Sort methods reorder the set in place, and Add, Delete and
    /// DeleteAll change its contents.
    /// </summary>
    [ComImport()]
    [Guid("BEE68CB4-8194-413D-BCE7-91D7AAAD3FA4")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class BaseProviderSetClass : IBaseProviderSet, BaseProviderSet, IEnumerable {

        [DispId(1)]
        public virtual extern int Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// DispId 0 makes this the default member, so late-bound clients can index the set
        /// directly. Valid indexes and out-of-range behaviour are defined by the COM object, not
        /// here.
        /// </summary>
        [DispId(0)]
        public virtual extern BaseProvider this[[In()] int Index] { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// DispId -4 is the standard new-enum id. The custom marshaler turns the returned COM
        /// enumerator into a .NET IEnumerator, which is what makes foreach over the set work.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public virtual extern IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern void SortByName();

        /// <summary>
        /// Takes the same WGS84 latitude and longitude pair that IBaseProvider.Distance accepts,
        /// passed as doubles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void SortByDistance([In()] double WGS84Latitude, [In()] double WGS84Longitude);

        /// <summary>
        /// Adds a processing method, passed as the tgaCorrectProcessingMethod enum, to the
        /// coordinates. This mirrors the argument list of IBaseProvider.IntegrityIndex.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void SortByIntegrityIndex([In()] double WGS84Latitude, [In()] double WGS84Longitude, [In()] [ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Add([In()] [MarshalAs(UnmanagedType.Interface)] BaseProvider pIBaseProvider);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void Delete([In()] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void DeleteAll();

        /// <summary>
        /// Returns a BaseProviderSet rather than a single provider, so a name lookup can yield
        /// several entries or none.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern BaseProviderSet FindByName([In()] [MarshalAs(UnmanagedType.BStr)] string Name);
    }

    /// <summary>
    /// Creatable correction processor that implements both ICorrectProcessor and
    /// ICorrectProcessor2. Members of the second interface are implemented explicitly, so they are
    /// reachable only through an ICorrectProcessor2 reference, not through the class type.
    /// </summary>
    [ComImport()]
    [ComSourceInterfaces("DiffCorr.ICorrectProcessorEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("A49FF558-93B6-4C0E-ABAB-74F387EA4E3B")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class CorrectProcessorClass : ICorrectProcessor, CorrectProcessor, ICorrectProcessorEvents_Event, ICorrectProcessor2 {

        public virtual extern event ICorrectProcessorEvents_OnProgressEventHandler OnProgress;

        public virtual extern event ICorrectProcessorEvents_OnLogEventHandler OnLog;

        /// <summary>
        /// Takes the session segments to correct and the base data to correct them against, both as
        /// COM interface pointers, and returns the COM result converted to bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool Correct([In()] [MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In()] [MarshalAs(UnmanagedType.Interface)] BaseDataSet BaseDataSet);

        /// <summary>
        /// The Method, QualityFilterType and PositionIncludeTypes settings are plain ints here, so
        /// no enum checks them on the managed side. Values pass to the COM object unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void SetSelectionParameters([In()] int Method, [In()] double MaxDOP, [In()] double MinQuality, [In()] int QualityFilterType, [In()] int PositionIncludeTypes, [In()] bool ForceRelinkAllFeatures);

        /// <summary>
        /// Read-only through ICorrectProcessor2; gives back the segment set produced by the
        /// processor as a COM interface.
        /// </summary>
        extern SessionSegmentSet ICorrectProcessor2.OutputSessionSegmentSet {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Same signature as the public Correct above, but bound to the ICorrectProcessor2 vtable
        /// slot. Calling through either interface reaches the COM object's own implementation for
        /// that interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern bool ICorrectProcessor2.Correct([In()] [MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In()] [MarshalAs(UnmanagedType.Interface)] BaseDataSet BaseDataSet);

        /// <summary>
        /// This and the following ICorrectProcessor2 options are write-only: there is no getter, so
        /// a caller cannot read a setting back and must track what it set. These settings are
        /// presumably applied before Correct is called.
        /// </summary>
        extern double ICorrectProcessor2.RoverElevationMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern double ICorrectProcessor2.RoverSNRMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern double ICorrectProcessor2.BaseElevationMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern double ICorrectProcessor2.BaseSNRMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern double ICorrectProcessor2.PositionPDOPMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern double ICorrectProcessor2.PositionHDOPMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        /// <summary>
        /// ComAliasName keeps the type library's alias for the enum, both on the property and on
        /// the setter's parameter.
        /// </summary>
        [ComAliasName("DiffCorr.tgaCorrectDOPFilterType")]
        extern tgaCorrectDOPFilterType ICorrectProcessor2.DOPFilterType {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: ComAliasName("DiffCorr.tgaCorrectDOPFilterType")]
            set;
        }

        extern bool ICorrectProcessor2.CorrectRealtimeCodePositions {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern bool ICorrectProcessor2.CorrectVelocityRecords {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        [ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique")]
        extern tgaCorrectBaseProcessingTechnique ICorrectProcessor2.BaseProcessingTechnique {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique")]
            set;
        }

        [ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique")]
        extern tgaCorrectRoverProcessingTechnique ICorrectProcessor2.RoverProcessingTechnique {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique")]
            set;
        }

        /// <summary>
        /// Same six parameters as the public SetSelectionParameters, repeated so that it fills its
        /// own slot in the ICorrectProcessor2 layout.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        extern void ICorrectProcessor2.SetSelectionParameters([In()] int Method, [In()] double MaxDOP, [In()] double MinQuality, [In()] int QualityFilterType, [In()] int PositionIncludeTypes, [In()] bool ForceRelinkAllFeatures);

        extern bool ICorrectProcessor2.UseDataloggerMasks {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern int ICorrectProcessor2.AuditFileContents {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        extern bool ICorrectProcessor2.UseAutoMask {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        /// <summary>
        /// The only public member with MultiBaseProviderData and RequestedSolutionTypes parameters.
        /// It takes base data from several providers plus the requested solution types, instead of
        /// one BaseDataSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern bool SmartCorrection([In()] [MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In()] [MarshalAs(UnmanagedType.Interface)] MultiBaseProviderData BaseData, [In()] [MarshalAs(UnmanagedType.Interface)] RequestedSolutionTypes SolutionTypes);
    }

    /// <summary>
    /// IUnknown-based interface: calls go through vtable slots in declaration order, so methods
    /// must never be reordered, inserted or removed.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("FD185075-6567-4649-8809-08FBF99C49F7")]
    public interface IBaseData {

        /// <summary>
        /// Declared as a SpecialName get_/set_ method pair rather than as a C# property, because
        /// the setter receives the TimeCoord3D struct by ref, which a property setter cannot
        /// express.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName()]
        [return: ComAliasName("PFOCorrectCommonLib.TimeCoord3D")]
        PFOCorrectCommonLib.TimeCoord3D get_ReferencePosition();

        /// <summary>
        /// The struct is passed by ref with In only, so changes the COM side makes to pVal are not
        /// marshaled back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [SpecialName()]
        void set_ReferencePosition([In()] [ComAliasName("PFOCorrectCommonLib.TimeCoord3D")] ref PFOCorrectCommonLib.TimeCoord3D pVal);

        /// <summary>
        /// Takes the time periods of the positions as a TimePeriodSet and returns a double computed
        /// natively; IBaseDataSet has a method with the same signature for a whole set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        double PercentageCoverage([In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool LoadFromBaseFile([In()] [MarshalAs(UnmanagedType.BStr)] string baseFileName);
    }

    /// <summary>
    /// Search-side interface. FolderSearch, FilesExistLocally and BaseProviderSearch report through
    /// bool results, MatchingBaseDataSet returns the base data for given position times, and
    /// CancelSearch stops a running search.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [Guid("1E8FC7A7-2447-491E-8620-C805373AF9F4")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseDataManager {

        /// <summary>
        /// PreferredBaseFilePrefix has no In attribute, unlike the other parameters. As a BStr
        /// string it is still only marshaled toward the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool FolderSearch([In()] [MarshalAs(UnmanagedType.BStr)] string Folder, [In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [MarshalAs(UnmanagedType.BStr)] string PreferredBaseFilePrefix);

        [MethodImpl(MethodImplOptions.InternalCall)]
        bool FilesExistLocally([In()] [MarshalAs(UnmanagedType.Interface)] BaseProvider ipBaseProvider, [In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In()] [MarshalAs(UnmanagedType.BStr)] string Folder);

        /// <summary>
        /// UseLocalFiles is a plain bool flag passed with the provider, time periods and output
        /// folder; FilesExistLocally takes a similar argument list and is a separate query.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool BaseProviderSearch([In()] [MarshalAs(UnmanagedType.Interface)] BaseProvider ipBaseProvider, [In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipTimePeriodSet, [In()] [MarshalAs(UnmanagedType.BStr)] string OutputFolderSpec, [In()] bool UseLocalFiles);

        /// <summary>
        /// Returns a BaseDataSet interface, so its contents can be enumerated or checked with
        /// PercentageCoverage against the same TimePeriodSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseDataSet MatchingBaseDataSet([In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelSearch();
    }

    /// <summary>
    /// Outgoing callback interface. The COM object calls these methods on a sink, and the two
    /// delegates below have the same signatures for use as .NET event handlers.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("636D478B-B84F-40FA-9200-341B623C00FD")]
    public interface IBaseDataManagerEvents {

        /// <summary>
        /// Cancel is [In, Out] ref, so a value the handler assigns is marshaled back to the COM
        /// caller after the callback returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnProgress([In()] int ProgressValue, [In()] [MarshalAs(UnmanagedType.BStr)] string Operation, [In()] [Out()] ref bool Cancel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnLog([In()] [ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In()] [MarshalAs(UnmanagedType.BStr)] string Description, [In()] [Out()] ref bool Cancel);
    }

    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM; it exists only to type managed event
    /// handlers, and its parameter marshaling must match IBaseDataManagerEvents.OnLog.
    /// </summary>
    [ComVisible(false)]
    public delegate void IBaseDataManagerEvents_OnLogEventHandler([In()] [ComAliasName("DiffCorr.tgaCorrectLogDetailLevel")] tgaCorrectLogDetailLevel DetailLevel, [In()] [MarshalAs(UnmanagedType.BStr)] string Description, [In()] [Out()] ref bool Cancel);

    [ComVisible(false)]
    public delegate void IBaseDataManagerEvents_OnProgressEventHandler([In()] int ProgressValue, [In()] [MarshalAs(UnmanagedType.BStr)] string Operation, [In()] [Out()] ref bool Cancel);

    /// <summary>
    /// Dual interface: it can be called through IDispatch with the DispIds below or through the
    /// vtable, so both the ids and the member order are fixed.
    /// </summary>
    [ComImport()]
    [Guid("B9138F6B-FB3A-4031-8D7A-F4D75BB83D34")]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    public interface IBaseDataSet : IEnumerable {

        /// <summary>
        /// DispId -4 plus the enumerator marshaler lets foreach walk the base data items. This set
        /// has no Count or indexer, so enumeration is the only way to read items.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([In()] [MarshalAs(UnmanagedType.Interface)] BaseData pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Delete([In()] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void DeleteAll();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        double PercentageCoverage([In()] [MarshalAs(UnmanagedType.Interface)] TimePeriodSet ipPositionTimePeriodSet);
    }

    /// <summary>
    /// IUnknown-based, so the DispIds on its properties do not decide how calls are routed; vtable
    /// order does.
    /// </summary>
    [ComImport()]
    [Guid("664240D0-7082-4CBC-8CC0-654F3D6FB3B0")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseProvider {

        /// <summary>
        /// Name, Properties and CanEdit each have a getter and a setter, and every accessor takes
        /// its own vtable slot in the order written.
        /// </summary>
        [DispId(1610678272)]
        string Name {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610678274)]
        PFOCorrectCommonLib.PFOProperties Properties {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(1610678276)]
        bool CanEdit {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        /// <summary>
        /// Takes WGS84 coordinates as doubles; the units of the result are defined by the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        double Distance([In()] double WGS84Latitude, [In()] double WGS84Longitude);

        [MethodImpl(MethodImplOptions.InternalCall)]
        double IntegrityIndex([In()] double WGS84Latitude, [In()] double WGS84Longitude, [In()] [ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("DiffCorr.tgaBaseCarrierType")]
        tgaBaseCarrierType Carrier();
    }

    /// <summary>
    /// COM interop does not flatten inherited interfaces into one vtable. IBaseProvider2 therefore
    /// repeats every IBaseProvider member, in the same order and with the same DispIds, before
    /// adding its own. Removing the repeats would shift Clone and IntegrityIndex2 into the wrong
    /// slots.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("41072349-30A4-4674-996E-80CD67929128")]
    public interface IBaseProvider2 : IBaseProvider {

        /// <summary>
        /// These DispIds are the same as those on IBaseProvider.Name, Properties and CanEdit, so
        /// both declarations describe one member.
        /// </summary>
        [DispId(1610678272)]
        string Name {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1610678274)]
        PFOCorrectCommonLib.PFOProperties Properties {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        [DispId(1610678276)]
        bool CanEdit {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        double Distance([In()] double WGS84Latitude, [In()] double WGS84Longitude);

        [MethodImpl(MethodImplOptions.InternalCall)]
        double IntegrityIndex([In()] double WGS84Latitude, [In()] double WGS84Longitude, [In()] [ComAliasName("DiffCorr.tgaCorrectProcessingMethod")] tgaCorrectProcessingMethod ProcessingMethod);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: ComAliasName("DiffCorr.tgaBaseCarrierType")]
        tgaBaseCarrierType Carrier();

        /// <summary>
        /// Read-only property that returns a new BaseProvider interface from the COM object;
        /// whether it shares state with the source is not visible here.
        /// </summary>
        [DispId(1610678281)]
        BaseProvider Clone {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Unlike IntegrityIndex, it takes a carrier type from tgaBaseCarrierType instead of a
        /// processing method. The carrier type has the same enum type that Carrier() returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        double IntegrityIndex2([In()] double WGS84Latitude, [In()] double WGS84Longitude, [In()] [ComAliasName("DiffCorr.tgaBaseCarrierType")] tgaBaseCarrierType CarrierType);
    }

    /// <summary>
    /// Dual collection of BaseProviderGroup objects with the same Count, indexer and new-enum
    /// pattern as the provider set. It has only SortByName for ordering.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDual)]
    [Guid("C8B3B3D7-F16B-415C-B7CA-B6606CB7247A")]
    public interface IBaseProviderGroupArray : IEnumerable {

        [DispId(1)]
        int Count {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// Default member, DispId 0, returning a group interface by position; bounds are enforced
        /// by the COM object.
        /// </summary>
        [DispId(0)]
        BaseProviderGroup this[[In()] int Index] {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void SortByName();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        void Add([In()] [MarshalAs(UnmanagedType.Interface)] BaseProviderGroup pBaseProviderGroup);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        void Delete([In()] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        void DeleteAll();

        /// <summary>
        /// Returns a single BaseProviderGroup, whereas FindByName on the provider set returns a
        /// set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        BaseProviderGroup FindByName([In()] [MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
