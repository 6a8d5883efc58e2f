/*
 * Wraps a native geodatabase engine for managed callers. It provides a lazily created process-wide
 * data manager, disposable wrappers that hold native temp-table and symbology pointers, OEM
 * settings and utility calls that forward straight to NativeEngine, and a metadata attribute check
 * done wholly in managed code. Values cross the boundary by numeric cast, such as OEMVersion to
 * OEM_VERSION or MeasureUnit to GeoDbMeasureUnits, and native results are cast back the same way,
 * so the enum numbers here must keep matching the engine's. The many alias members in the enums
 * share numbers with their base members, so they compare equal and can stand for them in any call.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace GARRALIA.GeoDb {

    /// <summary>
    /// The single shared instance is reached through Instance. The constructor is private, so no
    /// caller can make a second one.
    /// </summary>
    public class DataMgr : Project {
        /// <summary>
        /// Native manager pointer. The constructor sets it to null, so a new instance starts
        /// without a native manager.
        /// </summary>
        private unsafe CDataMgr* _dataManager;
        /// <summary>
        /// Written only while _creationLocker is held, and read without any lock by the fast path
        /// in Instance.
        /// </summary>
        private static DataMgr _instance;
        /// <summary>
        /// Handed out through Locker so callers can serialize their own work. It is a different
        /// object from _creationLocker, so code holding Locker never blocks the first creation of
        /// the instance.
        /// </summary>
        private static object _locker = new object();
        private static object _creationLocker = new object();
        
        private unsafe DataMgr() : base() {
            this._dataManager = (CDataMgr*)0;
            return;
        }
        
        public static DataMgr Instance {
            get {
                // Double-checked creation: the outer test skips the lock once the instance exists,
                // and the inner test stops a second construction when two threads both saw null.
                // For example, thread A creates the instance while B waits; B then takes the lock,
                // finds it set, and skips.
                if ((_instance == null)) {
                    // Enter and Exit in try/finally are the expanded form of a lock statement. If
                    // the constructor throws, the lock is still released, _instance stays null,
                    // and the next read tries again.
                    Monitor.Enter(_creationLocker);
                    try {
                        if (_instance == null) {
                            _instance = new DataMgr();
                        }
                    }
                    finally {
                        Monitor.Exit(_creationLocker);
                    }
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// Shared lock object for callers. The getter never creates the singleton, so it can be
        /// read before Instance is.
        /// </summary>
        public static object Locker {
            get {
                return _locker;
            }
        }
    }

    public partial class DbTableTemp : DbTable {
        /// <summary>
        /// Native temporary table held by this wrapper and handed to ReleaseNative on explicit
        /// disposal.
        /// </summary>
        protected unsafe CDBTableTemp* _tableTemp;
        
        /// <summary>
        /// On .NET Framework this attribute opts the method into handling corrupted-state
        /// exceptions, such as access violations raised by native code.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            // The native release runs first. If it throws, the finally still calls
            // base.Dispose(true), and the exception then continues to the caller.
            if (disposing) {
                try {
                    this.ReleaseNative();
                }
                finally {
                    base.Dispose(true);
                }
            }
            else {
                // Finalizer path: no native release is attempted here; only the base class is
                // told, with false.
                base.Dispose(false);
            }
        }
    }

    /// <summary>
    /// Holds no state of its own: each member reads or writes the engine's OEM setting, so all
    /// instances see the same values.
    /// </summary>
    public class OEM {
        
        public OEM() {
            return;
        }
        
        /// <summary>
        /// Any value other than the two named versions falls back to MidaLia.
        /// </summary>
        public void Initialize(OEMVersion oemversion) {
            switch (oemversion) {
                case OEMVersion.MidaLia: {
                    // The managed value is cast by number, 0 for MidaLia and 1 for Alrinor, so
                    // OEMVersion has to keep matching OEM_VERSION.
                    NativeEngine.SetOEMVersion((OEM_VERSION)OEMVersion.MidaLia);
                    break;
                }
                case OEMVersion.Alrinor: {
                    NativeEngine.SetOEMVersion((OEM_VERSION)OEMVersion.Alrinor);
                    break;
                }
                default: {
                    NativeEngine.SetOEMVersion((OEM_VERSION)OEMVersion.MidaLia);
                    break;
                }
            }
        }

        /// <summary>
        /// The native call returns an integer, and any nonzero value counts as initialized. The
        /// one-byte marshalling applies when the getter is reached through interop.
        /// </summary>
        public bool Initialized {
            [return: MarshalAs(UnmanagedType.U1)]
            get {
                return NativeEngine.IsOEMInitialized() != 0;
            }
        }

        public OEMVersion Version {
            get {
                // A native value other than 0 or 1 comes back as an unnamed OEMVersion without
                // error, because enum casts do not check range.
                return ((OEMVersion)NativeEngine.GetOEMVersion());
            }
        }

        unsafe public string MobileName {
            get {
                // new string copies the characters up to the first null into managed memory, so
                // the returned string no longer depends on the native buffer; the two properties
                // below do the same.
                return new string(NativeEngine.GetOEMMobileName());
            }
        }

        unsafe public string CorporateName {
            get {
                return new string(NativeEngine.GetOEMCorporateName());
            }
        }

        unsafe public string ShortName {
            get {
                return new string(NativeEngine.GetOEMShortName());
            }
        }
    }

    public partial class Symbology : IDisposable {
        private unsafe CSymbology* _symbology;
        
        unsafe public Symbology(IntPtr ipDbase) {
            CSymbology* symbology;
            CSymbology* allocated = (CSymbology*)NativeEngine.@new(0x5b8);
            // Stays false only if ConstructSymbology throws. The finally then frees the raw block
            // so it is not lost, the exception goes on to the caller, and _symbology is never set.
            bool constructed = false;
            try {
                if (allocated != null) {
                    symbology = NativeEngine.ConstructSymbology(allocated, ((int)ipDbase));
                }
                else {
                    symbology = (CSymbology*)0;
                }
                constructed = true;
            }
            finally {
                if (!constructed) {
                    NativeEngine.delete(allocated);
                }
            }
            // Assigned only after the try completed, so the field never points at a block whose
            // construction threw.
            this._symbology = symbology;
            return;
        }
        
        /// <summary>
        /// Leaves _symbology at its default null, and only code in the same assembly can call it.
        /// </summary>
        internal Symbology() : base() {
            return;
        }
        
        /// <summary>
        /// Only an explicit Dispose reaches ReleaseNative; with false this method does nothing.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
            if (disposing) {
                this.ReleaseNative();
            }
        }
        
        public void Dispose() {
            // Release runs before SuppressFinalize, so if ReleaseNative throws, finalization stays
            // registered for the object.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }
}
namespace GARRALIA.Ole32 {

    public partial class Objbase {
        public Objbase() : base() {
            return;
        }
    }
}
namespace GARRALIA.GeoDb {

    public partial class MetadataAttributeInfo {
        /// <summary>
        /// Metadata item this column maps to. CreatedBy and ModifiedBy are exempt from the length
        /// check in IsCompatibleType.
        /// </summary>
        private MetadataAttribute _attribute;
        private string _cpName;
        private GeoDbAttributeType _type;
        /// <summary>
        /// Width compared against the candidate length, but only for Character and Numeric types in
        /// IsCompatibleType.
        /// </summary>
        private int _length;
        /// <summary>
        /// Exposed as Decimal; IsCompatibleType does not compare it.
        /// </summary>
        private int _decimalLength;
        
        public MetadataAttribute Attribute {
            get {
                return this._attribute;
            }
        }
        
        public string CPName {
            get {
                return this._cpName;
            }
        }

        public GeoDbAttributeType Type {
            get {
                return this._type;
            }
        }
        
        public int Length {
            get {
                return this._length;
            }
        }
        
        public int Decimal {
            get {
                return this._decimalLength;
            }
        }
        
        /// <summary>
        /// Checks whether a column of the given type and length can hold this attribute. The type
        /// must match or widen it (Date to Datetime, GUID to AutoNumberGUID, Single to Double,
        /// Integer16 to Integer or Integer64, Integer to Integer64), so the reverse, such as a
        /// Double attribute against Single, fails. Aliases count as their base, so Float passes as
        /// Single. Offset codes do not: DateTime is 324, not 68, so it fails where Datetime passes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsCompatibleType(GeoDbAttributeType type, int length) {
            GeoDbAttributeType currentType = this._type;
            bool compatible = (type == currentType)
                || (currentType == GeoDbAttributeType.Date && type == GeoDbAttributeType.Datetime)
                || (currentType == GeoDbAttributeType.GUID && type == GeoDbAttributeType.AutoNumberGUID)
                || (currentType == GeoDbAttributeType.Single && type == GeoDbAttributeType.Double)
                || (currentType == GeoDbAttributeType.Integer16 && (type == GeoDbAttributeType.Integer || type == GeoDbAttributeType.Integer64))
                || (currentType == GeoDbAttributeType.Integer && type == GeoDbAttributeType.Integer64);
            // Incompatible types fail before any length is looked at.
            if (!compatible) {
                return false;
            }
            // Length matters only for Character and Numeric; every other compatible type passes
            // whatever length is given.
            switch (currentType) {
                case GeoDbAttributeType.Character:
                case GeoDbAttributeType.Numeric: {
                    switch (this._attribute) {
                        // These two items accept any candidate length.
                        case MetadataAttribute.CreatedBy:
                        case MetadataAttribute.ModifiedBy: {
                            break;
                        }
                        default: {
                            // Shorter candidates fail, and equal or longer ones pass. For example,
                            // a Character attribute of length 50 fails against 30 and passes
                            // against 50 or 80.
                            if (this._length > length) {
                                return false;
                            }
                            break;
                        }
                    }
                    break;
                }
            }
            return true;
        }
        
        public MetadataAttributeInfo() {
        }
    }

    public partial class Util {
        /// <summary>
        /// Uses only the horizontal midpoint. UpperLeft.X -120 and LowerRight.X -118 give -119,
        /// which goes to the same native call as the longitude overload; Y values are ignored.
        /// </summary>
        public static short CalculateZone(Rectangle rect) {
            return NativeEngine.CalculateZone((rect.UpperLeft.X + rect.LowerRight.X) * 0.5);
        }
        
        public static short CalculateZone(double longitude) {
            return NativeEngine.CalculateZone(longitude);
        }
        
        /// <summary>
        /// Both types are cast by number to GeoDBAttributeType, and the native code comes back as
        /// KeyCompatability: 0 for OK or one of its negative failure codes. Any code not named
        /// there stays an unnamed value.
        /// </summary>
        public static KeyCompatability KeyTypesAreCompatible(GeoDbAttributeType sourceType, int sourceLength, int sourceDecimal, GeoDbAttributeType targetType, int targetLength, int targetDecimal) {
            return ((KeyCompatability)NativeEngine.KeyTypesAreCompatible(((GeoDBAttributeType)sourceType), sourceLength, sourceDecimal, ((GeoDBAttributeType)targetType), targetLength, targetDecimal));
        }
        
        /// <summary>
        /// MeasureUnit is cast by number to GeoDbMeasureUnits, so its values must keep matching the
        /// native units.
        /// </summary>
        public static double ConvertToMeters(MeasureUnit units, double dblLength) {
            return NativeEngine.ConvertMeasureToMeters(((GeoDbMeasureUnits)units), dblLength);
        }
        
        /// <summary>
        /// Counterpart of ConvertToMeters, taking a length in meters and giving it in the chosen
        /// unit, with the same numeric cast.
        /// </summary>
        public static double ConvertInMetersTo(MeasureUnit units, double dblLength) {
            return NativeEngine.ConvertMeasureInMetersTo(((GeoDbMeasureUnits)units), dblLength);
        }
        
        public Util() : base() {
            return;
        }
    }
}
namespace GARRALIA.GeoDb {
    /// <summary>
    /// Alias members share numbers with their base members. For such shared values ToString may
    /// return either name, so store and compare by value, not by name.
    /// </summary>
    public enum BinaryFeatureFormat {
        ESRIShape = 1,
        FdoFgf = 2,
        OgcWkb = 3,
        OgcWkt = 4,
        // Names the callers use: XYZM is the ESRI shape buffer, MidaLiaDirect (Internal) the engine's own layout.
        XYZM = ESRIShape, OGC_WKB = OgcWkb, OGC_WKT = OgcWkt, MidaLiaDirect = 0, Internal = MidaLiaDirect,
    }

    public enum DefaultSummaryForm {
        Universal = 0,
    }

    /// <summary>
    /// Declared out of numeric order, and Enum.GetValues returns them sorted by value. Codes such
    /// as 2 or 12 have no name.
    /// </summary>
    public enum EsriShapeType {
        Null = 0,
        Point = 1,
        Polyline = 3,
        Polygon = 5,
        MultiPoint = 8,
        PointZ = 9,
        PolylineZ = 10,
        PolygonZ = 19,
        MultiPointZ = 20,
        PointZM = 11,
        PolylineZM = 13,
        PolygonZM = 15,
        MultiPointZM = 18,
        PointM = 21,
        PolylineM = 23,
        PolygonM = 25,
        MultiPointM = 28,
    }

    /// <summary>
    /// Values are Windows CSIDL shell folder identifiers, and LOCAL_APPLICATION_DATA is the same
    /// value as CSIDLLocalAppData.
    /// </summary>
    public enum FOLDER {
        CSIDLPersonal = 5,
        CSIDLCommonAppData = 35,
        CSIDLLocalAppData = 28,
        CSIDLFonts = 20,
        LOCAL_APPLICATION_DATA = CSIDLLocalAppData,
    }

    public enum FilterMode {
        StartsWith = 0,
        Contains = 1,
        Range = 2,
        Equals = 3,
        WithinAoi = 4,
        Queried = 5,
        Proximity = 6,
        AutoAoiProximity = 7,
    }

    /// <summary>
    /// Every code is negative, so a test for a result below zero catches all of them. The numbering
    /// has gaps, such as between E_SHP_INVALID_FEATURE and E_DUPLICATE_KEY, so map codes by name
    /// rather than by range.
    /// </summary>
    public enum GeoDBErrorCodes {
        E_OBJECT_NOT_FOUND = -2147165440,
        E_OBJECT_EXISTS = -2147165439,
        E_OBJECT_OPEN = -2147165438,
        E_OBJECT_NOT_OPEN = -2147165437,
        E_OBJECT_INVALID = -2147165436,
        E_IO_FAILED = -2147165435,
        E_UNSUPPORTED = -2147165434,
        E_TYPE_MISMATCH = -2147165433,
        E_INVALID_INDEX = -2147165432,
        E_INVALID_ATTRIBUTE = -2147165431,
        E_ACCESS_VIOLATION = -2147165430,
        E_NO_DIRECTORY = -2147165429,
        E_INVALID_QUERY = -2147165428,
        E_NOT_INITIALIZED = -2147165427,
        E_INVALID_OPERATION = -2147165426,
        E_POLY_PART_TOO_SMALL = -2147165425,
        E_DEGENERATE_POLY_PART = -2147165424,
        E_FIRST_LAST_MISMATCH_IN_POLYGON_PART = -2147165423,
        E_SHP_INVALID_BLOB_LENGTH = -2147165422,
        E_SHP_INVALID_RECORD_SHAPE_TYPE = -2147165421,
        E_SHP_INVALID_FEATURE = -2147165420,
        E_DUPLICATE_KEY = -2147165416,
        E_QUERY_NOT_INITIALIZED = -2147165415,
        E_BUFFER_TOO_SMALL = -2147165414,
        E_INVALID_ZONE = -2147165411,
        E_STRING_TOO_LONG = -2147165410,
        E_CHANGES_NOT_COMMITTED = -2147165409,
        E_NO_CHECKPOINT = -2147165408,
        E_FEATURE_TYPE_MISMATCH = -2147165407,
        E_QUICK_MERGE_NOT_ALLOWED = -2147165406,
        E_TABLE_MODIFIED = -2147165405,
        E_INVALID_DOT_QUALIFIED_NAME = -2147165404,
        E_INVALID_IDENTIFIER = -2147165403,
        E_INVALID_CHARACTER = -2147165402,
        E_UNDERFLOW = -2147165401,
        E_OVERFLOW = -2147165400,
        E_INVALID_YEAR = -2147165399,
        E_INVALID_MONTH = -2147165398,
        E_INVALID_DAY = -2147165397,
        E_INVALID_HOUR = -2147165396,
        E_INVALID_MINUTE = -2147165395,
        E_INVALID_SECOND = -2147165394,
        E_INVALID_BOOLEAN_STRING = -2147165393,
        E_INVALID_AOI = -2147165392,
        E_INVALID_KEYTYPE = -2147165391,
        E_NO_CURRENT_TABLE = -2147165389,
        E_NO_SCRATCHPAD_TABLE = -2147165388,
        E_NO_SELECT_STATEMENT = -2147165387,
        E_SELECT_EXPECTED = -2147165386,
        E_ATTRIBUTE_LIST_EXPECTED = -2147165385,
        E_INVALID_ATTRIBUTE_LIST = -2147165384,
        E_FROM_CLAUSE_EXPECTED = -2147165383,
        E_TABLE_LIST_EXPECTED = -2147165382,
        E_INVALID_TABLE_LIST = -2147165381,
        E_INVALID_TABLE = -2147165380,
        E_WHERE_CLAUSE_EXPECTED = -2147165379,
        E_OPERATOR_EXPECTED = -2147165378,
        E_INVALID_OPERATOR = -2147165377,
        E_INVALID_TYPE = -2147165376,
        E_EOF = -2147165360,
        E_CREATE_FILE_FOR_MAPPING_FAILED = -2147165359,
        E_CREATE_FILE_MAPPING_FAILED = -2147165358,
        E_MAP_VIEW_OF_FILE_FAILED = -2147165357,
        E_UNMAP_VIEW_OF_FILE_FAILED = -2147165356,
        E_UNMAP_FAILED = -2147165355,
        E_XML_INVALID = -2147165215,
        E_XML_MISSING_PROJECT = -2147165214,
        E_XML_INVALID_PROJECT_NAME = -2147165213,
        E_XML_MISSING_DATABASE = -2147165211,
        E_XML_INVALID_DATABASE_NAME = -2147165210,
        E_XML_INVALID_TABLE_NAME = -2147165209,
        E_XML_INVALID_ATTRIBUTE_NAME = -2147165208,
        E_XML_INVALID_ATTRIBUTE_TYPE = -2147165207,
        E_XML_INVALID_ATTRIBUTE_INDEX = -2147165206,
        E_XML_INVALID_BFEATURE_FORMAT = -2147165205,
        E_XML_MISSING_SCHEMA = -2147165203,
        E_XML_INVALID_ROLE_NAME = -2147165202,
        E_XML_INVALID_ROLE_PASSWORD = -2147165201,
    }

    /// <summary>
    /// Base types keep small codes, and offset variants add 256, 512, 768 or 1024 to a base code to
    /// get a value of their own. For example, Int64 is 74 + 256 = 330, distinct from Integer64 and
    /// Long at 74. Plain aliases such as Float or Blob share the base value and behave exactly like
    /// it.
    /// </summary>
    public enum GeoDbAttributeType {
        Character = 67,
        Memo = 77,
        Numeric = 78,
        Integer8 = 71,
        Integer16 = 72,
        Integer = 73,
        Integer64 = 74,
        Single = 98,
        Double = 66,
        Currency = 89,
        Date = 100,
        Datetime = 68,
        Logical = 76,
        GUID = 117,
        AutoNumberGUID = 85,
        Attachment = 65,
        Unknown = 63,
        // Names the callers use. The engine's own types (the table-streaming family of 020, the
        // names 020's CDIAttribute gives the engine, and plain synonyms) share the codes above;
        // types of outside databases get codes of their own.
        TinyInt = Integer8, SmallInt = Integer16, Int = Integer, Long = Integer64, Float = Single,
        Blob = Memo, Image = Attachment, Guid = GUID, Logic = Logical,
        CPString = 87, RelationshipID = 82, AString = 97, Geocode = 103, DateUTC = 116, Time = 116 + 256,
        String = Character, Char = 99, CharBuffer = 98 + 256, Varchar = 118, WideString = 119, TEXT = 84,
        Int16 = Integer16, Int32 = Integer, Int64 = 74 + 256, Integer32 = 73 + 512, Short = Integer16, UInt16 = 72 + 768, UInt64 = 74 + 768,
        Byte = Integer8, Boolean = 76 + 256, dBLogical = 108, Number = Numeric, Decimal = 78 + 512, DateTime = 68 + 256, Timestamp = 68 + 512,
        Binary = Attachment, BINARY = 65 + 512, ATTACHMENT = 65 + 768, FeatureImageFile = 70, UniqueID = GUID, UniqueIdentifier = 117 + 512,
        Autonumber = AutoNumberGUID, AutonumberLong = 85 + 512, None = 0, Invalid = -1,
        GeoDbAttributeType_STRING = 67 + 1024, GeoDbAttributeType_INT = 73 + 1024, GeoDbAttributeType_FLOAT = 98 + 1024,
        SeOid = 2001, AttCharacter = 2002, AttTimestamp = 2003, AttDate = 2004, AttDateTime = 2005, AttDouble = 2006,
        AttInteger32 = 2007, AttInteger16 = 2008, AttInteger64 = 2009, AttInteger8 = 2010, AttBool = 2011,
        AttCharacterLong = 2012, AttDecimal = 2013, AttReal = 2014,
    }

    /// <summary>
    /// Aliases share values, so WGS84 and World_Geodetic_System_1984 are both 23 and compare equal
    /// to WGS_84.
    /// </summary>
    public enum GeoDbDatum {
        Unknown = 0,
        NAD_27 = 5,
        NAD_83 = 11,
        WGS_60 = 20,
        WGS_66 = 21,
        WGS_72 = 22,
        WGS_84 = 23,
        GRS_1967 = 10,
        // Names the callers use for the same datums.
        WGS84 = WGS_84, NAD27 = NAD_27, World_Geodetic_System_1984 = WGS_84, North_American_Datum_1927 = NAD_27,
        North_American_Datum_1983_Conus = NAD_83, NoDatum = Unknown, Undefined = Unknown,
    }

    public enum GeoDbDimensionality {
        XY = 0,
        Z = 1,
        M = 2,
    }

    /// <summary>
    /// Hidden is -1, outside the run of drawing states from 0 to 3.
    /// </summary>
    public enum GeoDbFeatureRendering {
        Normal = 0,
        Selected = 1,
        SelectedVertex = 2,
        SelectedPart = 3,
        Hidden = -1,
    }

    /// <summary>
    /// The geometry values match the geometry bits of GeoDbTableType (Point 256, MultiPoint 512,
    /// Polyline 1024, Polygon 2048), so a cast between the two keeps the kind.
    /// </summary>
    public enum GeoDbGeometryType {
        None = 0,
        Point = 256,
        Polyline = 1024,
        Polygon = 2048,
        MultiPoint = 512,
        // Names the callers use.
        Unspecified = None, Line = Polyline, PointCluster = 4096,
    }

    public enum GeoDbKeyType {
        None = 0,
        Primary = 1,
        Secondary = 2,
        // Names the callers use.
        PrimaryKey = Primary, Unique = 3, Autonumber = 4, Sequential = 5,
    }

    /// <summary>
    /// NumOfLineStyles is 10, so a loop up to it covers Solid through Track (0 to 9) and leaves out
    /// the parallel and background styles at 11 to 15.
    /// </summary>
    public enum GeoDbLineStyle {
        Solid = 0,
        Dash = 1,
        Dot = 2,
        DashDot = 3,
        DashDotDot = 4,
        Double = 5,
        DoubleDash = 6,
        Triple = 7,
        TripleDash = 8,
        Track = 9,
        SolidParallel = 11, SolidParallel3 = 12, DashParallel = 13, DashParallel3 = 14, DashedBackground = 15,
        NumOfLineStyles = 10,
    }

    public enum GeoDbProjectStatus {
        ProjectExists = 0,
        ProjectOpen = 1,
        ProjectNotFound = 2,
    }

    public enum GeoDbProjection {
        Unknown = 0,
        Geographic = 1,
        UTM = 2,
        // Names the callers use: the map library calls projection 2 UPF_Lcc.
        Undefined = Unknown, Latitude_Longitude = Geographic, Universal_Transverse_Mercator = UTM, UPF_Lcc = 2,
    }

    /// <summary>
    /// Geometry kinds are single bits (256, 512, 1024, 2048), with 1 added for Z and 2 for M; for
    /// example, PolylineZM = 1024 + 1 + 2 = 1027. A test of (value &amp; HasZ) != 0 reads Z only
    /// below 0x10000, because the 0x20000 family also varies its low bits. The enum has no Flags
    /// attribute, so ToString of an unnamed combination prints only the number.
    /// </summary>
    public enum GeoDbTableType {
        Data = 0,
        Point = 256,
        Polyline = 1024,
        Polygon = 2048,
        MultiPoint = 512,
        PointZ = 257,
        PolylineZ = 1025,
        PolygonZ = 2049,
        MultiPointZ = 513,
        PointZM = 259,
        PolylineZM = 1027,
        PolygonZM = 2051,
        MultiPointZM = 515,
        PointM = 258,
        PolylineM = 1026,
        PolygonM = 2050,
        MultiPointM = 514,
        // Names the callers use for the same types, and the Z/M bits on their own.
        None = Data, Table = Data, TABLE = Data, Standalone = Data, Text = Data, NoGeometry = Data, Nonspatial = Data,
        gdbNonSpatial = Data, GeoDb_nonDataTable = Data,
        POINT = Point, GeoDb_pointTable = Point, Points3d = PointZ, Points3dMeasured = PointZM,
        Line = Polyline, LINE = Polyline, GeoDb_lineTable = Polyline, LineZ = PolylineZ, LineM = PolylineM,
        LinesMeasured = PolylineM, Lines3dMeasured = PolylineZM,
        Area = Polygon, POLYGON = Polygon, Polygon2d = Polygon, GeoDb_areaTable = Polygon, AreaZ = PolygonZ, AreaM = PolygonM,
        Multipoint = MultiPoint, MULTIPOINT = MultiPoint, GeoDb_multiPointTable = MultiPoint,
        MultiPoints3d = MultiPointZ, MultiPoints3dMeasured = MultiPointZM,
        PolygonOverlay = 4096, PolygonOverlayZ = 4097, PolygonOverlayM = 4098,
        AttributeZ = 1, Z = 1, HasZ = 1, Is3d = 1, Z_AWARE = 1, GeoDb_ZTable = 1,
        AttributeM = 2, M = 2, HasM = 2, IsMeasured = 2, M_AWARE = 2, GeoDb_mTable = 2,
        Crop = 0x10000, Unknown = -1, Normal = 0x20000,
        OBJECT_LAYER_POINT = 0x20001, OBJECT_LAYER_TEXT = 0x20002, OBJECT_LAYER_ELLIPSE = 0x20003, OBJECT_LAYER_RECTANGLE = 0x20004,
        OBJECT_LAYER_LINEAR_POINT = 0x20005, OBJECT_LAYER_LINEAR_TEXT = 0x20006, OBJECT_LAYER_LINEAR_ELLIPSE = 0x20007,
        OBJECT_LAYER_LINEAR_RECTANGLE = 0x20008, EventPoint = 0x20009, EventLine = 0x2000A, EventPolygon = 0x2000B,
        HyperlinkPoint = 0x2000C, HyperlinkLine = 0x2000D, HyperlinkPolygon = 0x2000E,
        TextTablePoint = 0x2000F, TextTableLine = 0x20010, TextTablePolygon = 0x20011,
        Point0 = 0x20100, Point1 = 0x20101, Point4 = 0x20104, Point5 = 0x20105,
        Line0 = 0x20200, Line1 = 0x20201, Line2 = 0x20202, Line3 = 0x20203,
        Polygon0 = 0x20300, Polygon1 = 0x20301, Polygon2 = 0x20302, Polygon3 = 0x20303, Polygon4 = 0x20304, Polygon5 = 0x20305,
    }

    /// <summary>
    /// Value 25 has no name; Itrf2005 is 26.
    /// </summary>
    public enum HtdpDefn {
        None = 0,
        Nad83_Cors96 = 1,
        Nad83_Nsrs2007 = 2,
        Nad83_Pacp00 = 3,
        Nad83_Marp00 = 4,
        Wgs72 = 5,
        Wgs84_Original = 6,
        Wgs84_G730 = 7,
        Wgs84_G873 = 8,
        Wgs84_G1150 = 9,
        Pneos90 = 10,
        Neos90 = 11,
        SioMit92 = 12,
        Itrf88 = 13,
        Itrf89 = 14,
        Itrf90 = 15,
        Itrf91 = 16,
        Itrf92 = 17,
        Itrf93 = 18,
        Itrf94 = 19,
        Itrf96 = 20,
        Itrf97 = 21,
        Igs97 = 22,
        Itrf2000 = 23,
        Igs00 = 24,
        Itrf2005 = 26,
        Igs05 = 27,
    }

    /// <summary>
    /// Returned by Util.KeyTypesAreCompatible. Failures are negative, and declared order differs
    /// from numeric order, with IncompatibleFieldType the lowest.
    /// </summary>
    public enum KeyCompatability {
        OK = 0,
        IncompatibleFieldLengths = -2147165279,
        IncompatibleFieldDecimalLengths = -2147165278,
        IncompatibleFieldType = -2147165280,
    }

    public enum LengthUnits {
        Meters = 0,
        Kilometers = 1,
        Feet = 2,
        Yards = 3,
        Miles = 4,
    }

    /// <summary>
    /// Each non-zero mode is a single bit (2^22 and 2^29), so modes can be OR-ed and tested with a
    /// mask. MeasureModePoints uses the same Depth bit.
    /// </summary>
    public enum MeasureMode {
        UserDefined = 0,
        Stationing = 4194304,
        Depth = 536870912,
    }

    public enum MeasureModePoints {
        UserDefined = 0,
        Depth = 536870912,
    }

    /// <summary>
    /// Numbered from 1, unlike LengthUnits, which starts Meters at 0. Casting one to the other by
    /// number changes the unit: LengthUnits.Feet is 2, which as a MeasureUnit is Kilometers.
    /// </summary>
    public enum MeasureUnit {
        Meters = 1,
        Kilometers = 2,
        Feet = 3,
        Yards = 4,
        Miles = 5,
        SurveyFeet = 6,
        Inches = 7,
        // The map's own units.
        UseMapUnits = 0,
    }

    /// <summary>
    /// Value 66 has no name. CreatedBy and ModifiedBy are the items IsCompatibleType exempts from
    /// its length check.
    /// </summary>
    public enum MetadataAttribute {
        CreationTime = 1,
        ModifiedTime = 3,
        CreationUTCTime = 0,
        ModifiedUTCTime = 2,
        FeatureCreationDatetime = 4,
        GPSModifiedDatetime = 5,
        HUDModifiedDatetime = 6,
        FeatureCreationUTCDatetime = 7,
        GPSModifiedUTCDatetime = 8,
        HUDModifiedUTCDatetime = 9,
        GPSType = 10,
        CollectionType = 11,
        AvgSatellites = 12,
        MinSatellites = 13,
        AvgErrorOrAccuracy = 14,
        WorstErrorOrAccuracy = 15,
        AvgPPHorzAccuracy = 16,
        WorstPPHorzAccuracy = 17,
        AvgPPVertAccuracy = 18,
        WorstPPVertAccuracy = 19,
        AvgHDOP = 20,
        MaxHDOP = 21,
        AvgPDOP = 22,
        MaxPDOP = 23,
        MinAverages = 24,
        VertexMovedOrDeleted = 25,
        FieldModified = 26,
        GPSModified = 27,
        HUDModified = 28,
        PostProcessed = 29,
        HasPPInfo = 30,
        LastPPPercentage = 31,
        LastPPDatetime = 32,
        LastPPUTCDatetime = 33,
        GPSPositionMode = 34,
        DGPSID = 35,
        OffsetModified = 36,
        OffsetMaxDistance = 37,
        AvgPredictedPostProcessedAccuracy = 38,
        WorstPredictedPostProcessedAccuracy = 39,
        CreatedBy = 40,
        ModifiedBy = 41,
        XCoordBegin = 42,
        YCoordBegin = 43,
        ZCoordBegin = 44,
        XCoordEnd = 45,
        YCoordEnd = 46,
        ZCoordEnd = 47,
        LengthInFeet = 48,
        LengthInYards = 49,
        LengthInMiles = 50,
        LengthInMeters = 51,
        LengthInKMeters = 52,
        AreaInSqFeet = 53,
        AreaInSqYards = 54,
        AreaInAcres = 55,
        AreaInSqMiles = 56,
        AreaInSqMeters = 57,
        AreaInHectares = 58,
        AreaInSqKMeters = 59,
        LastProjectID = 60,
        GPSReceiver = 61,
        GPSSerialNumber = 62,
        GPSHeight = 63,
        GPSWeek = 64,
        GPSSecond = 65,
        StdDeviation = 67,
        MCoordBegin = 68,
        MCoordEnd = 69,
        MCoordMin = 70,
        MCoordMax = 71,
        RFIDTag = 72,
        CreatedByProject = 73,
        ModifiedByProject = 74,
        AvgDepthInMeters = 75,
        AvgDepthInFeet = 76,
        AvgDepthInInches = 77,
        MaxDepthInMeters = 78,
        MaxDepthInFeet = 79,
        MaxDepthInInches = 80,
        MinDepthInMeters = 81,
        MinDepthInFeet = 82,
        MinDepthInInches = 83,
        LocatorMode = 84,
        LocatorFreq = 85,
        LocatorFindFaultSignal = 86,
        LocatorPhase = 87,
        LocatorSignalStrength = 88,
        LocatorGain = 89,
        DGPSSource = 90,
        DGPSDatum = 91,
        DGPSServer = 92,
        Barcode = 93,
        MABSEndMinusBegin = 94,
        MAdjust = 95,
        MABSEndMinusBeginPlusAdjust = 96,
        NonUniqueChar16Barcode = 97,
        ASTMF2987BarcodeValidBarcode = 98,
        ASTMF2987BarcodeManufacturerCode = 99,
        ASTMF2987BarcodeManufacturerCompany = 100,
        ASTMF2987BarcodeManufacturerContact = 101,
        ASTMF2987BarcodeManufacturerPhone = 102,
        ASTMF2987BarcodeManufacturerEmail = 103,
        ASTMF2987BarcodeManufacturerURL = 104,
        ASTMF2987BarcodeLotCode = 105,
        ASTMF2987BarcodeLotCodeNumber = 106,
        ASTMF2987BarcodeProductionDateCode = 107,
        ASTMF2987BarcodeProductionDate = 108,
        ASTMF2987BarcodeMaterialCode = 109,
        ASTMF2987BarcodeMaterial = 110,
        ASTMF2987BarcodeTypeCode = 111,
        ASTMF2987BarcodeCategoryType = 112,
        ASTMF2987BarcodeSubcategoryType = 113,
        ASTMF2987BarcodeSizeCode = 114,
        ASTMF2987BarcodeD1Size = 115,
        ASTMF2987BarcodeD1SizeType = 116,
        ASTMF2987BarcodeD1SDR = 117,
        ASTMF2987BarcodeD1WallThicknessInch = 118,
        ASTMF2987BarcodeD1WallThicknessmm = 119,
        ASTMF2987BarcodeD2Size = 120,
        ASTMF2987BarcodeD2SizeType = 121,
        ASTMF2987BarcodeD2SDR = 122,
        ASTMF2987BarcodeD2WallThicknessInch = 123,
        ASTMF2987BarcodeD2WallThicknessmm = 124,
        ProjectedMeasureLineKey = 125,
        ProjectedMeasureParentLineKey = 126,
        BoreholeKey = 127,
        BoreholeCalculated = 128,
        BoreholeTotalPipeLength = 129,
        BoreholeCalculatedTotalPipeLength = 130,
        BoreholeCalculatedTotalLocationPointLength = 131,
        BoreholeLengthError = 132,
        BoreholePipeSectionKey = 133,
        BoreholePipeSectionParentKey = 134,
        BoreholePipeSectionIndex = 135,
        BoreholePipeSectionLength = 136,
        BoreholeLocationPointParentKey = 137,
        BoreholeLocationPointIndex = 138,
        BoreholeFusionPointParentKey = 139,
        BoreholeFusionPointPipeSectionPreviousKey = 140,
        BoreholeFusionPointPipeSectionNextKey = 141,
        BoreholePipelineParentKey = 142,
        DerivedFeatureKey = 143,
        DerivedFeatureDownstreamPointParentKey = 144,
        DerivedFeatureParentKey = 145,
        DerivedFeatureOffsetInMeters = 146,
        DerivedFeatureOffsetInFeet = 147,
        DerivedFeatureLengthInMeters = 148,
        DerivedFeatureLengthInFeet = 149,
        DerivedFeatureValidDerivedFeature = 150,
        OffsetOriginalLatitude = 151,
        OffsetOriginalLongitude = 152,
        OffsetOriginalElevationM = 153,
        OffsetOriginalElevationFt = 154,
        OffsetSlopeDistanceM = 155,
        OffsetSlopeDistanceFt = 156,
        OffsetBearingTN = 157,
        OffsetInclination = 158,
        MagneticDeclination = 159,
        RangeRangeOffsetMeasurement = 160,
        RangeRangeOffsetMeasurementValid = 161,
        None = 162,
        // Names the callers use: no mapping is None; the others are items of their own.
        NO_MAPPING = None, Undefined = None, Unmapped = None,
        CreateDate = 163, CreateDateUTC = 164, CreatedOn = 165, CreatedOnUtc = 166, ModifiedDate = 167, ModifiedDateUTC = 168,
        ModifiedOn = 169, ModifiedOnUtc = 170, DATE = 171, TIME = 172, TIME_STRING = 173, EDIT_DATE = 174, EDIT_TIME = 175,
        LAST_EDIT_DATE = 176, LAST_EDIT_TIME = 177, FLAGS = 178, RECORD_ID = 179, GPS_LATITUDE = 180, GPS_SPEED = 181,
        GarraliaProjectId = 182, LINK_LINK_ID = 183, LINK_POSITION = 184, LINK_POSITION_STRING = 185, LINK_RECORD_ID = 186,
        MetadataAttribute_Id = 187, SLOPE_RADIANS = 188, SURFACE_BEARING = 189, TABLET_USER_NAME = 190,
    }

    public enum NadconDefn {
        None = 0,
        Nad27_to_Nad83 = 1,
        Nad27_to_Nad83Harn = 2,
        Nad83_to_Nad83Harn = 3,
    }

    public enum NadconHarnStates {
        None = 0,
        Alabama = 1,
        Arkansas = 2,
        Arizona = 3,
        Northern_California = 4,
        Colorado = 5,
        Southern_California = 6,
        Eastern_Idaho_Montana = 7,
        Eastern_Somoa_Islands = 8,
        Eastern_Texas = 9,
        Florida = 10,
        Georgia = 11,
        Guam = 12,
        Hawaii = 13,
        Iowa = 14,
        Illinois = 15,
        Indiana = 16,
        Kansas = 17,
        Kentucky = 18,
        Louisiana = 19,
        Maryland_Delaware = 20,
        Maine = 21,
        Michigan = 22,
        Minnesota = 23,
        Missouri = 24,
        Mississippi = 25,
        Nebraska = 26,
        North_Carolina = 27,
        North_Dakota = 28,
        New_England = 29,
        New_Jersey = 30,
        New_Mexico = 31,
        Nevada = 32,
        New_York = 33,
        Ohio = 34,
        Oklahoma = 35,
        Pennsylvania = 36,
        Puerto_Rico_Virgin_Islands = 37,
        South_Carolina = 38,
        South_Dakota = 39,
        Tennessee = 40,
        Utah = 41,
        Virginia = 42,
        Wisconsin = 43,
        Western_Idaho_Montana = 44,
        Washington_Oregon = 45,
        Western_Somoa_Islands = 46,
        Western_Texas = 47,
        West_Virginia = 48,
        Wyoming = 49,
    }

    /// <summary>
    /// Cast by number to OEM_VERSION in OEM.Initialize, so these values have to stay 0 and 1.
    /// </summary>
    public enum OEMVersion {
        MidaLia = 0,
        Alrinor = 1,
    }

    /// <summary>
    /// Same values as the point kinds of GeoDbTableType, so a cast between them keeps Z and M.
    /// </summary>
    public enum PointType {
        Point = 256,
        PointM = 258,
        PointZ = 257,
        PointZM = 259,
        // Names the callers use for the same types.
        Normal = Point, NormalMeasure = PointM, ZMeasure = PointZM,
    }

    /// <summary>
    /// The negated forms are aliases: NOT_LESS_THAN equals GREATER_THAN_OR_EQUAL_TO at 5, and
    /// NOT_GREATER_THAN equals LESS_THAN_OR_EQUAL_TO at 3. A switch can list only one of each pair,
    /// since duplicate case labels do not compile.
    /// </summary>
    public enum QueryType {
        EQUAL_TO = 0,
        NOT_EQUAL_TO = 1,
        LESS_THAN = 2,
        LESS_THAN_OR_EQUAL_TO = 3,
        NOT_LESS_THAN = 5,
        GREATER_THAN = 4,
        GREATER_THAN_OR_EQUAL_TO = 5,
        NOT_GREATER_THAN = 3,
        WITHIN_AOI = 6,
        OVERLAPS_AOI = 7,
        WITHIN = 8,
        NEAREST = 9,
        NEAREST_WITHIN = 10,
        EqualTo = EQUAL_TO,
    }

    /// <summary>
    /// Each flag is a single bit (2^20, 2^21, 2^24, 2^28), so flags combine with OR and are tested
    /// with a mask, even though the enum has no Flags attribute.
    /// </summary>
    public enum RecordFlags {
        MODIFIED = 1048576,
        IMPORTED = 268435456,
        FEATURE_REPAIRED = 2097152,
        DESCENDING_MEASURE = 16777216,
    }

    public enum SortMode {
        Ascending = 0,
        Descending = 1,
        ProximityAscending = 2,
    }

    /// <summary>Feature geometry kinds under the name some callers use; each is the GeoDbTableType geometry bit.</summary>
    public static class GeoDbFeatureType {
        public const GeoDbTableType Point = GeoDbTableType.Point;
        public const GeoDbTableType MultiPoint = GeoDbTableType.MultiPoint;
        /// <summary>
        /// LineSegment names the Polyline bit, 1024.
        /// </summary>
        public const GeoDbTableType LineSegment = GeoDbTableType.Polyline;
        public const GeoDbTableType Polygon = GeoDbTableType.Polygon;
    }

    /// <summary>Whether an attribute is part of a feature's geometry.</summary>
    public enum GeoDbAttributeSpatialType {
        NotSpatial = 0,
        Spatial = 1,
    }

    /// <summary>What a database can do, as bits.</summary>
    [Flags]
    public enum GeoDbCapabilities {
        None = 0,
        ExpressionsForParameterizedAttributes = 1,
    }

    /// <summary>The table flags under the names some callers use; each is the TableFlags value.</summary>
    public static class TableFlag {
        public const TableFlags ReadOnly = TableFlags.READONLY;
    }
}
namespace GARRALIA.GeoDb.Converter {
    /// <summary>Marks the namespace that callers import; the converters themselves are not among the given files.</summary>
    internal static class NamespaceMarker {
    }
}
namespace GARRALIA.GeoDb.Projection {
    /// <summary>Marks the namespace that callers import; the projection classes themselves are not among the given files.</summary>
    internal static class NamespaceMarker {
    }
}
