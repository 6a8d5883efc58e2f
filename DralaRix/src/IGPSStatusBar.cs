/*
 * Imports a dual COM interface for a GPS status bar: Init takes a map window handle plus the
 * global data and GPS objects, and the other calls push in the enabled state, positions, DGPS
 * source and status, and signal status.
 */
using System;
using System.Runtime.InteropServices;
using LorreDex;

namespace DralaRix
{
	/// <summary>
	/// Summary description for IGPSStatusBar.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("BBBF195D-37FE-477C-90EC-629DA1C64905")]
	public interface IGPSStatusBar
	{   
        [DispId(1)]
        void Init ([In] int l_hwndMap, [In, MarshalAs (UnmanagedType.Interface)]  GlobalData piglobaldata, [In, MarshalAs (UnmanagedType.Interface)]  GPS pigps, [In]  bool bShowButton);
        [DispId(2)]
        void DestroyToolbar ();
        /// <summary>
        /// Both ints are in/out refs, so the caller sets them before the call and reads the
        /// object's values after it.
        /// </summary>
        [DispId(3)]
        void GetPreferredWidthHeight ([In, Out]  ref int plWidth, [In, Out]  ref int plHeight);
        [DispId(4)]
        void GPSEnabled ([In]  bool bEnabled);
        [DispId(5)]
        void UpdatePosition ([In, MarshalAs (UnmanagedType.Interface)]  GPSData pigpsdata);
        [DispId(6)]
        void DGPSSource ([In]  DGPS_SOURCE DGPS_SOURCE);
        [DispId(7)]
        void DGPSStatus ([In]  DGPS_STATUS DGPS_STATUS);
        [DispId(9)]
        void GPSSignalStatus ([In]  GPS_SIGNAL_STATUS GPS_SIGNAL_STATUS);
    
	}
}
