/*
 * Declares a vtable-only COM interface that runs correction over a session segment set against a
 * base data set and takes selection parameters as plain numbers.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [Guid("AED82BE7-BFE5-4AB3-AAE6-8FC1137B2C0E")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICorrectProcessor
    {
        /// <summary>
        /// Without PreserveSig the native HRESULT is hidden: a failure raises an exception, and the
        /// bool is the method's out value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Correct([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In, MarshalAs(UnmanagedType.Interface)] BaseDataSet BaseDataSet);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSelectionParameters([In] int Method, [In] double MaxDOP, [In] double MinQuality, [In] int QualityFilterType, [In] int PositionIncludeTypes, [In] bool ForceRelinkAllFeatures);
    }
}
