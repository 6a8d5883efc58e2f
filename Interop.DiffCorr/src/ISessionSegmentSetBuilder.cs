/*
 * IUnknown-based COM builder. Callers clear SSF paths with RemoveAllSSFFiles, register paths with
 * AddSSFFile and set MaximumGapTime. They then call BuildSet with a SessionSegmentSet, and the
 * carrier and two flags come back through ref parameters. The two attribute methods query one SSF
 * file's GPS times, position, position count, flags and receiver id.
 */
namespace DiffCorr
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FOleAutomation), Guid("24B3DEF1-26D5-4F21-A30B-0E9931A2AE11"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISessionSegmentSetBuilder
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAllSSFFiles();
        [MethodImpl(MethodImplOptions.InternalCall)]
        int AddSSFFile([In, MarshalAs(UnmanagedType.BStr)] string SSFPathName);
        /// <summary>
        /// All three trailing parameters are ref, so values are passed in and written back, and
        /// callers must initialise them before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void BuildSet([In, MarshalAs(UnmanagedType.Interface)] SessionSegmentSet pSet, [ComAliasName("DiffCorr.tgaBaseCarrierType")] ref tgaBaseCarrierType pCarrier, ref bool pSetHasHStarData, ref bool pTimePeriodsValid);
        /// <summary>
        /// This variant uses ref, so the caller must assign every output variable before calling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSSFFileAttributes([In, MarshalAs(UnmanagedType.BStr)] string SSFPathName, ref double pStartGPSTime, ref double pEndGPSTime, ref double pLatitude, ref double pLongitude, ref int pPositionCount, ref bool pHasHStarData, ref int pReceiverID);
        /// <summary>
        /// This out variant needs no initialised variables and adds pHasCentimeterData. It has its
        /// own slot, so both methods must keep their order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSSFFileAttributes1([In, MarshalAs(UnmanagedType.BStr)] string SSFPathName, out double pStartGPSTime, out double pEndGPSTime, out double pLatitude, out double pLongitude, out int pPositionCount, out bool pHasHStarData, out bool pHasCentimeterData, out int pReceiverID);
        /// <summary>
        /// Longest gap in seconds that BuildSet still counts as one session; its DispId is not in
        /// the dumps.
        /// </summary>
        int MaximumGapTime { [MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
    }
}
