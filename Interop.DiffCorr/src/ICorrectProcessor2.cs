/*
 * Extends the correction processor with a read-only output segment set, a block of write-only
 * mask, filter and technique settings, and SmartCorrection, which takes multi-provider base data
 * and requested solution types. Correct and SetSelectionParameters are declared again because
 * slots are bound from this interface's own member list in order, so they sit between the new
 * members exactly where listed. No setting here can be read back; a caller that needs a value must
 * keep its own copy.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [Guid("21BAEF74-721E-4E6B-842C-88237BB3BE0E")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICorrectProcessor2 : ICorrectProcessor
    {
        [DispId(0x60010000)]
        SessionSegmentSet OutputSessionSegmentSet { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Correct([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In, MarshalAs(UnmanagedType.Interface)] BaseDataSet BaseDataSet);
        /// <summary>
        /// The explicit dispatch ids step by one per declared member and skip 0x60010001,
        /// 0x6001000d and 0x60010011, the positions of Correct, SetSelectionParameters and
        /// SmartCorrection.
        /// </summary>
        [DispId(0x60010002)]
        double RoverElevationMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010003)]
        double RoverSNRMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010004)]
        double BaseElevationMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010005)]
        double BaseSNRMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010006)]
        double PositionPDOPMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010007)]
        double PositionHDOPMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// DOPFilterType, BaseProcessingTechnique and RoverProcessingTechnique take enum values
        /// that marshal as their underlying integers; ComAliasName keeps the type-library name.
        /// </summary>
        [DispId(0x60010008), ComAliasName("DiffCorr.tgaCorrectDOPFilterType")]
        tgaCorrectDOPFilterType DOPFilterType { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectDOPFilterType")] set; }
        [DispId(0x60010009)]
        bool CorrectRealtimeCodePositions { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6001000a)]
        bool CorrectVelocityRecords { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6001000b), ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique")]
        tgaCorrectBaseProcessingTechnique BaseProcessingTechnique { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique")] set; }
        [DispId(0x6001000c), ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique")]
        tgaCorrectRoverProcessingTechnique RoverProcessingTechnique { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique")] set; }
        /// <summary>
        /// The three int parameters take raw numbers rather than enums, so nothing on the managed
        /// side checks their range.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSelectionParameters([In] int Method, [In] double MaxDOP, [In] double MinQuality, [In] int QualityFilterType, [In] int PositionIncludeTypes, [In] bool ForceRelinkAllFeatures);
        [DispId(0x6001000e)]
        bool UseDataloggerMasks { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6001000f)]
        int AuditFileContents { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010010)]
        bool UseAutoMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// As with Correct, a failure surfaces as an exception rather than a returned HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SmartCorrection([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In, MarshalAs(UnmanagedType.Interface)] MultiBaseProviderData BaseData, [In, MarshalAs(UnmanagedType.Interface)] RequestedSolutionTypes SolutionTypes);
    }
}
