/*
 * Static pass-throughs to MapLibrary window scaling. Initialize gives it a window handle, narrowed
 * to 32 bits, and a scale. The X and Y scale factors and RescaleRect also come from that library.
 */
using System;
using MapLibrary;

namespace GARRALIA.Maplib.RescaleWindow
{
	public class Scaling
	{
		unsafe public static void Initialize(IntPtr iphwnd, double dblScale)
		{
			Module1.InitializeScaling(iphwnd.ToInt32(), dblScale);
		}

		public static double WindowScaleX
		{
			get
			{
				return MapLibrary.Module1.WindowScaleX();
			}
		}
		public static double WindowScaleY
		{
			get
			{
				return MapLibrary.Module1.WindowScaleY();
			}
		}
		unsafe public static void RescaleRect(tagRECT* prect)
		{
			MapLibrary.Module1.RescaleRect(prect);
		}
	}
}
