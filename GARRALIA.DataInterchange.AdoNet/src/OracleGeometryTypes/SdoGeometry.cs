/*
 * Maps Oracle's MDSYS.SDO_GEOMETRY and SDO_POINT_TYPE object types to .NET classes, and converts
 * between them and GeoDb features. The SdoGeometry constructor builds the Oracle form from a
 * feature: it packs dimension count, LRS (measure) position and geometry kind into the SDO_GTYPE
 * number, then fills either the point slot or the ordinate and element-info arrays. Going the
 * other way, ExportFeature checks GeoDbExportError, pulls X/Y/Z/M arrays and part starts out of
 * those same arrays, reprojects them and adds the vertices to a new feature. CopyToCustomObject
 * and CopyFromCustomObject move the five fields to and from the Oracle object by attribute index.
 */
using System;
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
using OGeom = Oracle.DataAccess.Types.OracleCustomTypeMappingAttribute;
using ODataField = Oracle.DataAccess.Types.OracleObjectMappingAttribute;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;


namespace GARRALIA.DataInterchange.AdoNet.OracleGeometryTypes
{
    /// <summary>
    /// The type name in the attribute ties this class to the database object type.
    /// </summary>
    [OGeom("MDSYS.SDO_GEOMETRY")]
    public class SdoGeometry : OracleCustomType<SdoGeometry>
    {
        /// <summary>
        /// Holds the packed SDO_GTYPE number that Dimensions, LrsDimension and GeometryType read
        /// and write.
        /// </summary>
        private decimal? _gtype;

        [ODataField((int) OracleObjectColumns.SDO_GTYPE)]
        public decimal? Sdo_Gtype
        {
            get { return _gtype; }
            set { _gtype = value; }
        }

        private decimal? _srid;

        [ODataField((int)OracleObjectColumns.SDO_SRID)]
        public decimal? Sdo_Srid
        {
            get { return _srid; }
            set { _srid = value; }
        }

        /// <summary>
        /// Set only for single points with no M; otherwise left null and the arrays are used.
        /// </summary>
        private SdoPoint _point;

        [ODataField((int) OracleObjectColumns.SDO_POINT)]
        public SdoPoint Point
        {
            get { return _point; }
            set { _point = value; }
        }

        /// <summary>
        /// Holds one triplet of three numbers per part, read and written through ElementInfo.
        /// </summary>
        private decimal[] _elemArray;

        [ODataField((int) OracleObjectColumns.SDO_ELEM_INFO)]
        public decimal[] ElemArray
        {
            get { return _elemArray; }
            set { _elemArray = value; }
        }
        
        /// <summary>
        /// Stores vertex values interleaved, Dimensions numbers per vertex.
        /// </summary>
        private decimal[] _ordinatesArray;

        [ODataField((int) OracleObjectColumns.SDO_ORDINATES)]
        public decimal[] OrdinatesArray
        {
            get { return _ordinatesArray; }
            set { _ordinatesArray = value; }
        }

        /// <summary>
        /// Gives the attribute positions in SDO_GEOMETRY; the mapping attributes and the copy
        /// methods both use these values, so the order must match the object type.
        /// </summary>
        private enum OracleObjectColumns : int
        {
            SDO_GTYPE=0,
            SDO_SRID,
            SDO_POINT,
            SDO_ELEM_INFO,
            SDO_ORDINATES
        }


        /// <summary>
        /// Writes every field into the Oracle object by attribute index, before the object is sent
        /// to the database.
        /// </summary>
        public override void CopyToCustomObject()
        {
         
            this.SetValue((int)OracleObjectColumns.SDO_GTYPE, this.Sdo_Gtype);
            this.SetValue((int)OracleObjectColumns.SDO_SRID, this.Sdo_Srid);
            this.SetValue((int)OracleObjectColumns.SDO_POINT, this.Point);
            this.SetValue((int)OracleObjectColumns.SDO_ELEM_INFO, this.ElemArray);
            this.SetValue((int)OracleObjectColumns.SDO_ORDINATES, this.OrdinatesArray);
        }

