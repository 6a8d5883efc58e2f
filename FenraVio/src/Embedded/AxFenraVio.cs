/*
 * Declares managed views of COM objects for dynamic input forms and their controls, so .NET code
 * can call them through runtime-callable wrappers. Each interface carries the GUID it is matched
 * against, and each member carries a dispatch ID that late-bound callers use through IDispatch.
 * Every control interface here except ICustomInputFormCtrl extends IInputControl and adds typed
 * settings such as required-field mode, units and auto-calculation, with strings marshaled as
 * BSTR. A dynamic form exposes a collection of nested forms, which are indexed by a 16-bit
 * position.
 */
namespace FenraVio {
    using System.Runtime.InteropServices;
    using FenraVio;


    

    
    
    /// <summary>
    /// The values 0 to 2 are set explicitly, so they stay fixed across the COM boundary even if the
    /// members are reordered in source.
    /// </summary>
    public enum DISPLAY_FORMAT {

        
        DF_STANDARD = 0,

        
        DF_NUMERIC_AS_STATION = 1,

        
        DF_I64_HEX = 2,

        
        /// <summary>
        /// This is not a format but the count of the three formats above it. A new format would
        /// take the value 3, and this member would then rise to 4.
        /// </summary>
        NUMBER_OF_DISPLAY_FORMATS = 3,
    }
    
    
    

    /// <summary>
    /// No InterfaceType attribute is given, so the interop default of a dual interface applies and
    /// vtable slots follow declaration order, not DispId order. Init has DispId 1 but is declared
    /// sixth, so reordering these members would send early-bound calls to the wrong method.
    /// </summary>
    [ComImport()]
    [Guid("3D10F17A-B1D7-4017-B770-C14272AE7AD7")]
    public interface ICustomInputFormCtrl {

        [DispId(2)]
        void SelectCtrl([In] short sIndex);

        [DispId(3)]
        void SelectTab([In] short sTabIndex);

        [DispId(4)]
        void SelectTabAndCtrl([In] short sTabIndex, [In] short sCtrlIndex);

        [DispId(6)]
        void ReleaseAllSelectedCtrls();

        [DispId(7)]
        void SelectTabAndReleaseAllSelectedCtrls([In] short sTabIndex);

        /// <summary>
        /// The parent handle crosses COM as a 32-bit int tagged OLE_HANDLE for the type library.
        /// The form is passed as an interface pointer rather than as a copy.
        /// </summary>
        [DispId(1)]
        bool Init([In][ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableParent, [In][MarshalAs(UnmanagedType.Interface)] DynamicInputForm piinputdynamicinputform);

        [DispId(5)]
        void SelectTabCtrl([In] short sIndex);
    }

    [ComImport()]
    [Guid("544F7253-4A9A-4995-8515-0107F21B671A")]
    public interface IASTMF2897DecoderControl : IInputControl {

        /// <summary>
        /// Both the getter's return and the setter's value carry BSTR marshaling, so the interop
        /// layer converts to and from System.String on each call.
        /// </summary>
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string TableAttribute { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(3)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("261024A4-36C4-45E3-A541-89380189D2DD")]
    public interface IAttachmentControl : IInputControl {

        [DispId(2)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(3)]
        bool ReadOnly { get; [param: In] set; }

        [DispId(4)]
        bool WrapTextDisplay { get; [param: In] set; }

        [DispId(5)]
        bool DisplayFriendlyName { get; [param: In] set; }

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string FriendlyNameAttribute { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(7)]
        int SpacesAfterLabel { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("6D4F7350-B93C-458A-BD27-42999B98BD96")]
    public interface IBoreholeControl : IInputControl {

        [DispId(1)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("070EF26C-57AA-47FB-8F98-F3DC61678D78")]
    public interface ICalculatedAreaControl : IInputControl {

        [DispId(2)]
        FORMS_AREA_UNITS Units { get; [param: In] set; }

        [DispId(3)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(4)]
        bool AutoCalculate { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("F0D4EA36-464C-4A25-824E-98232C24801B")]
    public interface ICalculatedLengthControl : IInputControl {

        [DispId(2)]
        FORMS_DISTANCE_UNITS Units { get; [param: In] set; }

        [DispId(3)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(4)]
        bool AutoCalculate { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("AF3032EC-DD56-404F-B553-CF788FF0778F")]
    public interface ICalculationControl : IInputControl {

        [DispId(1)]
        bool AutoCalculate { get; [param: In] set; }

