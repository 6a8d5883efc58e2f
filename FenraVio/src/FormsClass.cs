/*
 * A COM collection of forms that can be created directly. Every method is an extern InternalCall,
 * so each call is forwarded to the COM object registered under the Guid, and no logic runs in
 * managed code. Forms are added by name, removed by index or all at once, copied into another
 * Forms object, and read from or written to a CSVFile at a given level.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("82C50590-76C5-4D1A-931C-CFBA10C80676")]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class FormsClass : Forms, IForms
    {
        
        /// <summary>
        /// ReadFile and WriteFile are reached by late-bound callers as DispIds 4 and 5, not by
        /// their position in the class.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern void ReadFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern void WriteFile([In] [MarshalAs(UnmanagedType.Interface)] CSVFile picsvfile, [In] short sLevel);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern void Add([In] [MarshalAs(UnmanagedType.BStr)] string bstrFormName);
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern void DeleteAll();
        
        /// <summary>
        /// sIndex is a 16-bit short, so only indices up to 32767 can be passed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern void Delete([In] short sIndex);
        
        /// <summary>
        /// The destination is typed as the Forms interface, so any object that implements Forms can
        /// receive the copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        public virtual extern void CopyTo([In] [MarshalAs(UnmanagedType.Interface)] Forms piformsDestination);
    }
}
