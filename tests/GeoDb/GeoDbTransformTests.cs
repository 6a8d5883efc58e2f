/*
 * Checks coordinate transformation. One test covers an XformSpec holding two Proj4 definitions,
 * which Point.Project uses forward (UTM to longitude/latitude) and inverse. The other covers
 * Project with a projection, datum codes and a zone.
 */
using System;
using GARRALIA.GeoDb;
using Xunit;

namespace GARRALIA.Tests.GeoDb
{
    public class GeoDbTransformTests
    {
        [Fact]
        public void XformSpecCarriesUtmToLatLongAndBack()
        {
            XformSpec spec = new XformSpec();
            spec.Name = "UTM 11N";
            spec.Proj4CustDefn = "+proj=utm +zone=11 +datum=WGS84";
            spec.Proj4CfsDefn = "+proj=longlat +datum=WGS84 +towgs84=0,0,0";
            // All projections below use the clone, which must carry the same definitions.
            XformSpec copy = spec.Clone();
            Assert.Equal("+proj=utm +zone=11 +datum=WGS84", copy.Proj4CustDefn);

            // 45N on the zone's central meridian (117W) is 4982950.40 m north, 500000 m east.
            Point ll = new Point(500000, 4982950.40, 0, 0).Project(copy, TransformationDirection.Forward);
            Assert.Equal(-117.0, ll.X, 6);
            Assert.Equal(45.0, ll.Y, 6);
            // This is a round trip: inverse to UTM, then forward again must return the start point
            // to 8 decimals.
            Point utm = new Point(-116.0, 44.0, 0, 0).Project(copy, TransformationDirection.Inverse);
            Point back = utm.Project(copy, TransformationDirection.Forward);
            Assert.Equal(-116.0, back.X, 8);
            Assert.Equal(44.0, back.Y, 8);
            copy.Dispose();
            spec.Dispose();
            // A second Dispose does nothing.
            spec.Dispose();
        }

        [Fact]
        public void PointProjectShiftsBetweenDatumsInTheZone()
        {
            Point nad27 = new Point(500000, 4982950.40, 0, 0);
            // The same UTM numbers read as NAD27 in zone 11 move when converted to WGS84.
            Point wgs84 = nad27.Project(GeoDbProjection.UTM, (int)GeoDbDatum.NAD_27, (int)GeoDbDatum.WGS_84, 11);
            double shift = Math.Sqrt(Math.Pow(wgs84.X - nad27.X, 2) + Math.Pow(wgs84.Y - nad27.Y, 2));
            // The shift in metres must be clearly non-zero but bounded.
            Assert.InRange(shift, 50, 300);
            Point same = nad27.Project(GeoDbProjection.UTM, (int)GeoDbDatum.WGS_84, (int)GeoDbDatum.WGS_84, 11);
            // With equal source and target datums, the point stays put to three decimals, about a
            // millimetre.
            Assert.Equal(nad27.X, same.X, 3);
            Assert.Equal(nad27.Y, same.Y, 3);
        }
    }
}
