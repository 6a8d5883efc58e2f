// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ALRINOR.Zeno.SpatialReferences
{
    public interface IName
    {
        string Name { get; }
        /// <summary>Creates the object (here a spatial reference) the name stands for.</summary>
        object Open();
    }

    public interface IEnumName
    {
        IName Next();
    }

    public interface ISpatialReferenceSet
    {
        string Name { get; }
        /// <summary>Names of the sets from the root, separated by '\'; "" for the root.</summary>
        string Path { get; }
        bool IsEmpty();
        IEnumSpatialReferenceSet GetSubSets();
        IEnumName GetSpatialReferences();
        /// <summary>Stores a (changed) spatial reference under its name.</summary>
        void SaveSpatialReference(ISpatialReference SpatialRef);
    }

    public interface IEnumSpatialReferenceSet
    {
        ISpatialReferenceSet Next();
    }

    public interface ISpatialReferenceFactory
    {
        IDatum GetDatumByType(int nCode);
        IGeographicCoordinateSystem CreateGeographicCoordinateSystem(string strName, IDatum datum);
        ISpatialReferenceSet GetSpatialReferenceSet(string strPath);
        IDatumTransformationSet GetDatumTransformationSet(IDatum datum);
        IGeoidModels GetGeoidModels();
        IGridBasedTransformationModels GetDatumTransformationModels(alrinorGridBasedTransformationModelType eType);
        string SaveSpatialReferenceToString(ISpatialReference SpatialRef);
        ISpatialReference LoadSpatialReferenceFromString(string strSpatialRef);
        string SaveDatumTransformationToString(IDatumTransformation Trf);
        IDatumTransformation LoadDatumTransformationFromString(string strTrf);
    }

    /// <summary>
    /// The built-in catalogue: WGS 84, DHDN and CH1903 (Bessel 1841) with their geographic systems,
    /// WGS 84 UTM zones 31N-33N and DHDN Gauss-Krueger zones 2-4, and one Bursa-Wolf
    /// transformation from WGS 84 to each local datum.
    /// </summary>
    internal static class Catalogue
    {
        internal static IDatum Datum(int nCode)
        {
            switch (nCode)
            {
                case 6326: return new Datum(6326, "WGS 84", Ellipsoid.WGS84);
                case 6314: return new Datum(6314, "DHDN", Ellipsoid.Bessel1841);
                case 6149: return new Datum(6149, "CH1903", Ellipsoid.Bessel1841);
            }
            throw new ArgumentException("Unknown datum code " + nCode);
        }

        internal static IEnumerable<IDatumTransformation> DefaultTransformations(IDatum datum)
        {
            double[] p = datum.Code == 6314 ? new double[] { -598.1, -73.7, -418.2, -0.202, -0.045, 2.455, -6.7 }
                : datum.Code == 6149 ? new double[] { -674.374, -15.056, -405.346, 0, 0, 0, 0 } : null;
            if (p == null)
                yield break;
            BursaWolfTransformationClass trf = new BursaWolfTransformationClass();
            trf.SetParameters(p[0], p[1], p[2], p[3], p[4], p[5], p[6]);
            trf.Datum1 = Datum(6326);
            trf.Datum2 = datum;
            trf.Name = "WGS 84 To " + datum.Name;
            yield return trf;
        }

        /// <summary>Set name and definition strings of its spatial references.</summary>
        internal static readonly Dictionary<string, List<string>> Sets = new Dictionary<string, List<string>>
        {
            { "Geographic", new List<string> { "GEOGCS|WGS 84|6326|", "GEOGCS|DHDN|6314|", "GEOGCS|CH1903|6149|" } },
            { "UTM", new List<string> { "PROJCS|WGS 84 / UTM zone 31N|6326||UTM|31|N|101",
                                        "PROJCS|WGS 84 / UTM zone 32N|6326||UTM|32|N|101",
                                        "PROJCS|WGS 84 / UTM zone 33N|6326||UTM|33|N|101" } },
            { "Gauss-Krueger", new List<string> { "PROJCS|DHDN / Gauss-Krueger zone 2|6314||TM|6|0|1|2500000|0|101",
                                                  "PROJCS|DHDN / Gauss-Krueger zone 3|6314||TM|9|0|1|3500000|0|101",
                                                  "PROJCS|DHDN / Gauss-Krueger zone 4|6314||TM|12|0|1|4500000|0|101" } }
        };

        private static string Num(double d) { return d.ToString("R", CultureInfo.InvariantCulture); }
        private static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }

        internal static string Save(ISpatialReference sr)
        {
            if (sr == null)
                return "";
            IGeoid geoid = sr.Datum.Geoid;
            string strGeoid = geoid == null ? "" : geoid.Type == alrinorGeoidModelType.alrinorGeoidModel
                ? "M=" + geoid.GeoidModel.Dataset : "N=" + Num(geoid.AverageGeoidSeparation);
            string strHead = string.Format("{0}|{1}|{2}|{3}", sr is IProjectedCoordinateSystem ? "PROJCS" : "GEOGCS", sr.Name, sr.Datum.Code, strGeoid);
            IProjectedCoordinateSystem pcs = sr as IProjectedCoordinateSystem;
            if (pcs == null)
                return strHead;
            IUTMProjection utm = pcs.Projection as IUTMProjection;
            if (utm != null)
                return string.Format("{0}|UTM|{1}|{2}|{3}", strHead, utm.ZoneNumber, utm.Hemisphere == alrinorHemisphere.alrinorHemisphereNorth ? "N" : "S", sr.XYUnit.Code);
            ITransverseMercatorProjection tm = (ITransverseMercatorProjection)pcs.Projection;
            return string.Format("{0}|TM|{1}|{2}|{3}|{4}|{5}|{6}", strHead, Num(tm.CentralMeridian), Num(tm.LatitudeOfOrigin), Num(tm.Scale),
                Num(tm.FalseEasting), Num(tm.FalseNorthing), sr.XYUnit.Code);
        }

        internal static ISpatialReference Load(string strDef)
        {
            string[] f = strDef.Split('|');
            Datum datum = (Datum)Datum(int.Parse(f[2], CultureInfo.InvariantCulture));
            if (f[3].StartsWith("N="))
                datum.Geoid = new GeoidClass { AverageGeoidSeparation = Num(f[3].Substring(2)) };
            else if (f[3].StartsWith("M="))
                datum.Geoid = new GeoidClass { GeoidModel = new AlrinorGeoidModelClass { Dataset = f[3].Substring(2) } };
            if (f[0] == "GEOGCS")
                return new GeographicCoordinateSystem(f[1], datum);
            Projection prj;
            int nUnit;
            if (f[4] == "UTM")
            {
                prj = new UTMProjection(int.Parse(f[5], CultureInfo.InvariantCulture), f[6] == "N" ? alrinorHemisphere.alrinorHemisphereNorth : alrinorHemisphere.alrinorHemisphereSouth);
                nUnit = int.Parse(f[7], CultureInfo.InvariantCulture);
            }
            else
            {
                TransverseMercatorProjection tm = new TransverseMercatorProjection();
                tm.CentralMeridian = Num(f[5]); tm.LatitudeOfOrigin = Num(f[6]); tm.Scale = Num(f[7]);
                tm.FalseEasting = Num(f[8]); tm.FalseNorthing = Num(f[9]);
                prj = tm;
                nUnit = int.Parse(f[10], CultureInfo.InvariantCulture);
            }
            return new ProjectedCoordinateSystem(f[1], datum, prj, ScalarReferenceFactoryClass.Get(nUnit));
        }

        internal static string Save(IDatumTransformation trf)
        {
            if (trf == null)
                return "";
            DatumTransformation t = (DatumTransformation)trf;
            return string.Join("|", new string[] { trf is IMolodenskyBadekasTransformation ? "MB" : "BW", trf.Name ?? "",
                trf.Datum1 == null ? "" : trf.Datum1.Code.ToString(CultureInfo.InvariantCulture),
                trf.Datum2 == null ? "" : trf.Datum2.Code.ToString(CultureInfo.InvariantCulture),
                ((int)trf.TransformationDirection).ToString(CultureInfo.InvariantCulture), ((int)trf.HeightKind).ToString(CultureInfo.InvariantCulture),
                t.Model == null ? "" : t.Model.Dataset, trf.Description ?? "" }.Concat(t.Parameters.Select(Num)));
        }

        internal static IDatumTransformation Load(string strDef, bool bTransformation)
        {
            string[] f = strDef.Split('|');
            DatumTransformation t = f[0] == "MB" ? (DatumTransformation)new MolodenskyBadekasTransformationClass() : new BursaWolfTransformationClass();
            t.Name = f[1];
            if (f[2] != "") t.Datum1 = Datum(int.Parse(f[2], CultureInfo.InvariantCulture));
            if (f[3] != "") t.Datum2 = Datum(int.Parse(f[3], CultureInfo.InvariantCulture));
            t.TransformationDirection = (alrinorTransformationDirection)int.Parse(f[4], CultureInfo.InvariantCulture);
            t.HeightKind = (alrinorHeightKind)int.Parse(f[5], CultureInfo.InvariantCulture);
            if (f[6] != "") t.Model = new AlrinorCSCSModelClass { Dataset = f[6] };
            t.Description = f[7];
            for (int i = 0; i < t.Parameters.Length; i++)
                t.Parameters[i] = Num(f[8 + i]);
            return t;
        }
    }

    internal class SpatialReferenceName : IName
    {
        private readonly string m_strDef;
        internal SpatialReferenceName(string strDef) { m_strDef = strDef; }
        public string Name { get { return m_strDef.Split('|')[1]; } }
        public object Open() { return Catalogue.Load(m_strDef); }
    }

    internal class EnumName : EnumList<IName>, IEnumName
    {
        internal EnumName(IEnumerable<IName> items) : base(items) { }
    }

    internal class EnumSpatialReferenceSet : EnumList<ISpatialReferenceSet>, IEnumSpatialReferenceSet
    {
        internal EnumSpatialReferenceSet(IEnumerable<ISpatialReferenceSet> items) : base(items) { }
    }

    internal class SpatialReferenceSet : ISpatialReferenceSet
    {
        private readonly string m_strPath;
        internal SpatialReferenceSet(string strPath) { m_strPath = strPath ?? ""; }

        public string Name { get { return m_strPath == "" ? "Coordinate Systems" : m_strPath; } }
        public string Path { get { return m_strPath; } }
        private List<string> Entries
        {
            get
            {
                List<string> lst;
                return Catalogue.Sets.TryGetValue(m_strPath, out lst) ? lst : new List<string>();
            }
        }
        public bool IsEmpty() { return m_strPath != "" && Entries.Count == 0; }

        public IEnumSpatialReferenceSet GetSubSets()
        {
            IEnumerable<ISpatialReferenceSet> subsets = m_strPath == ""
                ? Catalogue.Sets.Keys.Select(k => (ISpatialReferenceSet)new SpatialReferenceSet(k)) : new ISpatialReferenceSet[0];
            return new EnumSpatialReferenceSet(subsets);
        }

        public IEnumName GetSpatialReferences()
        {
            lock (Catalogue.Sets)
                return new EnumName(Entries.Select(d => (IName)new SpatialReferenceName(d)));
        }

        public void SaveSpatialReference(ISpatialReference SpatialRef)
        {
            lock (Catalogue.Sets)
            {
                List<string> lst;
                if (!Catalogue.Sets.TryGetValue(m_strPath, out lst))
                    throw new InvalidOperationException("No spatial reference set " + m_strPath);
                lst.RemoveAll(d => d.Split('|')[1] == SpatialRef.Name);
                lst.Add(Catalogue.Save(SpatialRef));
            }
        }
    }

    public class SpatialReferenceFactory : ISpatialReferenceFactory
    {
        /// <summary>Known datums: 6326 WGS 84, 6314 DHDN, 6149 CH1903.</summary>
        public IDatum GetDatumByType(int nCode)
        {
            return Catalogue.Datum(nCode);
        }

        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(string strName, IDatum datum)
        {
            return new GeographicCoordinateSystem(strName, datum);
        }

        public ISpatialReferenceSet GetSpatialReferenceSet(string strPath)
        {
            return new SpatialReferenceSet(strPath);
        }

        public IDatumTransformationSet GetDatumTransformationSet(IDatum datum)
        {
            return DatumTransformationSet.Of(datum);
        }

        public IGeoidModels GetGeoidModels()
        {
            return GeoidModels.Registered;
        }

        public IGridBasedTransformationModels GetDatumTransformationModels(alrinorGridBasedTransformationModelType eType)
        {
            return GridBasedTransformationModels.Registered;
        }

        public string SaveSpatialReferenceToString(ISpatialReference SpatialRef)
        {
            return Catalogue.Save(SpatialRef);
        }

        public ISpatialReference LoadSpatialReferenceFromString(string strSpatialRef)
        {
            return Catalogue.Load(strSpatialRef);
        }

        public string SaveDatumTransformationToString(IDatumTransformation Trf)
        {
            return Catalogue.Save(Trf);
        }

        public IDatumTransformation LoadDatumTransformationFromString(string strTrf)
        {
            return Catalogue.Load(strTrf, true);
        }
    }

    public class SpatialReferenceFactoryClass : SpatialReferenceFactory
    {
    }
}
