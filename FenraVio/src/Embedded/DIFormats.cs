/*
 * Declares dual COM interfaces imported by GUID, so managed code can drive a native forms
 * component either through early-bound vtable calls or late-bound IDispatch calls by DispId.
 * IFormats is a collection that is counted, indexed, grown with Add, pruned with Delete or
 * DeleteAll, and persisted through WriteFile, ReadFile and WriteRegistry, with Dirty and ReadAll
 * as shared flags. Each IFormat reports its type, name and column count, and reads or writes
 * itself through a CSVFile at a given nesting level. ISetValuesControl, IIndexingControl,
 * IOffsetMeasurementControl, IRROffsetControl and IPictureControl extend IInputControl, while
 * IRecordSource stands alone. Because the interfaces are dual, member declaration order must match
 * the native vtable, so members must not be reordered, inserted or removed.
 */
namespace FenraVio
{
    using System;
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The GUID must equal the native interface ID, because casting a runtime-callable wrapper to
    /// this interface issues QueryInterface for it. A mismatch makes the cast fail with
    /// InvalidCastException.
    /// </summary>
    [ComImport()]
    [GuidAttribute("36DDCA47-B53F-484A-B4F8-2C50FDE2C93D")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IFormats
    {
        /// <summary>
        /// Count is read-only, so callers change the collection through its methods rather than
        /// through this value.
        /// </summary>
        [DispId(1)]
        int Count
        {
            [DispId(1)]
            get;
        }
        
        /// <summary>
        /// IndexerNameAttribute gives the indexer the metadata name Format instead of Item.
        /// bReadSkipped is marshaled as VARIANT_BOOL, where true is -1 and false is 0. Because it
        /// defaults to false, a C# caller can write formats[i] with a single argument.
        /// </summary>
        [DispId(2)]
        [IndexerNameAttribute("Format")]
        Format this[[In()] int lIndex, [In()] [MarshalAs(UnmanagedType.VariantBool)] bool bReadSkipped = false]
        {
            // The returned COM interface pointer is wrapped for managed use and typed as Format.
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(2)]
            get;
        }

        /// <summary>
        /// FORMAT_TYPE is passed as a 4-byte integer, which is the usual size of a native enum. The
        /// new format comes back as an interface pointer.
        /// </summary>
        [DispId(3)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        Format Add([In()][MarshalAsAttribute(UnmanagedType.I4)] FORMAT_TYPE FORMAT_TYPE);
        
        /// <summary>
        /// The path is passed as a BSTR. The marshaler allocates it for the call and frees it
        /// afterwards, so the native side does not keep it.
        /// </summary>
        [DispId(4)]
        void WriteFile([In()][MarshalAsAttribute(UnmanagedType.BStr)] string bstrPath);
        
        /// <summary>
        /// PreserveSig is not set, so a failing HRESULT from the native side surfaces as a
        /// COMException or a mapped .NET exception instead of a return code.
        /// </summary>
        [DispId(5)]
        void ReadFile([In()][MarshalAsAttribute(UnmanagedType.BStr)] string bstrPath);
        
        /// <summary>
        /// This bool carries no MarshalAs. On a COM interface method the default for bool is
        /// already VARIANT_BOOL, so it is marshaled the same way as the indexer's explicit flag.
        /// </summary>
        [DispId(6)]
        bool Dirty
        {
            [DispId(6)]
            get;
            // On a dual interface the getter and setter take two consecutive vtable slots in
            // declared order, so get must stay before set.
            [DispId(6)]
            [param: In()]
            set;
        }

        /// <summary>
        /// The index is a 16-bit short marshaled as I2, narrower than the int used by Count and the
        /// indexer. Values above 32767 therefore cannot be passed here.
        /// </summary>
        [DispId(7)]
        void Delete([In()][MarshalAs(UnmanagedType.I2)] short sIndex);
        
        /// <summary>
        /// DispId 9 is declared between 7 and 12, and 8 comes later. Dispatch IDs need not run in
        /// order, but the vtable follows declaration order, so this sequence must stay as it is.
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

        /// <summary>
        /// DeleteAll takes no arguments and returns nothing, so a failing HRESULT, raised as an
        /// exception, is its only signal of failure.
        /// </summary>
        [DispId(8)]
        void DeleteAll();

        [DispId(10)]
        void WriteRegistry([In, MarshalAs(UnmanagedType.BStr)] string bstrLibraryPath);
    }

    /// <summary>
    /// IFormat links back to its collection through Formats and exposes DynamicInputForms. Both
    /// getters hand back COM interface pointers wrapped for managed use.
    /// </summary>
    [ComImport()]
    [GuidAttribute("5DB8EA61-CA65-41A0-9BB2-D3CE5007E5B5")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IFormat
    {
        /// <summary>
        /// Type arrives as a 4-byte integer and is converted to FORMAT_TYPE. The conversion does
        /// not check that the value is a defined member.
        /// </summary>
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

        /// <summary>
        /// Init takes a format type and a 16-bit unsigned revision in the range 0 to 65535.
        /// FORMAT_TYPE has no MarshalAs here, so it travels as the enum's underlying integer.
        /// </summary>
        [DispId(7)]
        void Init([In] FORMAT_TYPE FORMAT_TYPE, [In] ushort wRevision);

        /// <summary>
        /// WriteFile, ReadFile, SkipToEndOfFormat and ReadFormat share one shape: a CSVFile
        /// interface pointer and a short level. A caller can pass the same open file and level
        /// either to read a format or to step over it.
        /// </summary>
        [DispId(10)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        [DispId(11)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        [DispId(12)]
        void SkipToEndOfFormat([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// The first parameter keeps the name __MIDL__IFormat0000. COM calls are positional, so the
        /// name has no effect on marshaling.
        /// </summary>
        [DispId(13)]
        void ReadFormat([In, MarshalAs(UnmanagedType.Interface)] CSVFile __MIDL__IFormat0000, [In] short sLevel);
    }

    /// <summary>
    /// RecordSource and SQLQuery here take the same types as the like-named members of
    /// IRecordSource. They are separate members of this interface, at DispIds 3 and 4 rather than 1
    /// and 2.
    /// </summary>
    [ComImport()]
    [GuidAttribute("8F64DAAF-63F8-48F1-A072-199E262FE601")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface ISetValuesControl : IInputControl
    {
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
    /// Members with only a get accessor, such as TableAttributes, Forms, ValidationAttributes and
    /// the attribute indexes, cannot be assigned from managed code. Assigning them is a compile
    /// error.
    /// </summary>
    [ComImport()]
    [GuidAttribute("67D1AB1F-C958-4997-B9E2-3043D88366EE")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IIndexingControl : IInputControl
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
        /// DispId 12 is absent between RequiredField (11) and AllowDelete (13). Dispatch IDs need
        /// not be contiguous, but inserting a member here would shift every later vtable slot.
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
        /// DisplayedAttribute1Index and 2Index sit at DispIds 7 and 8, while 3 and 4 sit at 26 and
        /// 27, after the other members. They must stay in these declared positions and not be
        /// grouped with the first two.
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
        /// Like the other enum-typed members here, IndexingStartsAt has no MarshalAs and travels as
        /// its underlying integer.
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
    /// Members start at DispId 2. The declaration ends with a semicolon after its closing brace,
    /// which C# accepts and ignores.
    /// </summary>
    [ComImport()]
    [GuidAttribute("EC7745D5-8839-4538-AB04-07E352017E48")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IOffsetMeasurementControl : IInputControl
    {
        /// <summary>
        /// FORMS_DISTANCE_UNITS values run from 1 to 24, with DIST_CM aliasing DIST_CENTIMET (6)
        /// and DISTANCE_UNITS_COUNT at 25. Zero is not a named member, so a default-initialized
        /// value of this type holds no defined unit.
        /// </summary>
        [DispId(2)]
        FORMS_DISTANCE_UNITS Units
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: InAttribute()]
            set;
        }

        /// <summary>
        /// REQUIRED_FIELD has only NOT_REQUIRED (0) and REQUIRED (1), so an unset value of 0 means
        /// not required.
        /// </summary>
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

    /// <summary>
    /// There are only two members, RequiredField at DispId 1 and UndoLabel at DispId 3; DispId 2 is
    /// skipped.
    /// </summary>
    [ComImport()]
    [GuidAttribute("CB7E51CF-7030-478C-A9E6-51F39B0DDEF1")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IRROffsetControl : IInputControl
    {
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
    /// IRecordSource pairs RecordSource with SQLQuery and TableAttribute. RECORD_SOURCE has
    /// SOURCE_TABLE (0) and SOURCE_SQL (1), so a zero value selects the table source.
    /// </summary>
    [ComImport()]
    [GuidAttribute("D58EB682-9543-4416-A6B6-DD23239DA578")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IRecordSource
    {
        [DispId(1)]
        RECORD_SOURCE RecordSource
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: InAttribute()]
            set;
        }
        /// <summary>
        /// On set, a null managed string is marshaled as a null BSTR.
        /// </summary>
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
    /// Every member here has both a getter and a setter. DocumentNameAttribute and CameraResolution
    /// are BSTR strings, and the rest are booleans apart from RequiredField.
    /// </summary>
    [ComImport()]
    [GuidAttribute("6AEE9280-D7B9-4447-9567-BBF468460C22")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    public interface IPictureControl : IInputControl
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

        /// <summary>
        /// CameraResolution is typed as a string rather than numbers. The managed declaration does
        /// no parsing, so its format is whatever the native side accepts.
        /// </summary>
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





}