        /// <summary>
        /// Reads every attribute back into the fields; a missing point or array comes back as
        /// whatever GetValue returns.
        /// </summary>
        public override void CopyFromCustomObject()
        {
            this.Sdo_Gtype = GetValue<decimal?>((int)OracleObjectColumns.SDO_GTYPE);
            this.Sdo_Srid = GetValue<decimal?>((int)OracleObjectColumns.SDO_SRID);
            this.Point = GetValue<SdoPoint>((int)OracleObjectColumns.SDO_POINT);
            this.ElemArray = GetValue<decimal[]>((int)OracleObjectColumns.SDO_ELEM_INFO);
            this.OrdinatesArray = GetValue<decimal[]>((int)OracleObjectColumns.SDO_ORDINATES);
        }

        /// <summary>
        /// Lets the driver build and read SDO_ELEM_INFO_ARRAY values as decimal arrays; the
        /// constructor also uses it to size ElemArray.
        /// </summary>
        [OGeom("MDSYS.SDO_ELEM_INFO_ARRAY")]
        public class ElemArrayFactory : OracleArrayTypeFactory<decimal> { }

        /// <summary>
        /// Same role for SDO_ORDINATE_ARRAY and OrdinatesArray.
        /// </summary>
        [OGeom("MDSYS.SDO_ORDINATE_ARRAY")]
        public class OrdinatesArrayFactory : OracleArrayTypeFactory<decimal> { }

        public SdoGeometry() { }

