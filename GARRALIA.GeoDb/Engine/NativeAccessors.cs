// Stand-in for the native GeoDB engine (which is not served): the native accessors the wrapper
// classes call (_Name, _Flags, _NumTables, ...) and the NativeEngine entry points, answered from the
// in-memory engine objects (EngineModel.cs). Setters return an HRESULT (0 = S_OK).
using System;
using System.Collections.Generic;
using System.Text;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Answers the engine's global entry points: allocation, feature deletion, the process-wide OEM
    /// setting, symbology construction, UTM zone, key compatibility and unit conversion. Pointers
    /// it hands out come from NativeHeap, and engine objects are found again from their pointer
    /// through EngObject.Of.
    /// </summary>
    internal static unsafe class NativeEngine
    {
        /// <summary>
        /// The allocation entry points share NativeHeap.Alloc, which rounds the size up to a
        /// multiple of 16 and returns zeroed memory. delete and free are the same call, so a block
        /// from any of these allocators can be released by either.
        /// </summary>
        public static void* @new(uint size) { return NativeHeap.Alloc(size); }
        public static void delete(void* p) { NativeHeap.Free(p); }
        public static void free(void* p) { NativeHeap.Free(p); }
        public static void* FeatureNew(uint size) { return NativeHeap.Alloc(size); }

        /// <summary>
        /// Releases a feature block, first detaching any engine feature registered at that address
        /// so EngObject.Of can no longer resolve it.
        /// </summary>
        public static void FeatureDelete(void* p)
        {
            if (p == null) return;
            // The feature lookup runs only when the block's first 32-bit word is nonzero. A zero
            // word, such as a block that was allocated but never filled in, goes straight to Free.
            if (*(int*)p != 0)
            {
                // An ObjectDisposedException from the lookup or Unregister is swallowed, so the
                // block is still freed even if the feature was already unregistered.
                try { EngObject.Of<EngFeature>(p).Unregister(); } catch (ObjectDisposedException) { }
            }
            NativeHeap.Free(p);
        }

        /// <summary>
        /// Process-wide OEM state shared by every caller. Until SetOEMVersion runs, GetOEMVersion
        /// returns the enum's zero value and IsOEMInitialized returns 0.
        /// </summary>
        private static OEM_VERSION _oem;
        private static bool _oemInitialized;
        public static void SetOEMVersion(OEM_VERSION version) { _oem = version; _oemInitialized = true; }
        public static int IsOEMInitialized() { return _oemInitialized ? 1 : 0; }
        public static int GetOEMVersion() { return (int)_oem; }
        /// <summary>
        /// The names are built from the enum member's name, with " Mobile" appended for the mobile
        /// form. NativeHeap.Str caches one copy per distinct string and never frees it, so callers
        /// must not release the pointer, and equal names share a pointer.
        /// </summary>
        public static char* GetOEMMobileName() { return NativeHeap.Str(_oem + " Mobile"); }
        public static char* GetOEMCorporateName() { return NativeHeap.Str(_oem.ToString()); }
        public static char* GetOEMShortName() { return NativeHeap.Str(_oem.ToString()); }

        /// <summary>Constructs the symbology of a database (given by its native pointer) in place.</summary>
        public static CSymbology* ConstructSymbology(CSymbology* memory, int dbase)
        {
            // Building the EngSymbology over the caller's memory ties the managed object to that
            // address. The database arrives as a 32-bit int and is widened back to a pointer,
            // which works only while engine pointers fit in 32 bits.
            EngSymbology symbology = new EngSymbology(memory);
            symbology.Database = EngObject.Of<EngDatabase>((void*)dbase);
            return memory;
        }

        /// <summary>UTM zone (1..60) of a longitude.</summary>
        public static short CalculateZone(double longitude)
        {
            // The longitude is shifted to 0..360 and split into 6-degree bands. For example, -122
            // gives floor(58 / 6.0) + 1 = 10, and -180 gives zone 1.
            int zone = (int)Math.Floor((longitude + 180.0) / 6.0) + 1;
            // Exactly +180 would give 61, and longitudes outside -180..180 fall outside 1..60, so
            // the result is clamped into that range.
            return (short)Math.Max(1, Math.Min(60, zone));
        }

        /// <summary>0 when a key of the source type fits the target; else the KeyCompatability code.</summary>
        public static int KeyTypesAreCompatible(GeoDBAttributeType sourceType, int sourceLength, int sourceDecimal, GeoDBAttributeType targetType, int targetLength, int targetDecimal)
        {
            // Checks run from coarse to fine, and the first failing one decides the code.
            // Different types fail before lengths are compared, and lengths before decimals.
            if (sourceType != targetType) return (int)KeyCompatability.IncompatibleFieldType;
            // The incoming value is cast to the GeoDbAttributeType enum so it can be compared
            // against its Character and Numeric members.
            GeoDbAttributeType type = (GeoDbAttributeType)sourceType;
            // Only Character and Numeric keys must match in length. Two Numeric keys of length 10
            // with 2 and 3 decimals pass this check but fail the next one; any other type passes
            // on type alone.
            if ((type == GeoDbAttributeType.Character || type == GeoDbAttributeType.Numeric) && sourceLength != targetLength)
                return (int)KeyCompatability.IncompatibleFieldLengths;
            if (type == GeoDbAttributeType.Numeric && sourceDecimal != targetDecimal)
                return (int)KeyCompatability.IncompatibleFieldDecimalLengths;
            return 0;
        }

        /// <summary>
        /// Factor to meters for each GeoDbMeasureUnits value, indexed by the enum's integer value.
        /// A value outside 0..7 throws IndexOutOfRangeException in both conversions.
        /// </summary>
        private static readonly double[] MetersPer = { 0, 1.0, 1000.0, 0.3048, 0.9144, 1609.344, 1200.0 / 3937.0, 0.0254 };

        /// <summary>
        /// Multiplies by the unit's factor. For example, units with value 2 use 1000.0, so a length
        /// of 3 becomes 3000 meters.
        /// </summary>
        public static double ConvertMeasureToMeters(GeoDbMeasureUnits units, double length)
        {
            return length * MetersPer[(int)units];
        }

        /// <summary>
        /// The inverse of ConvertMeasureToMeters: 3000 meters with units of value 2 gives 3000 /
        /// 1000.0 = 3.
        /// </summary>
        public static double ConvertMeasureInMetersTo(GeoDbMeasureUnits units, double length)
        {
            return length / MetersPer[(int)units];
        }
    }

    unsafe public partial class Project
    {
        /// <summary>
        /// Resolves a native project pointer to its managed EngProject; every accessor below goes
        /// through it.
        /// </summary>
        private static EngProject P(global::Project* p) { return EngObject.Of<EngProject>(p); }
        private static bool _IsOpen(global::Project* p) { return P(p).IsOpen; }
        private static char* _Name(global::Project* p) { return NativeHeap.Str(P(p).Name); }
        private static char* _UserName(global::Project* p) { return NativeHeap.Str(P(p).UserName); }
        /// <summary>
        /// A null user name is stored as an empty string, so _UserName never hands back a pointer
        /// for null.
        /// </summary>
        private static void _UserName(global::Project* p, string value) { P(p).UserName = value ?? ""; }
        private static char* _Directory(global::Project* p) { return NativeHeap.Str(P(p).Directory); }
        private static int _DefaultUtmZone(global::Project* p) { return P(p).DefaultUtmZone; }
        /// <summary>
        /// IsOpen is cleared before Clear, so databases and tables that consult Project.IsOpen
        /// report closed from then on.
        /// </summary>
        private static void _CloseProject(global::Project* p) { EngProject project = P(p); project.IsOpen = false; project.Clear(); }
        private static uint _NumDatabases(global::Project* p) { return (uint)P(p).Databases.Count; }

        /// <summary>
        /// An index past the end yields null instead of throwing; the wrapper has to check for
        /// null.
        /// </summary>
        private static CDBase* _GetDatabase(global::Project* p, uint index)
        {
            List<EngDatabase> dbs = P(p).Databases;
            return index < dbs.Count ? (CDBase*)dbs[(int)index].Ptr : null;
        }

        /// <summary>
        /// Counts the tables of every database in the project. Two databases with 3 and 4 tables
        /// give 7, while _NumLayers counts only the ZOrder list.
        /// </summary>
        private static uint _NumTables(global::Project* p)
        {
            int count = 0;
            foreach (EngDatabase db in P(p).Databases) count += db.Tables.Count;
            return (uint)count;
        }

        private static uint _NumLayers(global::Project* p) { return (uint)P(p).ZOrder.Count; }

        private static CDBTable* _GetTableByZOrder(global::Project* p, uint zOrder)
        {
            List<EngTable> layers = P(p).ZOrder;
            return zOrder < layers.Count ? (CDBTable*)layers[(int)zOrder].Ptr : null;
        }

        /// <summary>
        /// Mirrors the index from the end of ZOrder: with 5 layers, reverse index 0 returns
        /// layers[4] and 4 returns layers[0]. Indexes of 5 or more return null.
        /// </summary>
        private static CDBTable* _GetTableByReverseZOrder(global::Project* p, uint zOrder)
        {
            List<EngTable> layers = P(p).ZOrder;
            return zOrder < layers.Count ? (CDBTable*)layers[layers.Count - 1 - (int)zOrder].Ptr : null;
        }

        private static CDBase* _PtrToDBase(CDBTable* t) { return (CDBase*)EngObject.Of<EngTable>(t).Database.Ptr; }
        /// <summary>
        /// The checkpoint depth is the length of the project's CheckPoints list, and "checkpointed"
        /// means that list is not empty.
        /// </summary>
        private static bool _DataCheckPointed(global::Project* p) { return P(p).CheckPoints.Count > 0; }
        private static uint _DataCheckPointLevel(global::Project* p) { return (uint)P(p).CheckPoints.Count; }
        private static bool _DataHasChangedSinceCommit(global::Project* p) { return P(p).ChangedSinceCommit; }
        /// <summary>
        /// Releases nothing; the project object stays registered with the engine.
        /// </summary>
        private static void _Dispose(global::Project* p) { }
    }

    unsafe public partial class DBase
    {
        /// <summary>
        /// Resolves a native database pointer to its EngDatabase. A database is reported open
        /// exactly when its project is open.
        /// </summary>
        private static EngDatabase D(CDBase* d) { return EngObject.Of<EngDatabase>(d); }
        private static bool _Open(CDBase* d) { return D(d).Project.IsOpen; }
        private static char* _Name(CDBase* d) { return NativeHeap.Str(D(d).Name); }
        private static char* _Directory(CDBase* d) { return NativeHeap.Str(D(d).Directory); }
        /// <summary>
        /// The content directory is the database directory itself.
        /// </summary>
        private static char* _ContentDir(CDBase* d) { return NativeHeap.Str(D(d).Directory); }
        private static int _NumTables(CDBase* d) { return D(d).Tables.Count; }

        private static CDBTable* _GetTable(CDBase* d, int index)
        {
            List<EngTable> tables = D(d).Tables;
            // Negative and too-large indexes both return null.
            return index >= 0 && index < tables.Count ? (CDBTable*)tables[index].Ptr : null;
        }

        private static CDBTable* _GetLayer(CDBase* d, int index)
        {
            // Layers are the tables that are not data-only, numbered in table order. With tables
            // [A data-only, B, C], layer 0 is B and layer 1 is C. The list is rebuilt on every
            // call.
            List<EngTable> layers = D(d).Tables.FindAll(t => !t.IsDataOnly);
            return index >= 0 && index < layers.Count ? (CDBTable*)layers[index].Ptr : null;
        }

        private static int _NumLayersInDatabase(CDBase* d) { return D(d).Tables.FindAll(t => !t.IsDataOnly).Count; }
        private static CDBTable* _TablesTable(CDBase* d) { return null; }
    }

    unsafe public partial class DbTable
    {
        /// <summary>
        /// Resolves a native table pointer to its EngTable; every accessor below goes through it.
        /// </summary>
        private static EngTable T(CDBTable* t) { return EngObject.Of<EngTable>(t); }
        private static uint _Flags(CDBTable* t) { return T(t).Flags; }
        /// <summary>
        /// Writes the flags to the table and to its own properties object so both report the same
        /// value, then calls Touch on the table.
        /// </summary>
        private static void _Flags(CDBTable* t, uint value) { EngTable table = T(t); table.Flags = value; table.Properties.Flags = value; table.Touch(); }
        private static bool _IsPointLayer(CDBTable* t) { return T(t).Geometry == 256; }
        private static bool _IsLineLayer(CDBTable* t) { return T(t).Geometry == 1024; }
        /// <summary>
        /// Two geometry codes count as polygon layers; each of the other layer tests matches a
        /// single code.
        /// </summary>
        private static bool _IsPolygonLayer(CDBTable* t) { int g = T(t).Geometry; return g == 2048 || g == 4096; }
        private static bool _IsMultipointLayer(CDBTable* t) { return T(t).Geometry == 512; }
        private static int _Type(CDBTable* t) { return T(t).Type; }
        /// <summary>
        /// True when the bit with value 2 is set in Type: Type 3 gives true, Type 4 gives false.
        /// </summary>
        private static bool _HasM(CDBTable* t) { return (T(t).Type & 2) != 0; }
        /// <summary>
        /// Returns the GeoDbTableType member name for Type. A Type that is not a defined member
        /// comes back as its decimal digits, as Enum.ToString does.
        /// </summary>
        private static char* _TypeName(CDBTable* t) { return NativeHeap.Str(((GeoDbTableType)T(t).Type).ToString()); }
        private static int _GeoDbTableTypeToESRIShapeType(int type) { return EngFeature.EsriType(type); }
        private static int _ESRIShapeTypeToGeoDbTableType(int type) { return EngFeature.TypeOfEsri(type); }
        /// <summary>
        /// Standalone copies count as open whatever the project state. Other tables follow their
        /// project's IsOpen.
        /// </summary>
        private static bool _Open(CDBTable* t) { EngTable table = T(t); return table.Standalone || table.Database.Project.IsOpen; }
        private static bool _Modified(CDBTable* t) { return T(t).Modified; }
        private static long _GetTableVersion(CDBTable* t) { return T(t).Version; }
        /// <summary>
        /// The valid range counts deleted records too, since it is bounded by Records.Count.
        /// </summary>
        private static bool _IsValidIndex(CDBTable* t, int index) { return index >= 0 && index < T(t).Records.Count; }

        /// <summary>The engine gives directories in long-path form, behind a four-character "\\?\" prefix.</summary>
        private static char* _Directory(CDBTable* t)
        {
            EngTable table = T(t);
            // A table with no database gets the prefix alone, with no directory after it.
            return NativeHeap.Str(@"\\?\" + (table.Database != null ? table.Database.Directory : ""));
        }

        private static char* _Name(CDBTable* t) { return NativeHeap.Str(T(t).Name); }

        private static char* _QualifiedName(CDBTable* t)
        {
            EngTable table = T(t);
            // Joins database and table names with a dot, for example "parcels.roads". A table with
            // no database gives only its own name.
            return NativeHeap.Str(table.Database != null ? table.Database.Name + "." + table.Name : table.Name);
        }

        /// <summary>
        /// Only a null friendly name falls back to Name; an empty one is returned as is.
        /// </summary>
        private static char* _FriendlyName(CDBTable* t) { return NativeHeap.Str(T(t).FriendlyName ?? T(t).Name); }
        private static CTableProperties* _TableProperties(CDBTable* t) { return (CTableProperties*)T(t).Properties.Ptr; }
        /// <summary>
        /// Both checkpoint accessors read the owning project's CheckPoints. A table without a
        /// database, such as a copy from _Copy, reports false and level 0.
        /// </summary>
        private static bool _SchemaCheckPointed(CDBTable* t) { EngTable table = T(t); return table.Database != null && table.Database.Project.CheckPoints.Count > 0; }
        private static uint _DataCheckPointLevel(CDBTable* t) { EngTable table = T(t); return table.Database != null ? (uint)table.Database.Project.CheckPoints.Count : 0u; }
        private static bool _MergingData(CDBTable* t) { return T(t).MergingData; }
        private static int _MergingData(CDBTable* t, bool value) { T(t).MergingData = value; return 0; }

        /// <summary>
        /// Maps the attribute number to its position in the record's Values through AttributeIndex.
        /// A value counts as null only when that slot holds a null reference.
        /// </summary>
        private static bool _IsNull(CDBTable* t, int index, int attribute)
        {
            EngTable table = T(t);
            return table.Record(index).Values[table.AttributeIndex(attribute)] == null;
        }

        private static CAttributeList* _Attributes(CDBTable* t) { return (CAttributeList*)T(t).Attributes.Ptr; }
        private static int _NumEntries(CDBTable* t) { return T(t).Records.Count; }
        /// <summary>
        /// Builds the list of records not marked deleted and counts it; _NumEntries counts deleted
        /// ones as well.
        /// </summary>
        private static int _NumNonDeletedEntries(CDBTable* t) { return T(t).Records.FindAll(r => !r.Deleted).Count; }
        private static bool _IsDataOnly(CDBTable* t) { return T(t).IsDataOnly; }
        private static bool _EntryDeleted(CDBTable* t, int index) { return T(t).Record(index).Deleted; }

        /// <summary>
        /// Each value is formatted to text, encoded as UTF-8 and written as hyphen-separated hex
        /// pairs, for example "AB" becomes "41-42". Values are separated by one space.
        /// </summary>
        private static char* _HexDumpEntry(CDBTable* t, int index)
        {
            StringBuilder sb = new StringBuilder();
            foreach (object value in T(t).Record(index).Values)
            {
                // The separator depends on what has been written so far, so values that format to
                // nothing at the start of a record add no leading spaces.
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(BitConverter.ToString(Encoding.UTF8.GetBytes(EngAttribute.Format(value) ?? "")));
            }
            return NativeHeap.Str(sb.ToString());
        }

        /// <summary>A standalone copy of the table: schema, records and features.</summary>
        private static CDBTable* _Copy(CDBTable* t)
        {
            EngTable source = T(t);
            // EngStore.CopyTable builds the copy. Marking it standalone makes _Open report it as
            // open and lets _Dispose unregister it.
            EngTable copy = EngStore.CopyTable(source, null);
            copy.Standalone = true;
            return (CDBTable*)copy.Ptr;
        }

        /// <summary>Tables belong to their database; only standalone copies go away here.</summary>
        private static void _Dispose(CDBTable* t)
        {
            if (t == null) return;
            EngTable table;
            // A pointer whose table is already gone raises ObjectDisposedException in the lookup
            // and is ignored, so calling dispose twice is harmless.
            try { table = T(t); } catch (ObjectDisposedException) { return; }
            if (table.Standalone) table.Unregister();
        }
    }

    unsafe public partial class TableQuery
    {
        /// <summary>
        /// Resolves a native query pointer to its EngQuery.
        /// </summary>
        private static EngQuery Q(CDBTableQuery* q) { return EngObject.Of<EngQuery>(q); }
        private static bool _Valid(CDBTableQuery* q) { return Q(q).Valid; }
        /// <summary>
        /// The query keeps the table version it was built from. Any difference from the table's
        /// current version marks the results out of date.
        /// </summary>
        private static bool _OutOfDate(CDBTableQuery* q) { EngQuery query = Q(q); return query.Version != query.Table.Version; }
        private static int _NumResults(CDBTableQuery* q) { return Q(q).Entries.Count; }
        private static bool _ValidResult(CDBTableQuery* q, int result) { return result >= 0 && result < Q(q).Entries.Count; }

        /// <summary>
        /// Unlike the other accessors, which answer out-of-range input with false, 0 or -1, this
        /// one throws a COMException carrying E_INVALID_INDEX.
        /// </summary>
        private static int _EntryNum(CDBTableQuery* q, int result)
        {
            EngQuery query = Q(q);
            if (result < 0 || result >= query.Entries.Count)
                throw new System.Runtime.InteropServices.COMException("Invalid query result.", (int)GeoDBErrorCodes.E_INVALID_INDEX);
            return query.Entries[result];
        }

        /// <summary>
        /// IndexOf returns the first result holding the entry, or -1 when the entry is not among
        /// the results.
        /// </summary>
        private static int _ResultNum(CDBTableQuery* q, int entry) { return Q(q).Entries.IndexOf(entry); }

        private static double _Distance(CDBTableQuery* q, int result)
        {
            EngQuery query = Q(q);
            // Returns 0.0 for a result with no distance, including when Distances is shorter than
            // Entries.
            return result >= 0 && result < query.Distances.Count ? query.Distances[result] : 0.0;
        }

        private static void _ReleaseAPIObject(CDBTableQuery* q)
        {
            if (q == null) return;
            // The block is freed only after a successful Unregister. A query that is already
            // disposed returns early, so a second release does not free the block twice.
            try { Q(q).Unregister(); } catch (ObjectDisposedException) { return; }
            NativeHeap.Free(q);
        }
    }

    unsafe public partial class TableProperties
    {
        /// <summary>
        /// Resolves a native properties pointer to its EngTableProperties. Each setter below stores
        /// the value and returns 0 (S_OK).
        /// </summary>
        private static EngTableProperties P(CTableProperties* p) { return EngObject.Of<EngTableProperties>(p); }
        private static uint _Flags(CTableProperties* p) { return P(p).Flags; }
        /// <summary>
        /// Flags are copied back to the table only when this is the table's own properties object.
        /// Any other properties object attached to the table changes only itself.
        /// </summary>
        private static int _Flags(CTableProperties* p, uint v, bool persist) { EngTableProperties tp = P(p); tp.Flags = v; if (tp == tp.Table.Properties) tp.Table.Flags = v; return 0; }
        private static int _MeasureUnits(CTableProperties* p) { return P(p).MeasureUnits; }
        private static int _MeasureUnits(CTableProperties* p, GeoDbMeasureUnits v) { P(p).MeasureUnits = (int)v; return 0; }
        /// <summary>
        /// Falls back in turn from these properties' friendly name to the table's friendly name and
        /// then to the table name, taking the first that is not null.
        /// </summary>
        private static char* _FriendlyName(CTableProperties* p) { EngTableProperties tp = P(p); return NativeHeap.Str(tp.FriendlyName ?? tp.Table.FriendlyName ?? tp.Table.Name); }
        private static char* _DataFormsLibName(CTableProperties* p) { return NativeHeap.Str(P(p).DataFormsLibName); }
        private static char* _DataFormsLibPath(CTableProperties* p) { return NativeHeap.Str(P(p).DataFormsLibPath); }
        private static int _DefaultInputForm(CTableProperties* p) { return P(p).DefaultInputForm; }
        private static int _DefaultInputForm(CTableProperties* p, int v, bool persist) { P(p).DefaultInputForm = v; return 0; }
        private static int _DefaultSummaryForm(CTableProperties* p) { return P(p).DefaultSummaryForm; }
        private static int _DefaultSummaryForm(CTableProperties* p, int v, bool persist) { P(p).DefaultSummaryForm = v; return 0; }
        /// <summary>
        /// Summary slots 0..3 map directly onto the SummaryAttributes and SummaryWidths arrays.
        /// </summary>
        private static char* _SummaryAttribute0(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryAttributes[0]); }
        private static char* _SummaryAttribute1(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryAttributes[1]); }
        private static char* _SummaryAttribute2(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryAttributes[2]); }
        private static char* _SummaryAttribute3(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryAttributes[3]); }
        private static float _SummaryAttributeWidth0(CTableProperties* p) { return P(p).SummaryWidths[0]; }
        private static float _SummaryAttributeWidth1(CTableProperties* p) { return P(p).SummaryWidths[1]; }
        private static float _SummaryAttributeWidth2(CTableProperties* p) { return P(p).SummaryWidths[2]; }
        private static float _SummaryAttributeWidth3(CTableProperties* p) { return P(p).SummaryWidths[3]; }
        private static int _SummaryAttributeWidth0(CTableProperties* p, float v, bool persist) { P(p).SummaryWidths[0] = v; return 0; }
        private static int _SummaryAttributeWidth1(CTableProperties* p, float v, bool persist) { P(p).SummaryWidths[1] = v; return 0; }
        private static int _SummaryAttributeWidth2(CTableProperties* p, float v, bool persist) { P(p).SummaryWidths[2] = v; return 0; }
        private static int _SummaryAttributeWidth3(CTableProperties* p, float v, bool persist) { P(p).SummaryWidths[3] = v; return 0; }
        private static bool _CaseSensitiveFiltering(CTableProperties* p) { return P(p).CaseSensitiveFiltering; }
        private static int _CaseSensitiveFiltering(CTableProperties* p, bool v, bool persist) { P(p).CaseSensitiveFiltering = v; return 0; }
        private static char* _SummaryFilter(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryFilter); }
        private static char* _SummaryFilterMax(CTableProperties* p) { return NativeHeap.Str(P(p).SummaryFilterMax); }
        private static short _SummaryFilterType(CTableProperties* p) { return P(p).SummaryFilterType; }
        private static int _SummaryFilterType(CTableProperties* p, short v, bool persist) { P(p).SummaryFilterType = v; return 0; }
        private static short _SortMode(CTableProperties* p) { return P(p).SortMode; }
        private static int _SortMode(CTableProperties* p, short v, bool persist) { P(p).SortMode = v; return 0; }
        private static int _ProximityDistanceUnits(CTableProperties* p) { return P(p).ProximityUnits; }
        private static int _ProximityDistanceUnits(CTableProperties* p, GeoDBLengthUnits v, bool persist) { P(p).ProximityUnits = (int)v; return 0; }
        private static double _ProximityDistance(CTableProperties* p) { return P(p).ProximityDistance; }
        private static int _ProximityDistance(CTableProperties* p, double v, bool persist) { P(p).ProximityDistance = v; return 0; }
        private static bool _ShowFilterTab(CTableProperties* p) { return P(p).ShowFilterTab; }
        private static int _ShowFilterTab(CTableProperties* p, bool v, bool persist) { P(p).ShowFilterTab = v; return 0; }
        private static bool _ShowColumnsTab(CTableProperties* p) { return P(p).ShowColumnsTab; }
        private static int _ShowColumnsTab(CTableProperties* p, bool v, bool persist) { P(p).ShowColumnsTab = v; return 0; }
        /// <summary>
        /// A form index never set reads back as mask 0. Setting one adds or overwrites its entry in
        /// FormsMasks.
        /// </summary>
        private static uint _FormsMask(CTableProperties* p, int index) { uint v; return P(p).FormsMasks.TryGetValue(index, out v) ? v : 0u; }
        private static int _FormsMask(CTableProperties* p, int index, uint v, bool persist) { P(p).FormsMasks[index] = v; return 0; }
        private static int _LineStyle(CTableProperties* p) { return P(p).LineStyle; }
        private static int _LineStyle(CTableProperties* p, global::GeoDbLineStyle v, bool persist) { P(p).LineStyle = (int)v; return 0; }
        private static int _DisplayWidth(CTableProperties* p) { return P(p).DisplayWidth; }
        private static int _DisplayWidth(CTableProperties* p, int v, bool persist) { P(p).DisplayWidth = v; return 0; }
        private static uint _DisplayColor(CTableProperties* p) { return P(p).DisplayColor; }
        private static int _DisplayColor(CTableProperties* p, uint v, bool persist) { P(p).DisplayColor = v; return 0; }
        private static bool _FillPolygons(CTableProperties* p) { return P(p).FillPolygons; }
        private static int _FillPolygons(CTableProperties* p, bool v, bool persist) { P(p).FillPolygons = v; return 0; }
        private static uint _PolygonFillColor(CTableProperties* p) { return P(p).PolygonFillColor; }
        private static int _PolygonFillColor(CTableProperties* p, uint v, bool persist) { P(p).PolygonFillColor = v; return 0; }
        private static int _ZoomThreshold(CTableProperties* p) { return P(p).ZoomThreshold; }
        private static int _ZoomThreshold(CTableProperties* p, int v, bool persist) { P(p).ZoomThreshold = v; return 0; }
        private static int _ZoomLowerThreshold(CTableProperties* p) { return P(p).ZoomLowerThreshold; }
        private static int _ZoomLowerThreshold(CTableProperties* p, int v, bool persist) { P(p).ZoomLowerThreshold = v; return 0; }
        private static int _IconIndex(CTableProperties* p) { return P(p).IconIndex; }
        private static char* _LabelAttribute(CTableProperties* p) { return NativeHeap.Str(P(p).LabelAttribute); }
        private static int _LabelThreshold(CTableProperties* p) { return P(p).LabelThreshold; }
        private static int _LabelThreshold(CTableProperties* p, int v, bool persist) { P(p).LabelThreshold = v; return 0; }
        private static int _MemoID(CTableProperties* p) { return P(p).MemoID; }
        private static int _AttachmentID(CTableProperties* p) { return P(p).AttachmentID; }
        /// <summary>
        /// Persisting calls Touch on the owning table.
        /// </summary>
        private static int _PersistTableProperties(CTableProperties* p) { P(p).Table.Touch(); return 0; }
        private static bool _SymbolsEnabled(CTableProperties* p) { return P(p).SymbolsEnabled; }
        private static int _SymbolsEnabled(CTableProperties* p, bool v, bool persist) { P(p).SymbolsEnabled = v; return 0; }
        private static bool _UseCustomSymbolFont(CTableProperties* p) { return P(p).UseCustomSymbolFont; }
        private static int _UseCustomSymbolFont(CTableProperties* p, bool v, bool persist) { P(p).UseCustomSymbolFont = v; return 0; }
        private static ushort _DefaultSymbolCode(CTableProperties* p) { return P(p).DefaultSymbolCode; }
        private static int _DefaultSymbolCode(CTableProperties* p, ushort v, bool persist) { P(p).DefaultSymbolCode = v; return 0; }
        private static ushort _SymbolFontSize(CTableProperties* p) { return P(p).SymbolFontSize; }
        private static int _SymbolFontSize(CTableProperties* p, ushort v, bool persist) { P(p).SymbolFontSize = v; return 0; }
        private static char* _SymbolFontFile(CTableProperties* p) { return NativeHeap.Str(P(p).SymbolFontFile); }
        private static char* _SymbolFaceName(CTableProperties* p) { return NativeHeap.Str(P(p).SymbolFaceName); }
        private static int _SymbolCharSet(CTableProperties* p) { return P(p).SymbolCharSet; }
        private static int _SymbolCharSet(CTableProperties* p, int v, bool persist) { P(p).SymbolCharSet = v; return 0; }
        private static char* _SymbolAttribute(CTableProperties* p) { return NativeHeap.Str(P(p).SymbolAttribute); }
        private static uint _SymbolThreshold(CTableProperties* p) { return P(p).SymbolThreshold; }
        private static int _SymbolThreshold(CTableProperties* p, uint v, bool persist) { P(p).SymbolThreshold = v; return 0; }

        /// <summary>
        /// Unlike the string setters below, which store null as "", this one keeps null so the
        /// getter's fallback chain applies. It mirrors to the table on the same condition as the
        /// flags setter.
        /// </summary>
        private static int _FriendlyName(CTableProperties* p, string v, bool persist) { EngTableProperties tp = P(p); tp.FriendlyName = v; if (tp == tp.Table.Properties) tp.Table.FriendlyName = v; return 0; }
        private static int _DataFormsLibName(CTableProperties* p, string v, bool persist) { P(p).DataFormsLibName = v ?? ""; return 0; }
        private static int _LabelAttribute(CTableProperties* p, string v, bool persist) { P(p).LabelAttribute = v ?? ""; return 0; }
        private static int _SummaryFilter(CTableProperties* p, string v, bool persist) { P(p).SummaryFilter = v ?? ""; return 0; }
        private static int _SummaryFilterMax(CTableProperties* p, string v, bool persist) { P(p).SummaryFilterMax = v ?? ""; return 0; }
        private static int _SymbolAttribute(CTableProperties* p, string v, bool persist) { P(p).SymbolAttribute = v ?? ""; return 0; }
        private static int _SymbolFaceName(CTableProperties* p, string v, bool persist) { P(p).SymbolFaceName = v ?? ""; return 0; }
        private static int _SymbolFontFile(CTableProperties* p, string v, bool persist) { P(p).SymbolFontFile = v ?? ""; return 0; }

        /// <summary>Sets the name of summary attribute slot 0..3.</summary>
        public void SetSummaryAttribute(int index, string attributeName)
        {
            // Indexes outside 0..3 throw InvalidOperationException before the array is touched; a
            // null name is stored as "".
            if (index < 0 || index > 3) throw new InvalidOperationException("Invalid summary attribute index.");
            P(_tableProperties).SummaryAttributes[index] = attributeName ?? "";
        }

        /// <summary>Properties belong to their table (or role); nothing is freed here.</summary>
        private static void _Dispose(CTableProperties* p) { }
    }
}

namespace GARRALIA.GeoDb
{
    public partial class GeoDbDateTime
    {
        /// <summary>
        /// Day zero for gregorianDay: midnight, 1 January 0001, with DateTimeKind Unspecified.
        /// </summary>
        private static readonly DateTime Epoch = new DateTime(1, 1, 1);

        /// <summary>The date-time as a DateTime: gregorianDay counts days from 1 January 0001, milliseconds the time of day.</summary>
        public DateTime SystemDT
        {
            // Adds whole days, then milliseconds. gregorianDay 1 with milliseconds 3600000 gives
            // one day and one hour after Epoch. The result's Kind is always Unspecified.
            get { return Epoch.AddDays(gregorianDay).AddMilliseconds(milliseconds); }
            set
            {
                // Subtracting from value.Date leaves a whole number of days, so the int cast drops
                // nothing.
                gregorianDay = (int)(value.Date - Epoch).TotalDays;
                // Ticks finer than a millisecond are cut off by the int cast, so the value read
                // back can differ from the value set by up to just under a millisecond.
                milliseconds = (int)value.TimeOfDay.TotalMilliseconds;
            }
        }
    }
}
