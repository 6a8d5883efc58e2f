// Stand-in for the native GeoDB engine (which is not served): the native types the wrapper holds
// pointers to. Object types carry only the id of the engine object behind them (EngineModel.cs);
// point, rectangle, date and transformation types have the byte layout the wrapper reads.
// They stand in the global namespace, where the wrapper names them (global::Project, ...).
using System;
using System.Runtime.InteropServices;
using GARRALIA.GeoDb;

internal struct CDataMgr { internal int id; }
public struct CDBase { internal int id; }
public struct CDBTable { internal int id; }
public struct CDBTableTemp { internal int id; }
internal struct CDBTableQuery { internal int id; }
internal struct CSymbology { internal int id; }
public struct CTableProperties { internal int id; }
internal struct Project { internal int id; }

public unsafe struct CAttribute
{
    internal int id;
    /// <summary>
    /// Looks the attribute up by id on every access rather than keeping a reference, so each getter
    /// below reads the engine object as it currently is.
    /// </summary>
    private EngAttribute A { get { return EngObject.ById<EngAttribute>(id); } }
    internal int GetAttributeType() { return (int)A.Type; }
    internal char* GetTypeName() { return NativeHeap.Str(A.Type.ToString()); }
    /// <summary>
    /// A default that is null or empty counts as disabled, so an empty default cannot be told apart
    /// from having none.
    /// </summary>
    internal bool IsDefaultValueDisabled() { return string.IsNullOrEmpty(A.DefaultValue); }
    internal char* GetDefaultValue() { return NativeHeap.Str(A.DefaultValue); }
    internal bool IsKey() { return A.KeyType != GeoDbKeyType.None; }
    internal bool IsPrimaryKey() { return A.KeyType == GeoDbKeyType.Primary; }
    internal int GetKeyType() { return (int)A.KeyType; }
    internal int GetOffset() { return A.Offset; }
    internal char* GetName() { return NativeHeap.Str(A.Name); }
    internal char* GetFriendlyName() { return NativeHeap.Str(A.FriendlyName); }
}

public unsafe struct CAttributeList
{
    internal int id;
    private EngAttributeList L { get { return EngObject.ById<EngAttributeList>(id); } }
    /// <summary>
    /// withHidden is ignored: the record length and the attribute count both come from the full
    /// list whatever is passed.
    /// </summary>
    internal int GetRecordLength(bool withHidden) { return L.RecordLength; }
    internal int GetNumAttributes(bool withHidden) { return L.Items.Count; }
    internal CAttribute* GetAttribute(int index) { return (CAttribute*)L.Items[index].Ptr; }
    /// <summary>
    /// FindIndex gives -1 when no attribute carries the Primary key type, and the first index when
    /// several do.
    /// </summary>
    internal int GetPrimaryKey() { return L.Items.FindIndex(a => a.KeyType == GeoDbKeyType.Primary); }
    internal int Find(string name) { return L.Find(name); }
}

internal unsafe struct CGeoDBFeature
{
    internal int id;
    internal EngFeature F { get { return EngObject.ById<EngFeature>(id); } }

    /// <summary>Constructs a feature of the given type in the memory FeatureNew gave.</summary>
    internal static CGeoDBFeature* GeoDBFeature(CGeoDBFeature* memory, int type, int zone, int numPoints)
    {
        // The engine feature is built over the caller's memory, and that same pointer is returned;
        // numPoints is not passed on.
        new EngFeature(memory, type, zone);
        return memory;
    }

    internal static CGeoDBFeature* GeoDBFeature(CGeoDBFeature* memory, CGeoDBFeature* source)
    {
        // The copy starts with type and zone 0; CopyFrom then takes its contents from the source
        // feature.
        EngFeature copy = new EngFeature(memory, 0, 0);
        copy.CopyFrom(source->F);
        return memory;
    }

