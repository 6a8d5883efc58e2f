// Stand-in for ArcObjects' ESRI.ArcGIS.Geometry, which is not served; only the members this project calls.
// ArcGIS is a host these machines lack: the spatial reference environment (the projection engine) is not
// there, so creating it fails as an unregistered COM class; envelopes, points and filters are plain data.
using System;
using System.Runtime.InteropServices;

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType
    {
        esriGeometryNull = 0,
        esriGeometryPoint = 1,
        esriGeometryMultipoint = 2,
        esriGeometryPolyline = 3,
        esriGeometryPolygon = 4,
        esriGeometryEnvelope = 5,
        esriGeometryAny = 7,
        esriGeometryMultiPatch = 9,
    }

    public interface ISpatialReferenceInfo
    {
        int FactoryCode { get; }
    }

    public interface ITransformation { }

    public interface IProjectedCoordinateSystem : ISpatialReference { }

    public interface IGeographicCoordinateSystem : ISpatialReference
    {
        void SetFalseOriginAndUnits(double falseX, double falseY, double xyUnits);
        void SetZFalseOriginAndUnits(double falseZ, double zUnits);
        void SetMFalseOriginAndUnits(double falseM, double mUnits);
    }

    public interface IPoint : IGeometry
    {
        double X { get; set; }
        double Y { get; set; }
        double Z { get; set; }
        double M { get; set; }
    }

    /// <summary>The ArcObjects runtime is not installed: its COM classes cannot be created.</summary>
    internal static class NotInstalled
    {
        internal static COMException Error(string coclass)
        {
            return new COMException("Retrieving the COM class factory for component " + coclass + " failed: class not registered (ArcGIS is not installed).", unchecked((int)0x80040154));
        }
    }

    [ComImport, Guid("4A9A1A31-A5F6-11D2-A3C6-0000F8775BE9"), CoClass(typeof(SpatialReferenceEnvironmentClass))]
    public interface SpatialReferenceEnvironment : ISpatialReferenceFactory2 { }

    public class SpatialReferenceEnvironmentClass : SpatialReferenceEnvironment
    {
        /// <summary>
        /// Unlike ArcObjects, where this class creates a working spatial reference factory,
        /// construction here always throws, so the Create members and GeoTransformationDefaults
        /// below can never be reached through an instance.
        /// </summary>
        public SpatialReferenceEnvironmentClass() { throw NotInstalled.Error("SpatialReferenceEnvironment"); }
        public IProjectedCoordinateSystem CreateProjectedCoordinateSystem(int pcsType) { throw new NotSupportedException(); }
        public IGeographicCoordinateSystem CreateGeographicCoordinateSystem(int gcsType) { throw new NotSupportedException(); }
        public ITransformation CreateGeoTransformation(int gTransformationType) { throw new NotSupportedException(); }
        public IGeoTransformationOperationSet GeoTransformationDefaults { get { throw new NotSupportedException(); } }
    }

    [ComImport, Guid("1B07790C-38C5-11D0-92D2-00805F7C28B0"), CoClass(typeof(EnvelopeClass))]
    public interface Envelope : IEnvelope { }

    /// <summary>A plain rectangle; projecting it needs the projection engine, which is not there.</summary>
    public class EnvelopeClass : Envelope
    {
        bool _empty = true;
        double _xMin, _yMin, _xMax, _yMax;
        public esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryEnvelope; } }
        public ISpatialReference SpatialReference { get; set; }
        public bool IsEmpty { get { return _empty; } }
        public IEnvelope Envelope { get { return this; } }
        /// <summary>
        /// ArcObjects reprojects the envelope in place; here projecting always throws, whatever the
        /// target reference.
        /// </summary>
        public void Project(ISpatialReference newReferenceSystem) { throw NotInstalled.Error("projection engine"); }
        public double Width { get { return _xMax - _xMin; } set { _xMax = _xMin + value; _empty = false; } }
        public double Height { get { return _yMax - _yMin; } set { _yMax = _yMin + value; _empty = false; } }
        public IPoint UpperLeft { get { return new PointClass { X = _xMin, Y = _yMax }; } set { XMin = value.X; YMax = value.Y; } }
        public IPoint LowerRight { get { return new PointClass { X = _xMax, Y = _yMin }; } set { XMax = value.X; YMin = value.Y; } }
        public double XMin { get { return _xMin; } set { _xMin = value; _empty = false; } }
        public double YMin { get { return _yMin; } set { _yMin = value; _empty = false; } }
        public double XMax { get { return _xMax; } set { _xMax = value; _empty = false; } }
        public double YMax { get { return _yMax; } set { _yMax = value; _empty = false; } }
    }

    [ComImport, Guid("00A5CB41-52DA-11D0-A8F2-00608C85EDE5"), CoClass(typeof(PointClass))]
    public interface Point : IPoint { }

    /// <summary>A plain point (NaN coordinates until set).</summary>
    public class PointClass : Point
    {
        double _x = double.NaN, _y = double.NaN;
        public esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryPoint; } }
        public ISpatialReference SpatialReference { get; set; }
        public bool IsEmpty { get { return double.IsNaN(_x) || double.IsNaN(_y); } }
        public IEnvelope Envelope { get { return new EnvelopeClass { XMin = _x, XMax = _x, YMin = _y, YMax = _y }; } }
        public void Project(ISpatialReference newReferenceSystem) { throw NotInstalled.Error("projection engine"); }
        public double X { get { return _x; } set { _x = value; } }
        public double Y { get { return _y; } set { _y = value; } }
        public double Z { get; set; } = double.NaN;
        public double M { get; set; } = double.NaN;
    }
}
namespace ESRI.ArcGIS.Geometry
{
    public enum esriSRGeoCSType
    {
        esriSRGeoCS_WGS1984 = 4326,
    }
    public enum esriSRGeoTransformation2Type { }
}

