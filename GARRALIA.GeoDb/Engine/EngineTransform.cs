// Stand-in for the native GeoDB engine (which is not served): its coordinate transformations.
// Datum shifts are three-parameter (Helmert translation) shifts through earth-centred coordinates,
// projections are geographic and UTM (transverse Mercator, Krueger series). XformSpec's Proj4
// definitions are read for the terms these need: +proj=longlat|latlong|utm, +zone, +south,
// +datum, +ellps, +towgs84 (first three values). NADCON grids and HTDP epochs are not applied.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Moves coordinates between datums and between geographic and UTM systems: each end is
    /// described by a Crs built from a GeoDbDatum or a Proj4 definition, and Convert carries a
    /// point from one Crs to the other through latitude and longitude.
    /// </summary>
    internal static class XformMath
    {
        /// <summary>
        /// One end of a conversion: semi-major axis A and flattening F, WGS84 by default; the
        /// earth-centred shift Dx, Dy, Dz to WGS84; and, for UTM, the zone and hemisphere.
        /// </summary>
        private sealed class Crs
        {
            internal double A = 6378137.0, F = 1 / 298.257223563;
            internal double Dx, Dy, Dz;
            internal bool Utm, South;
            internal int Zone;
        }

        /// <summary>
        /// Semi-major axis in metres and flattening for each ellipsoid, looked up by name ignoring
        /// case.
        /// </summary>
        private static readonly Dictionary<string, double[]> Ellipsoids = new Dictionary<string, double[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "WGS84", new[] { 6378137.0, 1 / 298.257223563 } },
            { "GRS80", new[] { 6378137.0, 1 / 298.257222101 } },
            { "clrk66", new[] { 6378206.4, 1 / 294.978698214 } },
            { "WGS72", new[] { 6378135.0, 1 / 298.26 } },
            { "WGS66", new[] { 6378145.0, 1 / 298.25 } },
            { "WGS60", new[] { 6378165.0, 1 / 298.3 } },
            { "GRS67", new[] { 6378160.0, 1 / 298.247167427 } },
        };

        /// <summary>Ellipsoid and shift to WGS84 of each datum (NAD27: CONUS mean shift).</summary>
        private static Crs DatumCrs(GeoDbDatum datum)
        {
            switch (datum)
            {
                case GeoDbDatum.NAD_27: return Make("clrk66", -8, 160, 176);
                case GeoDbDatum.NAD_83: return Make("GRS80", 0, 0, 0);
                case GeoDbDatum.WGS_72: return Make("WGS72", 0, 0, 4.5);
                case GeoDbDatum.WGS_66: return Make("WGS66", 0, 0, 0);
                case GeoDbDatum.WGS_60: return Make("WGS60", 0, 0, 0);
                case GeoDbDatum.GRS_1967: return Make("GRS67", 0, 0, 0);
                default: return Make("WGS84", 0, 0, 0);
            }
        }

        /// <summary>
        /// An unlisted ellipsoid name would throw KeyNotFoundException, so only keys of Ellipsoids
        /// are passed in.
        /// </summary>
        private static Crs Make(string ellipsoid, double dx, double dy, double dz)
        {
            double[] e = Ellipsoids[ellipsoid];
            return new Crs { A = e[0], F = e[1], Dx = dx, Dy = dy, Dz = dz };
        }

        /// <summary>The coordinate system of a Proj4 definition; null or empty is lat/long WGS84.</summary>
        private static Crs Parse(string proj4)
        {
            // Terms apply left to right and a later one overrides an earlier one: "+datum=NAD27
            // +towgs84=0,0,0" keeps the Clarke 1866 ellipsoid but drops the shift.
            Crs crs = Make("WGS84", 0, 0, 0);
            if (string.IsNullOrEmpty(proj4)) return crs;
            foreach (string term in proj4.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = term.TrimStart('+').Split(new[] { '=' }, 2);
                // Keys are lowered but values keep their case, so "+proj=UTM" is not recognized
                // and throws; keys not listed here are ignored.
                string key = kv[0].ToLowerInvariant(), value = kv.Length > 1 ? kv[1] : "";
                switch (key)
                {
                    case "proj":
                        if (value == "utm") crs.Utm = true;
                        else if (value != "longlat" && value != "latlong" && value != "lonlat" && value != "latlon")
                            throw new NotSupportedException("Projection not supported by the GeoDb engine stand-in: " + value);
                        break;
                    // int.Parse throws on a non-integer zone; a missing zone stays 0, and Convert
                    // then picks one from the longitude when converting to UTM.
                    case "zone": crs.Zone = int.Parse(value, CultureInfo.InvariantCulture); break;
                    case "south": crs.South = true; break;
                    case "ellps":
                        {
                            double[] e;
                            // An unknown ellipsoid name leaves the current ellipsoid.
                            if (Ellipsoids.TryGetValue(value, out e)) { crs.A = e[0]; crs.F = e[1]; }
                            break;
                        }
                    case "datum":
                        {
                            string d = value.ToUpperInvariant();
                            // Only NAD27 and NAD83 are told apart; any other datum name becomes
                            // WGS84.
                            Crs datum = d == "NAD27" ? DatumCrs(GeoDbDatum.NAD_27) : d == "NAD83" ? DatumCrs(GeoDbDatum.NAD_83) : DatumCrs(GeoDbDatum.WGS_84);
                            crs.A = datum.A; crs.F = datum.F; crs.Dx = datum.Dx; crs.Dy = datum.Dy; crs.Dz = datum.Dz;
                            break;
                        }
                    case "towgs84":
                        {
                            // Only the first three values are read; missing ones become 0, and a
                            // non-number throws.
                            string[] v = value.Split(',');
                            crs.Dx = double.Parse(v[0], CultureInfo.InvariantCulture);
                            crs.Dy = v.Length > 1 ? double.Parse(v[1], CultureInfo.InvariantCulture) : 0;
                            crs.Dz = v.Length > 2 ? double.Parse(v[2], CultureInfo.InvariantCulture) : 0;
                            break;
                        }
                }
            }
            return crs;
        }

        /// <summary>
        /// Moves p (x, y, z, m) between the customer system (Proj4CustDefn) and the CFS system
        /// (Proj4CfsDefn, lat/long WGS84 when empty). Without a customer definition nothing moves.
        /// </summary>
        internal static void Transform(XformSpec spec, TransformationDirection direction, double[] p)
        {
            // Both definitions are parsed again on every call.
            if (string.IsNullOrEmpty(spec.Proj4CustDefn)) return;
            Crs cust = Parse(spec.Proj4CustDefn), cfs = Parse(spec.Proj4CfsDefn);
            if (direction == TransformationDirection.CustomToLLWgs84) Convert(cust, cfs, p);
            else Convert(cfs, cust, p);
        }

        internal static void Project(GeoDbProjection projection, GeoDbDatum source, GeoDbDatum target, int zone, double[] p)
        {
            Crs from = DatumCrs(source), to = DatumCrs(target);
            if (projection != GeoDbProjection.Geographic)
            {
                // DatumCrs returns new objects, so setting the UTM fields changes nothing shared.
                // The sign of zone gives the hemisphere: -17 is zone 17 south and 17 is zone 17
                // north.
                from.Utm = to.Utm = true;
                from.Zone = to.Zone = Math.Abs(zone);
                from.South = to.South = zone < 0;
            }
            Convert(from, to, p);
        }

        private static void Convert(Crs from, Crs to, double[] p)
        {
            // p[0] and p[1] are longitude and latitude in degrees for geographic systems, or
            // easting and northing for UTM; p[2] is height, and p[3] is never changed.
            double lon = p[0], lat = p[1];
            if (from.Utm) UtmInverse(from, p[0], p[1], out lat, out lon);
            // The shift is skipped when ellipsoid and shift both match, leaving height as it is.
            // Otherwise adding from's shift reaches WGS84 and subtracting to's moves into the
            // target; NAD27 to WGS84 adds (-8, 160, 176).
            if (from.A != to.A || from.F != to.F || from.Dx != to.Dx || from.Dy != to.Dy || from.Dz != to.Dz)
            {
                double x, y, z;
                ToEcef(from, lat, lon, p[2], out x, out y, out z);
                x += from.Dx - to.Dx; y += from.Dy - to.Dy; z += from.Dz - to.Dz;
                FromEcef(to, x, y, z, out lat, out lon, out p[2]);
            }
            if (to.Utm)
            {
                // A zone of 0 is filled in from the longitude by NativeEngine.CalculateZone and
                // stored on to, which is built fresh for each call.
                if (to.Zone == 0) to.Zone = NativeEngine.CalculateZone(lon);
                UtmForward(to, lat, lon, out p[0], out p[1]);
            }
            else
            {
                p[0] = lon;
                p[1] = lat;
            }
        }

        private static void ToEcef(Crs c, double lat, double lon, double h, out double x, out double y, out double z)
        {
            // e2 is the squared eccentricity and n the prime-vertical radius at that latitude.
            double e2 = c.F * (2 - c.F), phi = lat * Math.PI / 180, lam = lon * Math.PI / 180;
            double n = c.A / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
            x = (n + h) * Math.Cos(phi) * Math.Cos(lam);
            y = (n + h) * Math.Cos(phi) * Math.Sin(lam);
            z = (n * (1 - e2) + h) * Math.Sin(phi);
        }

        private static void FromEcef(Crs c, double x, double y, double z, out double lat, out double lon, out double h)
        {
            double e2 = c.F * (2 - c.F), r = Math.Sqrt(x * x + y * y);
            // Latitude is refined a fixed eight times from a first estimate that ignores height,
            // and height then follows from the final latitude.
            double phi = Math.Atan2(z, r * (1 - e2)), n = c.A;
            for (int i = 0; i < 8; i++)
            {
                n = c.A / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
                phi = Math.Atan2(z + e2 * n * Math.Sin(phi), r);
            }
            h = r / Math.Cos(phi) - n;
            lat = phi * 180 / Math.PI;
            lon = Math.Atan2(y, x) * 180 / Math.PI;
        }

        private const double K0 = 0.9996;

        /// <summary>
        /// n is the third flattening and bigA the rectifying radius; s[1..3] hold the forward and
        /// s[4..6] the inverse series coefficients, each cut off after n cubed.
        /// </summary>
        private static double[] Series(Crs c, out double bigA)
        {
            double n = c.F / (2 - c.F);
            bigA = c.A / (1 + n) * (1 + n * n / 4 + n * n * n * n / 64);
            return new[] { n, n / 2 - 2 * n * n / 3 + 5 * n * n * n / 16, 13 * n * n / 48 - 3 * n * n * n / 5, 61 * n * n * n / 240,
                n / 2 - 2 * n * n / 3 + 37 * n * n * n / 96, n * n / 48 + n * n * n / 15, 17 * n * n * n / 480 };
        }

        private static void UtmForward(Crs c, double lat, double lon, out double easting, out double northing)
        {
            double bigA;
            double[] s = Series(c, out bigA);
            // lam is measured from the zone's central meridian, zone*6-183 degrees, so zone 33 is
            // centred on 15 degrees.
            double n = s[0], phi = lat * Math.PI / 180, lam = (lon - (c.Zone * 6 - 183)) * Math.PI / 180;
            // 2*sqrt(n)/(1+n) equals the eccentricity, so t is the tangent of the conformal
            // latitude.
            double t = Math.Sinh(Atanh(Math.Sin(phi)) - 2 * Math.Sqrt(n) / (1 + n) * Atanh(2 * Math.Sqrt(n) / (1 + n) * Math.Sin(phi)));
            double xi = Math.Atan2(t, Math.Cos(lam)), eta = Atanh(Math.Sin(lam) / Math.Sqrt(1 + t * t));
            double x = eta, y = xi;
            for (int j = 1; j <= 3; j++)
            {
                x += s[j] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
                y += s[j] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
            }
            // Easting is offset by 500000 m, and southern northings add 10000000 m so they stay
            // positive.
            easting = 500000 + K0 * bigA * x;
            northing = K0 * bigA * y + (c.South ? 10000000 : 0);
        }

        private static void UtmInverse(Crs c, double easting, double northing, out double lat, out double lon)
        {
            double bigA;
            double[] s = Series(c, out bigA);
            double n = s[0];
            // The false easting and northing are removed first, undoing UtmForward's offsets.
            double xi = (northing - (c.South ? 10000000 : 0)) / (K0 * bigA), eta = (easting - 500000) / (K0 * bigA);
            double xi1 = xi, eta1 = eta;
            for (int j = 1; j <= 3; j++)
            {
                xi1 -= s[3 + j] * Math.Sin(2 * j * xi) * Math.Cosh(2 * j * eta);
                eta1 -= s[3 + j] * Math.Cos(2 * j * xi) * Math.Sinh(2 * j * eta);
            }
            double chi = Math.Asin(Math.Sin(xi1) / Math.Cosh(eta1));
            double e = Math.Sqrt(c.F * (2 - c.F)), phi = chi;
            // Latitude is recovered from the conformal latitude chi by ten fixed-point steps.
            for (int i = 0; i < 10; i++)
                phi = Math.Asin(Math.Tanh(Atanh(Math.Sin(chi)) + e * Atanh(e * Math.Sin(phi))));
            lat = phi * 180 / Math.PI;
            lon = (c.Zone * 6 - 183) + Math.Atan2(Math.Sinh(eta1), Math.Cos(xi1)) * 180 / Math.PI;
        }

        private static double Atanh(double x)
        {
            // Needs |x| < 1; at x = 1 the division gives infinity.
            return 0.5 * Math.Log((1 + x) / (1 - x));
        }
    }
}
