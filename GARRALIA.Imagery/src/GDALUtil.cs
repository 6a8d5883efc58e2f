using System;
using OSGeo.GDAL;
using OSGeo.OSR;

namespace GARRALIA.Imagery
{
    /// <summary>
	///Imagery Classes -
    /// </summary>
    public class GDALUtil
	{
		public static void Init()
		{
			try
			{
				Gdal.AllRegister();
			}
			catch (Exception ex)
			{
				throw (ex);
			}
		}
		
		public static void ReprojectToUTMWGS84(SourceDatum sourcedatum, ref int iZone, ref double dblLat, ref double dblLong)
		{
			ReprojectToUTMWGS84(sourcedatum, ref iZone, ref dblLat, ref dblLong, iZone);
		}

		/// <summary>
		/// iTargetZone 0 takes the zone holding the point, for a lat/long source.
		/// </summary>
		private static void ReprojectToUTMWGS84(SourceDatum sourcedatum, ref int iZone, ref double dblLat, ref double dblLong, int iTargetZone)
		{
			// A WGS 84 source with a UTM zone already matches the target, so the point is left
			// unchanged. Zone 0 means lat/long, and that always goes through the transform.
			if ( (sourcedatum == SourceDatum.WGS_84) && (iZone != 0) )
			{
				return;
			}

			SpatialReference sr_Original = new SpatialReference("");
			// The target is UTM in the given zone, or in the zone holding the point when the source is
			// lat/long. A datum with no case in Proj4String gives an empty string here.
			sr_Original.ImportFromProj4(Proj4String(sourcedatum, iZone));
			string sr_original_string = "";
			sr_Original.ExportToWkt(out sr_original_string);

			if (iTargetZone == 0)
			{
				iTargetZone = (int)Math.Floor((dblLong + 180.0) / 6.0) + 1;
			}
			SpatialReference sr_UTMWGS84 = new SpatialReference("");
			sr_UTMWGS84.ImportFromProj4(Proj4String(SourceDatum.WGS_84, iTargetZone));
			string sr_utmwgs84_string = "";
			sr_UTMWGS84.ExportToWkt(out sr_utmwgs84_string);

			CoordinateTransformation ct = new CoordinateTransformation(sr_Original, sr_UTMWGS84);
			double[] point = new double[3];
			// TransformPoint takes x then y, so longitude goes first. The results replace the ref
			// arguments, which then hold target coordinates rather than degrees.
			ct.TransformPoint(point, dblLong, dblLat, 0);
			dblLat = point[1];
			dblLong = point[0];
			iZone = iTargetZone;
		}
		
		/// <summary>
		/// Only the top-left and bottom-right corners are transformed, each as its own point, both
		/// into the zone of the top-left one.
		/// </summary>
		public static void ReprojectToUTMWGS84(SourceDatum sourcedatum, ref int iZone, ref Extent extent)
		{
			int iSourceZone = iZone;
			//Top Left
			ReprojectToUTMWGS84(sourcedatum, ref iZone, ref extent.dblTop, ref extent.dblLeft);
			//Bottom Right
			ReprojectToUTMWGS84(sourcedatum, ref iSourceZone, ref extent.dblBottom, ref extent.dblRight, iZone);
		}
		
		/// <summary>
		/// Zone 0 selects geographic lat/long; any other zone selects UTM. For example, NAD_83 with
		/// zone 17 gives "+proj=UTM +datum=NAD83 +zone=17 +no_def".
		/// </summary>
		public static string Proj4String(SourceDatum sourcedatum, int iZone)
		{
			string s = "";
			if (iZone == 0)
			{
				s = "+proj=latlong +datum=";
			} else
			{
				s = "+proj=UTM +datum=";
			}

			switch (sourcedatum)
			{
				case SourceDatum.NAD_27:
					s += "NAD27";
					break;
				case SourceDatum.NAD_83:
					s += "NAD83";
					break;
				case SourceDatum.WGS_84:
					s += "WGS84";
					break;
                default:
                    // Any other datum, including Unknown, returns an empty string with no zone or
                    // flags.
                    s = "";
                    return s;
			}

			if (iZone != 0)
			{
				// A char plus a string concatenates, so this appends " +zone=".
				s += ' ' + "+zone=";
				s += iZone.ToString();
			}

			s += ' ' + "+no_def";
			return s;
		}
    }
}
