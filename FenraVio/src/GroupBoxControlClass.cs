/*
 * A COM group-box input control that can be created directly and raises events through
 * FenraVio._IInputControlEvents. It can save itself to a CSVFile, load itself from one at a given
 * level, and copy itself into another IInputControl. All three calls go straight to the registered
 * COM object.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [ComSourceInterfaces("FenraVio._IInputControlEvents\x0\x0")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("85AF6077-D525-413A-89B2-49C3118D4A5C")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class GroupBoxControlClass : IInputControl, GroupBoxControl, _IInputControlEvents_Event, IGroupBoxControl
    {
        
        /// <summary>
        /// Here WriteFile is DispId 7 and ReadFile is DispId 8, the reverse of the order in
        /// FormsClass, so DispIds must not be copied between types.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void WriteFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void ReadFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        /// <summary>
        /// The target is typed as IInputControl, so the copy can go to any input control, not only
        /// another group box.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CopyTo([In] [MarshalAs(UnmanagedType.Interface)] IInputControl piinputcontrolDestination);
    }
}
