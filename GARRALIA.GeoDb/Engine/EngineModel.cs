// Stand-in for the native GeoDB engine (which is not served): the objects it keeps in memory.
// Projects hold databases, databases hold tables, tables hold attributes and records, records hold
// values and an optional feature. Each object owns a small native block (from NativeHeap) holding
// its id, so the wrapper's C* pointers stay valid and comparable for the object's life.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Gives every engine object an int id in a static registry shared by all threads, plus a
    /// 16-byte block whose first int holds that id. A raw pointer can then be turned back into its
    /// object through Of and ById, and it stops resolving once the object is unregistered. Freed
    /// ids are reused by new objects, except after Rebind, which always takes a fresh one.
    /// Attributes describe a fixed record layout: a deletion byte, the values in Bytes-sized slots,
    /// and a null bitmap. Tables always begin with a record-id and a flags attribute, which
    /// NewRecord fills. Coerce and Format convert values to and from the single stored .NET type
    /// for each attribute type.
    /// </summary>
    internal abstract unsafe class EngObject
    {
        /// <summary>
        /// Indexed by id. Slot 0 holds null, so id 0 never resolves, and ById rejects it anyway.
        /// </summary>
        private static readonly List<EngObject> _all = new List<EngObject> { null };
        /// <summary>
        /// Ids released by Unregister, handed out again before the list grows.
        /// </summary>
        private static readonly Stack<int> _freeIds = new Stack<int>();
        internal int Id;
        internal IntPtr Ptr;

        /// <summary>
        /// Allocates a 16-byte block from NativeHeap; only its first int is used here.
        /// </summary>
        protected EngObject() : this(NativeHeap.Alloc(16)) { }

        /// <summary>Constructs in place: the block's first int becomes this object's id.</summary>
        protected EngObject(void* memory)
        {
            lock (_all)
            {
                // A reused id fills the slot that Unregister set to null.
                if (_freeIds.Count > 0) { Id = _freeIds.Pop(); _all[Id] = this; }
                else { Id = _all.Count; _all.Add(this); }
            }
            Ptr = (IntPtr)memory;
            *(int*)memory = Id;
        }

        /// <summary>
        /// Reads the id from the block's first int. A null pointer throws NullReferenceException;
        /// everything else goes through ById.
        /// </summary>
        internal static T Of<T>(void* p) where T : EngObject
        {
            if (p == null) throw new NullReferenceException("GeoDb engine: null native object.");
            return ById<T>(*(int*)p);
        }

        internal static T ById<T>(int id) where T : EngObject
        {
            lock (_all)
            {
                // An id out of range, an unregistered slot, or an object of another type all throw
                // ObjectDisposedException named after T.
                T obj = (id > 0 && id < _all.Count) ? _all[id] as T : null;
                if (obj == null) throw new ObjectDisposedException(typeof(T).Name);
                return obj;
            }
        }

        /// <summary>Gives a member-wise copy its own id and block.</summary>
        internal void Rebind()
        {
            // MemberwiseClone copies Id and Ptr, so without this call the copy would resolve to
            // the original object. It always appends a new id and never reuses a freed one.
            void* memory = NativeHeap.Alloc(16);
            lock (_all) { Id = _all.Count; _all.Add(this); }
            Ptr = (IntPtr)memory;
            *(int*)memory = Id;
        }

        /// <summary>Forgets the object; the block stays with whoever allocated it.</summary>
        internal void Unregister()
        {
            lock (_all)
            {
                // Clears the slot only if it still holds this object, so a second call, or a copy
                // that was never rebound, cannot free another object's id.
                if (Id > 0 && _all[Id] == this) { _all[Id] = null; _freeIds.Push(Id); }
            }
        }
    }

    internal class EngProject : EngObject
    {
        internal string Name = "";
        internal string Directory = "";
        internal string UserName = "";
        internal bool IsOpen;
        internal int DefaultUtmZone;
        internal Rectangle Aoi;
        internal readonly List<EngDatabase> Databases = new List<EngDatabase>();
        internal readonly List<EngTable> ZOrder = new List<EngTable>();
        internal readonly List<EngRole> Roles = new List<EngRole>();
        internal readonly List<string> Links = new List<string>();
        internal readonly List<string[]> SummaryQueries = new List<string[]>();
        internal readonly Stack<Dictionary<EngTable, List<EngRecord>>> CheckPoints = new Stack<Dictionary<EngTable, List<EngRecord>>>();
        /// <summary>
        /// Set by EngTable.Touch and reset by Clear.
        /// </summary>
        internal bool ChangedSinceCommit;
        internal string PPBaseDataSrc;

        internal string FilePath
        {
            // A project named Survey resolves to Survey.gpj inside Directory.
            get { return System.IO.Path.Combine(Directory, Name + ".gpj"); }
        }

        internal EngDatabase FindDatabase(string name)
        {
            // Matches names case-insensitively and returns the first match, or null when there is
            // none.
            return Databases.Find(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal EngRole FindRole(string name)
        {
            return Roles.Find(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal void Clear()
        {
            // Name, Directory, UserName, IsOpen, DefaultUtmZone and PPBaseDataSrc survive Clear.
            Databases.Clear(); ZOrder.Clear(); Roles.Clear(); Links.Clear(); SummaryQueries.Clear(); CheckPoints.Clear();
            Aoi = null; ChangedSinceCommit = false;
        }
    }

    internal class EngRole
    {
        internal string Name;
        internal string Password;
        /// <summary>
        /// A new GUID for each role instance; EngTable.RoleProperties is keyed by it.
        /// </summary>
        internal Guid Id = Guid.NewGuid();
        internal readonly List<string> Tables = new List<string>();
        internal readonly Dictionary<string, string> OptionSets = new Dictionary<string, string>();
    }

    internal class EngDatabase : EngObject
    {
        internal EngProject Project;
        internal string Name;
        internal readonly List<EngTable> Tables = new List<EngTable>();

        internal string Directory
        {
            // EngGdt.Read looks for the table files in this folder; Project must be set, or
            // reading this throws.
            get { return System.IO.Path.Combine(Project.Directory, Name); }
        }

        internal EngTable FindTable(string name)
        {
            return Tables.Find(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal class EngAttribute : EngObject
    {
        internal string Name;
        internal string FriendlyName;
        internal GeoDbAttributeType Type;
        internal int Length;
        internal int Decimal;
        internal GeoDbKeyType KeyType;
        internal string DefaultValue;
        internal int Offset;

        /// <summary>Bytes one value takes in a record, for the offsets and the record length.</summary>
        internal int Bytes
        {
            get
            {
                // Text types take at least 1 byte even with Length 0. Date, Datetime, Double,
                // Integer64, Currency and any unlisted type fall through to 8 bytes.
                switch (Type)
                {
                    case GeoDbAttributeType.Character: case GeoDbAttributeType.CPString: case GeoDbAttributeType.Numeric: return Math.Max(Length, 1);
                    case GeoDbAttributeType.Integer8: case GeoDbAttributeType.Logical: return 1;
                    case GeoDbAttributeType.Integer16: return 2;
                    case GeoDbAttributeType.Integer: case GeoDbAttributeType.Single: case GeoDbAttributeType.Memo: case GeoDbAttributeType.Attachment: return 4;
                    case GeoDbAttributeType.GUID: case GeoDbAttributeType.AutoNumberGUID: case GeoDbAttributeType.RelationshipID: return 16;
                    default: return 8;
                }
            }
        }

        /// <summary>Turns any value into the one .NET type the engine stores for this attribute.</summary>
        internal object Coerce(object value)
        {
            // null and DBNull both become null. Conversion failures surface as the Convert
            // exceptions; for example, 300 for Integer8 throws OverflowException.
            if (value == null || value is DBNull) return null;
            string s = value as string;
            CultureInfo ic = CultureInfo.InvariantCulture;
            switch (Type)
            {
                case GeoDbAttributeType.Character:
                case GeoDbAttributeType.CPString:
                case GeoDbAttributeType.Memo:
                    return Convert.ToString(value, ic);
                case GeoDbAttributeType.Integer8: return Convert.ToByte(value, ic);
                case GeoDbAttributeType.Integer16: return Convert.ToInt16(value, ic);
                case GeoDbAttributeType.Integer: return Convert.ToInt32(value, ic);
                case GeoDbAttributeType.Integer64: return Convert.ToInt64(value, ic);
                case GeoDbAttributeType.Single: return Convert.ToSingle(value, ic);
                case GeoDbAttributeType.Double:
                case GeoDbAttributeType.Numeric: return Convert.ToDouble(value, ic);
                case GeoDbAttributeType.Currency: return Convert.ToDecimal(value, ic);
                case GeoDbAttributeType.Logical:
                    // A string is true when its trimmed first character is one of T, t, Y, y or 1;
                    // an empty string is false.
                    if (s != null) return s.Length > 0 && "TtYy1".IndexOf(s.Trim()[0]) >= 0;
                    return Convert.ToBoolean(value, ic);
                case GeoDbAttributeType.Date:
                case GeoDbAttributeType.Datetime:
                    if (s != null) return DateTime.Parse(s, ic);
                    return Convert.ToDateTime(value, ic);
                case GeoDbAttributeType.GUID:
                case GeoDbAttributeType.AutoNumberGUID:
                case GeoDbAttributeType.RelationshipID:
                    if (value is Guid) return value;
                    // A byte array must be exactly 16 bytes, or the Guid constructor throws.
                    if (value is byte[]) return new Guid((byte[])value);
                    return new Guid(Convert.ToString(value, ic));
                case GeoDbAttributeType.Attachment:
                    // A string is taken as Base64; any other non-byte[] value throws
                    // InvalidCastException.
                    if (s != null) return Convert.FromBase64String(s);
                    return (byte[])value;
                default:
                    return value;
            }
        }

        /// <summary>The string form the engine gives a stored value (invariant culture); null stays null.</summary>
        internal static string Format(object value)
        {
            if (value == null) return null;
            // Dates keep millisecond precision. Double and float use "R", so the text parses back
            // to the same value.
            if (value is DateTime) return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
            if (value is byte[]) return Convert.ToBase64String((byte[])value);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    internal class EngAttributeList : EngObject
    {
        internal readonly List<EngAttribute> Items = new List<EngAttribute>();

        internal int Find(string name)
        {
            return Items.FindIndex(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        internal int RecordLength
        {
            // One deletion byte, plus the value slots, plus (count + 7) / 8 bitmap bytes. A GUID
            // and an Integer give 1 + 20 + 1 = 22.
            get { int length = 1; foreach (EngAttribute a in Items) length += a.Bytes; return length + (Items.Count + 7) / 8; }
        }

        internal void Add(EngAttribute attribute)
        {
            // The offset is 1 plus the Bytes of every earlier attribute; after 16 and 4 bytes the
            // next offset is 21.
            attribute.Offset = 1;
            foreach (EngAttribute a in Items) attribute.Offset += a.Bytes;
            Items.Add(attribute);
        }
    }

    internal class EngRecord
    {
        internal object[] Values;
        internal bool Deleted;
        internal EngFeature Feature;
        internal Dictionary<string, string> BlobExtensions;
    }

    internal class EngTable : EngObject
    {
        internal EngDatabase Database;
        internal string Name;
        internal string FriendlyName;
        internal int Type;
        internal uint Flags = (uint)TableFlags.VISIBLE;
        internal readonly EngAttributeList Attributes = new EngAttributeList();
        internal readonly List<EngRecord> Records = new List<EngRecord>();
        internal EngTableProperties Properties;
        internal readonly Dictionary<Guid, EngTableProperties> RoleProperties = new Dictionary<Guid, EngTableProperties>();
        internal bool Modified;
        internal long Version;
        internal bool MergingData;
        internal bool Standalone;

        internal EngTable()
        {
            // Created first, so its Flags copy holds the VISIBLE initial value.
            Properties = new EngTableProperties(this);
            // Every table starts with the record id at index 0 and the flags at index 1; NewRecord
            // writes to those positions.
            AddAttribute(GeoDbReservedAttributes.RECORD_ID_ATTRIBUTE, GeoDbAttributeType.GUID, 16, 0);
            AddAttribute(GeoDbReservedAttributes.FLAGS_ATTRIBUTE, GeoDbAttributeType.Integer, 4, 0);
        }

        internal EngAttribute AddAttribute(string name, GeoDbAttributeType type, int length, int dec)
        {
            EngAttribute a = new EngAttribute { Name = name, FriendlyName = name, Type = type, Length = length, Decimal = dec };
            Attributes.Add(a);
            // Existing records grow to the new attribute count, and the new slot stays null.
            foreach (EngRecord r in Records) Array.Resize(ref r.Values, Attributes.Items.Count);
            return a;
        }

        internal int Geometry
        {
            // Masks off the low two bits of Type: Type 7 gives 4, and any Type from 0 to 3 gives
            // 0, which makes the table data-only.
            get { return Type & ~3; }
        }

        internal bool IsDataOnly
        {
            get { return Geometry == 0; }
        }

        internal EngRecord Record(int index)
        {
            if (index < 0 || index >= Records.Count)
                throw new System.Runtime.InteropServices.COMException("Invalid entry index.", (int)GeoDBErrorCodes.E_INVALID_INDEX);
            return Records[index];
        }

        /// <summary>
        /// Returns the index unchanged when it is in range.
        /// </summary>
        internal int AttributeIndex(int index)
        {
            if (index < 0 || index >= Attributes.Items.Count)
                throw new System.Runtime.InteropServices.COMException("Invalid attribute.", (int)GeoDBErrorCodes.E_INVALID_ATTRIBUTE);
            return index;
        }

        internal int AttributeIndex(string name)
        {
            int index = Attributes.Find(name);
            if (index < 0)
                throw new System.Runtime.InteropServices.COMException("Invalid attribute: " + name, (int)GeoDBErrorCodes.E_INVALID_ATTRIBUTE);
            return index;
        }

        /// <summary>A new record with its record id, flags and the attributes' default values.</summary>
        internal EngRecord NewRecord()
        {
            EngRecord r = new EngRecord { Values = new object[Attributes.Items.Count] };
            for (int i = 0; i < r.Values.Length; i++)
            {
                EngAttribute a = Attributes.Items[i];
                // Only non-empty defaults are applied. A default that fails to coerce throws
                // before the record is added.
                if (!string.IsNullOrEmpty(a.DefaultValue)) r.Values[i] = a.Coerce(a.DefaultValue);
            }
            // Overwrites any defaults in slots 0 and 1, and needs at least two attributes to
            // exist.
            r.Values[0] = Guid.NewGuid();
            r.Values[1] = 0;
            // The record is already in Records when it is returned.
            Records.Add(r);
            return r;
        }

        internal void Touch()
        {
            Modified = true;
            Version++;
            // Database.Project must be set whenever Database is.
            if (Database != null) Database.Project.ChangedSinceCommit = true;
        }
    }

    /// <summary>What a TableProperties wrapper reads and writes, kept per table and per role.</summary>
    internal class EngTableProperties : EngObject
    {
        internal EngTable Table;
        internal uint Flags;
        internal int MeasureUnits = (int)MeasureUnit.Meters;
        internal string FriendlyName, DataFormsLibName = "", DataFormsLibPath = "", SummaryFilter = "", SummaryFilterMax = "";
        internal int DefaultInputForm, DefaultSummaryForm;
        internal string[] SummaryAttributes = { "", "", "", "" };
        internal float[] SummaryWidths = new float[4];
        internal bool CaseSensitiveFiltering, ShowFilterTab = true, ShowColumnsTab = true, FillPolygons, SymbolsEnabled, UseCustomSymbolFont;
        internal short SummaryFilterType, SortMode;
        internal int ProximityUnits;
        internal double ProximityDistance;
        internal Dictionary<int, uint> FormsMasks = new Dictionary<int, uint>();
        internal int LineStyle, DisplayWidth = 1, ZoomThreshold, ZoomLowerThreshold, IconIndex, LabelThreshold = -1, MemoID, AttachmentID, SymbolCharSet;
        internal uint DisplayColor, PolygonFillColor, SymbolThreshold;
        internal string LabelAttribute = "", SymbolFontFile = "", SymbolFaceName = "", SymbolAttribute = "";
        internal ushort DefaultSymbolCode, SymbolFontSize = 12;

        internal EngTableProperties(EngTable table)
        {
            Table = table;
            // A snapshot of the table's Flags; later changes to the table are not reflected here.
            Flags = table.Flags;
        }

        internal EngTableProperties CopyFor(EngTable table)
        {
            // The clone shares the id, block, arrays and dictionary of this object. Rebind and the
            // copies below give it its own, so edits to one role's properties do not reach
            // another's.
            EngTableProperties copy = (EngTableProperties)MemberwiseClone();
            copy.Rebind();
            copy.Table = table;
            copy.SummaryAttributes = (string[])SummaryAttributes.Clone();
            copy.SummaryWidths = (float[])SummaryWidths.Clone();
            copy.FormsMasks = new Dictionary<int, uint>(FormsMasks);
            return copy;
        }
    }

    internal class EngQuery : EngObject
    {
        internal EngTable Table;
        internal readonly List<int> Entries = new List<int>();
        internal readonly List<double> Distances = new List<double>();
        internal long Version;
        internal bool Valid;
    }

    internal class EngSymbology : EngObject
    {
        internal EngDatabase Database;
        internal readonly List<object[]> Symbols = new List<object[]>();

        /// <summary>
        /// Uses a block supplied by the caller instead of allocating one; Unregister leaves that
        /// block with whoever allocated it.
        /// </summary>
        internal unsafe EngSymbology(void* memory) : base(memory) { }
    }
}