        public SdoGeometry(GARRALIA.GeoDb.Feature feature, GARRALIA.GeoDb.XformSpec xform)
        {
            if (feature == null || feature.IsNull)
                throw new ArgumentNullException("Feature is null.  Cannot create SDO Geometry object.");

            // Counts dimensions from the Z and M flags: 2 for XY, 3 for XYZ or XYM, 4 for XYZM.
            int numDimensions = 2;
            bool hasZ = (feature.Type & GeoDbTableType.Z) == GeoDbTableType.Z;
            if (hasZ)
                numDimensions++;
            bool hasM = (feature.Type & GeoDbTableType.M) == GeoDbTableType.M;
            if (hasM)
                numDimensions++;

            // Order matters: Dimensions runs first while _gtype is still null, and GeometryType is
            // set last because its setter rebuilds _gtype from the Dimensions and LrsDimension
            // already stored.
            Dimensions = numDimensions;
            // M is stored last, so its position is 3 for XYM and 4 for XYZM.
            if (hasM)
            {
                if (hasZ) LrsDimension = 4;
                else LrsDimension = 3;
            }

            // The first matching flag wins, and a line or polygon with fewer than two parts
            // becomes the single form. If no flag matches, GeometryType is not set and _gtype
            // keeps only the dimension and LRS digits.
            if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Point) == (GeoDbTableType)GeoDbGeometryType.Point)
                GeometryType = OgisGeometryType.Point;
            else if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.PointCluster) == (GeoDbTableType)GeoDbGeometryType.PointCluster)
                GeometryType = OgisGeometryType.Multipoint;
            else if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Line) == (GeoDbTableType)GeoDbGeometryType.Line && (feature.NumParts < 2))
                GeometryType = OgisGeometryType.Line;
            else if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Line) == (GeoDbTableType)GeoDbGeometryType.Line)
                GeometryType = OgisGeometryType.Multiline;
            else if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Polygon) == (GeoDbTableType)GeoDbGeometryType.Polygon && (feature.NumParts < 2))
                GeometryType = OgisGeometryType.Polygon;
            else if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Polygon) == (GeoDbTableType)GeoDbGeometryType.Polygon)
                GeometryType = OgisGeometryType.Multipolygon;

            // Uses the transform's SRID when one is given, otherwise falls back to 4326.
            if (xform != null)
                Sdo_Srid = xform.CustSrid;
            else Sdo_Srid = 4326;

            // A point with M cannot go in SdoPoint, which has no M slot, so it takes the array
            // path.
            if (GeometryType == OgisGeometryType.Point && !hasM)
            {
                Point = new SdoPoint();
                GARRALIA.GeoDb.Point p = feature.GetPoint(0);
                p.Project(xform, TransformationDirection.Forward);

                Point.X = (decimal)p.X;
                Point.Y = (decimal)p.Y;
                if((feature.Type & GARRALIA.GeoDb.GeoDbTableType.Z) == GARRALIA.GeoDb.GeoDbTableType.Z)
                    Point.Z = (decimal)p.Z;
            }
            else
            {
                // Copies every vertex into separate double arrays so they can be reprojected
                // together before conversion to decimal.
                double[] xCoords = new double[feature.NumPoints];
                double[] yCoords = new double[feature.NumPoints];
                double[] zCoords = null;
                double[] mCoords = null;

                if (hasZ) zCoords = new double[feature.NumPoints];
                if (hasM) mCoords = new double[feature.NumPoints];

                for (int i = 0; i < feature.NumPoints; i++)
                {
                    xCoords[i] = feature.GetX(i);
                    yCoords[i] = feature.GetY(i);
                    if (hasZ) zCoords[i] = feature.GetZ(i);
                    if (hasM) mCoords[i] = feature.GetM(i);
                }

                if(xform != null)
                    GARRALIA.GeoDb.Util.Project(xform, TransformationDirection.Forward, xCoords, yCoords, zCoords);

                // Vertex i starts at index i * numDimensions. For example, 3 XYZ vertices give a
                // 9-slot array, with vertex 1 at indices 3, 4 and 5.
                OrdinatesArray = (new OrdinatesArrayFactory()).CreateArray(feature.NumPoints * numDimensions) as decimal[];
                for (int i = 0; i < xCoords.Length; i++)
                {
                    OrdinatesArray[i * numDimensions] = (decimal)xCoords[i];
                    OrdinatesArray[(i * numDimensions) + 1] = (decimal)yCoords[i];
                    // When both Z and M are present, Z goes before M; when only one is present, it
                    // takes the third slot.
                    if (hasZ && hasM)
                    {
                        OrdinatesArray[(i * numDimensions) + 2] = (decimal)zCoords[i];
                        OrdinatesArray[(i * numDimensions) + 3] = (decimal)mCoords[i];
                    }
                    else if (hasZ)
                        OrdinatesArray[(i * numDimensions) + 2] = (decimal)zCoords[i];
                    else if (hasM)
                        OrdinatesArray[(i * numDimensions) + 2] = (decimal)mCoords[i];
                }
                // Sizes the array at three numbers per part.
                ElemArray = (new ElemArrayFactory()).CreateArray(feature.NumParts * 3) as decimal[];
                for (int i = 0; i < feature.NumParts; i++)
                {
                    // This stores the position of the part's first ordinate as the offset (the setter
                    // makes it 1-based) in the part's triplet. Each call to ElementInfo wraps the same
                    // _elemArray, so the writes land in ElemArray.
                    ElementInfo.OrdinateOffset(i * 3, (feature.GetPointIndex(i, 0) * numDimensions));
                    // Every part gets interpretation 1; GeoDbExportError treats larger values as
                    // arcs or point clusters.
                    ElementInfo.SDO_Interpretation(i * 3, 1);
                    // These checks write the same slot, so if several flags are set, the last
                    // matching one wins.
                    if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.PointCluster) == (GeoDbTableType)GeoDbGeometryType.PointCluster || (feature.Type & (GeoDbTableType)GeoDbGeometryType.Point) == (GeoDbTableType)GeoDbGeometryType.Point)
                        ElementInfo.SDO_EType(i * 3, SdoEType.Point);
                    if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Line) == (GeoDbTableType)GeoDbGeometryType.Line)
                        ElementInfo.SDO_EType(i * 3, SdoEType.Line);
                    if ((feature.Type & (GeoDbTableType)GeoDbGeometryType.Polygon) == (GeoDbTableType)GeoDbGeometryType.Polygon)
                        ElementInfo.SDO_EType(i * 3, SdoEType.Polygon);
                }
            }            
        }

        /// <summary>
        /// Reads the thousands digit of SDO_GTYPE. The setter keeps the lower three digits: setting
        /// 3 on 2002 gives 2 + 3000 = 3002.
        /// </summary>
        public int Dimensions
        {
            get
            {
                if (!_gtype.HasValue)
                    return 0;
                return (int)_gtype.Value / 1000;
            }
            set
            {
                if (!_gtype.HasValue)
                    _gtype = 0;
                _gtype = (_gtype % 1000) + (value * 1000);
            }
        }

        /// <summary>
        /// Reads the hundreds digit. The setter keeps Dimensions and the two low digits: setting 3
        /// on 3002 gives 3000 + 2 + 300 = 3302, and the getter then returns 302 / 100 = 3.
        /// </summary>
        public int LrsDimension
        {
            get
            {
                if (!_gtype.HasValue)
                    return 0;
                return (int)_gtype.Value % 1000 / 100;
            }
            set
            {
                if (!_gtype.HasValue)
                    _gtype = 0;
                _gtype = Dimensions * 1000 + (int)_gtype.Value % 100 + value * 100;
            }
        }

        public OgisGeometryType GeometryType
        {
            // The getter assumes _gtype has a value and fails if it does not. The setter replaces
            // only the two low digits.
            get { return (OgisGeometryType)((int)_gtype.Value % 100); }
            set { _gtype = Dimensions * 1000 + LrsDimension * 100 + (int)value; }
        }

        /// <summary>
        /// Builds a fresh wrapper over the same _elemArray on each call, so writes through it
        /// change ElemArray. It returns null when there is no element array.
        /// </summary>
        public SdoElementInfo ElementInfo
        {
            get 
            {
                if (_elemArray == null)
                    return null;
                return new SdoElementInfo(_elemArray);
            }
        }

        /// <summary>
        /// Converts the geometry kind, dimension count and LRS position back into GeoDb table
        /// flags. It throws for kinds or dimension counts that it has no mapping for.
        /// </summary>
        public GARRALIA.GeoDb.GeoDbTableType FeatureType
        {
            get
            {
                GARRALIA.GeoDb.GeoDbGeometryType geomType = GARRALIA.GeoDb.GeoDbGeometryType.Unspecified;
                switch (GeometryType)
                {
                    case OgisGeometryType.Point:
                        geomType = GARRALIA.GeoDb.GeoDbGeometryType.Point;
                        break;
                    case OgisGeometryType.Multipoint:
                        geomType = GARRALIA.GeoDb.GeoDbGeometryType.PointCluster;
                        break;
                    case OgisGeometryType.Line:
                    case OgisGeometryType.Multiline:
                        geomType = GARRALIA.GeoDb.GeoDbGeometryType.Line;
                        break;
                    case OgisGeometryType.Polygon:
                    case OgisGeometryType.Multipolygon:
                        geomType = GARRALIA.GeoDb.GeoDbGeometryType.Polygon;
                        break;
                    default:
                        throw new InvalidOperationException("Unsupported geometry type for GeoDB: " + this.GeometryType);
                }
                
                switch (Dimensions)
                {
                    case 2:
                        return (GARRALIA.GeoDb.GeoDbTableType)geomType;
                    // With three dimensions, an LRS position of 0 means the third value is Z; any
                    // other value means it is M.
                    case 3:
                        if (LrsDimension == 0) return (GARRALIA.GeoDb.GeoDbTableType)geomType | GARRALIA.GeoDb.GeoDbTableType.Z;
                        return (GARRALIA.GeoDb.GeoDbTableType)geomType | GARRALIA.GeoDb.GeoDbTableType.M;
                    case 4:
                        return (GARRALIA.GeoDb.GeoDbTableType)geomType | GARRALIA.GeoDb.GeoDbTableType.Z | GARRALIA.GeoDb.GeoDbTableType.M;
                    default:
                        throw new InvalidOperationException("Invalid number of dimensions");
                }
            }
        }

        /// <summary>
        /// With no ordinates, this returns 1 if the point slot is set and 0 if not. Otherwise it
        /// counts vertices after the first part's offset, stepping Dimensions values at a time.
        /// </summary>
        public int NumVerticies
        {
            get
            {
                if (_ordinatesArray == null || (_ordinatesArray.Length == 0))
                {
                    if (Point != null) return 1;
                    return 0;
                }
                return (int)(_ordinatesArray.Length - ElementInfo.OrdinateOffset(0)) / Dimensions;
            }
        }

        /// <summary>
        /// True when GeoDbExportError gives null or an empty string.
        /// </summary>
        public bool CanExportToGeoDb 
        {
            get { return string.IsNullOrEmpty(GeoDbExportError); }
        }

        /// <summary>
        /// Walks the element triplets and returns the first reason the geometry cannot become a
        /// GeoDb feature, or null. A null geometry, or one with no element array, yields null.
        /// </summary>
        public string GeoDbExportError
        {
            get
            {
                if (IsNull) return null;
                if(_elemArray != null)
                    for (int i = 0; i < ElementInfo.Count * 3; i += 3)
                    {
                        switch (ElementInfo.SDO_EType(i))
                        {
                            case SdoEType.Point:
                                if (ElementInfo.SDO_Interpretation(i) > 1 && this.GeometryType != OgisGeometryType.Multipoint)
                                    return "Point clusters not supported in non-multipoint layers.";
                                if (GeometryType != OgisGeometryType.Multipoint && GeometryType != OgisGeometryType.Point)
                                    return "Point elements are not supported outside of a point feature.";
                                // A point element ends the walk at once, so later elements are not
                                // checked.
                                return null;
                            case SdoEType.Line:
                                if (ElementInfo.SDO_Interpretation(i) > 1)
                                    return "Circular arcs are not supported.";
                                if (GeometryType != OgisGeometryType.Multiline && GeometryType != OgisGeometryType.Line)
                                    return "Line elements are not supported outside of a line feature.";
                                // Line and polygon elements let the loop go on to the next
                                // triplet.
                                break;
                            case SdoEType.Polygon:
                            case SdoEType.ExteriorPolygon:
                            case SdoEType.InteriorPolygon:
                                if (ElementInfo.SDO_Interpretation(i) > 1)
                                    return "Circular arcs, optimized rectangles and circles are not supported.";
                                if (GeometryType != OgisGeometryType.Multipolygon && GeometryType != OgisGeometryType.Polygon)
                                    return "Polygon elements are not supported outside of a polygon feature.";
                                break;
                            default:
                                return "Unsupported element type: " + ElementInfo.SDO_EType(i).ToString();
                        }
                    }
                return null;
            }
        }

        /// <summary>
        /// A plain point without M at position 3 is read from the point slot, with a missing X
        /// taken as 0. Otherwise each vertex's X is read at the first offset plus i * Dimensions.
        /// </summary>
        public double[] GetXCoords()
        {
            if (Dimensions <= 3 && this.LrsDimension != 3 && this.GeometryType == OgisGeometryType.Point 
                && Point != null && !Point.IsNull)
            {
                return new double[]{ (Point.X.HasValue ? (double)Point.X.Value : 0)};
            }
            
            int n = NumVerticies;
            double[] retVal = new double[n];
            for (int i = 0; i < n; i++)
                retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions)];
            return retVal;
        }

        /// <summary>
        /// Same as GetXCoords, but reads one slot further on.
        /// </summary>
        public double[] GetYCoords()
        {
            if (Dimensions <= 3 && this.LrsDimension != 3 && this.GeometryType == OgisGeometryType.Point && Point != null && !Point.IsNull)
            {
                return new double[] { (Point.Y.HasValue ? (double)Point.Y.Value : 0) };
            }

            int n = NumVerticies;
            double[] retVal = new double[n];
            for (int i = 0; i < n; i++)
                retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions) +1];
            return retVal;
        }

        /// <summary>
        /// Z sits at offset +2 unless M takes position 3; in that case, with four dimensions, Z is
        /// at +3. With two dimensions, this returns an array of zeros.
        /// </summary>
        public double[] GetZCoords()
        {
            if (Dimensions <= 3 && this.LrsDimension != 3 && this.GeometryType == OgisGeometryType.Point && Point != null && !Point.IsNull)
            {
                return new double[] { (Point.Z.HasValue ? (double)Point.Z.Value : 0) };
            }
            int n = NumVerticies;
            double[] retVal = new double[n];
            if (this.Dimensions > 2)
            {
                if (this.LrsDimension != 3)
                {
                    for (int i = 0; i < n; i++)
                        retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions) + 2];
                }
                else if (this.Dimensions > 3)
                {
                    for (int i = 0; i < n; i++)
                        retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions) + 3];
               
                }
            }
            return retVal;
        }

        /// <summary>
        /// M sits at offset +2 when the LRS position is 3, and otherwise at +3 when there are four
        /// dimensions. If neither applies, every entry stays 0.
        /// </summary>
        public double[] GetMCoords()
        {
            int n = NumVerticies;
            double[] retVal = new double[n];
            if (this.Dimensions > 2)
            {
                if (this.LrsDimension == 3)
                {
                    for (int i = 0; i < n; i++)
                        retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions) + 2];
                }
                else if (this.Dimensions > 3)
                {
                    for (int i = 0; i < n; i++)
                        retVal[i] = (double)this._ordinatesArray[(int)this.ElementInfo.OrdinateOffset(0) + (i * this.Dimensions) + 3];
                }
            }
            return retVal;
        }

        /// <summary>
        /// With no element info, this reports a single part starting at vertex 0. Otherwise it
        /// divides each part's ordinate offset by Dimensions; for example, an offset of 6 in a 2D
        /// geometry gives vertex 6 / 2 = 3.
        /// </summary>
        public int[] GetPartIndicies()
        {
            if (this.ElementInfo == null)
                return new int[]{0};
            int[] retVal = new int[this.ElementInfo.Count];
            for (int i = 0; i < this.ElementInfo.Count; i++)
                retVal[i] = (int)this.ElementInfo.OrdinateOffset(i * 3) / this.Dimensions;
            return retVal;
        }

        public GARRALIA.GeoDb.Feature ExportFeature(GARRALIA.GeoDb.XformSpec xform)
        {
            // The export check runs before the null check, but a null geometry always passes it.
            if (!CanExportToGeoDb)
                throw new System.InvalidOperationException("Could not export feature. " + GeoDbExportError);
            // A null geometry becomes an empty feature, typed from _gtype when one is present.
            if (this.IsNull)
                return new GARRALIA.GeoDb.Feature(_gtype.HasValue ? FeatureType : (GARRALIA.GeoDb.GeoDbTableType)GARRALIA.GeoDb.GeoDbGeometryType.Unspecified, 0);

            GARRALIA.GeoDb.Feature retVal = new GARRALIA.GeoDb.Feature(FeatureType, NumVerticies);
            double[] xCoords = GetXCoords();
            double[] yCoords = GetYCoords();
            double[] zCoords = null;
            double[] mCoords = null;

            // Z and M are fetched only when the new feature's type carries them; otherwise they
            // stay null.
            if (retVal.HasZ) zCoords = GetZCoords();
            if (retVal.HasM) mCoords = GetMCoords();

            int[] partIndicies = GetPartIndicies();

            // Reverse projection undoes the forward transform applied by the constructor.
            if(xform != null)
                GARRALIA.GeoDb.Util.Project(xform, TransformationDirection.Reverse, xCoords, yCoords, zCoords);

            int partIndex = 0;
            double m = 0;
            double z = 0;
            for (int i = 0; i < xCoords.Length; i++)
            {
                // Moves to the next part once the vertex index reaches that part's starting
                // vertex.
                if (partIndicies.Length > partIndex + 1 && i >= partIndicies[partIndex + 1])
                    partIndex++;
                
                // When the feature has no M or no Z, m and z stay 0 for every vertex.
                if (retVal.HasM)
                    m = mCoords[i];
                if (retVal.HasZ)
                    z = zCoords[i];
                retVal.AddVertex(partIndex, new GARRALIA.GeoDb.Point(xCoords[i], yCoords[i], z, m), false);
            }
            // Runs once, after all vertices have been added.
            retVal.UpdateExtents();

            return retVal;
        }
    }

    /// <summary>
    /// Holds the X, Y and Z of a single point, mapped by attribute name rather than position.
    /// </summary>
    [OGeom("MDSYS.SDO_POINT_TYPE")]
    public class SdoPoint : OracleCustomType<SdoPoint>
    {
        private decimal? x;

        [ODataField("X")]
        public decimal? X
        {
            get { return x; }
            set { x = value; }
        }

        private decimal? y;

        [ODataField("Y")]
        public decimal? Y
        {
            get { return y; }
            set { y = value; }
        }

        private decimal? z;

        [ODataField("Z")]
        public decimal? Z
        {
            get { return z; }
            set { z = value; }
        }

        /// <summary>
        /// Copies the three fields to the Oracle object by attribute name.
        /// </summary>
        public override void CopyToCustomObject()
        {
            this.SetValue("X", x);
            this.SetValue("Y", y);
            this.SetValue("Z", z);
        }

        /// <summary>
        /// Reads the three attributes back by name.
        /// </summary>
        public override void CopyFromCustomObject()
        {
            this.X = GetValue<decimal?>("X");
            this.Y = GetValue<decimal?>("Y");
            this.Z = GetValue<decimal?>("Z");
        }
    }
}
