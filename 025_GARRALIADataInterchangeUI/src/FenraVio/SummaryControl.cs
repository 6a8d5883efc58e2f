namespace FenraVio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeIdentifier marks this as an embedded interop type matched to the library by GUID, so the
    /// GUID and the member order must match the library's definition exactly.
    /// </summary>
    [ComImport, Guid("5E19D448-650E-4A7D-879B-CA53D365F52B"), TypeIdentifier]
    public interface ISummaryControl
    {
        /// <summary>
        /// Each DispId names the COM member this property binds to; renaming the property is
        /// harmless, changing the id is not.
        /// </summary>
        [DispId(1)]
        bool AllowCreate { get; [param: In] set; }
        [DispId(2)]
        bool UseFormsList { get; [param: In] set; }
        [DispId(3)]
        string DefaultForm
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(4)]
        string ForeignKeyField
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Read-only: the table attributes object is obtained from the control and changed through
        /// it, never replaced.
        /// </summary>
        [DispId(5)]
        TableAttributes TableAttributes { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(6)]
        int KeyValueAttributeIndex { get; }
        [DispId(7)]
        int DisplayedAttribute1Index { get; }
        [DispId(8)]
        int DisplayedAttribute2Index { get; }
        [DispId(9)]
        Forms Forms { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10)]
        bool EnableBCRMode { get; [param: In] set; }
        [DispId(11)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }
        [DispId(12)]
        SUMMARY_MODE SummaryMode { get; [param: In] set; }
        [DispId(13)]
        bool AllowDelete { get; [param: In] set; }
        [DispId(14)]
        bool EnableCreateLabel { get; [param: In] set; }
        [DispId(15)]
        string CreateLabel { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(16)]
        bool AllowOffsetCreate { get; [param: In] set; }
        [DispId(17)]
        bool LabelButtons { get; [param: In] set; }
        [DispId(18)]
        bool MultilineLabel { get; [param: In] set; }
        [DispId(19)]
        ValidationAttributes ValidationAttributes { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(20)]
        string RemoveLabel
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(21)]
        string OffsetAddLabel
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(22)]
        LOGICAL_CONTROL_TYPE AddLogicalControlType { get; [param: In] set; }
        /// <summary>
        /// DispIds continue in hex from here (0x17 = 23), so the sequence runs unbroken from 22; a
        /// new member needs the next unused id, not one reused.
        /// </summary>
        [DispId(0x17)]
        string AddLogicalQuery
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(0x18)]
        bool EnableRFIDReaderMode { get; [param: In] set; }
        [DispId(0x19)]
        bool EnableCableLocMode { get; [param: In] set; }
        [DispId(0x1a)]
        int DisplayedAttribute3Index { get; }
        [DispId(0x1b)]
        int DisplayedAttribute4Index { get; }
    }

    [ComImport, Guid("8B84E706-C44A-43FF-B071-43DB09C15F2C"), TypeIdentifier]
    public interface ITableAttributes
    {
        [DispId(1)]
        string DBaseTableName { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(2)]
        int Count { get; }
        /// <summary>
        /// IndexerName makes this indexer surface as AttributeValue to other .NET languages; DispId
        /// 4 is what the COM object binds to.
        /// </summary>
        [DispId(4), IndexerName("AttributeValue")]
        string this[[In] int lIndex]
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// The AttributeName getter is declared as a plain method with SpecialName and DispId 6, so
        /// it is called as get_AttributeName(i) and takes an index, which a C# property cannot.
        /// </summary>
        [SpecialName]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_AttributeName([In] int lIndex);
    }

    [ComImport, Guid("B9AA65E1-680E-40DF-B5D6-E3C48F83BB03"), TypeIdentifier]
    public interface ITextControl
    {
        [DispId(1)]
        INPUT_CONTROL_DATA_SOURCE DataSource { get; [param: In] set; }
        [DispId(3)]
        string Units
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(4)]
        bool NoWrap { get; [param: In] set; }
        /// <summary>
        /// Spaces is unsigned 16-bit, so values above 65535 or below zero cannot be passed.
        /// </summary>
        [DispId(5)]
        ushort Spaces { get; [param: In] set; }
        [DispId(6)]
        DISPLAY_FORMAT DisplayFormat { get; [param: In] set; }
    }

    [ComImport, Guid("4F5E7CB3-89FD-4732-9BAB-A9AF11F88211"), TypeIdentifier]
    public interface IUnbounds
    {
        [DispId(1)]
        int Count { get; }
        [DispId(2)]
        void DeleteAll();
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(3)]
        Unbound Add();
        [DispId(4), IndexerName("Unbound")]
        Unbound this[[In] int lIndex] { [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// The destination is passed in as an interface owned by the caller.
        /// </summary>
        [DispId(6)]
        void CopyTo([In][MarshalAs(UnmanagedType.Interface)] Unbounds piunboundsDestination);
        [DispId(10)]
        DynamicInputForm DynamicInputForm { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, Guid("9C04A72B-7E6D-4669-AE88-36FF20757326"), TypeIdentifier]
    public interface IValues
    {
        /// <summary>
        /// Count and the indexes here are short, unlike the int used by the other collections, so a
        /// list is capped at short.MaxValue (32767) entries and callers must cast loop counters.
        /// </summary>
        [DispId(1)]
        short Count { get; }
        [DispId(3), IndexerName("DisplayedValue")]
        string this[[In] short sIndex]
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        [DispId(6)]
        void Add([In][MarshalAs(UnmanagedType.BStr)] string bstrValue);
        [DispId(7)]
        void DeleteAll();
        /// <summary>
        /// StoredValue is an indexed property split into get_ and set_ methods sharing DispId 10;
        /// both must keep the same id and the short index type to reach the same COM member.
        /// </summary>
        [SpecialName]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_StoredValue([In] short sIndex);
        [SpecialName]
        [DispId(10)]
        void set_StoredValue([In] short sIndex, [In][MarshalAs(UnmanagedType.BStr)] string pVal);
    }

    /// <summary>
    /// The first argument is the type library GUID and the second the full type name; both must
    /// match for the enum to unify with the library's own type.
    /// </summary>
    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.LIST_CONTROL_DATA_SOURCE")]
    public enum LIST_CONTROL_DATA_SOURCE
    {
        /// <summary>
        /// Members take implicit values from zero upward, so inserting or reordering members shifts
        /// every later value sent to the library.
        /// </summary>
        LIST_DATA_SOURCE_STATIC,
        LIST_DATA_SOURCE_DEPENDENT_STATIC,
        LIST_DATA_SOURCE_QUERIED,
        /// <summary>
        /// The NUMBER_OF_ member equals the count of real options before it, so loops over options
        /// can stop below it; it is not itself a valid setting.
        /// </summary>
        NUMBER_OF_LIST_CONTROL_DATA_SOURCES
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.LOGICAL_CONTROL_TYPE")]
    public enum LOGICAL_CONTROL_TYPE
    {
        LOGICAL_CONTROL_DISABLED,
        LOGICAL_ENABLE_DISABLE,
        LOGICAL_SHOW_HIDE,
        NUMBER_OF_LOGICAL_CONTROL_TYPES
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.REQUIRED_FIELD")]
    public enum REQUIRED_FIELD
    {
        NOT_REQUIRED,
        REQUIRED_ALWAYS,
        REQUIRED_ONLY_ON_FINAL_VALIDATION,
        NUM_REQUIRED_FIELDS
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.SUMMARY_MODE")]
    public enum SUMMARY_MODE
    {
        SM_ONE_TO_MANY,
        SM_ONE_TO_ONE,
        SM_SELF_REFERENCE,
        NUMBER_OF_SUMMARY_MODES
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.RECORD_SOURCE")]
    public enum RECORD_SOURCE
    {
        CURRENT_RECORD,
        QUERIED_RECORD,
        UNBOUND_RECORD,
        NUMBER_OF_RECORD_SOURCE_TYPES
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.MIN_MAX_TYPE")]
    public enum MIN_MAX_TYPE
    {
        MIN_MAX_IS_DOUBLE,
        MIN_MAX_IS_DATETIME,
        NUMBER_OF_MIN_MAX_TYPES
    }

    [TypeIdentifier("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.SETVALUE_SOURCE")]
    public enum SETVALUE_SOURCE
    {
        SV_STATIC,
        SV_TEMPORARY,
        SV_QUERY,
        SV_NULLIFY,
        SV_CURRENT_RECORD,
        NUMBER_OF_SETVALUE_SOURCES
    }
}
