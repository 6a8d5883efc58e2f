// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace ALRINOR.Zeno.SpatialReferences
{
    /// <summary>
    /// alrinorToDatum (alrinorForward): the parameters take WGS 84 (Datum1) to the local datum
    /// (Datum2); datumToAlrinor: they take the local datum to WGS 84 and are applied inverted.
    /// </summary>
    public enum alrinorTransformationDirection
    {
        alrinorToDatum = 0,
        alrinorForward = alrinorToDatum,
        datumToAlrinor = 1
    }

    /// <summary>HeightOne: heights are transformed with the position; HeightTwo: heights pass through unchanged.</summary>
    public enum alrinorHeightKind
    {
        alrinorHeightKindHeightOne = 0,
        alrinorHeightKindHeightTwo = 1
    }

    public enum alrinorGridBasedTransformationModelType
    {
        alrinorCSCSModel = 0
    }

    public interface IGridBasedTransformationModel : IModelFile
    {
    }

    public interface IGridBasedTransformationModels
    {
        int Count { get; }
        IGridBasedTransformationModel get_Model(int nIndex);
        IGridBasedTransformationModel GetModelByName(string strName);
        void AddModel(IGridBasedTransformationModel model);
        void DeleteModel(string strName);
    }

    internal class GridBasedTransformationModels : ModelList<IGridBasedTransformationModel>, IGridBasedTransformationModels
    {
        internal static readonly GridBasedTransformationModels Registered = new GridBasedTransformationModels();
    }

    /// <summary>A country specific coordinate system (CSCS) grid file.</summary>
    public class AlrinorCSCSModelClass : IGridBasedTransformationModel
    {
        public string Dataset { get; set; }
        public bool IsValid() { return !string.IsNullOrEmpty(Dataset) && File.Exists(Dataset); }
    }

    public interface IDatumTransformation
    {
        string Name { get; set; }
        string Description { get; set; }
        DateTime Created { get; set; }
        IDatum Datum1 { get; set; }
        IDatum Datum2 { get; set; }
        alrinorTransformationDirection TransformationDirection { get; set; }
        alrinorHeightKind HeightKind { get; set; }
    }

    /// <summary>Every transformation may carry a CSCS grid applied after it.</summary>
    public interface IGridBasedTransformation : IDatumTransformation
    {
        IGridBasedTransformationModel Model { get; set; }
    }

    public interface IBursaWolfTransformation : IGridBasedTransformation
    {
        /// <summary>Translations in metres, rotations in arc seconds, scale in ppm.</summary>
        void SetParameters(double dX, double dY, double dZ, double dRX, double dRY, double dRZ, double dScale);
        void GetParameters(out double dX, out double dY, out double dZ, out double dRX, out double dRY, out double dRZ, out double dScale);
    }

    public interface IMolodenskyBadekasTransformation : IGridBasedTransformation
    {
        /// <summary>Rotation point X0/Y0/Z0 and the seven Helmert parameters (m, arc seconds, ppm).</summary>
        void SetParameters(double dX0, double dY0, double dZ0, double dX, double dY, double dZ, double dRX, double dRY, double dRZ, double dScale);
        void GetParameters(out double dX0, out double dY0, out double dZ0, out double dX, out double dY, out double dZ, out double dRX, out double dRY, out double dRZ, out double dScale);
    }

    public abstract class DatumTransformation : IGridBasedTransformation
    {
        protected double[] m_arrParams;

        protected DatumTransformation(int nParams)
        {
            m_arrParams = new double[nParams];
            Created = DateTime.Now;
        }

        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Created { get; set; }
        public IDatum Datum1 { get; set; }
        public IDatum Datum2 { get; set; }
        public alrinorTransformationDirection TransformationDirection { get; set; }
        public alrinorHeightKind HeightKind { get; set; }
        public IGridBasedTransformationModel Model { get; set; }

        internal double[] Parameters { get { return m_arrParams; } }

        /// <summary>Rotation point, translation, rotation (arc seconds) and scale (ppm); the rotation point is 0 for Bursa-Wolf.</summary>
        protected abstract void GetHelmert(out double[] arrX0, out double[] arrT, out double[] arrR, out double dScale);

        /// <summary>Cartesian step from Datum1 to Datum2 (inverted for datumToAlrinor).</summary>
        internal void Transform(ref double dX, ref double dY, ref double dZ)
        {
            double[] x0, t, r;
            double s;
            GetHelmert(out x0, out t, out r, out s);
            double sign = TransformationDirection == alrinorTransformationDirection.datumToAlrinor ? -1.0 : 1.0;
            const double dSecToRad = Math.PI / (180.0 * 3600.0);
            double rx = sign * r[0] * dSecToRad, ry = sign * r[1] * dSecToRad, rz = sign * r[2] * dSecToRad, m = 1 + sign * s * 1e-6;
            double px = dX - x0[0], py = dY - x0[1], pz = dZ - x0[2];
            dX = x0[0] + sign * t[0] + m * (px - rz * py + ry * pz);
            dY = x0[1] + sign * t[1] + m * (rz * px + py - rx * pz);
            dZ = x0[2] + sign * t[2] + m * (-ry * px + rx * py + pz);
        }

        /// <summary>Geodetic (degrees) on the source ellipsoid to geodetic on the target ellipsoid through ECEF.</summary>
        internal void Apply(Ellipsoid src, Ellipsoid dst, ref double dLonDeg, ref double dLatDeg, ref double dH)
        {
            if (Model != null && !string.IsNullOrEmpty(Model.Dataset))
                throw new NotSupportedException("CSCS grid files cannot be interpolated by this library.");
            double x, y, z, lon, lat, h;
            SpatialReference.ToECEF(src, dLonDeg * Math.PI / 180, dLatDeg * Math.PI / 180, dH, out x, out y, out z);
            Transform(ref x, ref y, ref z);
            SpatialReference.FromECEF(dst, x, y, z, out lon, out lat, out h);
            dLonDeg = lon * 180 / Math.PI;
            dLatDeg = lat * 180 / Math.PI;
            if (HeightKind == alrinorHeightKind.alrinorHeightKindHeightOne)
                dH = h;
        }
    }

    /// <summary>Seven-parameter Helmert transformation (position vector rotation convention).</summary>
    public class BursaWolfTransformationClass : DatumTransformation, IBursaWolfTransformation
    {
        public BursaWolfTransformationClass() : base(7) { }

        public void SetParameters(double dX, double dY, double dZ, double dRX, double dRY, double dRZ, double dScale)
        {
            m_arrParams = new double[] { dX, dY, dZ, dRX, dRY, dRZ, dScale };
        }

        public void GetParameters(out double dX, out double dY, out double dZ, out double dRX, out double dRY, out double dRZ, out double dScale)
        {
            double[] p = m_arrParams;
            dX = p[0]; dY = p[1]; dZ = p[2]; dRX = p[3]; dRY = p[4]; dRZ = p[5]; dScale = p[6];
        }

        protected override void GetHelmert(out double[] arrX0, out double[] arrT, out double[] arrR, out double dScale)
        {
            arrX0 = new double[3];
            arrT = new double[] { m_arrParams[0], m_arrParams[1], m_arrParams[2] };
            arrR = new double[] { m_arrParams[3], m_arrParams[4], m_arrParams[5] };
            dScale = m_arrParams[6];
        }
    }

    /// <summary>Helmert transformation about a rotation point (Molodensky-Badekas).</summary>
    public class MolodenskyBadekasTransformationClass : DatumTransformation, IMolodenskyBadekasTransformation
    {
        public MolodenskyBadekasTransformationClass() : base(10) { }

        public void SetParameters(double dX0, double dY0, double dZ0, double dX, double dY, double dZ, double dRX, double dRY, double dRZ, double dScale)
        {
            m_arrParams = new double[] { dX0, dY0, dZ0, dX, dY, dZ, dRX, dRY, dRZ, dScale };
        }

        public void GetParameters(out double dX0, out double dY0, out double dZ0, out double dX, out double dY, out double dZ, out double dRX, out double dRY, out double dRZ, out double dScale)
        {
            double[] p = m_arrParams;
            dX0 = p[0]; dY0 = p[1]; dZ0 = p[2]; dX = p[3]; dY = p[4]; dZ = p[5]; dRX = p[6]; dRY = p[7]; dRZ = p[8]; dScale = p[9];
        }

        protected override void GetHelmert(out double[] arrX0, out double[] arrT, out double[] arrR, out double dScale)
        {
            arrX0 = new double[] { m_arrParams[0], m_arrParams[1], m_arrParams[2] };
            arrT = new double[] { m_arrParams[3], m_arrParams[4], m_arrParams[5] };
            arrR = new double[] { m_arrParams[6], m_arrParams[7], m_arrParams[8] };
            dScale = m_arrParams[9];
        }
    }

    public interface IEnumDatumTransformation
    {
        /// <summary>The next transformation; null at the end.</summary>
        IDatumTransformation Next();
    }

    internal class EnumList<T> where T : class
    {
        private readonly List<T> m_lst;
        private int m_nNext;
        internal EnumList(IEnumerable<T> items) { m_lst = new List<T>(items); }
        public T Next() { return m_nNext < m_lst.Count ? m_lst[m_nNext++] : null; }
        public void Reset() { m_nNext = 0; }
    }

    internal class EnumDatumTransformation : EnumList<IDatumTransformation>, IEnumDatumTransformation
    {
        internal EnumDatumTransformation(IEnumerable<IDatumTransformation> items) : base(items) { }
    }

    /// <summary>The transformations saved for one local datum, kept for the life of the process.</summary>
    public interface IDatumTransformationSet
    {
        IEnumDatumTransformation GetDatumTransformations();
        IDatumTransformation GetDefaultDatumTransformation(IDatum FromDatum);
        void SetDefaultDatumTransformation(IDatumTransformation Trf);
        void SaveDatumTransformation(IDatumTransformation Trf);
        void DeleteDatumTransformation(IDatumTransformation Trf);
    }

    internal class DatumTransformationSet : IDatumTransformationSet
    {
        private static readonly Dictionary<int, DatumTransformationSet> s_dictSets = new Dictionary<int, DatumTransformationSet>();
        private readonly List<IDatumTransformation> m_lstTrf = new List<IDatumTransformation>();
        private IDatumTransformation m_Default;

        internal static DatumTransformationSet Of(IDatum datum)
        {
            lock (s_dictSets)
            {
                DatumTransformationSet set;
                if (!s_dictSets.TryGetValue(datum.Code, out set))
                {
                    set = new DatumTransformationSet();
                    foreach (IDatumTransformation trf in Catalogue.DefaultTransformations(datum))
                        set.m_lstTrf.Add(trf);
                    set.m_Default = set.m_lstTrf.Count > 0 ? set.m_lstTrf[0] : null;
                    s_dictSets.Add(datum.Code, set);
                }
                return set;
            }
        }

        public IEnumDatumTransformation GetDatumTransformations() { return new EnumDatumTransformation(m_lstTrf); }

        public IDatumTransformation GetDefaultDatumTransformation(IDatum FromDatum)
        {
            return (m_Default != null && (FromDatum == null || m_Default.Datum1 == null || m_Default.Datum1.Code == FromDatum.Code)) ? m_Default : null;
        }

        public void SetDefaultDatumTransformation(IDatumTransformation Trf) { SaveDatumTransformation(Trf); m_Default = Trf; }

        public void SaveDatumTransformation(IDatumTransformation Trf)
        {
            m_lstTrf.RemoveAll(t => t.Name == Trf.Name);
            m_lstTrf.Add(Trf);
        }

        public void DeleteDatumTransformation(IDatumTransformation Trf)
        {
            m_lstTrf.RemoveAll(t => t.Name == Trf.Name);
            if (m_Default != null && m_Default.Name == Trf.Name)
                m_Default = null;
        }
    }
}