    internal int GetNativeEsriType() { return EngFeature.EsriType(F.Type); }
    /// <summary>
    /// The `new` modifier hides object.GetType, so on this struct GetType() yields the integer
    /// feature type, not a System.Type.
    /// </summary>
    internal new int GetType() { return F.Type; }
    internal char* GetTypeName() { return NativeHeap.Str(((GeoDbTableType)F.Type).ToString()); }
    internal int GetZone() { return F.Zone; }
    /// <summary>
    /// A feature counts as null when it has no points, whatever its part list holds.
    /// </summary>
    internal bool IsNull() { return F.Points.Count == 0; }
    internal int GetNumParts() { return F.Parts.Count; }
    internal bool IsValidPart(int part) { return part >= 0 && part < F.Parts.Count; }
    internal int GetNumPointsInPart(int part) { return F.PartCount(part); }
    /// <summary>
    /// A part starting at point 5 with 3 points ends at 5 + 3 - 1 = 7; an empty part gives its
    /// start minus one.
    /// </summary>
    internal int LastPointInPart(int part) { return F.PartStart(part) + F.PartCount(part) - 1; }
    internal int GetNumPoints() { return F.Points.Count; }
    internal int GetPointIndex(int part, int vertex) { return F.PartStart(part) + vertex; }
    /// <summary>
    /// Turns a whole-feature index into one within its part: vertex 7 in a part starting at 5 gives
    /// 2.
    /// </summary>
    internal int GetPointIndexWithinPart(int vertex) { return vertex - F.PartStart(F.PartOf(vertex)); }
    internal bool IsValidPointIndex(int vertex) { return vertex >= 0 && vertex < F.Points.Count; }
    internal int GetPartIndex(int vertex) { return F.PartOf(vertex); }
    internal bool HasZ() { return F.HasZ; }
    internal bool HasM() { return F.HasM; }
    /// <summary>
    /// Points are held as [x, y, z, m], so index 3 is M. Only the last and first M values are
    /// compared: M values 10, 20, 5 count as descending because 5 &lt; 10.
    /// </summary>
    internal bool MDataIsDescending() { EngFeature f = F; return f.HasM && f.Points.Count > 1 && f.Points[f.Points.Count - 1][3] < f.Points[0][3]; }
    internal bool HasVID() { return false; }
    /// <summary>
    /// The part-relative getters add the part's start offset and do no range check of their own.
    /// </summary>
    internal double GetX(int part, int vertex) { return F.Points[GetPointIndex(part, vertex)][0]; }
    internal double GetY(int part, int vertex) { return F.Points[GetPointIndex(part, vertex)][1]; }
    internal double GetZ(int part, int vertex) { return F.Points[GetPointIndex(part, vertex)][2]; }
    internal double GetM(int part, int vertex) { return F.Points[GetPointIndex(part, vertex)][3]; }
    internal double GetX(int vertex) { return F.Points[vertex][0]; }
    internal double GetY(int vertex) { return F.Points[vertex][1]; }
    internal double GetZ(int vertex) { return F.Points[vertex][2]; }
    internal double GetM(int vertex) { return F.Points[vertex][3]; }
    internal void SetType(int type, int zone) { EngFeature f = F; f.Type = type; f.Zone = zone; }
    /// <summary>
    /// Does nothing, since extents are computed from the points when asked for rather than stored
    /// here.
    /// </summary>
    internal void UpdateExtents() { }
}

/// <summary>
/// Sequential layout keeps the field order x, y, z, m: four doubles, 32 bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct LLPOINT
{
    public double x, y, z, m;
    public void Initialize(double x, double y, double z, double m) { this.x = x; this.y = y; this.z = z; this.m = m; }
}

[StructLayout(LayoutKind.Sequential)]
public struct LLPOINT_2D
{
    public double x, y;
    public void Initialize(double x, double y) { this.x = x; this.y = y; }
}

[StructLayout(LayoutKind.Sequential)]
public struct LLPOINT_4D
{
    public double x, y, z, m;
}

/// <summary>Upper-left corner (min X, max Y, min Z, min M) at 0, lower-right (max X, min Y, max Z, max M) at 32.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct LLRC
{
    public LLPOINT_4D upperLeft, lowerRight;
    /// <summary>
    /// Min and max are crossed on Y: with xMin 1 and yMax 9, upperLeft becomes (1, 9).
    /// </summary>
    public void Initialize(double xMin, double xMax, double yMin, double yMax, double zMin, double zMax, double mMin, double mMax)
    {
        upperLeft.x = xMin; upperLeft.y = yMax; upperLeft.z = zMin; upperLeft.m = mMin;
        lowerRight.x = xMax; lowerRight.y = yMin; lowerRight.z = zMax; lowerRight.m = mMax;
    }
}

/// <summary>
/// Two 32-bit integers in sequence make an 8-byte value: a day number followed by the milliseconds
/// within it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GeoDBDatetime
{
    public int gregorianDay;
    public int milliseconds;
}

/// <summary>
/// 0 and 4: 32-bit pointers to the customer and CFS Proj4 strings, 8: NADCON choice, 12-43: eight
/// HARN states, 44: HTDP choice, 48: epoch year, 52: post-processed flag, 60: customer SRID.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct XformSpec
{
    /// <summary>
    /// Only the first 4-byte slot has a name; Size = 64 reserves the rest of the block so the
    /// wrapper can reach the other offsets.
    /// </summary>
    internal int custDefn;
}

internal enum OEM_VERSION { MidaLia = 0, Alrinor = 1 }

/// <summary>
/// Both empty enums have no named members, so their values exist only as numeric casts.
/// </summary>
internal enum GeoDBAttributeType { }

/// <summary>
/// These numbers start at 1 while GeoDBLengthUnits starts at 0, so the same unit has different
/// values in the two enums (Meters is 1 here and 0 there). A plain cast between them changes the
/// unit.
/// </summary>
internal enum GeoDbMeasureUnits { Meters = 1, Kilometers = 2, Feet = 3, Yards = 4, Miles = 5, SurveyFeet = 6, Inches = 7 }

internal enum GeoDBLengthUnits { Meters = 0, Kilometers = 1, Feet = 2, Yards = 3, Miles = 4 }

internal enum GeoDbLineStyle { }
