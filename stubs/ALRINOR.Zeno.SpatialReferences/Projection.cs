// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;

namespace ALRINOR.Zeno.SpatialReferences
{
    public enum alrinorProjectionType
    {
        alrinorProjectionUnknown = 0,
        alrinorProjectionTransverseMercator = 1,
        alrinorProjectionUTM = 2,
        alrinorProjectionLambert = 3,
        alrinorProjectionMercator = 4,
        alrinorProjectionObliqueMercator = 5,
        alrinorProjectionStereographic = 6,
        alrinorProjectionCassiniSoldner = 7,
        alrinorProjectionRSO = 8,
        alrinorProjectionPredefined = 9
    }

    public enum alrinorHemisphere
    {
        alrinorHemisphereNorth = 0,
        alrinorHemisphereSouth = 1
    }

    public enum alrinorLambertProjectionType
    {
        alrinorLambertProjectionOneStandardParallel = 0,
        alrinorLambertProjectionTwoStandardParallels = 1
    }

    public enum alrinorStereographicProjectionType
    {
        alrinorSterePrjTypeOblique = 0,
        alrinorSterePrjTypeDouble = 1
    }

    public enum alrinorRectifyProjectionType
    {
        alrinorRectifyTypeSkewed = 0,
        alrinorRectifyTypeAzimuth = 1
    }

    public enum alrinorPredefinedProjectionType
    {
        alrinorSwiss, alrinorNewZealand, alrinorMalayan, alrinorHungarian, alrinorBerlin, alrinorDutch,
        alrinorFinnishKKJ, alrinorSwiss95, alrinorDKBornholm, alrinorDKJylland, alrinorDKSjelland,
        alrinorSlovakKrovak, alrinorRomaniaStereo70, alrinorDKBornholm_S34, alrinorDKJylland_S34,
        alrinorDKSjelland_S34, alrinorCzechJTSK
    }

    public interface IProjection
    {
        string Name { get; }
        alrinorProjectionType Type { get; }
    }

    /// <summary>Parameters shared by the projections (angles in degrees, distances in metres).</summary>
    public interface IProjectionParameters : IProjection
    {
        double FalseEasting { get; set; }
        double FalseNorthing { get; set; }
        double CentralMeridian { get; set; }
        double LatitudeOfOrigin { get; set; }
        double Scale { get; set; }
    }

    public interface ITransverseMercatorProjection : IProjectionParameters { }
    public interface ICassiniSoldnerProjection : IProjectionParameters { }
    public interface IMercatorProjection : IProjectionParameters { }

    public interface IUTMProjection : IProjectionParameters
    {
        int ZoneNumber { get; set; }
        alrinorHemisphere Hemisphere { get; set; }
    }

    public interface IObliqueMercatorProjection : IProjectionParameters
    {
        bool ObliqueAxis { get; set; }
        double Angle { get; set; }
    }

    public interface IRSOProjection : IObliqueMercatorProjection
    {
        alrinorRectifyProjectionType RectifyType { get; set; }
    }

    public interface ILambertProjection : IProjectionParameters
    {
        alrinorLambertProjectionType LambertProjectionType { get; set; }
        double Parallel1 { get; set; }
        double Parallel2 { get; set; }
    }

    public interface IStereographicProjection : IProjectionParameters
    {
        alrinorStereographicProjectionType StereographicProjectionType { get; set; }
    }

    public interface IPredefinedProjection : IProjection
    {
        alrinorPredefinedProjectionType PredefinedProjectionType { get; }
    }

    public abstract class Projection : IProjection
    {
        public string Name { get; set; }
        public abstract alrinorProjectionType Type { get; }
        /// <summary>Geographic degrees to easting/northing in metres.</summary>
        internal abstract void Forward(Ellipsoid ell, double dLonDeg, double dLatDeg, out double dE, out double dN);
        /// <summary>Easting/northing in metres to geographic degrees.</summary>
        internal abstract void Inverse(Ellipsoid ell, double dE, double dN, out double dLonDeg, out double dLatDeg);
    }

    /// <summary>
    /// Gauss-Krueger / transverse Mercator (series to the sixth order, good to a millimetre within
    /// a zone).
    /// </summary>
    public class TransverseMercatorProjection : Projection, ITransverseMercatorProjection
    {
        public TransverseMercatorProjection() { Scale = 1.0; Name = "Transverse Mercator"; }
        public override alrinorProjectionType Type { get { return alrinorProjectionType.alrinorProjectionTransverseMercator; } }
        public double CentralMeridian { get; set; }
        public double LatitudeOfOrigin { get; set; }
        public double Scale { get; set; }
        public double FalseEasting { get; set; }
        public double FalseNorthing { get; set; }

        private static double MeridianArc(Ellipsoid ell, double dLat)
        {
            double e2 = ell.E2, e4 = e2 * e2, e6 = e4 * e2;
            return ell.SemiMajorAxis * ((1 - e2 / 4 - 3 * e4 / 64 - 5 * e6 / 256) * dLat
                - (3 * e2 / 8 + 3 * e4 / 32 + 45 * e6 / 1024) * Math.Sin(2 * dLat)
                + (15 * e4 / 256 + 45 * e6 / 1024) * Math.Sin(4 * dLat)
                - (35 * e6 / 3072) * Math.Sin(6 * dLat));
        }