        [DispId(3)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Equation { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Units { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }
    }

    /// <summary>
    /// DispIds skip 3, 7 and 15, and late-bound calls use these exact numbers, so renumbering any
    /// member would break dispatch callers.
    /// </summary>
    [ComImport()]
    [Guid("EEB06497-CCD1-4797-A2E2-F0208FD345FA")]
    public interface IComboBoxControl : IInputControl {

        [DispId(1)]
        COMBO_CONTROL_TYPE Type { get; [param: In] set; }

        [DispId(2)]
        LIST_CONTROL_DATA_SOURCE ListDataSource { get; [param: In] set; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ListDatabaseField { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(5)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Units { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Values and TableAttributes are get-only, so their collection objects can be reached
        /// through this interface but not replaced.
        /// </summary>
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.Values Values { get; }

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.TableAttributes TableAttributes { get; }

        [DispId(10)]
        int DisplayedValueAttributeIndex { get; }

        [DispId(11)]
        int StoredValueAttributeIndex { get; }

        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ListSQLQuery { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ListDependentTable { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string BlankDisplayNamePrefix { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(16)]
        bool AutoSelect { get; [param: In] set; }

        [DispId(17)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string NullEntry { get; }

        [DispId(18)]
        bool SortList { get; [param: In] set; }

        [DispId(19)]
        bool SortAscending { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("23ACC936-874A-4681-A1C6-2A0E31C6E138")]
    public interface ICoordinateControl : IInputControl {

        [DispId(1)]
        INPUT_CONTROL_DATA_TARGET DataTarget { get; [param: In] set; }

        [DispId(3)]
        COORDINATE_LOCATION Location { get; [param: In] set; }

        [DispId(4)]
        bool NoWrap { get; [param: In] set; }

        [DispId(5)]
        COORDINATE_DISPLAY Display { get; [param: In] set; }
    }

    
    /// <summary>
    /// Both members are get-only interface pointers, so a caller can read the tabs and controls
    /// through this interface but cannot swap either collection.
    /// </summary>
    [ComImport()]
    [Guid("B265D9E7-8729-425F-A5D1-EDFD19CCEB13")]
    public interface ICustomForm {

        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.FormTabs FormTabs { get; }

        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InputControls InputControls { get; }
    }

    /// <summary>
    /// DispIds are 1, 4, 5, 10, 11 and 14 to 18; dispatch callers depend on these exact values, not
    /// on declaration order.
    /// </summary>
    [ComImport()]
    [Guid("E500D1B4-0BD8-4B4C-BA72-EABB034D0938")]
    public interface IDynamicInputForm {

        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Label { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        
        [DispId(4)]
        INPUT_FORM_TYPE Type { get; [param: In] set; }

        
        /// <summary>
        /// The destination is passed in as an existing interface pointer, so the caller supplies
        /// the target form and nothing new is returned.
        /// </summary>
        [DispId(5)]
        void CopyTo([MarshalAs(UnmanagedType.Interface)] FenraVio.DynamicInputForm pdynmaicinputformDestination);

        
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.DynamicInputForms DynamicInputForms { get; }

        
        /// <summary>
        /// A 64-bit unsigned value, so it cannot hold a negative amount and maps to an unsigned
        /// 64-bit integer on the COM side.
        /// </summary>
        [DispId(11)]
        ulong MinRequiredMemory { get; [param: In] set; }

        
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Unbounds Unbounds { get; }

        
        [DispId(15)]
        bool EnableNew { get; [param: In] set; }

        [DispId(16)]
        bool EnableRFIDReaderMode { get; [param: In] set; }

        [DispId(17)]
        bool EnableGPSStatusBar { get; [param: In] set; }

        [DispId(18)]
        bool EnableBCRMode { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("DF5F5412-2677-41E8-99CA-8CCD52E33F48")]
    public interface IDynamicInputForms {

        
        /// <summary>
        /// Count and every index parameter in this collection are 16-bit shorts, so positions are
        /// limited to the short range, at most 32767.
        /// </summary>
        [DispId(1)]
        short Count { get; }

        
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.DynamicInputForm Add();

        
        [DispId(5)]
        void MoveUp([In] short sIndex);

        
        [DispId(6)]
        void MoveBack([In] short sIndex);

        
        [DispId(7)]
        void Delete([In] short sIndex);

        
        /// <summary>
        /// IndexerName makes this indexer appear as a property named DynamicInputForm instead of
        /// Item. Because bReadSkipped defaults to false, C# callers may pass only the index, as in
        /// forms[2], which means forms[2, false].
        /// </summary>
        [DispId(10)]
        [System.Runtime.CompilerServices.IndexerName("DynamicInputForm")]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.DynamicInputForm this[[In] short sIndex, [In] bool bReadSkipped = false] { get; }

        
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Interface)]
        FenraVio.Format Format { get; }
    }

    

    [ComImport()]
    [Guid("86EC00B1-05F5-4568-AF68-85A83C34703A")]
    public interface IEditControl : IInputControl {

        
        [DispId(1)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string TableAttribute { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string Units { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(3)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(4)]
        bool Multiline { get; [param: In] set; }

        /// <summary>
        /// Min and max checking each have their own flag, separate from the double bounds at
        /// DispIds 7 and 8 and from MinMaxType at DispId 9.
        /// </summary>
        [DispId(5)]
        bool ValidateMin { get; [param: In] set; }

        [DispId(6)]
        bool ValidateMax { get; [param: In] set; }

        [DispId(7)]
        double MinValue { get; [param: In] set; }

        [DispId(8)]
        double MaxValue { get; [param: In] set; }
        
        [DispId(9)]
        MIN_MAX_TYPE MinMaxType { get; [param: In] set; }
    }

    [ComImport()]
    [Guid("23A2B8F6-BB71-40E5-9602-B965F59FD7B6")]
    public interface IExternalAppControl : IInputControl {

        [DispId(2)]
        REQUIRED_FIELD RequiredField { get; [param: In] set; }

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ExternalAppPCPath { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ExternalAppWMPath { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ExternalAppTitle { get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Get-only, so the upload attribute set is reached through the returned object and cannot
        /// be replaced through this interface.
        /// </summary>
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ValidationAttributes UploadAttributes { get; }
    }
}
