/*
 * Static helpers that connect GARRALIA geometry and transfer-definition types to ArcObjects. They
 * load the relationship scan map from a CTDF XML document in a format chosen by its version, build
 * UTM projected coordinate systems, convert between Rectangle and IEnvelope, compare geometries
 * within a tolerance, and register geo-transformations as process defaults. The methods are
 * independent of each other except GeometriesAreEqual, which uses GetUtmSpatialReference to
 * project points and calls itself for each vertex of multipart geometries.
 */
using System.Xml;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using System;
using Point = GARRALIA.GeoDb.Point;
using Boolean = System.Boolean;
using ESRI.ArcGIS;

namespace GARRALIA.DataInterchange
{
    public static class EsriUtil
    {
        /// <summary>
        /// Returns null for a null document or a missing or non-element TransferDefinition root. It
        /// returns an empty map when there is no RelationshipScanMap node.
        /// </summary>
        public static IncludedTableMap GetScanMapListFromCtdfDocument(XmlDocument ctdf)
        {
            if (ctdf == null) return null;
            XmlNode transferDefNode = ctdf.SelectSingleNode("TransferDefinition");
            if (transferDefNode == null || !(transferDefNode is XmlElement))
            {
                return null;
            }
            IncludedTableMap scanMapList = new IncludedTableMap();
            XmlNode relationNode = ((XmlElement)transferDefNode).SelectSingleNode("RelationshipScanMap");
            if (relationNode != null)
            {
                Version version = TransferDef.GetCtdfVersion((XmlElement)transferDefNode);
                // Versions above 3.1 use the current loader: 3.2 and 4.0 call Load, while 3.1 and
                // 2.5 call Load_3_1.
                if (version.Major > 3 || (version.Major == 3 && version.Minor > 1))
                {
                    scanMapList.Load((XmlElement)relationNode);
                }
                else
                {
                    scanMapList.Load_3_1((XmlElement)relationNode);
                }
            }
            return scanMapList;
        }

        /// <summary>
        /// A latitude of exactly 0 counts as northern, since only negative latitudes select the
        /// southern zone set.
        /// </summary>
        public static ISpatialReference GetUtmSpatialReference(double latitude, double longitude)
        {
            return GetUtmSpatialReference(GARRALIA.GeoDb.Util.CalculateZone(longitude), (latitude < 0.0));
        }

        public static ISpatialReference GetUtmSpatialReference(int Zone, bool IsSouth)
        {
            ISpatialReferenceFactory ISpatialReferenceFactory = new SpatialReferenceEnvironment();
            // These are the WGS 84 UTM well-known IDs, 32600 plus the zone for the north and 32700
            // plus the zone for the south; for example, zone 33 south gives 32733.
            return ISpatialReferenceFactory.CreateProjectedCoordinateSystem((IsSouth ? 32700 : 32600) + Zone);
        }

        /// <summary>
        /// Taking the min and max of each corner pair gives a valid envelope whichever way the
        /// rectangle's corners are oriented. Z and M are dropped.
        /// </summary>
        public static ESRI.ArcGIS.Geometry.IEnvelope DiscreteRectangleToEnvelope(Rectangle rectangle)
        {
            ESRI.ArcGIS.Geometry.Envelope envelope = new EnvelopeClass();
            double temp1 = rectangle.UpperLeft.X;
            double temp2 = rectangle.LowerRight.X;
            envelope.XMin = (temp1 < temp2 ? temp1 : temp2);
            envelope.XMax = (temp2 > temp1 ? temp2 : temp1);
            temp1 = rectangle.LowerRight.Y;
            temp2 = rectangle.UpperLeft.Y;
            envelope.YMin = (temp1 < temp2 ? temp1 : temp2);
            envelope.YMax = (temp2 > temp1 ? temp2 : temp1);
            return envelope;
        }

        /// <summary>
        /// A null or empty envelope yields a default Rectangle; otherwise the corners are built
        /// with Z and M set to 0.
        /// </summary>
        public static Rectangle EnvelopeToDiscreteRectangle(ESRI.ArcGIS.Geometry.IEnvelope envelope)
        {
            Rectangle rectangle = new Rectangle();
            if (envelope == null || envelope.IsEmpty)
            {
                return rectangle;
            }
            rectangle.LowerRight = new Point(envelope.XMax, envelope.YMin, 0.0, 0.0);
            rectangle.UpperLeft = new Point(envelope.XMin, envelope.YMax, 0.0, 0.0);
            return rectangle;
        }

        /// <summary>
        /// Only the filter geometry's bounding envelope is kept, so a non-rectangular filter widens
        /// to its box.
        /// </summary>
        public static Rectangle SpatialFilterToDiscreteRectangle(ISpatialFilter sFilter)
        {
            return EnvelopeToDiscreteRectangle(sFilter.Geometry.Envelope);
        }

        public static Point EsriIPointToGeoDbIPoint(IPoint point)
        {
            Point dbPoint = new Point();
            if (point.IsEmpty)
            {
                return dbPoint;
            }
            dbPoint.X = point.X;
            dbPoint.Y = point.Y;
            dbPoint.Z = point.Z;
            dbPoint.M = point.M;
            return dbPoint;
        }

