// Added: what tlbimp writes for the FenraVio type library and the repo lacks. The coclass
// interfaces ("X" for "XClass : IX, X") carry the IID of their default interface; the interfaces
// below whose IID is recorded nowhere in the repo are plain (not ComImport) and hold the members
// their coclass declares with a DispId (INarrativeControl, IGroupBoxControl, IRadioControl: none
// recorded, so they are empty).
namespace FenraVio
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares the managed interfaces through which FenraVio forms, tabs, controls and their data
    /// objects are typed and called. Each member of the I-prefixed interfaces at the top carries a
    /// DispId, the dispatch ID a late-bound call uses, so each number has to match the member the
    /// COM object exposes. Each interface below pairs a default interface with, in most cases, an
    /// _Event interface. Where one has ComImport with CoClass, C# turns `new X()` into creation of
    /// the named class, and its Guid is the IID asked for when a COM object is cast to it. The ones
    /// without ComImport cannot be created with `new` and name no IID.
    /// </summary>
    [TypeLibType(4160)]
    public interface IGroupBoxCtrl
    {
        /// <summary>
        /// Init takes the input control as a COM interface pointer and is the interface's only
        /// member, at DispId 1.
        /// </summary>
        [DispId(1)]
        void Init([In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
    }

    [TypeLibType(4160)]
    public interface IEditCtrl
    {
        /// <summary>
        /// The map window and both table handles travel as 32-bit ints tagged with the OLE_HANDLE
        /// alias, so a handle value wider than 32 bits does not fit. The bool goes as the COM
        /// boolean that interop uses by default for interface methods.
        /// </summary>
        [DispId(1)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);

        /// <summary>
        /// Read-only: the getter is the only accessor, and it returns the control as an interface
        /// pointer under DispId 2.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeLibType(4160)]
    public interface IEquation
    {
        /// <summary>
        /// The equation text crosses as a BSTR and the answer comes back as a bool, under DispId 1
        /// for late-bound calls.
        /// </summary>
        [DispId(1)]
        bool ValidateParens([In, MarshalAs(UnmanagedType.BStr)] string bstrEquation);

        /// <summary>
        /// Takes the same table handle, record and scratch-pad handle trio as the Init methods of
        /// IEditCtrl and IExternalAppCtrl, then the equation text, and returns a double.
        /// </summary>
        [DispId(2)]
        double Evaluate([In, ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_pdbtableScratchpad, [In, MarshalAs(UnmanagedType.BStr)] string bstrEquation);
    }

    [TypeLibType(4160)]
    public interface IExternalAppCtrl
    {
        /// <summary>
        /// Same parameters as IEditCtrl.Init, less the map window handle in front and plus a
        /// LorreDex.GlobalData object at the end.
        /// </summary>
        [DispId(1)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);

        /// <summary>
        /// Same DispId 2 getter as IEditCtrl, so code holding either interface reads the control
        /// the same way.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeLibType(4160)]
    public interface IFormTabCtrl
    {
        /// <summary>
        /// The tab collection arrives through FormTabs, one of the plain, non-ComImport interfaces
        /// in this file, and Init reports a bool.
        /// </summary>
        [DispId(1)]
        bool Init([In, MarshalAs(UnmanagedType.Interface)] FormTabs piformtabs);

        /// <summary>
        /// Tab and control indexes are 16-bit shorts here, as in IFormTabs.
        /// </summary>
        [DispId(2)]
        void SelectTab([In] short sIndex);

        [DispId(3)]
        void SelectTabAndCtrl([In] short sTabIndex, [In] short sCtrlIndex);

        /// <summary>
        /// DispId 4 is not used by this interface, so the numbers jump from 3 to 5. A new member
        /// must not take a number the COM object already gives to something else.
        /// </summary>
        [DispId(5)]
        void UpdateTab([In] short sTabIndex);

        [DispId(6)]
        void SelectTabAndReleaseAllSelectedCtrls([In] short sTabIndex);

        /// <summary>
        /// The four Update...Listener methods share one shape: a short index in and a bool out,
        /// with DispIds 7 to 10.
        /// </summary>
        [DispId(7)]
        bool UpdateRFIDListener([In] short sIndex);

        [DispId(8)]
        bool UpdateCableLocListener([In] short sIndex);

        [DispId(9)]
        bool UpdateOffsetListener([In] short sIndex);

        [DispId(10)]
        bool UpdateBCRListener([In] short sIndex);
    }

    [TypeLibType(4160)]
    public interface IFormTabs
    {
        /// <summary>
        /// Reading and writing take a CSVFile, whose `new` creates CSVFileClass, and a short
        /// sLevel.
        /// </summary>
        [DispId(2)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        [DispId(3)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// Returns the new Tab as an interface pointer. No argument names or places it.
        /// </summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Tab Add();

        /// <summary>
        /// Indexes, counts and positions in this collection are all shorts.
        /// </summary>
        [DispId(6)]
        void Delete([In] short sIndex);

        [DispId(7)]
        void DeleteAll();

        /// <summary>
        /// Unlike the other parameters here, the destination carries no [In] attribute, which for a
        /// by-value parameter is the same default direction. Its type is the FormTabs interface
        /// declared below.
        /// </summary>
        [DispId(8)]
        void CopyTo([MarshalAs(UnmanagedType.Interface)] FormTabs pformtabsDestination);

        /// <summary>
        /// MoveForward and MoveBack take DispIds 10 and 11 after CopyTo's 8, so 9 is unused in this
        /// interface.
        /// </summary>
        [DispId(10)]
        void MoveForward([In] short sIndex);

        [DispId(11)]
        void MoveBack([In] short sIndex);

        /// <summary>
        /// Count takes DispId 1 and the indexer 4 although both come last, so member order in the
        /// interface does not set the IDs.
        /// </summary>
        [DispId(1)]
        short Count { get; }

        /// <summary>
        /// IndexerName makes the indexer's metadata property name Tab rather than Item; that is the
        /// name reflection and other .NET languages see. The getter returns the tab as an interface
        /// pointer.
        /// </summary>
        [DispId(4), System.Runtime.CompilerServices.IndexerName("Tab")]
        Tab this[[In] short sIndex] { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [TypeLibType(4160)]
    public interface IForms
    {
        /// <summary>
        /// Takes the same CSVFile and short level pair as IFormTabs.ReadFile, but at DispId 4,
        /// since this interface numbers its members on its own.
        /// </summary>
        [DispId(4)]
        void ReadFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        [DispId(5)]
        void WriteFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// Adds a form by name only: the name crosses as a BSTR and nothing comes back.
        /// </summary>
        [DispId(6)]
        void Add([In] [MarshalAs(UnmanagedType.BStr)] string bstrFormName);

        [DispId(7)]
        void DeleteAll();

        [DispId(8)]
        void Delete([In] short sIndex);

        /// <summary>
        /// Here the destination is marked [In], unlike in IFormTabs.CopyTo.
        /// </summary>
        [DispId(9)]
        void CopyTo([In] [MarshalAs(UnmanagedType.Interface)] Forms piformsDestination);

        [DispId(1)]
        short Count { get; }

        /// <summary>
        /// The indexer's metadata name is FormName, and each index gives back a form name string,
        /// not a form object.
        /// </summary>
        [DispId(3), System.Runtime.CompilerServices.IndexerName("FormName")]
        string this[[In] short sIndex] { [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// Declares no members, as do IGroupBoxControl and IRadioControl below, so a reference of any
    /// of these types allows no calls beyond those of System.Object.
    /// </summary>
    [TypeLibType(4160)]
    public interface INarrativeControl { }

    [TypeLibType(4160)]
    public interface IGroupBoxControl { }

    [TypeLibType(4160)]
    public interface IRadioControl { }

    /// <summary>
    /// Empty body: every member comes from ICSVFile. This interface only adds the IID and the class
    /// that `new CSVFile()` creates.
    /// </summary>
    [ComImport, Guid("8FE8B6A2-91BA-453A-B152-141B47081EED"), CoClass(typeof(CSVFileClass))]
    public interface CSVFile : ICSVFile { }

    [ComImport, Guid("7CECC717-3CED-4098-AB3F-4657ED89590C"), CoClass(typeof(CalculatedAreaClass))]
    public interface CalculatedArea : ICalculatedArea { }

    /// <summary>
    /// Every ...Control interface in this file extends IInputControl and carries the same Guid, so
    /// a cast to any of them asks the COM object for the same IID. They differ only in the CoClass
    /// that `new` creates.
    /// </summary>
    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(CalculatedAreaControlClass))]
    public interface CalculatedAreaControl : IInputControl, _IInputControlEvents_Event { }

    /// <summary>
    /// Each ...Ctrl interface adds _IInputFormCtrlEvents_Event, whose ComEventInterface attribute
    /// routes += on DataChanged and its other events through the event provider tied to the
    /// GalsaTor._IInputFormCtrlEvents source.
    /// </summary>
    [ComImport, Guid("A0FCE1D2-D999-487C-90E0-ABC3EF018B42"), CoClass(typeof(CalculatedAreaCtrlClass))]
    public interface CalculatedAreaCtrl : ICalculatedAreaCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("203CFBAA-E36B-4A5C-96FB-C489C772A630"), CoClass(typeof(CalculatedLengthClass))]
    public interface CalculatedLength : ICalculatedLength { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(CalculatedLengthControlClass))]
    public interface CalculatedLengthControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("3BCE50E0-B3BB-4E0C-9F67-007EFF9BFBCA"), CoClass(typeof(CalculatedLengthCtrlClass))]
    public interface CalculatedLengthCtrl : ICalculatedLengthCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(CalculationControlClass))]
    public interface CalculationControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("BDF6D79A-3561-47BF-BFBA-A049D811AC81"), CoClass(typeof(CalculationCtrlClass))]
    public interface CalculationCtrl : ICalculationCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(CheckBoxControlClass))]
    public interface CheckBoxControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(GroupBoxControlClass))]
    public interface GroupBoxControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("0B800F74-D32E-4486-A0C5-A63F062F5C33"), CoClass(typeof(ValidationAttributesClass))]
    public interface ValidationAttributes : IValidationAttributes { }

    /// <summary>
    /// Takes its default interface from GalsaTor rather than from this namespace, and its events
    /// through _IDataFormsEvents_Event.
    /// </summary>
    [ComImport, Guid("5E1AEA18-16B2-47BC-9A42-491233EC91BC"), CoClass(typeof(CustomizableDataFormsClass))]
    public interface CustomizableDataForms : GalsaTor.IDataForms, _IDataFormsEvents_Event { }

    [ComImport, Guid("8B84E706-C44A-43FF-B071-43DB09C15F2C"), CoClass(typeof(TableAttributesClass))]
    public interface TableAttributes : ITableAttributes { }

    [ComImport, Guid("2343A030-2FB6-4D1D-9B34-94A41FEA300B"), CoClass(typeof(ValidationAttributeClass))]
    public interface ValidationAttribute : IValidationAttribute { }

    [ComImport, Guid("5B40F526-C0EB-40F8-A048-70096144FAEA"), CoClass(typeof(SetValuesCtrlClass))]
    public interface SetValuesCtrl : ISetValuesCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(SummaryControlClass))]
    public interface SummaryControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("6AA2BEF6-F170-4885-9E69-B8A5274ED626"), CoClass(typeof(SummaryCtrlClass))]
    public interface SummaryCtrl : ISummaryCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("D0A14E38-B7B4-43BF-A112-C751C9C9AB14"), CoClass(typeof(TextCtrlClass))]
    public interface TextCtrl : ITextCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("F5EDBE9F-6FE2-4DB9-B798-3FA53CE9D206"), CoClass(typeof(NarrativeCtrlClass))]
    public interface NarrativeCtrl : INarrativeCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(OffsetMeasurementControlClass))]
    public interface OffsetMeasurementControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("B071CD16-303A-4CBD-9580-33F722EF3245"), CoClass(typeof(OffsetMeasurementCtrlClass))]
    public interface OffsetMeasurementCtrl : IOffsetMeasurementCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(PictureControlClass))]
    public interface PictureControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("808514A2-EE05-4990-8003-0EFE77D2B4C7"), CoClass(typeof(PictureCtrlClass))]
    public interface PictureCtrl : IPictureCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(RROffsetControlClass))]
    public interface RROffsetControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("8DACA5D3-F83F-4DE1-8C37-A84947091223"), CoClass(typeof(RROffsetCtrlClass))]
    public interface RROffsetCtrl : IRROffsetCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(RadioControlClass))]
    public interface RadioControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("A6A03D65-F257-4568-893C-F3E21D57A77A"), CoClass(typeof(SetValueClass))]
    public interface SetValue : ISetValue { }

    [ComImport, Guid("A25C1DB8-21AD-4EE8-B327-404773607A9D"), CoClass(typeof(SetValuesClass))]
    public interface SetValues : ISetValues { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(SetValuesControlClass))]
    public interface SetValuesControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(IndexingControlClass))]
    public interface IndexingControl : IInputControl, _IInputControlEvents_Event { }

    /// <summary>
    /// Not ComImport and with no Guid or CoClass, so `new GroupBoxCtrl()` does not compile and the
    /// interface has no IID of its own. The same holds for EditCtrl, Equation, ExternalAppCtrl,
    /// FormTabCtrl, FormTabs and Forms below.
    /// </summary>
    public interface GroupBoxCtrl : IGroupBoxCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("05BA7CE4-96AF-47DB-9768-8C89BD66DFAF"), CoClass(typeof(CoordinateCtrlClass))]
    public interface CoordinateCtrl : ICoordinateCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(ASTMF2897DecoderControlClass))]
    public interface ASTMF2897DecoderControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("A50FFE38-789D-48DA-8DBC-D924C5E2805A"), CoClass(typeof(ASTMF2897DecoderCtrlClass))]
    public interface ASTMF2897DecoderCtrl : IASTMF2897DecoderCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(AttachmentControlClass))]
    public interface AttachmentControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("B3ACDB25-3868-48E0-83B5-ACC2E8D15553"), CoClass(typeof(AttachmentCtrlClass))]
    public interface AttachmentCtrl : IAttachmentCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(BoreholeControlClass))]
    public interface BoreholeControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("DB2D24CE-2FAB-4D18-9D1B-4C13A34075A4"), CoClass(typeof(BoreholeCtrlClass))]
    public interface BoreholeCtrl : IBoreholeCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("9C04A72B-7E6D-4669-AE88-36FF20757326"), CoClass(typeof(ValuesClass))]
    public interface Values : IValues { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(ComboBoxControlClass))]
    public interface ComboBoxControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("28D46F1B-3E72-4C04-9C97-F756D2CE80B9"), CoClass(typeof(ComboBoxCtrlClass))]
    public interface ComboBoxCtrl : IComboBoxCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(NarrativeControlClass))]
    public interface NarrativeControl : IInputControl, _IInputControlEvents_Event { }

    [ComImport, Guid("8C89539B-FDC2-4C89-8269-23582BD112B9"), CoClass(typeof(IndexingCtrlClass))]
    public interface IndexingCtrl : IIndexingCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("5A6BDB6D-A375-4FFF-81A7-855FBDC1C21D"), CoClass(typeof(InputCtrlClass))]
    public interface InputCtrl : IInputCtrl, _IInputFormCtrlEvents_Event { }

    /// <summary>
    /// Events come from _IInputControlsEvents_Event, whose source interface is one of the
    /// dispinterfaces in EventInterfaces.cs that declare no methods.
    /// </summary>
    [ComImport, Guid("02027790-71E0-444C-9386-7EDC0D789E7F"), CoClass(typeof(InputControlsClass))]
    public interface InputControls : IInputControls, _IInputControlsEvents_Event { }

    /// <summary>
    /// Unlike the other Ctrl interfaces here, this one has no event interface, so no handlers can
    /// be attached through it.
    /// </summary>
    [ComImport, Guid("3D10F17A-B1D7-4017-B770-C14272AE7AD7"), CoClass(typeof(CustomInputFormCtrlClass))]
    public interface CustomInputFormCtrl : ICustomInputFormCtrl { }

    public interface EditCtrl : IEditCtrl, _IInputFormCtrlEvents_Event { }

    public interface Equation : IEquation { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(ExternalAppControlClass))]
    public interface ExternalAppControl : IInputControl, _IInputControlEvents_Event { }

    public interface ExternalAppCtrl : IExternalAppCtrl, _IInputFormCtrlEvents_Event { }

    public interface FormTabCtrl : IFormTabCtrl, _IInputFormCtrlEvents_Event { }

    /// <summary>
    /// FormTabsStandIn in FormsStandIn.cs implements this interface, and IFormTabCtrl.Init and
    /// IFormTabs.CopyTo take it as their argument type.
    /// </summary>
    public interface FormTabs : IFormTabs, _IFormTabsEvents_Event { }

    /// <summary>
    /// FormatStandIn implements this interface, while `new Format()` creates FormatClass instead.
    /// </summary>
    [ComImport, Guid("5DB8EA61-CA65-41A0-9BB2-D3CE5007E5B5"), CoClass(typeof(FormatClass))]
    public interface Format : IFormat { }

    /// <summary>
    /// CoClass names the managed FormatsStandIn, so `new Formats()` builds that class in memory
    /// rather than activating a COM class. The Guid is still the IID asked for if a COM object is
    /// cast to Formats.
    /// </summary>
    [ComImport, Guid("36DDCA47-B53F-484A-B4F8-2C50FDE2C93D"), CoClass(typeof(FormatsStandIn))]
    public interface Formats : IFormats { }

    public interface Forms : IForms { }

    [ComImport, Guid("9129BE55-36C7-4B6F-85B5-A15A22AB99D1"), CoClass(typeof(CheckBoxCtrlClass))]
    public interface CheckBoxCtrl : ICheckBoxCtrl, _IInputFormCtrlEvents_Event { }

    [ComImport, Guid("AE00EDC8-BE65-4B80-A89F-D3D495B877E6"), CoClass(typeof(CoordinateControlClass))]
    public interface CoordinateControl : IInputControl, _IInputControlEvents_Event { }

    /// <summary>
    /// ComImport with a Guid but no CoClass, so `new` is not allowed. DynamicInputFormStandIn
    /// implements it, and its forms come from DynamicInputFormsStandIn.Add.
    /// </summary>
    [ComImport, Guid("E500D1B4-0BD8-4B4C-BA72-EABB034D0938")]
    public interface DynamicInputForm : IDynamicInputForm, _IDynamicInputFormEvents_Event { }

    /// <summary>
    /// Same shape as DynamicInputForm: no CoClass, with DynamicInputFormsStandIn as the
    /// implementing class, reached through a format's DynamicInputForms property.
    /// </summary>
    [ComImport, Guid("DF5F5412-2677-41E8-99CA-8CCD52E33F48")]
    public interface DynamicInputForms : IDynamicInputForms, _IDynamicInputFormsEvents_Event { }

}
