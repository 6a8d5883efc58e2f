/*
 * Holds one WGS 84 position solution with its DOP values and standard deviations, and converts it
 * in two ways: a projection into another spatial reference and an NMEA GGA sentence. Every numeric
 * field starts as NaN, so values never set stay NaN through the derived deviations and the
 * conversions. Callers fill it in groups through SetCoordinates, SetStandardDeviations and
 * SetDOPValues, and set the time separately through Time. Angles are kept in radians and turned
 * into degrees only inside the conversions.
 */
using System;
using ALRINOR.Zeno.GNSS.NMEA;
using ALRINOR.Zeno.SpatialReferences;

namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// A WGS 84 position solution: longitude and latitude in radians, ellipsoidal height in
    /// metres, with its DOP values and standard deviations (metres).
    /// </summary>
    internal class GNSSPosition : IGNSSPosition, IGNSSPositionDOP, IGNSSPositionQuality
    {
        /// <summary>
        /// NaN marks an unknown value; longitude and latitude are in radians.
        /// </summary>
        private double m_dLongitude = double.NaN;
        private double m_dLatitude = double.NaN;
        private double m_dHeight = double.NaN;
        private double m_dGeoidUndulation = double.NaN;
        /// <summary>
        /// Stays DateTime.MinValue until Time is set; SetCoordinates does not change it.
        /// </summary>
        private DateTime m_dtTime;
        private GNSSSolutionType m_eType = GNSSSolutionType.Unknown;
        private double m_dHDOP = double.NaN, m_dVDOP = double.NaN, m_dTDOP = double.NaN, m_dPDOP = double.NaN, m_dGDOP = double.NaN;
        private double m_dStdDevLongitude = double.NaN, m_dStdDevLatitude = double.NaN, m_dStdDevHeight = double.NaN;

        public double Longitude { get { return m_dLongitude; } set { m_dLongitude = value; } }
        public double Latitude { get { return m_dLatitude; } set { m_dLatitude = value; } }
        public double Height { get { return m_dHeight; } set { m_dHeight = value; } }
        /// <summary>Geoid undulation reported with the position (NaN when unknown).</summary>
        public double GeoidUndulation { get { return m_dGeoidUndulation; } set { m_dGeoidUndulation = value; } }
        public DateTime Time { get { return m_dtTime; } set { m_dtTime = value; } }
        public GNSSSolutionType Type { get { return m_eType; } set { m_eType = value; } }

        public double HDOP { get { return m_dHDOP; } set { m_dHDOP = value; } }
        public double PDOP { get { return m_dPDOP; } set { m_dPDOP = value; } }
        public double VDOP { get { return m_dVDOP; } set { m_dVDOP = value; } }
        public double GDOP { get { return m_dGDOP; } set { m_dGDOP = value; } }
        public double TDOP { get { return m_dTDOP; } set { m_dTDOP = value; } }

        public double StdDevLongitude { get { return m_dStdDevLongitude; } set { m_dStdDevLongitude = value; } }
        public double StdDevLatitude { get { return m_dStdDevLatitude; } set { m_dStdDevLatitude = value; } }
        public double StdDevHeight { get { return m_dStdDevHeight; } set { m_dStdDevHeight = value; } }
        /// <summary>
        /// Root sum of squares of the horizontal deviations: latitude 0.03 m and longitude 0.04 m
        /// give 0.05 m. The result is NaN if either value is NaN.
        /// </summary>
        public double StdDevPos2D
        {
            get { return Math.Sqrt(m_dStdDevLatitude * m_dStdDevLatitude + m_dStdDevLongitude * m_dStdDevLongitude); }
        }
        /// <summary>
        /// Adds the height term: 0.03, 0.04 and 0.12 m give 0.13 m.
        /// </summary>
        public double StdDevPos3D
        {
            get { return Math.Sqrt(m_dStdDevLatitude * m_dStdDevLatitude + m_dStdDevLongitude * m_dStdDevLongitude + m_dStdDevHeight * m_dStdDevHeight); }
        }

        /// <summary>
        /// Replaces type, coordinates and undulation together so they always describe the same fix.
        /// </summary>
        public void SetCoordinates(GNSSSolutionType eType, double dLongitude, double dLatitude, double dHeight, double dGeoidUndulation)
        {
            m_eType = eType;
            m_dLongitude = dLongitude;
            m_dLatitude = dLatitude;
            m_dHeight = dHeight;
            m_dGeoidUndulation = dGeoidUndulation;
        }

        public void SetStandardDeviations(double dStdDevLongitude, double dStdDevLatitude, double dStdDevHeight)
        {
            m_dStdDevLongitude = dStdDevLongitude;
            m_dStdDevLatitude = dStdDevLatitude;
            m_dStdDevHeight = dStdDevHeight;
        }

        public void SetDOPValues(double dHDOP, double dVDOP, double dTDOP, double dPDOP, double dGDOP)
        {
            m_dHDOP = dHDOP; m_dVDOP = dVDOP; m_dTDOP = dTDOP; m_dPDOP = dPDOP; m_dGDOP = dGDOP;
        }

        /// <summary>
        /// Projects this WGS 84 position into SpatialRef (through Trf when given); Type chooses the
        /// coordinate and height kind written into Pt.
        /// </summary>
        public void Project(alrinorPointType Type, ISpatialReference SpatialRef, IDatumTransformation Trf, IPoint Pt)
        {
            // A new factory and a new geographic WGS 84 system, built from datum code 6326, are
            // created on every call.
            ISpatialReferenceFactory pFactory = new SpatialReferenceFactoryClass();
            ISpatialReference pWGS84 = pFactory.CreateGeographicCoordinateSystem("WGS84", pFactory.GetDatumByType(6326));
            // Converts radians to degrees for the source, so 0.5 rad becomes about 28.6479°, while
            // the height stays in metres; longitude comes first, matching X.
            double[] arrSrc = new double[] { m_dLongitude * 180.0 / Math.PI, m_dLatitude * 180.0 / Math.PI, m_dHeight };
            double[] arrDest = new double[3];
            // The source flags declare ellipsoidal WGS 84 lat/lon; Type selects what arrDest
            // receives.
            pWGS84.Project(alrinorPointType.ptWGS84LatLon | alrinorPointType.ptEllipsoidal, Type, SpatialRef, Trf, arrSrc, arrDest);
            // Results are copied by index, 0 to X, 1 to Y and 2 to Z, so Pt must not be null.
            Pt.X = arrDest[0];
            Pt.Y = arrDest[1];
            Pt.Z = arrDest[2];
        }

        /// <summary>
        /// A GGA sentence of a position (a sentence without fix for null): height above the geoid
        /// when the undulation is known, else the ellipsoidal height.
        /// </summary>
        internal static GGAMessage ToGGAMessage(IGNSSPosition Pos)
        {
            GGAMessage gga = new GGAMessage();
            // With no position only the time is set, so the sentence carries the current UTC time
            // and no fix.
            if (Pos == null)
            {
                gga.PositionTime = DateTime.UtcNow;
                return gga;
            }
            gga.PositionTime = Pos.Time;
            gga.Latitude = Pos.Latitude * 180.0 / Math.PI;
            gga.Longitude = Pos.Longitude * 180.0 / Math.PI;
            GNSSPosition pos = Pos as GNSSPosition;
            // Only a GNSSPosition carries an undulation; any other IGNSSPosition yields NaN.
            double dUndulation = pos != null ? pos.GeoidUndulation : double.NaN;
            gga.GeoidUndulation = dUndulation;
            // An ellipsoidal height of 100 m with an undulation of 47 m gives 53 m above the
            // geoid; with NaN the ellipsoidal 100 m is written unchanged.
            gga.Height = double.IsNaN(dUndulation) ? Pos.Height : Pos.Height - dUndulation;
            IGNSSPositionDOP dop = Pos as IGNSSPositionDOP;
            if (dop != null)
                gga.HDOP = dop.HDOP;
            // Real-time and post-processed solutions of the same kind share one GGA quality;
            // Unknown and any other type map to NoFix.
            switch (Pos.Type)
            {
                case GNSSSolutionType.Navigated: gga.PositionSolution = NMEAPosSolutionType.GPSFix; break;
                case GNSSSolutionType.RealTimeCode:
                case GNSSSolutionType.PostProcessedCode: gga.PositionSolution = NMEAPosSolutionType.DifferentialGPSFix; break;
                case GNSSSolutionType.RealTimePhaseFixed:
                case GNSSSolutionType.PostProcessedPhaseFixed: gga.PositionSolution = NMEAPosSolutionType.RTKFixedSolution; break;
                case GNSSSolutionType.RealTimePhaseFloat:
                case GNSSSolutionType.PostProcessedPhaseFloat: gga.PositionSolution = NMEAPosSolutionType.RTKFloatingSolution; break;
                default: gga.PositionSolution = NMEAPosSolutionType.NoFix; break;
            }
            return gga;
        }
    }
}
