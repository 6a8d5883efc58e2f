/*
 * Declares COM interop contracts for data-entry form definitions and the controls that show them,
 * so managed code can call COM objects through runtime-callable wrappers. The shown collections
 * and items are persisted with the same ReadFile/WriteFile pair, which takes a CSVFile and a short
 * level. Many also have a CopyTo that fills a destination object of the same kind. ISummaryCtrl
 * and ITextCtrl are set up through Init, which receives table handles, a record index and the
 * owning IInputControl. IndexingControlClass is a creatable coclass whose extern methods the
 * runtime routes to the COM object, and it raises events through the interface named in
 * ComSourceInterfaces.
 */
namespace FenraVio {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    ///The ISummaryCtrl interface.
    ///</summary>
    [Guid("6AA2BEF6-F170-4885-9E69-B8A5274ED626")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ISummaryCtrl {
        
        /// <summary>
        /// The OLE_HANDLE table and window handles travel as plain 32-bit ints, and ComAliasName
        /// only keeps the type-library alias. pfltZoom is passed by reference, so the control
        /// receives the address of the caller's float rather than a copy of its value. The three
        /// interface parameters are marshaled as COM interface pointers, so the caller must pass
        /// live COM objects.
        /// </summary>
        [DispId(1)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In, ComAliasName("stdole.OLE_HANDLE")] int oh_hwndMap, [In] int l_phandleMap, [In] int l_pllpointTopLeft, [In] ref float pfltZoom, [In] bool bCreatingNewRecord, [In] bool bRepeatAttributes, [In] bool bAveragingInProgress, [In] uint dwFormCapabilities, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.LayersImageList pilayersimagelist, [In, MarshalAs(UnmanagedType.Interface)] LorreDex.GlobalData piglobaldata);
        
        /// <summary>
        ///Call when destroying a data form.
        ///</summary>
        [DispId(6)]
        void ReleaseInputForm();
        
        /// <summary>
        ///Causes the control to listen or stop listening for RFID events.
        ///</summary>
        [DispId(8)]
        bool UpdateRFIDListening([In] bool bOKToListen);
        
        /// <summary>
        ///Causes the control to listen or stop listening for Cable Locator events.
        ///</summary>
        [DispId(9)]
        bool UpdateCableLocListening([In] bool bOKToListen);
        
        /// <summary>
        ///Causes the control to listen or stop listening for Offset events.
        ///</summary>
        [DispId(10)]
        bool UpdateOffsetListening([In] bool bOKToListen);
        
        /// <summary>
        ///Causes the control to listen or stop listening for Bar Code events.
        ///</summary>
        [DispId(11)]
        bool UpdateBCRListening([In] bool bOKToListen);

        /// <summary>
        /// Methods come before properties even though the properties have lower DispIds. For a
        /// ComImport interface that isn't dispatch-only, the runtime calls members by their
        /// declaration position in the vtable, not by DispId. Reordering or inserting members would
        /// therefore invoke the wrong native slot.
        /// </summary>
        [DispId(2)]
        IInputControl InputControl { [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Read-only integer record index.
        /// </summary>
        [DispId(3)]
        int RecordIndex { get; }

        /// <summary>
        /// Read-write flag. The setter's parameter is marked input-only.
        /// </summary>
        [DispId(4)]
        bool Enabled { get; [param: In] set; }

        /// <summary>
        /// Returns a table handle as an int under the OLE_HANDLE alias, in the same form as the
        /// handles Init accepts.
        /// </summary>
        [DispId(5)]
        int SummaryDBTable { [return: ComAliasName("stdole.OLE_HANDLE")] get; }

        /// <summary>
        /// Read-write flag that can be changed after Init.
        /// </summary>
        [DispId(7)]
        bool AveragingInProgress { get; [param: In] set; }
    }
    
    /// <summary>
    ///The ITab interface.
    ///</summary>
    [Guid("A6D10410-4891-4419-AAB1-AC78789180F3")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ITab {
        
        /// <summary>
        /// Writes this tab to the given CSVFile. sLevel is passed straight through to the COM
        /// object, in the same way as in every other WriteFile here.
        /// </summary>
        [DispId(3)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Reads this tab back from a CSVFile, taking the same short level argument as WriteFile.
        /// </summary>
        [DispId(4)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The destination is typed as the Tab coclass interface rather than ITab.
        /// </summary>
        [DispId(5)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Tab pitabDestination);

        // DispId not recorded in the repo; the member is used by 025's forms editor.
        string Label { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Returns the tab's input control collection as a COM interface.
        /// </summary>
        InputControls InputControls { [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Read-only short index.
        /// </summary>
        short Index { get; }
        /// <summary>
        /// Typed with the LOGICAL_CONTROL_TYPE enum, which is marshaled as its underlying integer.
        /// </summary>
        LOGICAL_CONTROL_TYPE LogicalControlType { get; [param: In] set; }
        /// <summary>
        /// String property marshaled as a BSTR in both directions.
        /// </summary>
        string LogicalQuery { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Read-write flag marking the tab as optional.
        /// </summary>
        bool OptionalTab { get; [param: In] set; }
        /// <summary>
        /// Read-only, unlike OptionalTab above.
        /// </summary>
        bool OptionalTabDisabled { get; }
    }
    
    /// <summary>
    ///The ITableAttributes interface.
    ///</summary>
    [Guid("8B84E706-C44A-43FF-B071-43DB09C15F2C")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ITableAttributes {
        
        /// <summary>
        /// Adds a name/value pair, with both strings marshaled as BSTRs.
        /// </summary>
        [DispId(3)]
        void AddAttribute([In, MarshalAs(UnmanagedType.BStr)] string bstrAttributeName, [In, MarshalAs(UnmanagedType.BStr)] string bstrAttributeValue);
        
        /// <summary>
        ///Property AttributeValueByName.
        ///</summary>
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_AttributeValueByName([In, MarshalAs(UnmanagedType.BStr)] string bstrAttributeName);
        
        /// <summary>
        ///Property AttributeName.
        ///</summary>
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_AttributeName([In] int lIndex);
        
        /// <summary>
        /// Persists the attribute set to a CSVFile at the given level.
        /// </summary>
        [DispId(7)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Restores the attribute set from a CSVFile.
        /// </summary>
        [DispId(8)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Removes every attribute. Delete below removes a single one by its int position.
        /// </summary>
        [DispId(9)]
        void DeleteAll();
        
        /// <summary>
        ///Property AttributeIndex.
        ///</summary>
        [DispId(11)]
        int get_AttributeIndex([In, MarshalAs(UnmanagedType.BStr)] string bstrAttributeName);
        
        /// <summary>
        /// Removes one attribute by its position. Positions returned by get_AttributeIndex can be
        /// passed here.
        /// </summary>
        [DispId(12)]
        void Delete([In] int lIndex);
        
        /// <summary>
        /// Copies into a TableAttributes destination object.
        /// </summary>
        [DispId(13)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] TableAttributes pitablesattributesDestination);

        /// <summary>
        /// The two separate param attributes on the setter mean the same as one combined attribute
        /// list.
        /// </summary>
        [DispId(1)]
        string DBaseTableName { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Number of attributes held. Indexes passed to the members above use int, matching this
        /// count.
        /// </summary>
        [DispId(2)]
        int Count { get; }
        /// <summary>
        /// IndexerName only renames the compiled indexer, so C# callers still write attributes[i]
        /// to read or write a value by position.
        /// </summary>
        [DispId(4), IndexerName("AttributeValue")]
        string this[[In] int lIndex]
        {
            // The getter returns the value as a BSTR.
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // The setter replaces the value at lIndex with a BSTR.
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
    
    /// <summary>
    ///The ITemplates interface.
    ///</summary>
    [Guid("9F6BFE3E-2F45-4001-81E0-A1EFD72E14BD")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ITemplates {
        
        /// <summary>
        /// Loads the template list from a CSVFile.
        /// </summary>
        [DispId(4)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Saves the template list to a CSVFile.
        /// </summary>
        [DispId(5)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Appends an entry given by a file name.
        /// </summary>
        [DispId(6)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrFileName);
        
        /// <summary>
        /// Clears all entries.
        /// </summary>
        [DispId(7)]
        void DeleteAll();
        
        /// <summary>
        /// Templates and Values index with short, while TableAttributes, Unbounds and
        /// ValidationAttributes use int, so callers must use the width each collection declares.
        /// </summary>
        [DispId(8)]
        void Delete([In] short sIndex);
        
        /// <summary>
        /// Copies into a Templates destination.
        /// </summary>
        [DispId(9)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Templates pitemplatesDestination);
    }
    
    /// <summary>
    ///The ITextCtrl interface.
    ///</summary>
    [Guid("D0A14E38-B7B4-43BF-A112-C751C9C9AB14")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface ITextCtrl {
        
        /// <summary>
        /// Takes a smaller set of arguments than ISummaryCtrl.Init: table handles, record index,
        /// new-record flag and owning control, with no map, zoom or capability arguments.
        /// </summary>
        [DispId(1)]
        void Init([In, ComAliasName("stdole.OLE_HANDLE")] int pohCurrentTable, [In] int lRecord, [In, ComAliasName("stdole.OLE_HANDLE")] int pohScratchpadTable, [In] bool bCreatingNewRecord, [In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrol);
    }
    
    /// <summary>
    ///The IUnbound interface.
    ///</summary>
    [Guid("7A2851CA-42A2-40AF-84EE-F6C2671AE646")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IUnbound {
        
        /// <summary>
        /// Copies this field's settings into another Unbound.
        /// </summary>
        [DispId(4)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Unbound piunboundDestination);
        
        /// <summary>
        /// Reads this field from a CSVFile at the given level.
        /// </summary>
        [DispId(5)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Writes this field to a CSVFile at the given level.
        /// </summary>
        [DispId(6)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        // DispId not recorded in the repo; the member is used by 025's forms editor.
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Field type as a short.
        /// </summary>
        short Type { get; [param: In] set; }
        /// <summary>
        /// Length as an int.
        /// </summary>
        int FieldLength { get; [param: In] set; }
        /// <summary>
        /// Number of decimal places as an int.
        /// </summary>
        int DecimalPlaces { get; [param: In] set; }
        /// <summary>
        /// Flag paired with DefaultValue below.
        /// </summary>
        bool EnableDefaultValue { get; [param: In] set; }
        /// <summary>
        /// Default value as a BSTR.
        /// </summary>
        string DefaultValue { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
    
    /// <summary>
    ///The IUnbounds interface.
    ///</summary>
    [Guid("4F5E7CB3-89FD-4732-9BAB-A9AF11F88211")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IUnbounds {
        
        /// <summary>
        /// Removes every Unbound in the collection.
        /// </summary>
        [DispId(2)]
        void DeleteAll();
        
        /// <summary>
        /// Takes no arguments and returns the new Unbound, so the caller sets its properties
        /// through the returned object.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Unbound Add();
        
        /// <summary>
        /// Removes one Unbound by its int position.
        /// </summary>
        [DispId(5)]
        void Delete([In] int lIndex);
        
        /// <summary>
        /// Copies the whole collection into an Unbounds destination.
        /// </summary>
        [DispId(6)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Unbounds piunboundsDestination);
        
        /// <summary>
        /// Reads the collection from a CSVFile.
        /// </summary>
        [DispId(7)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Writes the collection to a CSVFile.
        /// </summary>
        [DispId(8)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// Count of Unbound items, as an int.
        /// </summary>
        [DispId(1)]
        int Count { get; }
        /// <summary>
        /// Read-only indexer that returns the Unbound interface at lIndex.
        /// </summary>
        [DispId(4), IndexerName("Unbound")]
        Unbound this[[In] int lIndex] { [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Read-only getter returning a DynamicInputForm interface.
        /// </summary>
        [DispId(10)]
        DynamicInputForm DynamicInputForm { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
    
    /// <summary>
    ///The IValidationAttribute interface.
    ///</summary>
    [Guid("2343A030-2FB6-4D1D-9B34-94A41FEA300B")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IValidationAttribute {
        
        /// <summary>
        /// Copies into another ValidationAttribute.
        /// </summary>
        [DispId(1)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] ValidationAttribute pivalidationattribute);
        
        /// <summary>
        /// Reads one attribute from a CSVFile.
        /// </summary>
        [DispId(2)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Writes one attribute to a CSVFile.
        /// </summary>
        [DispId(3)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
    }
    
    /// <summary>
    ///The IValidationAttributes interface.
    ///</summary>
    [Guid("0B800F74-D32E-4486-A0C5-A63F062F5C33")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IValidationAttributes {
        
        /// <summary>
        /// Clears the collection.
        /// </summary>
        [DispId(2)]
        void DeleteAll();
        
        /// <summary>
        /// Like Unbounds.Add, creates and returns the new item without taking any arguments.
        /// </summary>
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ValidationAttribute Add();
        
        /// <summary>
        /// Removes by int position.
        /// </summary>
        [DispId(5)]
        void Delete([In] int lIndex);
        
        /// <summary>
        /// Copies into a ValidationAttributes destination.
        /// </summary>
        [DispId(6)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] ValidationAttributes pivalidationattributesDestination);
        
        /// <summary>
        /// Reads the collection from a CSVFile.
        /// </summary>
        [DispId(7)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Writes the collection to a CSVFile.
        /// </summary>
        [DispId(8)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);

        /// <summary>
        /// Only a count is exposed here, with no indexer.
        /// </summary>
        [DispId(1)]
        int Count { get; }
    }
    
    /// <summary>
    ///The IValues interface.
    ///</summary>
    [Guid("9C04A72B-7E6D-4669-AE88-36FF20757326")]
    [TypeLibType(4160)]
    [System.Runtime.InteropServices.ComImport()]
    public interface IValues {
        
        /// <summary>
        /// Reads the value list from a CSVFile.
        /// </summary>
        [DispId(4)]
        void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Writes the value list to a CSVFile.
        /// </summary>
        [DispId(5)]
        void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Unlike Unbounds.Add, this takes the string to add and returns nothing.
        /// </summary>
        [DispId(6)]
        void Add([In, MarshalAs(UnmanagedType.BStr)] string bstrValue);
        
        /// <summary>
        /// Clears the value list.
        /// </summary>
        [DispId(7)]
        void DeleteAll();
        
        /// <summary>
        /// Removes by short position.
        /// </summary>
        [DispId(8)]
        void Delete([In] short sIndex);
        
        /// <summary>
        ///Property StoredValue.
        ///</summary>
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_StoredValue([In] short sIndex);
        
        /// <summary>
        /// Shares DispId 10 with get_StoredValue because the two form the get and put halves of one
        /// parameterized property. C# cannot declare such a property, so each half is a separate
        /// method.
        /// </summary>
        [DispId(10)]
        void set_StoredValue([In] short sIndex, [In, MarshalAs(UnmanagedType.BStr)] string pVal);
        
        /// <summary>
        ///Property StoreValueForDisplayedValue.
        ///</summary>
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string get_StoreValueForDisplayedValue([In, MarshalAs(UnmanagedType.BStr)] string bstrDisplayedValue);
        
        /// <summary>
        /// Copies into a Values destination.
        /// </summary>
        [DispId(12)]
        void CopyTo([In, MarshalAs(UnmanagedType.Interface)] Values pivaluesDestination);

        /// <summary>
        /// A short count, matching the short positions used by the indexer and StoredValue.
        /// </summary>
        [DispId(1)]
        short Count { get; }
        /// <summary>
        /// Exposes the displayed string at each position, while get_StoredValue and set_StoredValue
        /// reach the stored string at the same position.
        /// </summary>
        [DispId(3), IndexerName("DisplayedValue")]
        string this[[In] short sIndex]
        {
            // Getter returning the displayed string as a BSTR.
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            // Setter writing the displayed string at sIndex.
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
    
    [Guid("15692485-7D09-4FFA-8397-C7A5B555BFC2")]
    [ComSourceInterfaces("FenraVio._IInputControlEvents\0\0")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComImport()]
    public partial class IndexingControlClass : IInputControl, IndexingControl, _IInputControlEvents_Event, IIndexingControl, IRecordSource {
        
        /// <summary>
        /// InternalCall with extern means the body is supplied by the runtime, which forwards the
        /// call to the wrapped COM object. The ComSourceInterfaces string lists event interfaces
        /// separated by nulls, and the doubled null ends that list.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void WriteFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// Forwarded to the COM object like WriteFile.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void ReadFile([In, MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The destination is typed as IInputControl, so it can be any object that implements that
        /// interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CopyTo([In, MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }
}