        /// <summary>
        /// Two nulls compare equal and one null does not. Geometries must match in type and
        /// emptiness before coordinates are compared, and supported types other than points recurse
        /// vertex by vertex.
        /// </summary>
        public static bool GeometriesAreEqual(IGeometry geometry1, IGeometry geometry2, double toleranceMeters)
        {
            if (geometry1 == null || geometry2 == null)
            {
                return (geometry1 == geometry2);
            }
            if (geometry1.GeometryType != geometry2.GeometryType)
            {
                return false;
            }
            if (geometry1.IsEmpty != geometry2.IsEmpty)
            {
                return false;
            }
            switch (geometry1.GeometryType)
            {
                case esriGeometryType.esriGeometryPoint:
                    {
                        IPoint point1 = (IPoint)geometry1;
                        IPoint point2 = (IPoint)geometry2;
                        if (point1.IsEmpty)
                        {
                            // Both points are empty, since their emptiness matched above.
                            return true;
                        }
                        // Both points are projected into the UTM zone taken from point1, reading
                        // its Y and X as latitude and longitude, so the tolerance applies in
                        // metres. Project changes the passed-in points in place.
                        ISpatialReference spatialReference = GetUtmSpatialReference(point1.Y, point1.X);  //ESRI give the geometries spatial references when they read them from the file geodatabase so we need to match that
                        point1.Project(spatialReference);
                        point2.Project(spatialReference);
                        // A NaN ordinate on only one side makes the points unequal. A NaN on both
                        // sides is skipped in the distance test below.
                        if (Double.IsNaN(point1.X) != Double.IsNaN(point2.X)
                            || Double.IsNaN(point1.Y) != Double.IsNaN(point2.Y)
                            || Double.IsNaN(point1.Z) != Double.IsNaN(point2.Z)
                            || Double.IsNaN(point1.M) != Double.IsNaN(point2.M))
                        {
                            return false;
                        }
                        // Each axis must differ by strictly less than the tolerance; with a
                        // tolerance of 0.5, dx 0.3 and dy 0.6 return false.
                        if (Math.Abs(point1.X - point2.X) < toleranceMeters
                            && Math.Abs(point1.Y - point2.Y) < toleranceMeters
                            && (Double.IsNaN(point1.Z) || Math.Abs(point1.Z - point2.Z) < toleranceMeters)
                            && (Double.IsNaN(point1.M) || Math.Abs(point1.M - point2.M) < toleranceMeters)
                            )
                        {
                            return true;
                        }
                        return false;
                    }
                case esriGeometryType.esriGeometryMultipoint:
                case esriGeometryType.esriGeometryPolyline:
                case esriGeometryType.esriGeometryPolygon:
                    {
                        IPointCollection pointCollection1 = (IPointCollection)geometry1;
                        IPointCollection pointCollection2 = (IPointCollection)geometry2;
                        if (pointCollection1.PointCount != pointCollection2.PointCount)
                        {
                            return false;
                        }
                        IEnumVertex enumVertex1 = null;
                        IEnumVertex enumVertex2 = null;
                        try
                        {
                            enumVertex1 = pointCollection1.EnumVertices;
                            enumVertex2 = pointCollection2.EnumVertices;
                            IPoint point1;
                            IPoint point2;
                            int partIndex1, partIndex2;
                            int pointIndex1, pointIndex2;
                            enumVertex1.Next(out point1, out partIndex1, out pointIndex1);
                            enumVertex2.Next(out point2, out partIndex2, out pointIndex2);
                            // Both vertex streams advance in lockstep with matching part and point
                            // indices. Since the point counts are equal, both streams end together
                            // and the loop exits on null.
                            while (point1 != null && point2 != null)
                            {
                                if (partIndex1 != partIndex2 || pointIndex1 != pointIndex2 || !GeometriesAreEqual(point1, point2, toleranceMeters))
                                {
                                    return false;
                                }
                                enumVertex1.Next(out point1, out partIndex1, out pointIndex1);
                                enumVertex2.Next(out point2, out partIndex2, out pointIndex2);
                            }
                            return true;
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // The enumerators are released on every path, including the early
                            // false return and thrown exceptions.
                            if (enumVertex1 != null)
                            {
                                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(enumVertex1);
                                enumVertex1 = null;
                            }
                            if (enumVertex2 != null)
                            {
                                System.Runtime.InteropServices.Marshal.FinalReleaseComObject(enumVertex2);
                                enumVertex2 = null;
                            }
                        }
                    }
                default:
                    throw new Exception("Could not compare geometries: unsupported layer type");

            }
        }

        /// <summary>
        /// Instantiates every value of the three geo-transformation enums and sets each one for
        /// both forward and reverse directions in the factory's default transformation set.
        /// </summary>
        public static void AddAllTransformationsToGeoTransformationSet()
        {
            ISpatialReferenceFactory2 spatialReferenceFactory = (ISpatialReferenceFactory2)new SpatialReferenceEnvironment();
            IGeoTransformation transformation;
            IGeoTransformationOperationSet transformationSet = spatialReferenceFactory.GeoTransformationDefaults;
            foreach (int value in Enum.GetValues(typeof(esriSRGeoTransformationType)))
            {
                transformation = (IGeoTransformation)spatialReferenceFactory.CreateGeoTransformation(value);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformForward, transformation);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformReverse, transformation);
            }
            foreach (int value in Enum.GetValues(typeof(esriSRGeoTransformation2Type)))
            {
                transformation = (IGeoTransformation)spatialReferenceFactory.CreateGeoTransformation(value);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformForward, transformation);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformReverse, transformation);
            }
            foreach (int value in Enum.GetValues(typeof(esriSRGeoTransformation3Type)))
            {
                transformation = (IGeoTransformation)spatialReferenceFactory.CreateGeoTransformation(value);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformForward, transformation);
                transformationSet.Set(ESRI.ArcGIS.Geometry.esriTransformDirection.esriTransformReverse, transformation);
            }

        }
    }
}
