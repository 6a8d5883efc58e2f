// Added: the members tlbimp writes on each coclass for the interfaces it implements, which the
// classes in this folder lack (the plain COM properties that survive only in the embedded copies,
// the events of the _Event interfaces). Like every member of a ComImport class they are forwarded
// to the native server; none runs managed code.
namespace FenraVio
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    partial class CalculatedAreaControlClass
    {
        /// <summary>
        /// Units is typed FORMS_AREA_UNITS here, while the length and offset measurement controls
        /// use FORMS_DISTANCE_UNITS and the calculation, text and combo box controls use a plain
        /// string. Code that copies Units between control kinds must convert rather than assign.
        /// Because this member is an explicit implementation, this declaration is reached only
        /// through an ICalculatedAreaControl reference, for example
        /// ((ICalculatedAreaControl)ctl).Units.
        /// </summary>
        [DispId(2)] extern FenraVio.FORMS_AREA_UNITS FenraVio.ICalculatedAreaControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// RequiredField recurs on most specific control interfaces with the same REQUIRED_FIELD
        /// type but a different dispatch id: 3 here, 4 on the check box, 11 on summary and
        /// indexing, and 1 on the RR offset and borehole controls. A late-bound caller must look
        /// the id up per interface rather than reuse one number.
        /// </summary>
        [DispId(3)] extern FenraVio.REQUIRED_FIELD FenraVio.ICalculatedAreaControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// AutoCalculate is id 4 on this interface but id 1 on ICalculationControl further down.
        /// They are separate members of separate interfaces, so a value set through one interface
        /// reference tells nothing about the other class.
        /// </summary>
        [DispId(4)] extern bool FenraVio.ICalculatedAreaControl.AutoCalculate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The IInputControl block starting here repeats in each control class below with the same
        /// names, types and dispatch ids. A change to IInputControl, such as a new accessor, has to
        /// be made in every one of these copies, or that class no longer compiles against the
        /// interface.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Label has id 2, the same number as ICalculatedAreaControl.Units above. Dispatch ids are
        /// looked up per interface, so the two do not collide, and only the interface used to reach
        /// the object decides which member a call lands on.
        /// </summary>
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Left, Top, Width and Height are short, so layout arithmetic done in int needs an
        /// explicit cast when it is stored back. For example, with int x = c.Left + 40, writing
        /// c.Left = (short)x compiles, while c.Left = x does not. Values above 32767 do not fit.
        /// </summary>
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Top follows Left at the next id, and Width and Height follow at 5 and 6; all four are
        /// readable and writable through IInputControl.
        /// </summary>
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// MinHeight, MinWidth and IncHeight have only a getter. An explicit property
        /// implementation must have exactly the accessors the interface declares, so the interface
        /// has no setter for them, and adding one in this class alone would not compile.
        /// </summary>
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Index on a control is a settable short. ITab.Index, by contrast, is read-only, so
        /// controls can be renumbered through IInputControl while tabs cannot through ITab.
        /// </summary>
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// LogicalControlType and LogicalQuery form a pair that also appears on ITab. On the
        /// summary and indexing controls it appears as AddLogicalControlType and AddLogicalQuery.
        /// Each pair belongs to its own interface, with its own ids.
        /// </summary>
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// OptionalControl at id 18 and SaveDisabledControl at id 19 are independent bools. Nothing
        /// in these declarations ties setting one to the other.
        /// </summary>
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// DisplayRuntimeAliasLabel closes the IInputControl block at id 20. Ids 7 to 9, 13 and 14
        /// appear in none of these blocks, so a new IInputControl member must take its id from the
        /// interface, not from a guess at the next free number here.
        /// </summary>
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The IRecordSource block holds a RECORD_SOURCE, a SQLQuery string and a TableAttribute
        /// string at ids 1 to 3. These numbers overlap ids of IInputControl and of the specific
        /// interface in the same class, so the cast used alone picks the member.
        /// </summary>
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// SQLQuery also exists on ISetValuesControl (id 4) and ISetValues (no id). On
        /// SetValuesControlClass, both this IRecordSource version and the ISetValuesControl version
        /// are present as two distinct members, so the chosen interface decides which value is read
        /// or written.
        /// </summary>
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// TableAttribute is a get/set string with no field behind it in managed code. The
        /// IASTMF2897DecoderControl interface has a different member of the same name, which the
        /// decoder control class also carries.
        /// </summary>
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class CalculatedAreaCtrlClass
    {
        /// <summary>
        /// Unlike the properties, the events on the Ctrl classes are public virtual, not explicit.
        /// They can be subscribed to directly on a class variable, as ctrl.DataChanged += handler,
        /// without a cast. Because the declaration is extern, the add and remove accessors come
        /// from the runtime.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        /// <summary>
        /// The six _IInputFormCtrlEvents events appear in this same order, with the same delegate
        /// types, wherever a Ctrl class in this file declares them. A handler method written for
        /// DataChanged on one Ctrl class therefore fits DataChanged on any other.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        /// <summary>
        /// CalculatedAreaCtrlClass declares no InputControl getter, while CalculatedLengthCtrlClass
        /// and several other Ctrl classes do. Code that needs an IInputControl from an area Ctrl
        /// gets none from these declarations.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class CalculatedLengthControlClass
    {
        /// <summary>
        /// The length control matches the area control member for member at ids 2 to 4, with
        /// FORMS_DISTANCE_UNITS in place of FORMS_AREA_UNITS. A Units value therefore cannot be
        /// moved between the two without an explicit conversion.
        /// </summary>
        [DispId(2)] extern FenraVio.FORMS_DISTANCE_UNITS FenraVio.ICalculatedLengthControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern FenraVio.REQUIRED_FIELD FenraVio.ICalculatedLengthControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern bool FenraVio.ICalculatedLengthControl.AutoCalculate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Because each control class implements IInputControl explicitly, a layout helper can take
        /// an IInputControl parameter and serve an instance of any of these classes without knowing
        /// which one it is.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class CalculatedLengthCtrlClass
    {
        /// <summary>
        /// InputControl returns an IInputControl, the interface every ControlClass here implements,
        /// at id 2. It has no setter, so the link from this Ctrl to its control object is only
        /// read, never replaced, through ICalculatedLengthCtrl.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ICalculatedLengthCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class CalculationControlClass
    {
        /// <summary>
        /// AutoCalculate is id 1 on ICalculationControl. IInputControl.Type and
        /// IRecordSource.RecordSource in this same class are also id 1, so three members share the
        /// number, and only the interface reference keeps them apart.
        /// </summary>
        [DispId(1)] extern bool FenraVio.ICalculationControl.AutoCalculate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern FenraVio.REQUIRED_FIELD FenraVio.ICalculationControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Equation is held as a plain string. This class declares no parsing or checking of it, so
        /// any syntax rule for the expression is enforced, if at all, on the other side of the
        /// call.
        /// </summary>
        [DispId(4)] extern string FenraVio.ICalculationControl.Equation { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Units here is a free-form string, not the enum used by the area and length controls. It
        /// can hold any label, but it cannot be compared with FORMS_AREA_UNITS or
        /// FORMS_DISTANCE_UNITS values without converting one side.
        /// </summary>
        [DispId(5)] extern string FenraVio.ICalculationControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// A caller holding only an ICalculationControl reference cannot move or relabel the
        /// control. It has to cast the same object again to IInputControl, because the three
        /// interfaces of this class share no members.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class CalculationCtrlClass
    {
        /// <summary>
        /// ICalculationCtrl exposes its IInputControl at id 2, with the same shape as the
        /// InputControl getters on the length, set values, summary, narrative, offset, coordinate,
        /// decoder, combo box, edit, external app and check box Ctrl classes.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ICalculationCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class CheckBoxControlClass
    {
        /// <summary>
        /// Multiline, Tristate and AutoReset are bool switches at ids 3, 5 and 6, with
        /// RequiredField at id 4 between them. All four are read and written only through an
        /// ICheckBoxControl reference.
        /// </summary>
        [DispId(3)] extern bool FenraVio.ICheckBoxControl.Multiline { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern FenraVio.REQUIRED_FIELD FenraVio.ICheckBoxControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Tristate is a configuration flag of the control. These declarations do not show how the
        /// stored field value changes when it is set.
        /// </summary>
        [DispId(5)] extern bool FenraVio.ICheckBoxControl.Tristate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern bool FenraVio.ICheckBoxControl.AutoReset { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class GroupBoxControlClass
    {
        /// <summary>
        /// GroupBoxControlClass carries the IInputControl block but, unlike every other control
        /// class here, no IRecordSource block and no control-specific interface. This file gives a
        /// group box layout and logic members only, no record source.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The group box block ends here, identical in ids to the other IInputControl copies. A
        /// change to IInputControl has to reach this class too, even though it has nothing else.
        /// </summary>
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class ValidationAttributesClass
    {
        /// <summary>
        /// ValidationAttributes exposes only a read-only int Count at id 1, with no indexer in this
        /// class. The same type is returned by ISummaryControl.ValidationAttributes,
        /// IIndexingControl.ValidationAttributes and IExternalAppControl.UploadAttributes.
        /// </summary>
        [DispId(1)] extern int FenraVio.IValidationAttributes.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CustomizableDataFormsClass
    {
        /// <summary>
        /// CustomizableDataFormsClass raises the eight _IDataFormsEvents events, a set separate
        /// from the control events. Handlers for these attach to this object, not to any Ctrl
        /// class, and each takes its own _IDataFormsEvents_ delegate type.
        /// </summary>
        public virtual extern event FenraVio._IDataFormsEvents_DataFormClosedEventHandler DataFormClosed;
        /// <summary>
        /// StartSpatialEdit and StartOffsetMeasurement here sit beside InputCtrlStartSpatialEdit
        /// and InputCtrlStartOffsetMeasurement on the Ctrl classes. They use different delegate
        /// types, so one method can handle both only if its signature matches both delegates.
        /// </summary>
        public virtual extern event FenraVio._IDataFormsEvents_StartSpatialEditEventHandler StartSpatialEdit;
        public virtual extern event FenraVio._IDataFormsEvents_SummaryFormClosedEventHandler SummaryFormClosed;
        public virtual extern event FenraVio._IDataFormsEvents_StartOffsetMeasurementEventHandler StartOffsetMeasurement;
        /// <summary>
        /// SelectAOI, like the other seven, is public and virtual. It is subscribed directly on a
        /// CustomizableDataFormsClass variable without any cast.
        /// </summary>
        public virtual extern event FenraVio._IDataFormsEvents_SelectAOIEventHandler SelectAOI;
        public virtual extern event FenraVio._IDataFormsEvents_MultilayerSummaryFormClosedEventHandler MultilayerSummaryFormClosed;
        public virtual extern event FenraVio._IDataFormsEvents_TableDataFormsEventHandler TableDataForms;
        public virtual extern event FenraVio._IDataFormsEvents_GetKeyEventHandler GetKey;
    }

    partial class TableAttributesClass
    {
        /// <summary>
        /// TableAttributes carries one DBaseTableName string at id 1 and a list of strings, counted
        /// by Count at id 2 and read or written by position through the int indexer at id 4.
        /// </summary>
        [DispId(1)] extern string FenraVio.ITableAttributes.DBaseTableName { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Count is read-only. No member in this class adds or removes entries, so the number of
        /// entries can be read here but not changed.
        /// </summary>
        [DispId(2)] extern int FenraVio.ITableAttributes.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The indexer is explicit, so it is used as ((ITableAttributes)t)[i]. It has both get and
        /// set, unlike most indexers in this file. This class adds no bounds check of its own
        /// around i.
        /// </summary>
        [DispId(4)] extern string FenraVio.ITableAttributes.this[int lIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class TabClass
    {
        /// <summary>
        /// TabClass, like UnboundClass and SetValueClass below, declares its members without DispId
        /// attributes, unlike the control classes. No dispatch id for them is set in this file.
        /// </summary>
        extern string FenraVio.ITab.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// InputControls returns an InputControls object. IInputControls, implemented by
        /// InputControlsClass below, counts and indexes with short, so loops over these controls
        /// use a short index.
        /// </summary>
        extern FenraVio.InputControls FenraVio.ITab.InputControls { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// ITab.Index is a read-only short. A tab cannot be renumbered through this interface,
        /// whereas each control's IInputControl.Index has a setter.
        /// </summary>
        extern short FenraVio.ITab.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.ITab.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern string FenraVio.ITab.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// OptionalTab is settable, but OptionalTabDisabled below has only a getter. It can be read
        /// as a result but not forced through ITab.
        /// </summary>
        extern bool FenraVio.ITab.OptionalTab { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern bool FenraVio.ITab.OptionalTabDisabled { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class UnboundClass
    {
        /// <summary>
        /// IUnbound describes one field through Name, a short Type, FieldLength and DecimalPlaces
        /// as int, and a DefaultValue string alongside an EnableDefaultValue bool. All six can be
        /// read and written.
        /// </summary>
        extern string FenraVio.IUnbound.Name { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Type is a raw short here, not one of the enum types used elsewhere in this file. This
        /// code names none of its values, so callers must pass exactly the numbers the other side
        /// expects.
        /// </summary>
        extern short FenraVio.IUnbound.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern int FenraVio.IUnbound.FieldLength { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern int FenraVio.IUnbound.DecimalPlaces { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// EnableDefaultValue and DefaultValue are separate properties. Nothing in these
        /// declarations turns EnableDefaultValue on when DefaultValue is assigned, so both may need
        /// setting.
        /// </summary>
        extern bool FenraVio.IUnbound.EnableDefaultValue { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// DefaultValue is a string whatever the field type, so a numeric default goes in as text,
        /// for example "12.50". How that text is read against FieldLength and DecimalPlaces is not
        /// decided by this declaration.
        /// </summary>
        extern string FenraVio.IUnbound.DefaultValue { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class UnboundsClass
    {
        /// <summary>
        /// IUnbounds is read-only: Count at id 1 and an int indexer at id 4 returning Unbound, with
        /// no setter. Entries are changed through each Unbound's own properties rather than
        /// replaced.
        /// </summary>
        [DispId(1)] extern int FenraVio.IUnbounds.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)] extern FenraVio.Unbound FenraVio.IUnbounds.this[int lIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// DynamicInputForm at id 10 returns a DynamicInputForm object and has no setter.
        /// </summary>
        [DispId(10)] extern FenraVio.DynamicInputForm FenraVio.IUnbounds.DynamicInputForm { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class SetValuesCtrlClass
    {
        /// <summary>
        /// Apart from the six events, ISetValuesCtrl.InputControl at id 2 is the only member this
        /// class adds.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ISetValuesCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class SummaryControlClass
    {
        /// <summary>
        /// ISummaryControl uses every id from 1 to 27 without a gap. IIndexingControl below repeats
        /// ids 1 to 11 and 13 to 27 with the same names and types, skips 12, and adds 28 to 30. An
        /// edit to one interface's copy leaves the other untouched.
        /// </summary>
        [DispId(1)] extern bool FenraVio.ISummaryControl.AllowCreate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern bool FenraVio.ISummaryControl.UseFormsList { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.ISummaryControl.DefaultForm { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern string FenraVio.ISummaryControl.ForeignKeyField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// TableAttributes has only a getter, so the collection cannot be replaced through this
        /// interface. Its table name and entries are edited through ITableAttributes on the
        /// returned object.
        /// </summary>
        [DispId(5)] extern FenraVio.TableAttributes FenraVio.ISummaryControl.TableAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// KeyValueAttributeIndex and DisplayedAttribute1Index to 4Index are read-only ints. Since
        /// the ITableAttributes indexer also takes an int, any of them can be passed to it without
        /// a cast.
        /// </summary>
        [DispId(6)] extern int FenraVio.ISummaryControl.KeyValueAttributeIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(7)] extern int FenraVio.ISummaryControl.DisplayedAttribute1Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(8)] extern int FenraVio.ISummaryControl.DisplayedAttribute2Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Forms returns a Forms object. IForms below counts and indexes with short, returns
        /// strings, and has no setter, so through these declarations the list can only be read.
        /// </summary>
        [DispId(9)] extern FenraVio.Forms FenraVio.ISummaryControl.Forms { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(10)] extern bool FenraVio.ISummaryControl.EnableBCRMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(11)] extern FenraVio.REQUIRED_FIELD FenraVio.ISummaryControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// SummaryMode at id 12 is the one ISummaryControl member with no counterpart on
        /// IIndexingControl. That interface instead has IndexingStartsAt, IndexingAttribute and
        /// AutoReindex.
        /// </summary>
        [DispId(12)] extern FenraVio.SUMMARY_MODE FenraVio.ISummaryControl.SummaryMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(13)] extern bool FenraVio.ISummaryControl.AllowDelete { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(14)] extern bool FenraVio.ISummaryControl.EnableCreateLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(15)] extern string FenraVio.ISummaryControl.CreateLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern bool FenraVio.ISummaryControl.AllowOffsetCreate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern bool FenraVio.ISummaryControl.LabelButtons { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.ISummaryControl.MultilineLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// ValidationAttributes is read-only, and its class offers nothing but Count in this file.
        /// </summary>
        [DispId(19)] extern FenraVio.ValidationAttributes FenraVio.ISummaryControl.ValidationAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(20)] extern string FenraVio.ISummaryControl.RemoveLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(21)] extern string FenraVio.ISummaryControl.OffsetAddLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(22)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.ISummaryControl.AddLogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(23)] extern string FenraVio.ISummaryControl.AddLogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(24)] extern bool FenraVio.ISummaryControl.EnableRFIDReaderMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(25)] extern bool FenraVio.ISummaryControl.EnableCableLocMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// DisplayedAttribute3Index and 4Index sit at ids 26 and 27, not beside 1Index and 2Index
        /// at 7 and 8. Code that reads all four displayed positions has to name each one rather
        /// than step through consecutive ids.
        /// </summary>
        [DispId(26)] extern int FenraVio.ISummaryControl.DisplayedAttribute3Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(27)] extern int FenraVio.ISummaryControl.DisplayedAttribute4Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The shared IInputControl and IRecordSource blocks follow unchanged. Their ids 1 to 3
        /// overlap AllowCreate, UseFormsList and DefaultForm above, which the cast keeps apart.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class SummaryCtrlClass
    {
        /// <summary>
        /// SummaryCtrlClass adds five ISummaryCtrl members at ids 2, 3, 4, 5 and 7 before the
        /// events. No id 6 member is declared here.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ISummaryCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// RecordIndex is a read-only int, typed like the Record property of IInputFormDlg.
        /// </summary>
        [DispId(3)] extern int FenraVio.ISummaryCtrl.RecordIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)] extern bool FenraVio.ISummaryCtrl.Enabled { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// SummaryDBTable is a read-only int. It is typed like IInputFormDlg.DBTable and like the
        /// int table parameters, such as oh_pdbtable, that the DralaRix vertex table's Init takes.
        /// </summary>
        [DispId(5)] extern int FenraVio.ISummaryCtrl.SummaryDBTable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// AveragingInProgress here belongs to ISummaryCtrl at id 7. A separate AveragingInProgress
        /// from GalsaTor.IInputFormCtrlEx at id 2 is declared on GroupBoxCtrlClass and
        /// CustomInputFormCtrlClass. These declarations do not relate the two, so setting one is
        /// not shown to set the other.
        /// </summary>
        [DispId(7)] extern bool FenraVio.ISummaryCtrl.AveragingInProgress { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The event block matches the other Ctrl classes. Being public, it is reachable on a
        /// SummaryCtrlClass variable, while the five ISummaryCtrl properties above need a cast to
        /// ISummaryCtrl first.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class TextControlClass
    {
        /// <summary>
        /// DataSource is INPUT_CONTROL_DATA_SOURCE at id 1. IComboBoxControl's ListDataSource is
        /// LIST_CONTROL_DATA_SOURCE and ICoordinateControl's DataTarget is
        /// INPUT_CONTROL_DATA_TARGET. These are distinct enum types, and one cannot be assigned to
        /// another without a cast.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_DATA_SOURCE FenraVio.ITextControl.DataSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Units on the text control is a string at id 3, like the calculation and combo box
        /// controls and unlike the enum-typed Units of the area, length and offset controls.
        /// </summary>
        [DispId(3)] extern string FenraVio.ITextControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern bool FenraVio.ITextControl.NoWrap { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Spaces is a ushort, the only unsigned property in this file. For int n = -1, (ushort)n
        /// in an unchecked context gives 65535, so range checks belong before the cast.
        /// IAttachmentControl.SpacesAfterLabel, by contrast, is an int.
        /// </summary>
        [DispId(5)] extern ushort FenraVio.ITextControl.Spaces { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// DisplayFormat is a DISPLAY_FORMAT enum at id 6, the last ITextControl member here. Id 2
        /// is not declared for this interface in this class.
        /// </summary>
        [DispId(6)] extern FenraVio.DISPLAY_FORMAT FenraVio.ITextControl.DisplayFormat { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// IInputControl.Type is INPUT_CONTROL_TYPE and get-only. It can be read to tell control
        /// kinds apart but never assigned through the interface.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class TextCtrlClass
    {
        /// <summary>
        /// TextCtrlClass declares the six events and no InputControl getter. The area, picture, RR
        /// offset, group box, attachment, borehole, indexing, input and form tab Ctrl classes are
        /// the same in this respect.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class NarrativeCtrlClass
    {
        /// <summary>
        /// INarrativeCtrl.InputControl at id 2 is the only non-event member here. Reading it needs
        /// a cast to INarrativeCtrl.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.INarrativeCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class OffsetMeasurementControlClass
    {
        /// <summary>
        /// The offset measurement control uses FORMS_DISTANCE_UNITS, the same enum type as the
        /// length control. A Units value read from one can be assigned to the other without
        /// conversion.
        /// </summary>
        [DispId(2)] extern FenraVio.FORMS_DISTANCE_UNITS FenraVio.IOffsetMeasurementControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern FenraVio.REQUIRED_FIELD FenraVio.IOffsetMeasurementControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern bool FenraVio.IOffsetMeasurementControl.AllowEdit { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// MeasurementType is a CF_OFFSET_MEASUREMENT_TYPE at id 5. AllowEdit at id 4 is a separate
        /// bool that these declarations do not tie to it.
        /// </summary>
        [DispId(5)] extern FenraVio.CF_OFFSET_MEASUREMENT_TYPE FenraVio.IOffsetMeasurementControl.MeasurementType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class OffsetMeasurementCtrlClass
    {
        /// <summary>
        /// IOffsetMeasurementCtrl.InputControl returns the IInputControl view at id 2. The six
        /// events follow in the usual order.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.IOffsetMeasurementCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class PictureControlClass
    {
        /// <summary>
        /// IPictureControl runs from id 2 to id 9 without a gap. ReadOnly at id 3 shares name, id
        /// and type with IAttachmentControl.ReadOnly, but the two belong to different interfaces
        /// and are separate members.
        /// </summary>
        [DispId(2)] extern FenraVio.REQUIRED_FIELD FenraVio.IPictureControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern bool FenraVio.IPictureControl.ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// SaveDocumentNameToAttribute, RequireDocumentName and DocumentNameAttribute are three
        /// independent properties. Setting the attribute name string does not, by anything declared
        /// here, switch either bool on.
        /// </summary>
        [DispId(4)] extern bool FenraVio.IPictureControl.SaveDocumentNameToAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern bool FenraVio.IPictureControl.RequireDocumentName { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern string FenraVio.IPictureControl.DocumentNameAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(7)] extern bool FenraVio.IPictureControl.AllowAllAttachmentTypes { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(8)] extern bool FenraVio.IPictureControl.PromptForPictureName { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// CameraResolution is a free string rather than numeric width and height. No format for it
        /// is imposed by this class.
        /// </summary>
        [DispId(9)] extern string FenraVio.IPictureControl.CameraResolution { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class PictureCtrlClass
    {
        /// <summary>
        /// PictureCtrlClass declares only the six events. No IPictureCtrl getter is declared in
        /// this file.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class RROffsetControlClass
    {
        /// <summary>
        /// IRROffsetControl declares RequiredField at id 1 and UndoLabel at id 3. In this class id
        /// 1 is therefore shared by RequiredField, IInputControl.Type and
        /// IRecordSource.RecordSource.
        /// </summary>
        [DispId(1)] extern FenraVio.REQUIRED_FIELD FenraVio.IRROffsetControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRROffsetControl.UndoLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class RROffsetCtrlClass
    {
        /// <summary>
        /// RROffsetCtrlClass declares only the six control events, with no InputControl getter.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class RadioControlClass
    {
        /// <summary>
        /// RadioControlClass implements no specific interface in this file, only IInputControl and
        /// IRecordSource. A radio control is configured entirely through those two blocks here.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class SetValueClass
    {
        /// <summary>
        /// ISetValue holds an Attribute string, a Value string and a SETVALUE_SOURCE Source, with
        /// no DispId attributes. Value is a string whatever the attribute's type, so numbers are
        /// carried as text.
        /// </summary>
        extern string FenraVio.ISetValue.Attribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern string FenraVio.ISetValue.Value { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        extern FenraVio.SETVALUE_SOURCE FenraVio.ISetValue.Source { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class SetValuesClass
    {
        /// <summary>
        /// ISetValues has an int Count at id 1 and a read-only int indexer at id 4 returning
        /// SetValue. Entries are edited through each SetValue, never replaced by position.
        /// </summary>
        [DispId(1)] extern int FenraVio.ISetValues.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)] extern FenraVio.SetValue FenraVio.ISetValues.this[int lIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// SQLQuery here has no DispId attribute, unlike Count and the indexer in the same
        /// interface. It is readable and writable.
        /// </summary>
        extern string FenraVio.ISetValues.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class SetValuesControlClass
    {
        /// <summary>
        /// SetValues is read-only. The collection is reached and edited through ISetValues and
        /// ISetValue, never assigned as a whole through this interface.
        /// </summary>
        [DispId(1)] extern FenraVio.SetValues FenraVio.ISetValuesControl.SetValues { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern bool FenraVio.ISetValuesControl.VisibleAtRuntime { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// ISetValuesControl has its own RecordSource at id 3 and SQLQuery at id 4, besides the
        /// IRecordSource pair at ids 1 and 2 below. On this class they are four separate members,
        /// so code must cast to the interface whose value it means. Writing one is not shown here
        /// to update the other.
        /// </summary>
        [DispId(3)] extern FenraVio.RECORD_SOURCE FenraVio.ISetValuesControl.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern string FenraVio.ISetValuesControl.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// This is the second RecordSource in the class; the ISetValuesControl one above is a
        /// different member with a different id.
        /// </summary>
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class IndexingControlClass
    {
        /// <summary>
        /// IIndexingControl repeats the summary control's members and ids, apart from the gap at
        /// 12. A change made to one of the two interfaces has to be carried to the other by hand if
        /// they are meant to stay alike.
        /// </summary>
        [DispId(1)] extern bool FenraVio.IIndexingControl.AllowCreate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern bool FenraVio.IIndexingControl.UseFormsList { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IIndexingControl.DefaultForm { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern string FenraVio.IIndexingControl.ForeignKeyField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern FenraVio.TableAttributes FenraVio.IIndexingControl.TableAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(6)] extern int FenraVio.IIndexingControl.KeyValueAttributeIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(7)] extern int FenraVio.IIndexingControl.DisplayedAttribute1Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(8)] extern int FenraVio.IIndexingControl.DisplayedAttribute2Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(9)] extern FenraVio.Forms FenraVio.IIndexingControl.Forms { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(10)] extern bool FenraVio.IIndexingControl.EnableBCRMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(11)] extern FenraVio.REQUIRED_FIELD FenraVio.IIndexingControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// AllowDelete is id 13 here, the same as on the summary control, so the ids after the gap
        /// keep the summary numbering.
        /// </summary>
        [DispId(13)] extern bool FenraVio.IIndexingControl.AllowDelete { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(14)] extern bool FenraVio.IIndexingControl.EnableCreateLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(15)] extern string FenraVio.IIndexingControl.CreateLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern bool FenraVio.IIndexingControl.AllowOffsetCreate { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern bool FenraVio.IIndexingControl.LabelButtons { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IIndexingControl.MultilineLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern FenraVio.ValidationAttributes FenraVio.IIndexingControl.ValidationAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(20)] extern string FenraVio.IIndexingControl.RemoveLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(21)] extern string FenraVio.IIndexingControl.OffsetAddLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(22)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IIndexingControl.AddLogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(23)] extern string FenraVio.IIndexingControl.AddLogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(24)] extern bool FenraVio.IIndexingControl.EnableRFIDReaderMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(25)] extern bool FenraVio.IIndexingControl.EnableCableLocMode { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(26)] extern int FenraVio.IIndexingControl.DisplayedAttribute3Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(27)] extern int FenraVio.IIndexingControl.DisplayedAttribute4Index { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// IndexingStartsAt (an INDEXING_STARTS_AT enum), IndexingAttribute (a string) and
        /// AutoReindex (a bool) at ids 28 to 30 are the members that only the indexing control has.
        /// All three are settable.
        /// </summary>
        [DispId(28)] extern FenraVio.INDEXING_STARTS_AT FenraVio.IIndexingControl.IndexingStartsAt { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(29)] extern string FenraVio.IIndexingControl.IndexingAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(30)] extern bool FenraVio.IIndexingControl.AutoReindex { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class GroupBoxCtrlClass
    {
        /// <summary>
        /// GroupBoxCtrlClass is the one Ctrl class here that both raises the six control events and
        /// implements GalsaTor.IInputFormCtrlEx.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
        /// <summary>
        /// This AveragingInProgress is an explicit member of GalsaTor.IInputFormCtrlEx, an
        /// interface from another namespace, at id 2. It is reached only through a reference of
        /// that interface type and is a different member from ISummaryCtrl.AveragingInProgress.
        /// </summary>
        [DispId(2)] extern bool GalsaTor.IInputFormCtrlEx.AveragingInProgress { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class CoordinateCtrlClass
    {
        /// <summary>
        /// ICoordinateCtrl.InputControl returns an IInputControl at id 2. The ICoordinateControl
        /// members are declared on CoordinateControlClass at the end of this file.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ICoordinateCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class ASTMF2897DecoderControlClass
    {
        /// <summary>
        /// IASTMF2897DecoderControl has its own TableAttribute string at id 1, and IRecordSource
        /// also has a TableAttribute, at id 3, in this class. They are two members, so a write
        /// through one interface is not shown to change the value read through the other.
        /// </summary>
        [DispId(1)] extern string FenraVio.IASTMF2897DecoderControl.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// RequiredField sits at id 3 on this interface. No id 2 member of IASTMF2897DecoderControl
        /// is declared here.
        /// </summary>
        [DispId(3)] extern FenraVio.REQUIRED_FIELD FenraVio.IASTMF2897DecoderControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The second TableAttribute of the class, from IRecordSource, closes the block. It is kept
        /// apart from the decoder's own TableAttribute only by the interface cast.
        /// </summary>
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class ASTMF2897DecoderCtrlClass
    {
        /// <summary>
        /// IASTMF2897DecoderCtrl.InputControl returns IInputControl at id 2, like the other Ctrl
        /// getters.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.IASTMF2897DecoderCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class AttachmentControlClass
    {
        /// <summary>
        /// IAttachmentControl runs from id 2 to id 7. ReadOnly at id 3 matches
        /// IPictureControl.ReadOnly in name, id and type but belongs to a different interface.
        /// </summary>
        [DispId(2)] extern FenraVio.REQUIRED_FIELD FenraVio.IAttachmentControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern bool FenraVio.IAttachmentControl.ReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern bool FenraVio.IAttachmentControl.WrapTextDisplay { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern bool FenraVio.IAttachmentControl.DisplayFriendlyName { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern string FenraVio.IAttachmentControl.FriendlyNameAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// SpacesAfterLabel is an int, while ITextControl.Spaces is a ushort. A text control's
        /// value converts implicitly to int here, but the reverse needs an explicit (ushort) cast.
        /// </summary>
        [DispId(7)] extern int FenraVio.IAttachmentControl.SpacesAfterLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class AttachmentCtrlClass
    {
        /// <summary>
        /// AttachmentCtrlClass declares only the six control events.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class BoreholeControlClass
    {
        /// <summary>
        /// IBoreholeControl declares only RequiredField, at id 1. The rest of the class is the
        /// shared IInputControl and IRecordSource blocks.
        /// </summary>
        [DispId(1)] extern FenraVio.REQUIRED_FIELD FenraVio.IBoreholeControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class BoreholeCtrlClass
    {
        /// <summary>
        /// BoreholeCtrlClass declares only the six control events.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class ValuesClass
    {
        /// <summary>
        /// IValues counts with a short at id 1 and indexes with a short at id 3. An int loop
        /// variable needs a cast, as in v[(short)i], while a constant like v[0] compiles as is,
        /// because an in-range int constant converts implicitly to short.
        /// </summary>
        [DispId(1)] extern short FenraVio.IValues.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The indexer has a setter, so existing entries can be overwritten by position. No member
        /// here adds or removes entries, so Count cannot be changed through IValues.
        /// </summary>
        [DispId(3)] extern string FenraVio.IValues.this[short sIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class ComboBoxControlClass
    {
        /// <summary>
        /// IComboBoxControl.Type is a settable COMBO_CONTROL_TYPE at id 1. IInputControl.Type in
        /// the same class is a get-only INPUT_CONTROL_TYPE, also at id 1. Explicit implementation
        /// lets both Type properties live on one class, and the reference type picks between them.
        /// </summary>
        [DispId(1)] extern FenraVio.COMBO_CONTROL_TYPE FenraVio.IComboBoxControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// ListDataSource is a LIST_CONTROL_DATA_SOURCE, a different enum from
        /// ITextControl.DataSource. It shares the settable pattern of ListDatabaseField,
        /// ListSQLQuery and ListDependentTable.
        /// </summary>
        [DispId(2)] extern FenraVio.LIST_CONTROL_DATA_SOURCE FenraVio.IComboBoxControl.ListDataSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern string FenraVio.IComboBoxControl.ListDatabaseField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern FenraVio.REQUIRED_FIELD FenraVio.IComboBoxControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern string FenraVio.IComboBoxControl.Units { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Values returns a Values object, read through IValues with its short Count and settable
        /// short indexer.
        /// </summary>
        [DispId(8)] extern FenraVio.Values FenraVio.IComboBoxControl.Values { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// TableAttributes is the same type the summary and indexing controls return. The read-only
        /// int indexes at ids 10 and 11 have the same type as its indexer parameter, so they pass
        /// to it without a cast.
        /// </summary>
        [DispId(9)] extern FenraVio.TableAttributes FenraVio.IComboBoxControl.TableAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(10)] extern int FenraVio.IComboBoxControl.DisplayedValueAttributeIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern int FenraVio.IComboBoxControl.StoredValueAttributeIndex { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern string FenraVio.IComboBoxControl.ListSQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(13)] extern string FenraVio.IComboBoxControl.ListDependentTable { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(14)] extern string FenraVio.IComboBoxControl.BlankDisplayNamePrefix { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern bool FenraVio.IComboBoxControl.AutoSelect { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// NullEntry is the only string member of IComboBoxControl with no setter, so it can be
        /// read but not assigned through this interface.
        /// </summary>
        [DispId(17)] extern string FenraVio.IComboBoxControl.NullEntry { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// SortList and SortAscending are independent bools at ids 18 and 19. No id 15 member of
        /// this interface is declared here.
        /// </summary>
        [DispId(18)] extern bool FenraVio.IComboBoxControl.SortList { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IComboBoxControl.SortAscending { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The IInputControl block follows. Its Type is the get-only INPUT_CONTROL_TYPE, not the
        /// settable combo type at the same id above.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class ComboBoxCtrlClass
    {
        /// <summary>
        /// IComboBoxCtrl.InputControl returns IInputControl at id 2, followed by the usual six
        /// events.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.IComboBoxCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class InputFormDlgClass
    {
        /// <summary>
        /// IInputFormDlg exposes four read-only values at ids 4 to 7: an int DBTable, an int
        /// Record, and the bools RepeatAttributes and IsWindow. None can be set through this
        /// interface.
        /// </summary>
        [DispId(4)] extern int FenraVio.IInputFormDlg.DBTable { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(5)] extern int FenraVio.IInputFormDlg.Record { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(6)] extern bool FenraVio.IInputFormDlg.RepeatAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// IsWindow is read-only like the other three.
        /// </summary>
        [DispId(7)] extern bool FenraVio.IInputFormDlg.IsWindow { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// InputFormDlgClass raises the four _IInputFormDlgEvents events.
        /// InputFormDlgEventsWrapperClass below declares the same four with the same delegate
        /// types, so one handler method fits either class.
        /// </summary>
        public virtual extern event FenraVio._IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler NullifySpatialQueriesMessage;
        public virtual extern event FenraVio._IInputFormDlgEvents_CloseModelessFormEventHandler CloseModelessForm;
        public virtual extern event FenraVio._IInputFormDlgEvents_NewEventHandler New;
        public virtual extern event FenraVio._IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler UpdateCurrentPositionMessageShown;
    }

    partial class InputFormDlgEventsWrapperClass
    {
        /// <summary>
        /// The wrapper declares only the four dialog events, no properties. A handler subscribed
        /// here and one subscribed on an InputFormDlgClass are registered on two different objects.
        /// </summary>
        public virtual extern event FenraVio._IInputFormDlgEvents_NullifySpatialQueriesMessageEventHandler NullifySpatialQueriesMessage;
        public virtual extern event FenraVio._IInputFormDlgEvents_CloseModelessFormEventHandler CloseModelessForm;
        public virtual extern event FenraVio._IInputFormDlgEvents_NewEventHandler New;
        public virtual extern event FenraVio._IInputFormDlgEvents_UpdateCurrentPositionMessageShownEventHandler UpdateCurrentPositionMessageShown;
    }

    partial class NarrativeControlClass
    {
        /// <summary>
        /// NarrativeControlClass, like RadioControlClass, has only the IInputControl and
        /// IRecordSource blocks in this file.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class IndexingCtrlClass
    {
        /// <summary>
        /// IndexingCtrlClass has the six events but, unlike SummaryCtrlClass, no getter or other
        /// interface members here. The summary and indexing Ctrl classes are not symmetric in this
        /// file.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class InputCtrlClass
    {
        /// <summary>
        /// InputCtrlClass declares only the six control events, in the same order and with the same
        /// delegate types as the other Ctrl classes.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class InputControlsClass
    {
        /// <summary>
        /// IInputControls counts and indexes with short, and its indexer returns IInputControl.
        /// Each item can be moved, relabelled or renumbered through IInputControl without knowing
        /// its concrete class.
        /// </summary>
        [DispId(1)] extern short FenraVio.IInputControls.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The indexer is read-only, so an item cannot be replaced by position, only changed
        /// through the returned IInputControl. A loop such as for (short i = 0; i &lt; n; i++),
        /// with n read from Count, already has the indexer's type.
        /// </summary>
        [DispId(4)] extern FenraVio.IInputControl FenraVio.IInputControls.this[short sIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CustomInputFormCtrlClass
    {
        /// <summary>
        /// CustomInputFormCtrlClass declares only GalsaTor.IInputFormCtrlEx.AveragingInProgress
        /// here, with no events and no InputControl getter. It is reached only through an
        /// IInputFormCtrlEx reference.
        /// </summary>
        [DispId(2)] extern bool GalsaTor.IInputFormCtrlEx.AveragingInProgress { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class EditCtrlClass
    {
        /// <summary>
        /// IEditCtrl.InputControl at id 2 precedes the six events, as on the other Ctrl classes
        /// that have a getter.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.IEditCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class ExternalAppControlClass
    {
        /// <summary>
        /// IExternalAppControl starts at id 2. ExternalAppPCPath at id 4 and ExternalAppWMPath at
        /// id 5 are two separate path strings, and ExternalAppTitle is at id 6. Nothing in this
        /// class checks that a path exists.
        /// </summary>
        [DispId(2)] extern FenraVio.REQUIRED_FIELD FenraVio.IExternalAppControl.RequiredField { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern string FenraVio.IExternalAppControl.ExternalAppPCPath { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern string FenraVio.IExternalAppControl.ExternalAppWMPath { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern string FenraVio.IExternalAppControl.ExternalAppTitle { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// UploadAttributes is of type ValidationAttributes, the type the summary and indexing
        /// controls return as ValidationAttributes. It offers only a Count in this file.
        /// </summary>
        [DispId(7)] extern FenraVio.ValidationAttributes FenraVio.IExternalAppControl.UploadAttributes { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class ExternalAppCtrlClass
    {
        /// <summary>
        /// IExternalAppCtrl.InputControl returns IInputControl at id 2 and is read-only.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.IExternalAppCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class FormTabCtrlClass
    {
        /// <summary>
        /// FormTabCtrlClass raises the six control events. The tabs are reached through IFormTabs
        /// and ITab, not through members declared on this class.
        /// </summary>
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class FormTabsClass
    {
        /// <summary>
        /// IFormTabs counts with short at id 1 and returns Tab objects through a read-only short
        /// indexer at id 4. The same cast rule as for IValues applies to int loop variables.
        /// </summary>
        [DispId(1)] extern short FenraVio.IFormTabs.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(4)] extern FenraVio.Tab FenraVio.IFormTabs.this[short sIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class FormatClass
    {
        /// <summary>
        /// IFormat exposes five read-only members at ids 1, 4, 5, 9 and 17. A Format is only read
        /// through this interface.
        /// </summary>
        [DispId(1)] extern FenraVio.FORMAT_TYPE FenraVio.IFormat.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// DynamicInputForms returns a DynamicInputForms object, a different type from the single
        /// DynamicInputForm that IUnbounds returns.
        /// </summary>
        [DispId(4)] extern FenraVio.DynamicInputForms FenraVio.IFormat.DynamicInputForms { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(5)] extern int FenraVio.IFormat.DefaultNumColumns { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(9)] extern string FenraVio.IFormat.Name { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Formats returns a Formats object, whose indexer in turn returns Format. From a Format,
        /// code can reach a Formats and from that any Format by position.
        /// </summary>
        [DispId(17)] extern FenraVio.Formats FenraVio.IFormat.Formats { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class FormatsClass
    {
        /// <summary>
        /// IFormats.Count is an int at id 1, unlike the short counts of IForms, IFormTabs, IValues
        /// and IInputControls.
        /// </summary>
        [DispId(1)] extern int FenraVio.IFormats.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// The indexer takes two arguments, so each read is written ((IFormats)f)[i, false] or [i,
        /// true]. No one-argument form exists in this file, so the bool must be chosen at every
        /// call.
        /// </summary>
        [DispId(2)] extern FenraVio.Format FenraVio.IFormats.this[int lIndex, bool bReadSkipped] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Dirty is both readable and settable, so a caller can clear it as well as test it.
        /// </summary>
        [DispId(6)] extern bool FenraVio.IFormats.Dirty { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(9)] extern string FenraVio.IFormats.LibraryName { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// ReadAll is a settable bool at id 12, and LibraryName at id 9 is a settable string. These
        /// two and Dirty are the only writable members of IFormats.
        /// </summary>
        [DispId(12)] extern bool FenraVio.IFormats.ReadAll { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }

    partial class FormsClass
    {
        /// <summary>
        /// IForms returns strings by a short index at id 3, with a short Count at id 1, and has no
        /// setter. The list is read-only through this interface.
        /// </summary>
        [DispId(1)] extern short FenraVio.IForms.Count { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(3)] extern string FenraVio.IForms.this[short sIndex] { [MethodImpl(MethodImplOptions.InternalCall)] get; }
    }

    partial class CheckBoxCtrlClass
    {
        /// <summary>
        /// ICheckBoxCtrl.InputControl returns IInputControl at id 2, followed by the six control
        /// events.
        /// </summary>
        [DispId(2)] extern FenraVio.IInputControl FenraVio.ICheckBoxCtrl.InputControl { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        public virtual extern event FenraVio._IInputFormCtrlEvents_DataChangedEventHandler DataChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_OKDataEventHandler OKData;
        public virtual extern event FenraVio._IInputFormCtrlEvents_TabChangedEventHandler TabChanged;
        public virtual extern event FenraVio._IInputFormCtrlEvents_GetParentInputFormEventHandler GetParentInputForm;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartSpatialEditEventHandler InputCtrlStartSpatialEdit;
        public virtual extern event FenraVio._IInputFormCtrlEvents_InputCtrlStartOffsetMeasurementEventHandler InputCtrlStartOffsetMeasurement;
    }

    partial class CoordinateControlClass
    {
        /// <summary>
        /// ICoordinateControl uses ids 1, 3, 4 and 5. DataTarget is INPUT_CONTROL_DATA_TARGET, a
        /// different enum from the INPUT_CONTROL_DATA_SOURCE of ITextControl.DataSource.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_DATA_TARGET FenraVio.ICoordinateControl.DataTarget { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern FenraVio.COORDINATE_LOCATION FenraVio.ICoordinateControl.Location { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// NoWrap is id 4 here, as on ITextControl, with the same bool type, yet the two are
        /// separate members of different interfaces.
        /// </summary>
        [DispId(4)] extern bool FenraVio.ICoordinateControl.NoWrap { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// Display is a COORDINATE_DISPLAY and Location, at id 3, a COORDINATE_LOCATION. Both are
        /// settable through ICoordinateControl only.
        /// </summary>
        [DispId(5)] extern FenraVio.COORDINATE_DISPLAY FenraVio.ICoordinateControl.Display { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// These are the last IInputControl and IRecordSource blocks in the file. Like every other
        /// copy, they use ids 1 to 6, 10 to 12 and 15 to 20 for IInputControl and 1 to 3 for
        /// IRecordSource.
        /// </summary>
        [DispId(1)] extern FenraVio.INPUT_CONTROL_TYPE FenraVio.IInputControl.Type { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(2)] extern string FenraVio.IInputControl.Label { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(3)] extern short FenraVio.IInputControl.Left { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(4)] extern short FenraVio.IInputControl.Top { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(5)] extern short FenraVio.IInputControl.Width { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(6)] extern short FenraVio.IInputControl.Height { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(10)] extern short FenraVio.IInputControl.MinHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(11)] extern short FenraVio.IInputControl.MinWidth { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(12)] extern short FenraVio.IInputControl.IncHeight { [MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(15)] extern short FenraVio.IInputControl.Index { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(16)] extern FenraVio.LOGICAL_CONTROL_TYPE FenraVio.IInputControl.LogicalControlType { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(17)] extern string FenraVio.IInputControl.LogicalQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(18)] extern bool FenraVio.IInputControl.OptionalControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(19)] extern bool FenraVio.IInputControl.SaveDisabledControl { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(20)] extern bool FenraVio.IInputControl.DisplayRuntimeAliasLabel { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(1)] extern FenraVio.RECORD_SOURCE FenraVio.IRecordSource.RecordSource { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        [DispId(2)] extern string FenraVio.IRecordSource.SQLQuery { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// TableAttribute closes the class. CoordinateControlClass has no second member of that
        /// name, unlike the decoder control class.
        /// </summary>
        [DispId(3)] extern string FenraVio.IRecordSource.TableAttribute { [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] set; }
    }
}
