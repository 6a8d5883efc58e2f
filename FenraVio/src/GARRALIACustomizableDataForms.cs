namespace FenraVio {
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;
  
  
  /// <summary>
  /// This class has no managed body. ComImport together with the GUID makes the runtime create the
  /// COM class with that CLSID, and each extern member forwards to it. ClassInterfaceType.None
  /// means no extra class interface is generated, so calls go through the implemented interfaces.
  /// The DispIds must match the component's type library or late-bound calls reach the wrong
  /// member. Attribute values are looked up by name or by a 32-bit index, and strings cross as
  /// BSTRs.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("EAC4DB2A-5953-469B-9683-24E11AB76788")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public partial class TableAttributesClass : TableAttributes, ITableAttributes {
    
    // 
    // Message for member: Void AddAttribute(, BSTR bstrAttributeName, BSTR bstrAttributeValue)'
    //
    [DispId(3)]
    public virtual extern void AddAttribute([In()][MarshalAs(UnmanagedType.BStr)] string bstrAttributeName, [In()][MarshalAs(UnmanagedType.BStr)] string bstrAttributeValue);
    
    // 
    // Message for member: BSTR AttributeValueByName(, BSTR bstrAttributeName)'
    //
    [DispId(5)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [SpecialName()]
    public virtual extern string get_AttributeValueByName([In()][MarshalAs(UnmanagedType.BStr)] string bstrAttributeName);
    
    // 
    // Message for member: BSTR AttributeName(long lIndex)'
    //
    [DispId(6)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [SpecialName()]
    public virtual extern string get_AttributeName(int lIndex);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(7)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(8)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void DeleteAll(void)'
    //
    [DispId(9)]
    public virtual extern void DeleteAll();
    
    // 
    // Message for member: long AttributeIndex(, BSTR bstrAttributeName)'
    //
    [DispId(11)]
    [return: MarshalAs(UnmanagedType.I4)]
    [SpecialName()]
    public virtual extern int get_AttributeIndex([In()][MarshalAs(UnmanagedType.BStr)] string bstrAttributeName);
    
    // 
    // Message for member: Void Delete(, long lIndex)'
    //
    [DispId(12)]
    public virtual extern void Delete([In()][MarshalAs(UnmanagedType.I4)] int lIndex);
    
    // 
    // Message for member: Void CopyTo(, TableAttributes* pitablesattributesDestination)'
    //
    [DispId(13)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] TableAttributes pitablesattributesDestination);
  }

  /// <summary>
  /// This is a creatable COM class whose extern members forward to the component. ReadFile and
  /// WriteFile take the shared CSVFile together with an sLevel value.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("950B5AC0-1E1C-4A85-B67B-26740C1409A7")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public class ValidationAttributeClass : ValidationAttribute, IValidationAttribute {
    
    // 
    // Message for member: Void CopyTo(, ValidationAttribute* pivalidationattribute)'
    //
    [DispId(1)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] ValidationAttribute pivalidationattribute);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(2)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(3)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
  }
  
  /// <summary>
  /// Because this is a dual interface, declaration order fixes the vtable layout for early-bound
  /// callers, and the DispIds serve late-bound callers. Both must keep matching the component's
  /// type library. Delete takes a 16-bit short index, unlike the 32-bit indexes of the other
  /// collections here.
  /// </summary>
  [TypeLibTypeAttribute(((TypeLibTypeFlags)((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FDual) 
              | TypeLibTypeFlags.FNonExtensible)))]
  [GuidAttribute("798E9E9C-5353-4425-B0BF-3B7272F07B5A")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
  [TypeLibImportClassAttribute(typeof(TemplatesClass))]
  public interface Templates : ITemplates {
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(4)]
    void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(5)]
    void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void Add(, BSTR bstrFileName)'
    //
    [DispId(6)]
    void Add([In()][MarshalAs(UnmanagedType.BStr)] string bstrFileName);
    
    // 
    // Message for member: Void DeleteAll(void)'
    //
    [DispId(7)]
    void DeleteAll();
    
    // 
    // Message for member: Void Delete(, short sIndex)'
    //
    [DispId(8)]
    void Delete([In()] short sIndex);
    
    // 
    // Message for member: Void CopyTo(, Templates* pitemplatesDestination)'
    //
    [DispId(9)]
    void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Templates pitemplatesDestination);
  }

  /// <summary>
  /// The members forward to the COM class with this CLSID, and their DispIds must equal those on
  /// the Templates interface. Add takes a file name as a BSTR.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("2DEC6D37-0ADC-41C0-8A42-BB165902ED41")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public class TemplatesClass : Templates, ITemplates {
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(4)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(5)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void Add(, BSTR bstrFileName)'
    //
    [DispId(6)]
    public virtual extern void Add([In()][MarshalAs(UnmanagedType.BStr)] string bstrFileName);
    
    // 
    // Message for member: Void DeleteAll(void)'
    //
    [DispId(7)]
    public virtual extern void DeleteAll();
    
    // 
    // Message for member: Void Delete(, short sIndex)'
    //
    [DispId(8)]
    public virtual extern void Delete([In()] short sIndex);
    
    // 
    // Message for member: Void CopyTo(, Templates* pitemplatesDestination)'
    //
    [DispId(9)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Templates pitemplatesDestination);
  }
  
  /// <summary>
  /// The declaration order sets the vtable slots, and the DispIds start at 3 to match the type
  /// library.
  /// </summary>
  [TypeLibTypeAttribute(((TypeLibTypeFlags)((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FDual) 
              | TypeLibTypeFlags.FNonExtensible)))]
  [GuidAttribute("C65E9D7E-6A5D-479D-8118-2139FF6F1C14")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
  [TypeLibImportClassAttribute(typeof(TabClass))]
  public interface Tab : ITab, _ITabEvents_Event {
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(3)]
    void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(4)]
    void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void CopyTo(, Tab* pitabDestination)'
    //
    [DispId(5)]
    void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Tab pitabDestination);
  }

  /// <summary>
  /// The ComSourceInterfaces string lists event interfaces separated by a null character and ends
  /// with a double null. _ITabEvents_Event exposes those events as .NET events. Members are
  /// forwarded to the COM class with this CLSID.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("1FD175C5-32B8-47D8-A703-39F85747716D")]
  [ComSourceInterfacesAttribute("FenraVio._ITabEvents\0\0")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public partial class TabClass : Tab, ITab, _ITabEvents_Event {
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(3)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(4)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void CopyTo(, Tab* pitabDestination)'
    //
    [DispId(5)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Tab pitabDestination);
  }
  
  /// <summary>
  /// The declaration order sets the vtable layout, with CopyTo first at DispId 4.
  /// </summary>
  [TypeLibTypeAttribute(((TypeLibTypeFlags)((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FDual) 
              | TypeLibTypeFlags.FNonExtensible)))]
  [GuidAttribute("68143B2F-F882-4503-8677-070216EEA967")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
  [TypeLibImportClassAttribute(typeof(UnboundClass))]
  public interface Unbound : IUnbound {
    
    // 
    // Message for member: Void CopyTo(, Unbound* piunboundDestination)'
    //
    [DispId(4)]
    void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Unbound piunboundDestination);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(5)]
    void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(6)]
    void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
  }

  /// <summary>
  /// The members forward to the COM class with this CLSID. Their DispIds must equal those on the
  /// Unbound interface.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("3550C7A8-92C7-452B-8B40-D86437D5262D")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public partial class UnboundClass : Unbound, IUnbound {
    
    // 
    // Message for member: Void CopyTo(, Unbound* piunboundDestination)'
    //
    [DispId(4)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Unbound piunboundDestination);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(5)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(6)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
  }
  
  /// <summary>
  /// Add is declared before DeleteAll even though its DispId is higher. In a dual interface the
  /// declaration order sets the vtable slots, so this order must stay as it is and must not be
  /// sorted by DispId. Add returns the new Unbound as an interface pointer, and the list is indexed
  /// by a 32-bit int.
  /// </summary>
  [TypeLibTypeAttribute(((TypeLibTypeFlags)((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FDual) 
              | TypeLibTypeFlags.FNonExtensible)))]
  [GuidAttribute("B497B130-8195-4853-A35E-12ACC5A5CF5C")]
  [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
  [TypeLibImportClassAttribute(typeof(UnboundsClass))]
  public interface Unbounds : IUnbounds {
    
    // 
    // Message for member: Unbound* Add(void)'
    //
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.Interface)]
    Unbound Add();
    
    // 
    // Message for member: Void DeleteAll(void)'
    //
    [DispId(2)]
    void DeleteAll();
    
    // 
    // Message for member: Void Delete(, long lIndex)'
    //
    [DispId(5)]
    void Delete([In()][MarshalAs(UnmanagedType.I4)] int lIndex);
    
    // 
    // Message for member: Void CopyTo(, TUnbounds* piunboundsDestination)'
    //
    [DispId(6)]
    void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Unbounds piunboundsDestination);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(7)]
    void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(8)]
    void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
  }

  /// <summary>
  /// The declaration order differs from the Unbounds interface. That is harmless here, because
  /// calls reach these extern members through the interface slots and DispIds, not through the
  /// class order.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("BAEB8D8D-412C-4753-ABB6-776452743405")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  public partial class UnboundsClass : Unbounds, IUnbounds {
    
    // 
    // Message for member: Void DeleteAll(void)'
    //
    [DispId(2)]
    public virtual extern void DeleteAll();
    
    // 
    // Message for member: Unbound* Add(void)'
    //
    [DispId(3)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern Unbound Add();
    
    // 
    // Message for member: Void Delete(, long lIndex)'
    //
    [DispId(5)]
    public virtual extern void Delete([In()][MarshalAs(UnmanagedType.I4)] int lIndex);
    
    // 
    // Message for member: Void CopyTo(, TUnbounds* piunboundsDestination)'
    //
    [DispId(6)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] Unbounds piunboundsDestination);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(7)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(8)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
  }

  /// <summary>
  /// The Init, DesignMode, OK, Cancel and other members with no DispId here belong to
  /// GalsaTor.IInputFormCtrl. Their dispatch IDs and slot order come from that interface's
  /// declaration, not from this class. Handles such as pohCurrentTable are 32-bit ints through the
  /// OLE_HANDLE alias, so a handle must fit in 32 bits to pass intact.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("3583C2B6-BC2D-4E09-9C0E-3296064A95F6")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  [ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Cultur" +
      "e=neutral, PublicKeyToken=null\0\0")]
  public partial class SetValuesCtrlClass : SetValuesCtrl, ISetValuesCtrl, GalsaTor.IInputFormCtrl, _IInputFormCtrlEvents_Event {
    
    // 
    // Message for member: Void Init(, long pohCurrentTable, long lRecord, long pohScratchpadTable, VARIANT_BOOL bCreatingNewRecord, IInputControl* piinputcontrol)'
    //
    [DispId(1)]
    public virtual extern void Init([In()][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In()] int lRecord, [In()][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In()] bool bCreatingNewRecord, [In()][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
    
    // 
    // Message for member: Void Cancel(void)'
    //
    public virtual extern void Cancel();
    
    // 
    // Message for member: Void OK(, VARIANT_BOOL bFinalValidation, VARIANT_BOOL* pbInvalidArg)'
    //
    public virtual extern void OK([In()] bool bFinalValidation, [In()][Out()] ref bool pbInvalidArg);
    
    // 
    // Message for member: VARIANT_BOOL UpdateWindow(void)'
    //
    public virtual extern bool UpdateWindow();
    
    // 
    // Message for member: VARIANT_BOOL DesignMode(void)'
    //
    [SpecialName()]
    public virtual extern bool get_DesignMode();
    
    // 
    // Message for member: Void DesignMode(, VARIANT_BOOL pVal)'
    //
    [SpecialName()]
    public virtual extern void set_DesignMode([In()] bool pVal);
    
    // 
    // Message for member: Void UpdatedData(, stdole_OLE_HANDLE ohTable, BSTR bstrDatabaseField, long lRecordIndex)'
    //
    public virtual extern void UpdatedData([In()][ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In()][MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In()] int lRecordIndex);
    
    // 
    // Message for member: Void UpdateRecord(, long lRecord)'
    //
    public virtual extern void UpdateRecord([In()] int lRecord);
    
    // 
    // Message for member: Void EnableSetFocusHandler(, VARIANT_BOOL bEnable)'
    //
    public virtual extern void EnableSetFocusHandler([In()] bool bEnable);
  }

  /// <summary>
  /// It raises events through _IInputControlEvents, named in the null-terminated
  /// ComSourceInterfaces list. It also implements IRecordSource and IInputControl, so it can be
  /// passed wherever an IInputControl is expected, for example to CopyTo or Init.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("22878DAD-9D0D-4A97-A76B-4AC39067AFBB")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  [ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
  public partial class SummaryControlClass : SummaryControl, IInputControl, _IInputControlEvents_Event, ISummaryControl, IRecordSource {
    
    // 
    // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(7)]
    public virtual extern void WriteFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
    //
    [DispId(8)]
    public virtual extern void ReadFile([In()][MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
    
    // 
    // Message for member: Void CopyTo(, IInputControl* piinputcontrolDestination)'
    //
    [DispId(9)]
    public virtual extern void CopyTo([In()][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
  }

  /// <summary>
  /// In Init, pfltZoom is passed by ref, so the native side gets a pointer to the caller's float
  /// and can see that exact variable. l_phandleMap and l_pllpointTopLeft are plain 32-bit ints, so
  /// any address passed through them must fit in 32 bits. The Update...Listening methods take a
  /// permission flag and return a VARIANT_BOOL mapped to bool. Members with no DispId are
  /// dispatched through GalsaTor.IInputFormCtrl.
  /// </summary>
  [ComImportAttribute()]
  [GuidAttribute("37634226-183D-40A2-B659-01FEAAC32ACF")]
  [ClassInterfaceAttribute(ClassInterfaceType.None)]
  [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
  [ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Cultur" +
      "e=neutral, PublicKeyToken=null\0\0")]
  public partial class SummaryCtrlClass : SummaryCtrl, ISummaryCtrl, GalsaTor.IInputFormCtrl, _IInputFormCtrlEvents_Event {
    
    // 
    // Message for member: Void Init(, long pohCurrentTable, long lRecord, long pohScratchpadTable, long oh_hwndMap, long l_phandleMap, long l_pllpointTopLeft, float* pfltZoom, VARIANT_BOOL bCreatingNewRecord, VARIANT_BOOL bRepeatAttributes, VARIANT_BOOL bAveragingInProgress, DWORD dwFormCapabilities, IInputControl* piinputcontrol, LayersImageList* pilayersimagelist, GlobalData* piglobaldata)'
    //
    [DispId(1)]
    public virtual extern void Init([In()][ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In()] int lRecord, [In()][ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In()][ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In()] int l_phandleMap, [In()] int l_pllpointTopLeft, [In()] ref float pfltZoom, [In()] bool bCreatingNewRecord, [In()] bool bRepeatAttributes, [In()] bool bAveragingInProgress, [In()] uint dwFormCapabilities, [In()][MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In()][MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In()][MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
    
    // 
    // Message for member: Void ReleaseInputForm(void)'
    //
    [DispId(6)]
    public virtual extern void ReleaseInputForm();
    
    // 
    // Message for member: VARIANT_BOOL UpdateRFIDListening(, VARIANT_BOOL bOKToListen)'
    //
    [DispId(8)]
    public virtual extern bool UpdateRFIDListening([In()] bool bOKToListen);
    
    // 
    // Message for member: VARIANT_BOOL UpdateCableLocListening(, VARIANT_BOOL bOKToListen)'
    //
    [DispId(9)]
    public virtual extern bool UpdateCableLocListening([In()] bool bOKToListen);
    
    // 
    // Message for member: VARIANT_BOOL UpdateOffsetListening(, VARIANT_BOOL bOKToListen)'
    //
    [DispId(10)]
    public virtual extern bool UpdateOffsetListening([In()] bool bOKToListen);
    
    // 
    // Message for member: VARIANT_BOOL UpdateBCRListening(, VARIANT_BOOL bOKToListen)'
    //
    [DispId(11)]
    public virtual extern bool UpdateBCRListening([In()] bool bOKToListen);
    
    // 
    // Message for member: Void Cancel(void)'
    //
    public virtual extern void Cancel();
    
    // 
    // Message for member: Void OK(, VARIANT_BOOL bFinalValidation, VARIANT_BOOL* pbInvalidArg)'
    //
    public virtual extern void OK([In()] bool bFinalValidation, [In()][Out()] ref bool pbInvalidArg);
    
    // 
    // Message for member: VARIANT_BOOL UpdateWindow(void)'
    //
    public virtual extern bool UpdateWindow();
    
    // 
    // Message for member: VARIANT_BOOL DesignMode(void)'
    //
    [SpecialName()]
    public virtual extern bool get_DesignMode();
    
    // 
    // Message for member: Void DesignMode(, VARIANT_BOOL pVal)'
    //
    [SpecialName()]
    public virtual extern void set_DesignMode([In()] bool pVal);
    
    // 
    // Message for member: Void UpdatedData(, stdole_OLE_HANDLE ohTable, BSTR bstrDatabaseField, long lRecordIndex)'
    //
    public virtual extern void UpdatedData([In()][ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In()][MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In()] int lRecordIndex);
    
    // 
    // Message for member: Void UpdateRecord(, long lRecord)'
    //
    public virtual extern void UpdateRecord([In()] int lRecord);
    
    // 
    // Message for member: Void EnableSetFocusHandler(, VARIANT_BOOL bEnable)'
    //
    public virtual extern void EnableSetFocusHandler([In()] bool bEnable);
  }
    
    /// <summary>
    /// The member order here sets the dual-interface vtable layout, so keep it in step with the
    /// type library when editing. CopyTo takes any IInputControl as its destination, not only a
    /// TextControl.
    /// </summary>
    [TypeLibTypeAttribute(((TypeLibTypeFlags)((TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FDual) 
                | TypeLibTypeFlags.FNonExtensible)))]
    [GuidAttribute("FC8D066D-BC37-4A18-9640-44F3C141C653")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsDual)]
    [TypeLibImportClassAttribute(typeof(TextControlClass))]
    public interface TextControl : IInputControl, _IInputControlEvents_Event {
        
        // 
        // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
        //
        [DispId(7)]
        void WriteFile([In()] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
        
        // 
        // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
        //
        [DispId(8)]
        void ReadFile([In()] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
        
        // 
        // Message for member: Void CopyTo(, IInputControl* piinputcontrolDestination)'
        //
        [DispId(9)]
        void CopyTo([In()] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }
    
    /// <summary>
    /// Same layout as SummaryControlClass. The DispIds 7 to 9 must agree with the TextControl
    /// interface that the class implements.
    /// </summary>
    [ComImportAttribute()]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("B03F9EE5-E1E7-4215-8D42-C64B089F06FC")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [ComSourceInterfacesAttribute("FenraVio._IInputControlEvents\0\0")]
    public partial class TextControlClass : TextControl, IInputControl, _IInputControlEvents_Event, ITextControl, IRecordSource {
        
        // 
        // Message for member: Void WriteFile(, TCSVFile* picsvfile, short sLevel)'
        //
        [DispId(7)]
        public virtual extern void WriteFile([In()] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
        
        // 
        // Message for member: Void ReadFile(, TCSVFile* picsvfile, short sLevel)'
        //
        [DispId(8)]
        public virtual extern void ReadFile([In()] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, short sLevel);
        
        // 
        // Message for member: Void CopyTo(, IInputControl* piinputcontrolDestination)'
        //
        [DispId(9)]
        public virtual extern void CopyTo([In()] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }
    
    /// <summary>
    /// OK passes pbInvalidArg as [In, Out] by ref, so the caller's current value goes in and the
    /// component's value comes back in the same variable. Whatever the caller set beforehand may be
    /// overwritten. Members with no DispId are dispatched through GalsaTor.IInputFormCtrl.
    /// </summary>
    [ComImportAttribute()]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    [TypeLibTypeAttribute(TypeLibTypeFlags.FCanCreate)]
    [GuidAttribute("5545D903-9801-40CC-BA40-FFAFE53665DB")]
    [ComSourceInterfacesAttribute("GalsaTor._IInputFormCtrlEvents, GalsaTor, Version=3.0.0.0, Cultur" +
        "e=neutral, PublicKeyToken=null\0\0")]
    public partial class TextCtrlClass : TextCtrl, ITextCtrl, GalsaTor.IInputFormCtrl, _IInputFormCtrlEvents_Event {
        
        // 
        // Message for member: Void Init(, long pohCurrentTable, long lRecord, long pohScratchpadTable, VARIANT_BOOL bCreatingNewRecord, IInputControl* piinputcontrol)'
        //
        [DispId(1)]
        public virtual extern void Init([In()] [ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In()] int lRecord, [In()] [ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In()] bool bCreatingNewRecord, [In()] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
        
        // 
        // Message for member: Void Cancel(void)'
        //
        public virtual extern void Cancel();
        
        // 
        // Message for member: Void OK(, VARIANT_BOOL bFinalValidation, VARIANT_BOOL* pbInvalidArg)'
        //
        public virtual extern void OK([In()] bool bFinalValidation, [In()] [Out()] ref bool pbInvalidArg);
        
        // 
        // Message for member: VARIANT_BOOL UpdateWindow(void)'
        //
        public virtual extern bool UpdateWindow();
        
        // 
        // Message for member: VARIANT_BOOL DesignMode(void)'
        //
        [SpecialName()]
        public virtual extern bool get_DesignMode();
        
        // 
        // Message for member: Void DesignMode(, VARIANT_BOOL pVal)'
        //
        [SpecialName()]
        public virtual extern void set_DesignMode([In()] bool pVal);
        
        // 
        // Message for member: Void UpdatedData(, stdole_OLE_HANDLE ohTable, BSTR bstrDatabaseField, long lRecordIndex)'
        //
        public virtual extern void UpdatedData([In()] [ComAliasName("stdole.OLE_HANDLE")] int ohTable, [In()] [MarshalAs(UnmanagedType.BStr)] string bstrDatabaseField, [In()] int lRecordIndex);
        
        // 
        // Message for member: Void UpdateRecord(, long lRecord)'
        //
        public virtual extern void UpdateRecord([In()] int lRecord);
        
        // 
        // Message for member: Void EnableSetFocusHandler(, VARIANT_BOOL bEnable)'
        //
        public virtual extern void EnableSetFocusHandler([In()] bool bEnable);
    }
}
