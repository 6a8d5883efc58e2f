/*
 * Extends the second processor interface with output settings (target folder, time stamp,
 * file-name choice and which positions to output), an antenna definitions folder, and two calls
 * that mark the start and end of processing in the log. The members of ICorrectProcessor2 are
 * repeated in the same relative order because slots come from this interface's own declarations.
 * SmartCorrection, however, now follows the first three output settings. The additions form a
 * dispatch block numbered from 0x60020000.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace DiffCorr
{
    [Guid("2414508D-89F6-429D-A4CD-6647C6A441AC")]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FNonExtensible)]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICorrectProcessor3 : ICorrectProcessor2
    {
        /// <summary>
        /// Members from here through UseAutoMask repeat ICorrectProcessor2 in the same order with
        /// the same dispatch ids; moving any of them would misroute every later call.
        /// </summary>
        [DispId(0x60010000)]
        SessionSegmentSet OutputSessionSegmentSet { [MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool Correct([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In, MarshalAs(UnmanagedType.Interface)] BaseDataSet BaseDataSet);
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
        [DispId(0x60010008), ComAliasName("DiffCorr.tgaCorrectDOPFilterType")]
        tgaCorrectDOPFilterType DOPFilterType { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectDOPFilterType")] set; }
        [DispId(0x60010009)]
        bool CorrectRealtimeCodePositions { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6001000a)]
        bool CorrectVelocityRecords { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique"), DispId(0x6001000b)]
        tgaCorrectBaseProcessingTechnique BaseProcessingTechnique { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectBaseProcessingTechnique")] set; }
        [ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique"), DispId(0x6001000c)]
        tgaCorrectRoverProcessingTechnique RoverProcessingTechnique { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectRoverProcessingTechnique")] set; }
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSelectionParameters([In] int Method, [In] double MaxDOP, [In] double MinQuality, [In] int QualityFilterType, [In] int PositionIncludeTypes, [In] bool ForceRelinkAllFeatures);
        [DispId(0x6001000e)]
        bool UseDataloggerMasks { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6001000f)]
        int AuditFileContents { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x60010010)]
        bool UseAutoMask { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        /// <summary>
        /// OutputFolder, OutputTimeStamp and OutputFileNameSelection are set-only; the strings
        /// cross as BSTRs, so a null string is passed as a null BSTR.
        /// </summary>
        [DispId(0x60020000)]
        string OutputFolder { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x60020001)]
        string OutputTimeStamp { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [ComAliasName("DiffCorr.tgaOutputFileNameSelection"), DispId(0x60020002)]
        tgaOutputFileNameSelection OutputFileNameSelection { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaOutputFileNameSelection")] set; }
        /// <summary>
        /// SmartCorrection has the same signature as in ICorrectProcessor2 but is declared after
        /// the output settings, so through this interface it is reached at a later slot than
        /// through the parent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        bool SmartCorrection([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet SessionSegmentSet, [In, MarshalAs(UnmanagedType.Interface)] MultiBaseProviderData BaseData, [In, MarshalAs(UnmanagedType.Interface)] RequestedSolutionTypes SolutionTypes);
        /// <summary>
        /// OutputPositions and AntennaDefinitionsFolder continue the 0x60020000 block, skipping the
        /// id at the position where SmartCorrection is declared.
        /// </summary>
        [DispId(0x60020004), ComAliasName("DiffCorr.tgaCorrectOutputPositions")]
        tgaCorrectOutputPositions OutputPositions { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, ComAliasName("DiffCorr.tgaCorrectOutputPositions")] set; }
        [DispId(0x60020005)]
        string AntennaDefinitionsFolder { [MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// LogStartOfProcessing and LogEndOfProcessing take no arguments and return nothing; any
        /// failure from the object arrives only as an exception.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogStartOfProcessing();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LogEndOfProcessing();
    }
}