namespace ESRI.ArcGIS.Geometry
{
    /// <summary>Polylines, polygons and multipoints are built by the geometry engine, which is not there.</summary>
    [ComImport, Guid("00A5CB41-52DA-11D0-A8F2-00608C85EDE5"), CoClass(typeof(MultipointClass))]
    public interface Multipoint : IPointCollection, IGeometry { }

    public class MultipointClass : NotInstalledGeometry, Multipoint
    {
        public MultipointClass() : base("Multipoint") { }
    }

    [ComImport, Guid("BCD5F0A4-6F49-11D0-A8F3-00608C85EDE5"), CoClass(typeof(PolylineClass))]
    public interface Polyline : IPointCollection, IGeometry { }

    public class PolylineClass : NotInstalledGeometry, Polyline
    {
        public PolylineClass() : base("Polyline") { }
    }

    [ComImport, Guid("00A5CB40-52DA-11D0-A8F2-00608C85EDE5"), CoClass(typeof(PolygonClass))]
    public interface Polygon : IPointCollection, IGeometry { }

    public class PolygonClass : NotInstalledGeometry, Polygon
    {
        public PolygonClass() : base("Polygon") { }
    }

    public abstract class NotInstalledGeometry
    {
        /// <summary>
        /// ArcObjects creates these geometries empty and ready to take points; here the constructor
        /// always throws, so the fixed values below (a null type, always empty, no envelope, no
        /// points, Project doing nothing) are never read.
        /// </summary>
        protected NotInstalledGeometry(string coclass) { throw NotInstalled.Error(coclass); }
        public esriGeometryType GeometryType { get { return esriGeometryType.esriGeometryNull; } }
        public ISpatialReference SpatialReference { get; set; }
        public bool IsEmpty { get { return true; } }
        public IEnvelope Envelope { get { return null; } }
        public void Project(ISpatialReference newReferenceSystem) { }
        public int PointCount { get { return 0; } }
        public IEnumVertex EnumVertices { get { return null; } }
    }
}
