// Stand-in for the ArcGIS Server SOAP data types (ESRI.ArcGIS.SOAP), which are not served; only the members this project calls.
namespace ESRI.ArcGIS.SOAP
{
    /// <summary>
    /// Empty here, so the options a real caller would set for how the server returns symbols cannot
    /// be set; the real class carries such settings.
    /// </summary>
    public class ServerSymbolOutputOptions { }

    public class DataObjectTable
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string OIDPropName { get; set; }
        public PropertyInfo[] PropertyInfos { get; set; }
        public RelateInfo[] Relations { get; set; }
        public bool IsDataVersioned { get; set; }
        public bool IsDataVersionedSpecified { get; set; }
    }

    public class GraphicFeatureLayer : DataObjectTable
    {
        public esriGeometryType GeometryType { get; set; }
        public string GeometryFieldName { get; set; }
        public bool HasZ { get; set; }
        public bool HasM { get; set; }
    }

    public class PropertyInfo
    {
        public string Name { get; set; }
        public string AliasName { get; set; }
        public esriFieldType Type { get; set; }
        public int Length { get; set; }
        public Domain Domain { get; set; }
        public bool Editable { get; set; }
        public bool EditableSpecified { get; set; }
    }

    public class RelateInfo
    {
        public int RelatedTableID { get; set; }
        public string KeyField { get; set; }
        public string KeyFieldInRelationshipTable { get; set; }
        public bool IsComposite { get; set; }
        public bool IsCompositeSpecified { get; set; }
    }

    public abstract class Domain
    {
        public string DomainName { get; set; }
        public string Description { get; set; }
        public esriFieldType FieldType { get; set; }
    }

    public class CodedValueDomain : Domain
    {
        public CodedValue[] CodedValues { get; set; }
    }

    public class CodedValue
    {
        public string Name { get; set; }
        public object Code { get; set; }
    }

    public class MapTableSubtypeInfo
    {
        public int TableID { get; set; }
        public string SubtypeFieldName { get; set; }
        public SubtypeInfo[] SubtypeInfos { get; set; }
    }

    public class SubtypeInfo
    {
        public int SubtypeCode { get; set; }
        public string SubtypeName { get; set; }
        public FieldDomainInfo[] FieldDomainInfos { get; set; }
    }

    public class FieldDomainInfo
    {
        public string FieldName { get; set; }
        public Domain Domain { get; set; }
        public bool IsInherited { get; set; }
    }

    public class QueryFilter
    {
        public string WhereClause { get; set; }
        public string SubFields { get; set; }
        public FIDSet FIDSet { get; set; }
        public SpatialReference OutputSpatialReference { get; set; }
        public string SpatialReferenceFieldName { get; set; }
    }

    public class SpatialFilter : QueryFilter
    {
        public Geometry FilterGeometry { get; set; }
        public bool FilterOwnsGeometry { get; set; }
        public string GeometryFieldName { get; set; }
        public esriSpatialRelEnum SpatialRel { get; set; }
    }

    public class FIDSet
    {
        public int[] FIDArray { get; set; }
    }

    public class ServiceDataOptions
    {
        public string Format { get; set; }
        public esriTransportType TransportType { get; set; }
        public PropertySet Properties { get; set; }
    }

    public class ServiceData
    {
        public object Object { get; set; }
    }

    public class DataObjects
    {
        public DataObject[] DataObjectArray { get; set; }
        public SpatialReference SpatialReference { get; set; }
        public TimeReference TimeReference { get; set; }
    }

    public class DataObject
    {
        public PropertySet Properties { get; set; }
    }

    public class GraphicFeature : DataObject
    {
        public Geometry Geometry { get; set; }
    }

    public class PropertySet
    {
        public PropertySetProperty[] PropertyArray { get; set; }
    }

    public class PropertySetProperty
    {
        public string Key { get; set; }
        public object Value { get; set; }
    }

    public class TimeReference { }

    public class MapServerInfo
    {
        public MapDescription DefaultMapDescription { get; set; }
    }

    public class MapDescription
    {
        public LayerDescription[] LayerDescriptions { get; set; }
    }

    public class LayerDescription
    {
        public int LayerID { get; set; }
    }

    public class ImageDisplay
    {
        public int ImageHeight { get; set; }
        public int ImageWidth { get; set; }
        public double ImageDPI { get; set; }
    }

    public class MapServerFindResult
    {
        public int LayerID { get; set; }
        public PropertySet Properties { get; set; }
    }

    public class EditResult
    {
        public int OID { get; set; }
        public bool Succeeded { get; set; }
        public int Code { get; set; }
        public string Description { get; set; }
    }

    public abstract class SpatialReference { }

    public class GeographicCoordinateSystem : SpatialReference
    {
        public int WKID { get; set; }
        public bool WKIDSpecified { get; set; }
    }

    public class ProjectedCoordinateSystem : SpatialReference
    {
        public int WKID { get; set; }
        public bool WKIDSpecified { get; set; }
    }

    public abstract class Geometry { }

    public abstract class Point : Geometry { }

    public class PointN : Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double M { get; set; }
        public bool ZSpecified { get; set; }
        public bool MSpecified { get; set; }
    }

    public class MultipointN : Geometry
    {
        public bool HasZ { get; set; }
        public bool HasM { get; set; }
        public Point[] PointArray { get; set; }
    }

    public abstract class Polyline : Geometry { }

    public class PolylineN : Polyline
    {
        public bool HasZ { get; set; }
        public bool HasM { get; set; }
        public Path[] PathArray { get; set; }
    }

    public abstract class Polygon : Geometry { }

    public class PolygonN : Polygon
    {
        public bool HasZ { get; set; }
        public bool HasM { get; set; }
        public Ring[] RingArray { get; set; }
        public SpatialReference SpatialReference { get; set; }
    }

    public class Path
    {
        public Point[] PointArray { get; set; }
        public Segment[] SegmentArray { get; set; }
    }

    public class Ring : Path
    {
    }

    public abstract class Segment
    {
        public Point FromPoint { get; set; }
        public Point ToPoint { get; set; }
    }

    public abstract class GPValue { }

    public class GPString : GPValue
    {
        public string Value { get; set; }
    }

    public class GPResultOptions { }

    public class JobMessage
    {
        public string MessageDesc { get; set; }
    }

    public enum esriJobStatus
    {
        esriJobNew,
        esriJobSubmitted,
        esriJobWaiting,
        esriJobExecuting,
        esriJobSucceeded,
        esriJobFailed,
        esriJobTimedOut,
        esriJobCancelling,
        esriJobCancelled,
        esriJobDeleting,
        esriJobDeleted
    }

    public enum esriFieldType
    {
        esriFieldTypeSmallInteger,
        esriFieldTypeInteger,
        esriFieldTypeSingle,
        esriFieldTypeDouble,
        esriFieldTypeString,
        esriFieldTypeDate,
        esriFieldTypeOID,
        esriFieldTypeGeometry,
        esriFieldTypeBlob,
        esriFieldTypeRaster,
        esriFieldTypeGUID,
        esriFieldTypeGlobalID,
        esriFieldTypeXML
    }

    public enum esriGeometryType
    {
        esriGeometryPoint,
        esriGeometryMultipoint,
        esriGeometryPolyline,
        esriGeometryPolygon
    }

    public enum esriSpatialRelEnum
    {
        esriSpatialRelIntersects
    }

    public enum esriFindOption
    {
        esriFindAllLayers,
        esriFindVisibleLayers
    }

    public enum esriTransportType
    {
        esriTransportTypeEmbedded,
        esriTransportTypeUrl
    }
}
