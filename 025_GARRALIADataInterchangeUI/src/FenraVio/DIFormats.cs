namespace FenraVio
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface onto the library's collection of formats; the GUID and DispIds must match the
    /// COM type library or late-bound calls will reach the wrong members.
    /// </summary>
    [ComImport()]
    [GuidAttribute("36DDCA47-B53F-484A-B4F8-2C50FDE2C93D")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IFormats
    {
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            get;
        }
        
        /// <summary>
        /// The indexer is exposed as Format for languages without indexers; bReadSkipped is
        /// marshalled as VARIANT_BOOL, where true is -1 rather than 1.
        /// </summary>
        [DispId(2)]
        [IndexerNameAttribute("Format")]
        Format this[[In()] int lIndex, [In()] [MarshalAs(UnmanagedType.VariantBool)] bool bReadSkipped]
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// The argument's name matches its type name, so inside the declaration FORMAT_TYPE refers
        /// to the parameter and the enum may need a qualified name.
        /// </summary>
        [DispId(3)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        Format Add([In()][MarshalAsAttribute(UnmanagedType.I4)] FORMAT_TYPE FORMAT_TYPE);
        
        [DispId(4)]
        void WriteFile([In()][MarshalAsAttribute(UnmanagedType.BStr)] string bstrPath);
        
        [DispId(5)]
        void ReadFile([In()][MarshalAsAttribute(UnmanagedType.BStr)] string bstrPath);
        
        [DispId(6)]
        bool Dirty
        {
            [DispId(6)]
            get;
            [DispId(6)]
            [param: In()]
            set;
        }

        /// <summary>
        /// Unlike Count and the indexer, which use int, the index here is a 16-bit short, so
        /// indexes above 32767 cannot be passed.
        /// </summary>
        [DispId(7)]
        void Delete([In()][MarshalAs(UnmanagedType.I2)] short sIndex);
        
        /// <summary>
        /// DispIds 8, 10 and 11 are not declared; later members keep their own numbers so the
        /// dispatch calls stay matched.
        /// </summary>
        [DispId(9)]
        string LibraryName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(9)]
            get; 
            [DispId(9)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(12)]
        bool ReadAll
        {
            [DispId(12)]
            get; 
            [DispId(12)]
            [param:In()]
            set;
        }

    }

    /// <summary>
    /// Gives read-only access to one format; Formats, at DispId 17, returns the collection the
    /// format belongs to.
    /// </summary>
    [ComImport()]
    [GuidAttribute("5DB8EA61-CA65-41A0-9BB2-D3CE5007E5B5")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IFormat
    {
        [DispId(1)]
        FORMAT_TYPE Type
        {
            [DispId(1)]
            [return: MarshalAsAttribute(UnmanagedType.I4)]
            get;
        }

        [DispId(4)]
        DynamicInputForms DynamicInputForms
        {
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            [DispId(4)]
            get;
        }
        
        [DispId(5)]
        int DefaultNumColumns
        {
            [DispId(5)]
            get;
        }

        [DispId(9)]
        string Name
        {
            [DispId(9)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(17)]
        Formats Formats
        {
            [DispId(17)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

    }

    [ComImport()]
    [GuidAttribute("8F64DAAF-63F8-48F1-A072-199E262FE601")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface ISetValuesControl
    {
        /// <summary>
        /// SetValues is read-only, so callers change the object it returns rather than replacing
        /// it.
        /// </summary>
        [DispId(1)]
        SetValues SetValues
        {
            [DispId(1)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

        [DispId(2)]
        bool VisibleAtRuntime
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// RecordSource selects between table and SQL sources; SQLQuery is presumably read only
        /// when the value is SOURCE_SQL.
        /// </summary>
        [DispId(3)]
        RECORD_SOURCE RecordSource
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            set;
        }

        [DispId(4)]
        string SQLQuery
        {
            [DispId(4)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(4)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

    }

    /// <summary>
    /// Settings for an indexing control; the attribute index properties are read-only and report
    /// positions, so they are not set here.
    /// </summary>
    [ComImport()]
    [GuidAttribute("67D1AB1F-C958-4997-B9E2-3043D88366EE")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IIndexingControl
    {
        [DispId(1)]
        bool AllowCreate
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: InAttribute()]
            set;
        }

        [DispId(2)]
        bool UseFormsList
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            set;
        }

        [DispId(3)]
        string DefaultForm
        {
            [DispId(3)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(4)]
        string ForeignKeyField
        {
            [DispId(4)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(4)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(5)]
        TableAttributes TableAttributes
        {
            [DispId(5)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// These indexes report positions among the attributes, so they are valid only while that
        /// attribute list keeps the same order.
        /// </summary>
        [DispId(6)]
        int KeyValueAttributeIndex
        {
            [DispId(6)]
            get;
        }
        
        [DispId(7)]
        int DisplayedAttribute1Index
        {
            [DispId(7)]
            get;
        }

        [DispId(8)]
        int DisplayedAttribute2Index
        {
            [DispId(8)]
            get;
        }

        [DispId(9)]
        Forms Forms
        {
            [DispId(9)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

        [DispId(10)]
        bool EnableBCRMode
        {
            [DispId(10)]
            get;
            [DispId(10)]
            [param: InAttribute()]
            set;
        }

        [DispId(11)]
        REQUIRED_FIELD RequiredField
        {
            [DispId(11)]
            get;
            [DispId(11)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// DispId 12 is not declared; AllowDelete must keep 13 for its dispatch call to match.
        /// </summary>
        [DispId(13)]
        bool AllowDelete
        {
            [DispId(13)]
            get;
            [DispId(13)]
            [param: InAttribute()]
            set;
        }

        [DispId(14)]
        bool EnableCreateLabel
        {
            [DispId(14)]
            get;
            [DispId(14)]
            [param: InAttribute()]
            set;
        }

        [DispId(15)]
        string CreateLabel
        {
            [DispId(15)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(15)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(16)]
        bool AllowOffsetCreate
        {
            [DispId(16)]
            get;
            [DispId(16)]
            [param: InAttribute()]
            set;
        }

        [DispId(17)]
        bool LabelButtons
        {
            [DispId(17)]
            get;
            [DispId(17)]
            [param: InAttribute()]
            set;
        }

        [DispId(18)]
        bool MultilineLabel
        {
            [DispId(18)]
            get;
            [DispId(18)]
            [param: InAttribute()]
            set;
        }

        [DispId(19)]
        ValidationAttributes ValidationAttributes
        {
            [DispId(19)]
            [return: MarshalAsAttribute(UnmanagedType.Interface)]
            get;
        }

        [DispId(20)]
        string RemoveLabel
        {
            [DispId(20)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(20)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(21)]
        string OffsetAddLabel
        {
            [DispId(21)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(21)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(22)]
        LOGICAL_CONTROL_TYPE AddLogicalControlType
        {
            [DispId(22)]
            get;
            [DispId(22)]
            [param: InAttribute()]
            set;
        }

        [DispId(23)]
        string AddLogicalQuery
        {
            [DispId(23)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(23)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(24)]
        bool EnableRFIDReaderMode
        {
            [DispId(24)]
            get;
            [DispId(24)]
            [param: InAttribute()]
            set;
        }

        [DispId(25)]
        bool EnableCableLocMode
        {
            [DispId(25)]
            get;
            [DispId(25)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// Attribute indexes 3 and 4 come at 26 and 27, apart from 1 and 2 at 7 and 8, so the
        /// DispIds must not be renumbered to keep them together.
        /// </summary>
        [DispId(26)]
        int DisplayedAttribute3Index
        {
            [DispId(26)]
            get;
        }

        [DispId(27)]
        int DisplayedAttribute4Index
        {
            [DispId(27)]
            get;
        }

        /// <summary>
        /// ISA_ZERO and ISA_ONE choose whether numbering starts at 0 or 1.
        /// </summary>
        [DispId(28)]
        INDEXING_STARTS_AT IndexingStartsAt
        {
            [DispId(28)]
            get;
            [DispId(28)]
            [param: InAttribute()]
            set;
        }

        [DispId(29)]
        string IndexingAttribute
        {
            [DispId(29)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(29)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(30)]
        bool AutoReindex
        {
            [DispId(30)]
            get;
            [DispId(30)]
            [param: InAttribute()]
            set;
        }

    }

    /// <summary>
    /// DispId 1 is not declared, so Units begins at 2.
    /// </summary>
    [ComImport()]
    [GuidAttribute("EC7745D5-8839-4538-AB04-07E352017E48")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IOffsetMeasurementControl
    {
        [DispId(2)]
        FORMS_DISTANCE_UNITS Units
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            set;
        }

        [DispId(3)]
        REQUIRED_FIELD RequiredField
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            set;
        }

        [DispId(4)]
        bool AllowEdit
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// Uses CF_OFFSET_MEASUREMENT_TYPE; with DIST_N_and_E as the unit, either an N or an E
        /// distance fully defines the end offset.
        /// </summary>
        [DispId(5)]
        CF_OFFSET_MEASUREMENT_TYPE MeasurementType
        {
            [DispId(5)]
            get;
            [DispId(5)]
            [param: InAttribute()]
            set;
        }

    };

    [ComImport()]
    [GuidAttribute("CB7E51CF-7030-478C-A9E6-51F39B0DDEF1")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IRROffsetControl
    {
        /// <summary>
        /// DispId 2 is not declared, so UndoLabel is at 3.
        /// </summary>
        [DispId(1)]
        REQUIRED_FIELD RequiredField
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In()]
            set;
        }

        [DispId(3)]
        string UndoLabel
        {
            [DispId(3)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }


    }

    /// <summary>
    /// Base view shared by all input controls; Type reports an INPUT_CONTROL_TYPE, which numbers
    /// from INPUT_OFFSET_MEASUREMENT onward one lower than CF_INPUT_CONTROL_TYPE.
    /// </summary>
    [ComImport()]
    [GuidAttribute("AE00EDC8-BE65-4B80-A89F-D3D495B877E6")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IInputControl
    {
        [DispId(1)]
        INPUT_CONTROL_TYPE Type
        {
            [DispId(1)]
            get;
        }

        [DispId(2)]
        string Label
        {
            [DispId(2)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Position and size are 16-bit shorts, so each value must lie between -32768 and 32767.
        /// </summary>
        [DispId(3)]
        short Left
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            set;
        }

        [DispId(4)]
        short Top
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: InAttribute()]
            set;
        }

        [DispId(5)]
        short Width
        {
            [DispId(5)]
            get;
            [DispId(5)]
            [param: InAttribute()]
            set;
        }

        [DispId(6)]
        short Height
        {
            [DispId(6)]
            get;
            [DispId(6)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// Copies this control's settings onto a destination that already exists, so the caller
        /// must create the destination first.
        /// </summary>
        [DispId(9)]
        void CopyTo([In()] [MarshalAsAttribute(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
        
        /// <summary>
        /// MinHeight, MinWidth and IncHeight are read-only limits; size values set through Height
        /// and Width are expected to respect them.
        /// </summary>
        [DispId(10)]
        short MinHeight
        {
            [DispId(10)]
            get;
        }

        [DispId(11)]
        short MinWidth
        {
            [DispId(11)]
            get;
        }

        [DispId(12)]
        short IncHeight
        {
            [DispId(12)]
            get;
        }

        /// <summary>
        /// Index is a short, like the sIndex passed to IFormats.Delete.
        /// </summary>
        [DispId(15)]
        short Index
        {
            [DispId(15)]
            get;
            [DispId(15)]
            [param: InAttribute()]
            set;
        }

        [DispId(16)]
        LOGICAL_CONTROL_TYPE LogicalControlType
        {
            [DispId(16)]
            get;
            [DispId(16)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// LogicalQuery pairs with LogicalControlType in the same way AddLogicalQuery pairs with
        /// AddLogicalControlType on the indexing control.
        /// </summary>
        [DispId(17)]
        string LogicalQuery
        {
            [DispId(17)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(17)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(18)]
        bool OptionalControl
        {
            [DispId(18)]
            get;
            [DispId(18)]
            [param: InAttribute()]
            set;
        }

        [DispId(19)]
        bool SaveDisabledControl
        {
            [DispId(19)]
            get;
            [DispId(19)]
            [param: InAttribute()]
            set;
        }

        [DispId(20)]
        bool DisplayRuntimeAliasLabel
        {
            [DispId(20)]
            get;
            [DispId(20)]
            [param: InAttribute()]
            set;
        }

    }

    [ComImport()]
    [GuidAttribute("D58EB682-9543-4416-A6B6-DD23239DA578")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IRecordSource
    {
        /// <summary>
        /// Has the same RecordSource and SQLQuery as ISetValuesControl, but at DispIds 1 and 2
        /// rather than 3 and 4, so dispatch calls cannot use one interface's ids for the other.
        /// </summary>
        [DispId(1)]
        RECORD_SOURCE RecordSource
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: InAttribute()]
            set;
        }
        [DispId(2)]
        string SQLQuery
        {
            [DispId(2)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(3)]
        string TableAttribute
        {
            [DispId(3)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

    }

    /// <summary>
    /// DispId 1 is not declared, so RequiredField begins at 2.
    /// </summary>
    [ComImport()]
    [GuidAttribute("6AEE9280-D7B9-4447-9567-BBF468460C22")]
    [TypeIdentifierAttribute()]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IPictureControl
    {
        [DispId(2)]
        REQUIRED_FIELD RequiredField
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            set;
        }

        [DispId(3)]
        bool ReadOnly
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: InAttribute()]
            set;
        }
        [DispId(4)]
        bool SaveDocumentNameToAttribute
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: InAttribute()]
            set;
        }

        [DispId(5)]
        bool RequireDocumentName
        {
            [DispId(5)]
            get;
            [DispId(5)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// DocumentNameAttribute names the attribute that gets the document name, which is used
        /// when SaveDocumentNameToAttribute is true.
        /// </summary>
        [DispId(6)]
        string DocumentNameAttribute
        {
            [DispId(6)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(6)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

        [DispId(7)]
        bool AllowAllAttachmentTypes
        {
            [DispId(7)]
            get;
            [DispId(7)]
            [param: InAttribute()]
            set;
        }

        [DispId(8)]
        bool PromptForPictureName
        {
            [DispId(8)]
            get;
            [DispId(8)]
            [param: InAttribute()]
            set;
        }

        [DispId(9)]
        string CameraResolution
        {
            [DispId(9)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [DispId(9)]
            [param: InAttribute()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }

    }

    /// <summary>
    /// Identifies this local enum with the library type of the same name through its scope GUID and
    /// full name, so the scope and name strings must match exactly.
    /// </summary>
    [TypeIdentifierAttribute("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.INPUT_CONTROL_DATA_SOURCE")]
    public enum INPUT_CONTROL_DATA_SOURCE
    {
        DATA_SOURCE_STATIC = 0,
        DATA_SOURCE_DEPENDENT_FEATURE = 1,
        DATA_SOURCE_DYNAMIC = 2,
        /// <summary>
        /// NUMBER_OF_ entries count the valid members, here 3; they are bounds, not real sources.
        /// </summary>
        NUMBER_OF_INPUT_CONTROL_DATA_SOURCES = 3,
    }

    [TypeIdentifierAttribute("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.INPUT_CONTROL_DATA_TARGET")]
    public enum INPUT_CONTROL_DATA_TARGET
    {
        DATA_TARGET_STATIC = 0,
        DATA_TARGET_DATABASE = 1,
        NUMBER_OF_INPUT_CONTROL_DATA_TARGETS = 2,
    }

    [TypeIdentifierAttribute("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.INDEXING_STARTS_AT")]
    public enum INDEXING_STARTS_AT
    {
        /// <summary>
        /// ISA_ZERO and ISA_ONE are the real values, and NUM_INDEXING_STARTS_AT at 2 only counts
        /// them.
        /// </summary>
        ISA_ZERO = 0,
        ISA_ONE = 1,
        NUM_INDEXING_STARTS_AT = 2,
    }

    [TypeIdentifierAttribute("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.INPUT_CONTROL_TYPE")]
    public enum INPUT_CONTROL_TYPE
    {
        INPUT_CALCULATION = 0,
        INPUT_CALCULATED_AREA = 1,
        INPUT_CALCULATED_LENGTH = 2,
        INPUT_COMBOBOX = 3,
        INPUT_EDIT = 4,
        INPUT_CHECKBOX = 5,
        INPUT_COORDINATE = 6,
        INPUT_GROUPBOX = 7,
        INPUT_RADIO = 8,
        INPUT_TEXT = 9,
        INPUT_ATTACHMENT = 10,
        INPUT_NARRATIVE = 11,
        INPUT_SUMMARY = 12,
        /// <summary>
        /// INPUT_OFFSET_MEASUREMENT is 13 here but 14 in CF_INPUT_CONTROL_TYPE, so converting
        /// between the two by value is wrong from this member onward.
        /// </summary>
        INPUT_OFFSET_MEASUREMENT = 13,
        INPUT_PICTURE = 14,
        INPUT_SETVALUES = 15,
        INPUT_ASTM_F2897_DECODER = 16,
        INPUT_BOREHOLE = 17,
        INPUT_EXTERNAL_APP = 18,
        INPUT_INDEXING = 19,
        INPUT_RROFFSET = 20,
        /// <summary>
        /// NUMBER_OF_INPUT_CONTROL_TYPES at 21 counts the types above; it matches no control, and
        /// any new type goes before it.
        /// </summary>
        NUMBER_OF_INPUT_CONTROL_TYPES = 21,
    }

    [TypeIdentifierAttribute("6debee84-f2e7-4ef0-b8fe-06e0675d1cd8", "FenraVio.INPUT_FORM_TYPE")]
    public enum INPUT_FORM_TYPE
    {
        /// <summary>
        /// Separates forms that come from the library from custom forms; NUMBER_OF_INPUT_FORM_TYPES
        /// only counts them.
        /// </summary>
        LIBRARY_FORM = 0,
        CUSTOM_FORM = 1,
        NUMBER_OF_INPUT_FORM_TYPES = 2,
    }
}
