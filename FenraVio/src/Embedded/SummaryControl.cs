/*
 * Declares two managed views of COM interfaces that extend IInputControl, so .NET code can read
 * and set control properties on COM objects through runtime-callable wrappers. Each property is
 * tied to a dispatch id, strings travel as BSTRs, and object-valued getters return COM interface
 * pointers. No state or behaviour lives on the managed side.
 */
namespace FenraVio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface id the runtime passes to QueryInterface on the COM object. With no
    /// InterfaceType attribute the interface is treated as dual, so member order after the
    /// inherited IInputControl members fixes the vtable slots and must match the COM side.
    /// </summary>
    [ComImport, Guid("5E19D448-650E-4A7D-879B-CA53D365F52B")]
    public interface ISummaryControl : IInputControl
    {
        [DispId(1)]
        bool AllowCreate { get; [param: In] set; }
        [DispId(2)]
        bool UseFormsList { get; [param: In] set; }
        [DispId(3)]
        string DefaultForm
        {
            // The marshaller turns the returned BSTR into a managed string, and the [In] setter
            // passes a BSTR one way only.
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
        /// This getter has no setter slot, and its result is marshalled as a COM interface pointer,
        /// so callers receive a wrapper around the COM object.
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
        /// Ids switch to hex notation here but keep the sequence going: 0x17 is 23, following 22
        /// above, up to 0x1b (27) at the end.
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


    /// <summary>
    /// Like ISummaryControl, this declaration's member order and dispatch ids must match the COM
    /// interface with this Guid. Ids jump from 1 to 3, so late-bound calls use the declared
    /// numbers, not member positions.
    /// </summary>
    [ComImport, Guid("B9AA65E1-680E-40DF-B5D6-E3C48F83BB03")]
    public interface ITextControl : IInputControl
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
        /// ushort maps to an unsigned 16-bit COM value, so only values from 0 to 65535 can be set.
        /// </summary>
        [DispId(5)]
        ushort Spaces { get; [param: In] set; }
        [DispId(6)]
        DISPLAY_FORMAT DisplayFormat { get; [param: In] set; }
    }









}
