/*
 * A dual COM interface for custom data forms whose only member, ReadFile, takes the path of a
 * definition file as a BSTR under DispId 1.
 */
namespace FenraVio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    [ComImport()]
    [Guid("83E0ABBF-434F-456D-8827-3907930D94DB")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface ICustomDataForms
    {
        
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        void ReadFile([In] [MarshalAs(UnmanagedType.BStr)] string bstrDefinitionFile);
    }
}
