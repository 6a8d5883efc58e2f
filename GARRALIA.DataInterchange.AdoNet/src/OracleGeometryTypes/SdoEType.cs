namespace GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes
{
    /// <summary>
    /// Specifies the element type of an SDO_GEOMETRY element.
    /// </summary>
    public enum SdoEType
    {
        /// <summary>
        /// Unknown element type.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// A point.
        /// </summary>
        Point = 1,
        /// <summary>
        /// A line.
        /// </summary>
        Line = 2,
        /// <summary>
        /// A polygon.
        /// </summary>
        Polygon = 3,
        /// <summary>
        /// An exterior polygon ring.
        /// </summary>
        ExteriorPolygon = 1003,
        /// <summary>
        /// An interior polygon ring.
        /// </summary>
        InteriorPolygon = 2003,
        /// <summary>
        /// A compound line.
        /// </summary>
        CompoundLine = 4,
        /// <summary>
        /// A compound exterior polygon ring.
        /// </summary>
        CompoundExteriorPolygon = 1005,
        /// <summary>
        /// A compound interior polygon ring.
        /// </summary>
        CompoundInteriorPolygon = 2005,
    }
}
