/*
 * Declares .NET wrappers for COM classes that run in native code: a session segment, a builder
 * that takes SSF file paths, a session segment set, and a time period set. It also declares the
 * integer enums that their members exchange. Each wrapper member is extern with InternalCall, so a
 * call goes straight through the COM interface the class implements, and the MarshalAs attributes
 * control how arguments and results cross over. The builder's BuildSet fills a SessionSegmentSet
 * supplied by the caller. Segments and sets return TimePeriodSet objects for their positions.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{

    /// <summary>
    /// Calling new SessionSegmentClass() makes the runtime create the COM object registered under
    /// this Guid. ClassInterfaceType.None exposes no class interface of its own, so callers work
    /// through the interfaces listed after the colon.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("8C823EAE-3D47-4CAD-8E17-2039EA7AD955")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SessionSegmentClass : ISessionSegment, SessionSegment, ISessionSegment2
    {
        /// <summary>
        /// Public form of the call for ISessionSegment and SessionSegment. The same call is
        /// declared again below as an explicit ISessionSegment2 member, so each interface has its
        /// own entry. The result comes back as a COM interface pointer wrapped as TimePeriodSet.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual TimePeriodSet getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);

        /// <summary>
        /// Explicit ISessionSegment2 members are reachable only through that interface, for example
        /// ((ISessionSegment2)segment).TGADataManager. The value crosses as a bare IUnknown
        /// pointer, so the getter returns a plain object that the caller must cast.
        /// </summary>
        extern object ISessionSegment2.TGADataManager
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IUnknown)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.IUnknown)]
            set;
        }

        /// <summary>
        /// Plain int with no marshalling attribute; the setter passes the value by value into the
        /// COM object.
        /// </summary>
        extern int ISessionSegment2.SessionID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// StartTime and EndTime are doubles passed unchanged in both directions, and both need the
        /// ISessionSegment2 cast like the other explicit members.
        /// </summary>
        extern double ISessionSegment2.StartTime
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        extern double ISessionSegment2.EndTime
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only: there is no setter. ComAliasName records the type library alias. The integer
        /// that arrives maps to tgaBaseCarrierType by position, so 3 reads as
        /// tgaBaseCarrierType_CarrierDual.
        /// </summary>
        [ComAliasName("DiffCorr.tgaBaseCarrierType")]
        extern tgaBaseCarrierType ISessionSegment2.Carrier
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("DiffCorr.tgaBaseCarrierType")]
            get;
        }

        /// <summary>
        /// Strings cross as BSTRs. On set the runtime allocates a BSTR from the .NET string. On get
        /// it copies the returned BSTR into a new string and frees the BSTR.
        /// </summary>
        extern string ISessionSegment2.ReceiverIdentification
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        extern string ISessionSegment2.Name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        extern string ISessionSegment2.DatabaseName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Clone is a property, not a method, so every read calls the COM getter again rather than
        /// reusing an earlier result.
        /// </summary>
        extern SessionSegment ISessionSegment2.Clone
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        extern TimePeriodSet ISessionSegment2.getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);

        /// <summary>
        /// Takes the TimePeriodSet as a COM interface pointer and returns nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void SetPositionTimePeriodSet([In][MarshalAs(UnmanagedType.Interface)] TimePeriodSet pVal);
    }

    /// <summary>
    /// Creatable COM builder with the same activation rules as SessionSegmentClass.
    /// </summary>
    [ComImport]
    [Guid("1F9F8EF3-D35B-4ED8-8C0B-CDE747E63D4B")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SessionSegmentSetBuilderClass : ISessionSegmentSetBuilder, SessionSegmentSetBuilder
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void RemoveAllSSFFiles();

        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual int AddSSFFile([In][MarshalAs(UnmanagedType.BStr)] string SSFPathName);

        /// <summary>
        /// The ref parameters carry results out of the call. Because they are ref, C# requires them
        /// to be assigned before the call, for example carrier = tgaBaseCarrierType_CarrierUnknown
        /// and both flags false, and they hold the reported values afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void BuildSet([In][MarshalAs(UnmanagedType.Interface)] SessionSegmentSet pSet, [ComAliasName("DiffCorr.tgaBaseCarrierType")] ref tgaBaseCarrierType pCarrier, ref bool pSetHasHStarData, ref bool pTimePeriodsValid);

        /// <summary>
        /// Uses ref parameters, so all seven outputs must be initialised before calling even though
        /// only their returned values matter to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void GetSSFFileAttributes([In][MarshalAs(UnmanagedType.BStr)] string SSFPathName, ref double pStartGPSTime, ref double pEndGPSTime, ref double pLatitude, ref double pLongitude, ref int pPositionCount, ref bool pHasHStarData, ref int pReceiverID);

        /// <summary>
        /// Uses out instead of ref, so no initialisation is needed. It adds pHasCentimeterData,
        /// which sits between pHasHStarData and pReceiverID, so arguments must follow that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        public extern virtual void GetSSFFileAttributes1([In][MarshalAs(UnmanagedType.BStr)] string SSFPathName, out double pStartGPSTime, out double pEndGPSTime, out double pLatitude, out double pLongitude, out int pPositionCount, out bool pHasHStarData, out bool pHasCentimeterData, out int pReceiverID);

        /// <summary>
        /// Write-only: there is no getter, so .NET code cannot read back the value it set.
        /// </summary>
        public extern virtual int MaximumGapTime { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("C3A060EA-F7E0-4F8A-A710-24F741320D68")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class SessionSegmentSetClass : ISessionSegmentSet, SessionSegmentSet, System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM DISPID_NEWENUM. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator so that foreach works over the set. The MarshalType
        /// string must name a loadable CustomMarshalers assembly at version 4.0.0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// Takes a SessionSegment as a COM interface pointer; the DispId values fix each member's
        /// dispatch identifier for late-bound callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public extern virtual void Add([In][MarshalAs(UnmanagedType.Interface)] SessionSegment pVal);

        /// <summary>
        /// The index is passed as a plain int; which base it counts from is decided inside the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public extern virtual void Delete([In] int Index);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public extern virtual void DeleteAll();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual TimePeriodSet getTimePeriodSet();

        /// <summary>
        /// Same argument and result marshalling as the segment's getPositionTimePeriodSet, but
        /// called on the whole set.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public extern virtual TimePeriodSet getPositionTimePeriodSet([In] int maximumGapTimeInSeconds);

    }

    /// <summary>
    /// Creatable COM collection of TimePeriod objects, enumerable through the same DISPID_NEWENUM
    /// pattern as SessionSegmentSetClass.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("5EDE88BB-0438-4CF5-8D44-28B73ED760DE")]
    [ClassInterface(ClassInterfaceType.None)]
    public class TimePeriodSetClass : ITimePeriodSet, TimePeriodSet, System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public extern virtual System.Collections.IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public extern virtual void Add([In][MarshalAs(UnmanagedType.Interface)] TimePeriod pVal);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public extern virtual void Delete([In] int Index);

        /// <summary>
        /// Takes no arguments and returns nothing, so any effect is visible only by enumerating the
        /// set afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public extern virtual void Simplify();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public extern virtual void DeleteAll();
    }

    /// <summary>
    /// This enum and the ones after it up to tgaBaseCarrierType have the same members, in the same
    /// order, as the named enums further down. Their values are implicit, counting from 0 by
    /// position.
    /// </summary>
    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0001
    {
        tgaOutputFileNameSelection_Unique,
        tgaOutputFileNameSelection_Original
    }

    /// <summary>
    /// Matches tgaBaseCarrierType for values 0 to 3 but has no member for 4, so
    /// tgaBaseCarrierTypeHStar has no name here.
    /// </summary>
    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0002
    {
        tgaBaseCarrierType_CarrierUnknown,
        tgaBaseCarrierType_CarrierNone,
        tgaBaseCarrierType_CarrierSingle,
        tgaBaseCarrierType_CarrierDual
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0003
    {
        tgaCorrectProcessingMethod_Smart,
        tgaCorrectProcessingMethod_CodeOnly,
        tgaCorrectProcessingMethod_CarrierOnly
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0004
    {
        tgaCorrectLocationSelectionMethod_MostRecentPosition,
        tgaCorrectLocationSelectionMethod_BestPosition
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0005
    {
        tgaCorrectRoverProcessingTechnique_Standard,
        tgaCorrectRoverProcessingTechnique_WithVelocityFiltering
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0006
    {
        tgaCorrectUseMasksSetting_DataLogger,
        tgaCorrectUseMasksSetting_New,
        tgaCorrectUseMasksSetting_Auto
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0007
    {
        tgaCorrectBaseProcessingTechnique_Standard,
        tgaCorrectBaseProcessingTechnique_WithFiltering,
        tgaCorrectBaseProcessingTechnique_WithFilteringAndSmoothing
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0008
    {
        tgaCorrectDOPFilterType_PDOPFilter,
        tgaCorrectDOPFilterType_HDOPFilter
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0009
    {
        tgaCorrectLogDetailLevel_Summary,
        tgaCorrectLogDetailLevel_Detail,
        tgaCorrectLogDetailLevel_Progress
    }

    public enum __MIDL___MIDL_itf_PFOCorrect_0000_0001_0010
    {
        tgaCorrectOutputPositions_CorrectedOnly,
        tgaCorrectOutputPositions_CorrectedAndUncorrected
    }

    /// <summary>
    /// Same three solution types as tgaSolutionType: L1Code 0, L1Float 1, L1L2Float 2.
    /// </summary>
    public enum __MIDL___MIDL_itf_PFOCorrect_0001_0083_0001
    {
        tgaSolutionType_L1Code,
        tgaSolutionType_L1Float,
        tgaSolutionType_L1L2Float
    }

    /// <summary>
    /// Values follow declaration order: CarrierUnknown 0, CarrierNone 1, CarrierSingle 2,
    /// CarrierDual 3, tgaBaseCarrierTypeHStar 4. Because these integers cross COM as they are,
    /// inserting a member earlier in the list would shift every later value.
    /// </summary>
    public enum tgaBaseCarrierType
    {
        tgaBaseCarrierType_CarrierUnknown,
        tgaBaseCarrierType_CarrierNone,
        tgaBaseCarrierType_CarrierSingle,
        tgaBaseCarrierType_CarrierDual,
        // The names below are the ones 040 uses; no dump holds them.
        tgaBaseCarrierTypeHStar
    }

    public enum tgaCorrectBaseProcessingTechnique
    {
        tgaCorrectBaseProcessingTechnique_Standard,
        tgaCorrectBaseProcessingTechnique_WithFiltering,
        tgaCorrectBaseProcessingTechnique_WithFilteringAndSmoothing
    }

    public enum tgaCorrectDOPFilterType
    {
        tgaCorrectDOPFilterType_PDOPFilter,
        tgaCorrectDOPFilterType_HDOPFilter
    }

    public enum tgaCorrectLocationSelectionMethod
    {
        tgaCorrectLocationSelectionMethod_MostRecentPosition,
        tgaCorrectLocationSelectionMethod_BestPosition
    }

    /// <summary>
    /// Implicit values run Summary 0, Detail 1, Progress 2, tgaCorrectLogInformational 3,
    /// tgaCorrectLogProgress 4, tgaCorrectLogErrors 5. tgaCorrectLogDetailLevel_Progress and
    /// tgaCorrectLogProgress are therefore different values, 2 and 4.
    /// </summary>
    public enum tgaCorrectLogDetailLevel
    {
        tgaCorrectLogDetailLevel_Summary,
        tgaCorrectLogDetailLevel_Detail,
        tgaCorrectLogDetailLevel_Progress,
        // The names below are the ones 040 uses; no dump holds them.
        tgaCorrectLogInformational,
        tgaCorrectLogProgress,
        tgaCorrectLogErrors
    }

    public enum tgaCorrectOutputPositions
    {
        tgaCorrectOutputPositions_CorrectedOnly,
        tgaCorrectOutputPositions_CorrectedAndUncorrected
    }

    /// <summary>
    /// tgaCorrectSingleBaseStation takes the next value after CarrierOnly, which is 3.
    /// </summary>
    public enum tgaCorrectProcessingMethod
    {
        tgaCorrectProcessingMethod_Smart,
        tgaCorrectProcessingMethod_CodeOnly,
        tgaCorrectProcessingMethod_CarrierOnly,
        // The name below is the one 040 uses; no dump holds it.
        tgaCorrectSingleBaseStation
    }

    public enum tgaCorrectRoverProcessingTechnique
    {
        tgaCorrectRoverProcessingTechnique_Standard,
        tgaCorrectRoverProcessingTechnique_WithVelocityFiltering
    }

    public enum tgaCorrectUseMasksSetting
    {
        tgaCorrectUseMasksSetting_DataLogger,
        tgaCorrectUseMasksSetting_New,
        tgaCorrectUseMasksSetting_Auto
    }

    /// <summary>
    /// Unique is 0 and Original is 1, the same as the first member pair of
    /// __MIDL___MIDL_itf_PFOCorrect_0000_0001_0001.
    /// </summary>
    public enum tgaOutputFileNameSelection
    {
        tgaOutputFileNameSelection_Unique,
        tgaOutputFileNameSelection_Original
    }

    public enum tgaSolutionType
    {
        tgaSolutionType_L1Code,
        tgaSolutionType_L1Float,
        tgaSolutionType_L1L2Float
    }

}