        internal override void Forward(Ellipsoid ell, double dLonDeg, double dLatDeg, out double dE, out double dN)
        {
            double e2 = ell.E2, ep2 = e2 / (1 - e2), k0 = Scale;
            double phi = dLatDeg * Math.PI / 180, dl = (dLonDeg - CentralMeridian) * Math.PI / 180;
            double N = ell.SemiMajorAxis / Math.Sqrt(1 - e2 * Math.Sin(phi) * Math.Sin(phi));
            double T = Math.Tan(phi) * Math.Tan(phi), C = ep2 * Math.Cos(phi) * Math.Cos(phi), A = dl * Math.Cos(phi);
            double M = MeridianArc(ell, phi) - MeridianArc(ell, LatitudeOfOrigin * Math.PI / 180);
            dE = FalseEasting + k0 * N * (A + (1 - T + C) * Math.Pow(A, 3) / 6 + (5 - 18 * T + T * T + 72 * C - 58 * ep2) * Math.Pow(A, 5) / 120);
            dN = FalseNorthing + k0 * (M + N * Math.Tan(phi) * (A * A / 2 + (5 - T + 9 * C + 4 * C * C) * Math.Pow(A, 4) / 24
                + (61 - 58 * T + T * T + 600 * C - 330 * ep2) * Math.Pow(A, 6) / 720));
        }

        internal override void Inverse(Ellipsoid ell, double dE, double dN, out double dLonDeg, out double dLatDeg)
        {
            double e2 = ell.E2, ep2 = e2 / (1 - e2), k0 = Scale, a = ell.SemiMajorAxis;
            double M = MeridianArc(ell, LatitudeOfOrigin * Math.PI / 180) + (dN - FalseNorthing) / k0;
            double mu = M / (a * (1 - e2 / 4 - 3 * e2 * e2 / 64 - 5 * e2 * e2 * e2 / 256));
            double e1 = (1 - Math.Sqrt(1 - e2)) / (1 + Math.Sqrt(1 - e2));
            double phi1 = mu + (3 * e1 / 2 - 27 * Math.Pow(e1, 3) / 32) * Math.Sin(2 * mu) + (21 * e1 * e1 / 16 - 55 * Math.Pow(e1, 4) / 32) * Math.Sin(4 * mu)
                + (151 * Math.Pow(e1, 3) / 96) * Math.Sin(6 * mu) + (1097 * Math.Pow(e1, 4) / 512) * Math.Sin(8 * mu);
            double s = Math.Sin(phi1), c = Math.Cos(phi1);
            double N1 = a / Math.Sqrt(1 - e2 * s * s), R1 = a * (1 - e2) / Math.Pow(1 - e2 * s * s, 1.5);
            double T1 = Math.Tan(phi1) * Math.Tan(phi1), C1 = ep2 * c * c, D = (dE - FalseEasting) / (N1 * k0);
            double phi = phi1 - (N1 * Math.Tan(phi1) / R1) * (D * D / 2 - (5 + 3 * T1 + 10 * C1 - 4 * C1 * C1 - 9 * ep2) * Math.Pow(D, 4) / 24
                + (61 + 90 * T1 + 298 * C1 + 45 * T1 * T1 - 252 * ep2 - 3 * C1 * C1) * Math.Pow(D, 6) / 720);
            double dl = (D - (1 + 2 * T1 + C1) * Math.Pow(D, 3) / 6 + (5 - 2 * C1 + 28 * T1 - 3 * C1 * C1 + 8 * ep2 + 24 * T1 * T1) * Math.Pow(D, 5) / 120) / c;
            dLatDeg = phi * 180 / Math.PI;
            dLonDeg = CentralMeridian + dl * 180 / Math.PI;
        }
    }

    /// <summary>Universal transverse Mercator: zone width 6 degrees, scale 0.9996, false northing 10000 km in the south.</summary>
    public class UTMProjection : TransverseMercatorProjection, IUTMProjection
    {
        private int m_nZone;
        private alrinorHemisphere m_eHemisphere;

        public UTMProjection(int nZone, alrinorHemisphere eHemisphere)
        {
            Name = "UTM";
            Scale = 0.9996;
            FalseEasting = 500000.0;
            ZoneNumber = nZone;
            Hemisphere = eHemisphere;
        }
        public override alrinorProjectionType Type { get { return alrinorProjectionType.alrinorProjectionUTM; } }
        public int ZoneNumber
        {
            get { return m_nZone; }
            set { m_nZone = value; CentralMeridian = value * 6 - 183; }
        }
        public alrinorHemisphere Hemisphere
        {
            get { return m_eHemisphere; }
            set { m_eHemisphere = value; FalseNorthing = value == alrinorHemisphere.alrinorHemisphereSouth ? 10000000.0 : 0.0; }
        }
    }
}
