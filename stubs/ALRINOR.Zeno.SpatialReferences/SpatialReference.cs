// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;

namespace ALRINOR.Zeno.SpatialReferences
{
    /// <summary>
    /// Kind of a point: the coordinate part (geographic WGS 84, geographic in the system, grid
    /// X/Y/H or E/N/H) or'ed with the kind of height.
    /// </summary>
    [Flags]
    public enum alrinorPointType
    {
        ptWGS84LatLon = 0x1,
        ptLatLon = 0x2,
        ptXYH = 0x4,
        ptENH = 0x8,
        ptEllipsoidal = 0x100,
        ptOrthometric = 0x200
    }

    public interface IPoint
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
    }

    public class PointClass : IPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public interface ISpatialReference
    {
        string Name { get; set; }
        IDatum Datum { get; }
        IScalarReference XYUnit { get; }
        IScalarReference ZUnit { get; }
        /// <summary>
        /// Projects one point of this system (geographic: longitude, latitude in degrees, height)
        /// into DestSR, through Trf when given. Heights are ellipsoidal unless the point type says
        /// orthometric; the geoid of the datum gives the separation.
        /// </summary>
        void Project(alrinorPointType SrcType, alrinorPointType DestType, ISpatialReference DestSR,
            IDatumTransformation Trf, double[] SrcPt, double[] DestPt);
    }

    public interface IGeographicCoordinateSystem : ISpatialReference
    {
    }

    public interface IProjectedCoordinateSystem : ISpatialReference
    {
        IProjection Projection { get; }
    }

    public abstract class SpatialReference : ISpatialReference
    {
        protected SpatialReference(string strName, IDatum datum, IScalarReference unit)
        {
            Name = strName; Datum = datum; XYUnit = unit; ZUnit = unit;
        }
        public string Name { get; set; }
        public IDatum Datum { get; private set; }
        public IScalarReference XYUnit { get; private set; }
        public IScalarReference ZUnit { get; private set; }

        /// <summary>Grid (in units of the system) to geographic degrees.</summary>
        internal abstract void ToGeographic(double dX, double dY, out double dLonDeg, out double dLatDeg);
        /// <summary>Geographic degrees to grid (in units of the system).</summary>
        internal abstract void FromGeographic(double dLonDeg, double dLatDeg, out double dX, out double dY);

        internal Ellipsoid EllipsoidOf()
        {
            return (Datum != null ? Datum.Ellipsoid as Ellipsoid : null) ?? Ellipsoid.WGS84;
        }

        public override string ToString()
        {
            return Name;
        }

        internal static double GeoidSeparation(IDatum datum)
        {
            IGeoid geoid = datum != null ? datum.Geoid : null;
            if (geoid == null)
                return 0.0;
            if (geoid.Type == alrinorGeoidModelType.alrinorGeoidSeparationModel)
                return geoid.AverageGeoidSeparation;
            throw new NotSupportedException("Geoid model files cannot be interpolated by this library.");
        }

        public void Project(alrinorPointType SrcType, alrinorPointType DestType, ISpatialReference DestSR,
            IDatumTransformation Trf, double[] SrcPt, double[] DestPt)
        {
            SpatialReference dest = (SpatialReference)DestSR;
            double dLon, dLat, dH = SrcPt[2];
            if ((SrcType & (alrinorPointType.ptXYH | alrinorPointType.ptENH)) != 0)
                ToGeographic(SrcPt[0], SrcPt[1], out dLon, out dLat);
            else
            {
                dLon = SrcPt[0];
                dLat = SrcPt[1];
            }
            if ((SrcType & alrinorPointType.ptOrthometric) != 0)
                dH += GeoidSeparation(Datum);

            if (Trf != null)
                ((DatumTransformation)Trf).Apply(EllipsoidOf(), dest.EllipsoidOf(), ref dLon, ref dLat, ref dH);

            if ((DestType & alrinorPointType.ptOrthometric) != 0)
                dH -= GeoidSeparation(dest.Datum);
            if ((DestType & (alrinorPointType.ptXYH | alrinorPointType.ptENH)) != 0)
                dest.FromGeographic(dLon, dLat, out DestPt[0], out DestPt[1]);
            else
            {
                DestPt[0] = dLon;
                DestPt[1] = dLat;
            }
            DestPt[2] = ScalarReferenceFactoryClass.Get(101).Convert(dH, dest.ZUnit);
        }

        /// <summary>Geodetic (radians, metres) to earth-centred cartesian coordinates.</summary>
        internal static void ToECEF(Ellipsoid ell, double dLon, double dLat, double dH, out double dX, out double dY, out double dZ)
        {
            double e2 = ell.E2;
            double dN = ell.SemiMajorAxis / Math.Sqrt(1 - e2 * Math.Sin(dLat) * Math.Sin(dLat));
            dX = (dN + dH) * Math.Cos(dLat) * Math.Cos(dLon);
            dY = (dN + dH) * Math.Cos(dLat) * Math.Sin(dLon);
            dZ = (dN * (1 - e2) + dH) * Math.Sin(dLat);
        }

        /// <summary>Earth-centred cartesian to geodetic (radians, metres), iterated to sub-millimetre.</summary>
        internal static void FromECEF(Ellipsoid ell, double dX, double dY, double dZ, out double dLon, out double dLat, out double dH)
        {
            double e2 = ell.E2, a = ell.SemiMajorAxis;
            double p = Math.Sqrt(dX * dX + dY * dY);
            dLon = Math.Atan2(dY, dX);
            dLat = Math.Atan2(dZ, p * (1 - e2));
            dH = 0;
            for (int i = 0; i < 10; i++)
            {
                double dN = a / Math.Sqrt(1 - e2 * Math.Sin(dLat) * Math.Sin(dLat));
                dH = p / Math.Cos(dLat) - dN;
                dLat = Math.Atan2(dZ, p * (1 - e2 * dN / (dN + dH)));
            }
        }
    }

    public class GeographicCoordinateSystem : SpatialReference, IGeographicCoordinateSystem
    {
        public GeographicCoordinateSystem(string strName, IDatum datum)
            : base(strName, datum, ScalarReferenceFactoryClass.Get(101))
        {
        }
        internal override void ToGeographic(double dX, double dY, out double dLonDeg, out double dLatDeg)
        {
            dLonDeg = dX; dLatDeg = dY;
        }
        internal override void FromGeographic(double dLonDeg, double dLatDeg, out double dX, out double dY)
        {
            dX = dLonDeg; dY = dLatDeg;
        }
    }

    public class ProjectedCoordinateSystem : SpatialReference, IProjectedCoordinateSystem
    {
        public ProjectedCoordinateSystem(string strName, IDatum datum, IProjection projection, IScalarReference unit)
            : base(strName, datum, unit)
        {
            Projection = projection;
        }
        public IProjection Projection { get; private set; }

        internal override void ToGeographic(double dX, double dY, out double dLonDeg, out double dLatDeg)
        {
            double m = XYUnit.ConversionFactor;
            ((Projection)Projection).Inverse(EllipsoidOf(), dX * m, dY * m, out dLonDeg, out dLatDeg);
        }
        internal override void FromGeographic(double dLonDeg, double dLatDeg, out double dX, out double dY)
        {
            ((Projection)Projection).Forward(EllipsoidOf(), dLonDeg, dLatDeg, out dX, out dY);
            dX /= XYUnit.ConversionFactor; dY /= XYUnit.ConversionFactor;
        }
    }
}
