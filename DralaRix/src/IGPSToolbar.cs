/*
 * Imports a dual COM interface for a GPS toolbar. Init gives it a map window handle plus the
 * global data and GPS objects. It is shown, hidden and destroyed through its own calls, and it is
 * driven by calls that start, pause, cancel and complete GPS insertion, moves and averaging. The
 * GPS object can be read back through a property.
 */
using System;
using System.Runtime.InteropServices;
using LorreDex;

namespace DralaRix
{
	/// <summary>
	/// Summary description for IGPSToolbar.
	/// </summary>
	[ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("0D24D546-A8BD-48EC-A8BB-982147416FC7")]
	public interface IGPSToolbar
	{
        [DispId(1)]
        void Init ([In]  int l_hwndMap, [In, MarshalAs (UnmanagedType.Interface)]  GlobalData piglobaldata, [In, MarshalAs (UnmanagedType.Interface)]  GPS pigps);
        [DispId(2)]
        void ShowToolbar ([In]  bool bShow);
        [DispId(3)]
        void DestroyToolbar ();
        [DispId(8)]
        void GetPreferredWidthHeight ([In, Out]  ref int plWidth, [In, Out]  ref int plHeight);
        [DispId(10)]
        void AutoInsertComplete ();
        /// <summary>
        /// newVal comes last, where COM places the value of a parameterized property put; the other
        /// arguments carry slope distance, bearing with its type, and inclination.
        /// </summary>
        [DispId(12)]
        void put_EnableOffsetGPSMove ([In]  double dblSlopeDistance, [In]  double dblBearing, [In]  GPS_BEARING_TYPE GPS_BEARING_TYPE, [In]  double dblInclination, [In]  bool newVal);
        [DispId(14)]
        void put_EnableOffsetGPSInsert ([In]  double dblSlopeDistance, [In]  double dblBearing, [In]  GPS_BEARING_TYPE GPS_BEARING_TYPE, [In]  double dblInclination, [In]  bool newVal);
        [DispId(15)]
        GPS GPS { [DispId(15)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(16)]
        void CancelInsertOrMove ();
        [DispId(19)]
        void PauseAutoInsert ();
        [DispId(20)]
        void StartAutoInsert ();
        [DispId(21)]
        void CancelAveraging ();
        [DispId(26)]
        void ShowSatelliteStatus ();
        [DispId(27)]
        void PausedGPSInsert ([In]  bool bInsert);
        [DispId(28)]
        void CheckInsertVertex ([In]  bool bCheck, [In]  bool bDone);
    }
}
