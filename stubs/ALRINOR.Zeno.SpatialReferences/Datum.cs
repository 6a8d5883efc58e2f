// Stand-in for ALRINOR.Zeno.SpatialReferences, which is not served; only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace ALRINOR.Zeno.SpatialReferences
{
    public enum alrinorDatum
    {
        alrinorDatumWGS_1984 = 6326
    }

    public enum alrinorGeoidModelType
    {
        alrinorGeoidModel = 1,
        alrinorGeoidSeparationModel = 2,
        alrinorGeoidTypeAverage = alrinorGeoidSeparationModel,
        ALRINOR_GeoidModelTypeGridFile = alrinorGeoidModel,
        ALRINOR_GeoidModelTypeOffset = alrinorGeoidSeparationModel
    }

    public enum alrinorCoordinateSystemType
    {
        alrinorCoordinateSystemGlobal = 0,
        alrinorCoordinateSystemLocal = 1
    }

    public interface IEllipsoid
    {
        string Name { get; }
        double SemiMajorAxis { get; }
        /// <summary>Flattening f (not its inverse).</summary>
        double Flattening { get; }
    }

    /// <summary>A model file (geoid model or grid of a datum transformation) known by its path.</summary>
    public interface IModelFile
    {
        string Dataset { get; set; }
        /// <summary>True when the file exists.</summary>
        bool IsValid();
    }

    public interface IGeoidModel : IModelFile
    {
        alrinorCoordinateSystemType CoordinateSystemType { get; }
        bool IsBasedOnLocalEllipsoid();
        bool ToBeAppliedOnLocalEllipsoid();
    }

    /// <summary>A list of registered model files, found by path or by file name.</summary>
    public class ModelList<T> where T : class, IModelFile
    {
        private readonly List<T> m_lstModels = new List<T>();

        public int Count { get { return m_lstModels.Count; } }
        public T get_Model(int nIndex) { return m_lstModels[nIndex]; }

        public T GetModelByName(string strName)
        {
            return m_lstModels.Find(m => string.Equals(Path.GetFileName(m.Dataset), Path.GetFileName(strName), StringComparison.OrdinalIgnoreCase));
        }

        public void AddModel(T model)
        {
            DeleteModel(model.Dataset);
            m_lstModels.Add(model);
        }

        public void DeleteModel(string strName)
        {
            T model = GetModelByName(strName);
            if (model != null)
                m_lstModels.Remove(model);
        }
    }

    public interface IGeoidModels
    {
        int Count { get; }
        IGeoidModel get_Model(int nIndex);
        IGeoidModel GetModelByName(string strName);
        void AddModel(IGeoidModel model);
        void DeleteModel(string strName);
    }

    internal class GeoidModels : ModelList<IGeoidModel>, IGeoidModels
    {
        internal static readonly GeoidModels Registered = new GeoidModels();
    }

    public interface IGeoid
    {
        string Name { get; }
        alrinorGeoidModelType Type { get; }
        double AverageGeoidSeparation { get; set; }
        IGeoidModel GeoidModel { get; set; }
    }

    public interface IDatum
    {
        int Code { get; }
        string Name { get; }
        IEllipsoid Ellipsoid { get; }
        IGeoid Geoid { get; }
    }

    public interface IVerticalDatum
    {
        IGeoid Geoid { get; set; }
    }

    public class Ellipsoid : IEllipsoid
    {
        public Ellipsoid(string strName, double dA, double dInvF)
        {
            Name = strName; SemiMajorAxis = dA; Flattening = 1.0 / dInvF;
        }
        public string Name { get; private set; }
        public double SemiMajorAxis { get; private set; }
        public double Flattening { get; private set; }
        internal double E2 { get { return Flattening * (2 - Flattening); } }

        internal static readonly Ellipsoid WGS84 = new Ellipsoid("WGS 84", 6378137.0, 298.257223563);
        internal static readonly Ellipsoid Bessel1841 = new Ellipsoid("Bessel 1841", 6377397.155, 299.1528128);
    }

    /// <summary>A geoid model file; no file is interpolated here, so it is a plain global model.</summary>
    public class AlrinorGeoidModel : IGeoidModel
    {
        public string Dataset { get; set; }
        public bool IsValid() { return !string.IsNullOrEmpty(Dataset) && File.Exists(Dataset); }
        public alrinorCoordinateSystemType CoordinateSystemType { get { return alrinorCoordinateSystemType.alrinorCoordinateSystemGlobal; } }
        public bool IsBasedOnLocalEllipsoid() { return false; }
        public bool ToBeAppliedOnLocalEllipsoid() { return false; }
    }

    public class AlrinorGeoidModelClass : AlrinorGeoidModel
    {
    }

    /// <summary>
    /// A geoid given by an average separation N (height above the geoid = ellipsoidal height - N)
    /// or by a model file; the model file is the kind as soon as one is set.
    /// </summary>
    public class GeoidClass : IGeoid
    {
        private IGeoidModel m_Model;
        private double m_dSeparation;

        public string Name
        {
            get { return m_Model != null ? Path.GetFileNameWithoutExtension(m_Model.Dataset) : "Average geoid separation"; }
        }
        public alrinorGeoidModelType Type
        {
            get { return m_Model != null && !string.IsNullOrEmpty(m_Model.Dataset) ? alrinorGeoidModelType.alrinorGeoidModel : alrinorGeoidModelType.alrinorGeoidSeparationModel; }
        }
        public double AverageGeoidSeparation
        {
            get { return m_dSeparation; }
            set { m_dSeparation = value; }
        }
        public IGeoidModel GeoidModel
        {
            get { return m_Model; }
            set { m_Model = value; }
        }
    }

    public class Datum : IDatum, IVerticalDatum
    {
        public Datum(int nCode, string strName, IEllipsoid ellipsoid)
        {
            Code = nCode; Name = strName; Ellipsoid = ellipsoid;
        }
        public int Code { get; private set; }
        public string Name { get; private set; }
        public IEllipsoid Ellipsoid { get; private set; }
        public IGeoid Geoid { get; set; }
    }
}
