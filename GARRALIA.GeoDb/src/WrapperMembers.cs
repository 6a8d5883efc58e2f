// Members of the wrapper classes that the callers across the suite use and that the given wrapper
// files lack (the other halves of these partial classes were not among them). They are written
// in the wrapper's style over the engine stand-in in ../Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace GARRALIA.GeoDb
{
    unsafe public partial class Project
    {
        /// <summary>A project object that is not open yet; New, Open or Import open it.</summary>
        public Project()
        {
            _project = (global::Project*)new EngProject().Ptr;
        }

        private EngProject Engine
        {
            get { return EngObject.Of<EngProject>(_project); }
        }

        private EngProject OpenEngine
        {
            get
            {
                EngProject project = Engine;
                if (!project.IsOpen) throw new COMException("Project is not open.", (int)GeoDBErrorCodes.E_OBJECT_NOT_OPEN);
                return project;
            }
        }

        /// <summary>Creates an empty project "name" in the directory and opens it.</summary>
        public void New(string directory, string name)
        {
            if (!IsValidName(name)) throw new ArgumentException("Invalid project name: " + name);
            EngProject project = Engine;
            project.Clear();
            project.Name = name;
            project.Directory = directory;
            project.IsOpen = true;
            EngStore.Save(project);
        }

        /// <summary>Opens the project "name" saved in the directory, or the one project there (as Import
        /// names it after its XML) when none has that name.</summary>
        public void Open(string directory, string name, string userName)
        {
            EngProject project = Engine;
            string file = Path.Combine(directory, name + ".gpj");
            string[] found = File.Exists(file) || !System.IO.Directory.Exists(directory) ? new string[0] : System.IO.Directory.GetFiles(directory, "*.gpj");
            if (found.Length == 1) file = found[0];
            if (!File.Exists(file)) throw new COMException("Project not found: " + file, (int)GeoDBErrorCodes.E_OBJECT_NOT_FOUND);
            EngStore.Load(project, file);
            project.Directory = directory;
            if (!string.IsNullOrEmpty(userName)) project.UserName = userName;
            project.IsOpen = true;
        }

        public void Save()
        {
            EngProject project = OpenEngine;
            EngStore.Save(project);
            project.ChangedSinceCommit = false;
        }

        /// <summary>Builds a project in the directory from an import XML file (a folder for each database,
        /// as AddDatabase makes), saves it and leaves it open.</summary>
        public void Import(string xmlFileName, string directory)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                doc.Load(xmlFileName);
            }
            catch (System.Xml.XmlException e)
            {
                throw new COMException("Invalid XML: " + e.Message, (int)GeoDBErrorCodes.E_XML_INVALID);
            }
            EngProject project = Engine;
            EngStore.Read(project, doc);
            project.Directory = directory;
            foreach (EngDatabase db in project.Databases) System.IO.Directory.CreateDirectory(Path.Combine(directory, db.Name));
            project.IsOpen = true;
            EngStore.Save(project);
        }

        public static bool IsValidName(string name)
        {
            return !string.IsNullOrEmpty(name) && name.Trim().Length == name.Length && !name.StartsWith("$")
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name.IndexOfAny(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) < 0;
        }

        public void AddDatabase(string name)
        {
            EngProject project = OpenEngine;
            if (project.FindDatabase(name) != null) throw new COMException("Database exists: " + name, (int)GeoDBErrorCodes.E_OBJECT_EXISTS);
            project.Databases.Add(new EngDatabase { Project = project, Name = name });
            System.IO.Directory.CreateDirectory(Path.Combine(project.Directory, name));
            project.ChangedSinceCommit = true;
        }

        public DBase FindDatabase(string name)
        {
            EngDatabase db = OpenEngine.FindDatabase(name);
            return db == null ? null : new DBase((CDBase*)db.Ptr, this);
        }

        public void AddRole(string name, string password)
        {
            EngProject project = OpenEngine;
            if (project.FindRole(name) != null) throw new COMException("Role exists: " + name, (int)GeoDBErrorCodes.E_OBJECT_EXISTS);
            project.Roles.Add(new EngRole { Name = name, Password = password });
        }

        private EngRole Role(string name)
        {
            EngRole role = OpenEngine.FindRole(name);
            if (role == null) throw new COMException("Role not found: " + name, (int)GeoDBErrorCodes.E_OBJECT_NOT_FOUND);
            return role;
        }

        public void AddTableToRole(string roleName, string databaseName, string tableName)
        {
            Role(roleName).Tables.Add(databaseName + "." + tableName);
        }

        public void SetRoleOptionSet(string roleName, string optionSetName, string optionSet)
        {
            Role(roleName).OptionSets[optionSetName] = optionSet;
        }

        /// <summary>The id of a role; the default role (empty name) has the empty Guid.</summary>
        public object RoleID(string roleName)
        {
            return string.IsNullOrEmpty(roleName) ? Guid.Empty : Role(roleName).Id;
        }

        public void SetSummaryQuery(Guid roleId, string databaseName, string tableName, string queryName, string query)
        {
            OpenEngine.SummaryQueries.Add(new[] { roleId.ToString(), databaseName, tableName, queryName, query });
        }

        /// <summary>Moves a table to a place in the drawing order (past the end: last).</summary>
        public void ChangeTableZOrder(string databaseName, string tableName, int index)
        {
            EngProject project = OpenEngine;
            EngDatabase db = project.FindDatabase(databaseName);
            EngTable table = db == null ? null : db.FindTable(tableName);
            if (table == null) throw new COMException("Table not found: " + tableName, (int)GeoDBErrorCodes.E_OBJECT_NOT_FOUND);
            project.ZOrder.Remove(table);
            project.ZOrder.Insert(Math.Max(0, Math.Min(index, project.ZOrder.Count)), table);
        }

        public void AddProjectLink(string projectName)
        {
            EngProject project = OpenEngine;
            if (!project.Links.Contains(projectName)) project.Links.Add(projectName);
        }

        /// <summary>The area of interest in latitude/longitude; one without area is refused.</summary>
        public Rectangle Aoi
        {
            get
            {
                Rectangle aoi = OpenEngine.Aoi;
                return aoi == null ? null : new Rectangle(aoi);
            }
            set
            {
                if (value == null || value.MinX >= value.MaxX || value.MinY >= value.MaxY)
                    throw new InvalidOperationException("Invalid AOI.");
                OpenEngine.Aoi = new Rectangle(value);
            }
        }

        /// <summary>Sets the area of interest to the extents of every feature in the project.</summary>
        public void AoiToExtents()
        {
            EngProject project = OpenEngine;
            Rectangle extents = null;
            foreach (EngDatabase db in project.Databases)
                foreach (EngTable t in db.Tables)
                    foreach (EngRecord r in t.Records)
                    {
                        if (r.Deleted || r.Feature == null || r.Feature.Points.Count == 0) continue;
                        double[] e = r.Feature.Extents();
                        Rectangle rect = new Rectangle(e[0], e[3], e[2], e[1]);
                        if (extents == null) extents = rect; else extents.Expand(rect);
                    }
            project.Aoi = extents;
        }

        public void CheckPointData()
        {
            EngStore.CheckPoint(OpenEngine);
        }

        /// <summary>Keeps the changes made since the last check point; with persist the project is saved too.</summary>
        public void CommitData(bool persist)
        {
            EngProject project = OpenEngine;
            if (project.CheckPoints.Count > 0) project.CheckPoints.Pop();
            if (persist) Save();
        }

        /// <summary>Throws away the changes made since the last check point.</summary>
        public void RevertData()
        {
            EngStore.Revert(OpenEngine);
        }

        public string PPBaseDataSrc
        {
            get { return Engine.PPBaseDataSrc; }
            set { Engine.PPBaseDataSrc = value; }
        }
    }

    unsafe public partial class DBase
    {
        private EngDatabase Engine
        {
            get { return EngObject.Of<EngDatabase>(_dbase); }
        }

        /// <summary>Adds the table that was streamed into the content directory as name.gdt (and .shc).</summary>
        public DbTable AddTable(string name)
        {
            EngDatabase db = Engine;
            if (db.FindTable(name) != null) throw new COMException("Table exists: " + name, (int)GeoDBErrorCodes.E_OBJECT_EXISTS);
            EngTable table = EngGdt.Read(db, name);
            db.Tables.Add(table);
            if (!table.IsDataOnly) db.Project.ZOrder.Add(table);
            db.Project.ChangedSinceCommit = true;
            return new DbTable(this, (CDBTable*)table.Ptr);
        }

        public DbTable FindTable(string name)
        {
            EngTable table = Engine.FindTable(name);
            return table == null ? null : new DbTable(this, (CDBTable*)table.Ptr);
        }

        private EngTable Table(string name)
        {
            EngTable table = Engine.FindTable(name);
            if (table == null) throw new COMException("Table not found: " + name, (int)GeoDBErrorCodes.E_OBJECT_NOT_FOUND);
            return table;
        }

        /// <summary>The properties a role sees for a table; the empty Guid is the default role.</summary>
        public TableProperties GetTableProperties(string tableName, Guid roleId)
        {
            EngTable table = Table(tableName);
            if (roleId == Guid.Empty) return new TableProperties((CTableProperties*)table.Properties.Ptr);
            EngTableProperties properties;
            if (!table.RoleProperties.TryGetValue(roleId, out properties))
                table.RoleProperties[roleId] = properties = table.Properties.CopyFor(table);
            return new TableProperties((CTableProperties*)properties.Ptr);
        }

        public void SetTableProperties(string tableName, Guid roleId, TableProperties properties)
        {
            EngTable table = Table(tableName);
            EngTableProperties copy = EngObject.Of<EngTableProperties>(properties._tableProperties).CopyFor(table);
            if (roleId == Guid.Empty)
            {
                table.Properties = copy;
                table.Flags = copy.Flags;
                if (copy.FriendlyName != null) table.FriendlyName = copy.FriendlyName;
            }
            else table.RoleProperties[roleId] = copy;
            table.Touch();
        }
    }

    unsafe public partial class DbTable
    {
        private EngTable Engine
        {
            get { return EngObject.Of<EngTable>(_dbTable); }
        }

        public object GetValue(int index, int attribute)
        {
            EngTable table = Engine;
            return table.Record(index).Values[table.AttributeIndex(attribute)];
        }

        public object GetValue(int index, string attribute)
        {
            EngTable table = Engine;
            return table.Record(index).Values[table.AttributeIndex(attribute)];
        }

        public string GetString(int index, int attribute)
        {
            return EngAttribute.Format(GetValue(index, attribute));
        }

        public string GetString(int index, string attribute)
        {
            return EngAttribute.Format(GetValue(index, attribute));
        }

        public void SetValue(int index, int attribute, object value)
        {
            EngTable table = Engine;
            if ((table.Flags & (uint)TableFlags.READONLY) != 0) throw new COMException("Table is read-only.", (int)GeoDBErrorCodes.E_ACCESS_VIOLATION);
            EngRecord record = table.Record(index);
            int i = table.AttributeIndex(attribute);
            record.Values[i] = table.Attributes.Items[i].Coerce(value);
            if (i != 1) record.Values[1] = (record.Values[1] == null ? 0 : (int)record.Values[1]) | (int)RecordFlags.MODIFIED;
            table.Touch();
        }

        public void SetValue(int index, string attribute, object value)
        {
            SetValue(index, Engine.AttributeIndex(attribute), value);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsNull(int index, string attributeName)
        {
            return GetValue(index, attributeName) == null;
        }

        /// <summary>The file an attachment value is kept in, written out to the database directory on demand.</summary>
        public string GetBlobPath(int index, string attributeName)
        {
            EngTable table = Engine;
            EngRecord record = table.Record(index);
            byte[] blob = GetValue(index, attributeName) as byte[];
            string extension;
            if (record.BlobExtensions == null || !record.BlobExtensions.TryGetValue(attributeName, out extension)) extension = ".bin";
            string directory = table.Database != null ? table.Database.Directory : Path.GetTempPath();
            string path = Path.Combine(directory, string.Format("{0}.{1}.{2}{3}", table.Name, attributeName, record.Values[0], extension));
            if (blob != null && !File.Exists(path))
            {
                System.IO.Directory.CreateDirectory(directory);
                File.WriteAllBytes(path, blob);
            }
            return path;
        }

        /// <summary>The feature of an entry, or null for a table without geometry.</summary>
        public Feature GetFeature(int index)
        {
            EngTable table = Engine;
            EngRecord record = table.Record(index);
            if (table.IsDataOnly) return null;
            if (record.Feature == null) return new Feature((GeoDbTableType)table.Type);
            return new Feature((CGeoDBFeature*)record.Feature.Ptr);
        }

        /// <summary>Writes the table away with its project's files.</summary>
        public void Save()
        {
            EngTable table = Engine;
            if (table.Database == null || !table.Database.Project.IsOpen) throw new COMException("Table has no open project.", (int)GeoDBErrorCodes.E_OBJECT_NOT_OPEN);
            EngStore.Save(table.Database.Project);
            table.Modified = false;
        }

        public void ResetModifiedFlags()
        {
            EngTable table = Engine;
            foreach (EngRecord r in table.Records)
                if (r.Values[1] != null) r.Values[1] = (int)r.Values[1] & ~(int)RecordFlags.MODIFIED;
            table.Modified = false;
        }
    }

    unsafe public partial class Feature
    {
        private EngFeature Engine
        {
            get { return _feature->F; }
        }

        private void DeleteFeature()
        {
            if (_feature != null)
            {
                NativeEngine.FeatureDelete(_feature);
                _feature = null;
            }
        }

        public void AddVertex(int partIndex, Point point)
        {
            Engine.AddVertex(partIndex, point.X, point.Y, point.Z, point.M);
        }

        /// <summary>As AddVertex; the engine keeps extents up to date either way.</summary>
        public void AddVertex(int partIndex, Point point, [MarshalAs(UnmanagedType.U1)] bool updateExtents)
        {
            AddVertex(partIndex, point);
        }

        public void AddPart(Point point)
        {
            Engine.AddPart(point.X, point.Y, point.Z, point.M);
        }

        public Point GetPoint(int vertexIndex)
        {
            double[] p = Engine.Points[vertexIndex];
            return new Point(p[0], p[1], p[2], p[3]);
        }

        public Point GetPoint(int partIndex, int vertexIndex)
        {
            return GetPoint(GetPointIndex(partIndex, vertexIndex));
        }

        public Rectangle Extents
        {
            get
            {
                double[] e = Engine.Extents();
                return new Rectangle(e[0], e[3], e[2], e[1]);
            }
        }

        /// <summary>Repairs the geometry; true when anything had to be changed.</summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Fix()
        {
            return Engine.Fix();
        }

        public void Nullify()
        {
            Engine.Clear();
        }

        /// <summary>The feature in a binary form, its vertices moved out of lat/long WGS84 by the transformation.</summary>
        public byte[] ExportBinary(BinaryFeatureFormat format, XformSpec transformation)
        {
            EngFeature source = Engine;
            if (transformation == null) return source.Export((int)format);
            EngFeature moved = EngStore.NewFeature(0, 0);
            try
            {
                moved.CopyFrom(source);
                foreach (double[] p in moved.Points) XformMath.Transform(transformation, TransformationDirection.LLWgs84ToCustom, p);
                return moved.Export((int)format);
            }
            finally
            {
                moved.Unregister();
            }
        }

        /// <summary>Replaces the geometry from a binary form, its vertices moved into lat/long WGS84 by the transformation.</summary>
        public void ImportBinary(BinaryFeatureFormat format, byte[] data, XformSpec transformation)
        {
            EngFeature feature = Engine;
            int type = feature.Type;
            feature.Import((int)format, data);
            if (feature.Type == 0) feature.Type = type;
            if (transformation != null)
                foreach (double[] p in feature.Points) XformMath.Transform(transformation, TransformationDirection.CustomToLLWgs84, p);
        }

        /// <summary>Writes the vertex block of an SHC record (parts, X/Y pairs, Z and M runs) to an open file handle.</summary>
        public void WriteToFile(IntPtr fileHandle)
        {
            using (FileStream stream = new FileStream(new Microsoft.Win32.SafeHandles.SafeFileHandle(fileHandle, false), FileAccess.Write))
            {
                stream.Seek(0, SeekOrigin.End);
                Engine.WriteVertices(stream);
            }
        }

        /// <summary>Rewrites the shape type of an ESRI shape buffer to the table's type when only Z/M flavour differs and the layout allows it.</summary>
        public static void CoerceShape(byte[] esriShapeBuffer, GeoDbTableType type)
        {
            if (esriShapeBuffer == null || esriShapeBuffer.Length < 4) return;
            int current = BitConverter.ToInt32(esriShapeBuffer, 0);
            int wanted = EngFeature.EsriType((int)type);
            if (wanted == 0 || current == wanted) return;
            // Z shapes carry M too, so a Z buffer can be read as M or plain only by dropping data;
            // the same geometry is kept and only the code changes when the target has fewer dimensions.
            if (EngFeature.TypeOfEsri(current) == 0 || (EngFeature.TypeOfEsri(current) & ~3) != ((int)type & ~3)) return;
            if (wanted % 10 == current % 10 && wanted < current)
                Array.Copy(BitConverter.GetBytes(wanted), esriShapeBuffer, 4);
        }
    }

    unsafe public partial class TableQuery
    {
        private EngQuery Engine
        {
            get { return EngObject.Of<EngQuery>(_query); }
        }

        public TableQuery(DbTable table)
        {
            _table = table;
            EngQuery query = new EngQuery { Table = EngObject.Of<EngTable>(table._dbTable), Valid = true };
            query.Version = query.Table.Version;
            _query = (CDBTableQuery*)query.Ptr;
        }

        private void Include(int entry, double distance)
        {
            EngQuery query = Engine;
            if (query.Entries.Contains(entry)) return;
            query.Entries.Add(entry);
            query.Distances.Add(distance);
        }

        /// <summary>
        /// Adds the entries whose feature lies within distance meters of the latitude/longitude. With
        /// sortByDistance the results are ordered nearest first.
        /// </summary>
        public void Include_Feature(double latitude, double longitude, double elevation, double distance, [MarshalAs(UnmanagedType.U1)] bool sortByDistance)
        {
            EngQuery query = Engine;
            List<KeyValuePair<int, double>> found = new List<KeyValuePair<int, double>>();
            for (int i = 0; i < query.Table.Records.Count; i++)
            {
                EngRecord r = query.Table.Records[i];
                if (r.Deleted || r.Feature == null) continue;
                double d = r.Feature.DistanceTo(latitude, longitude);
                if (d <= distance) found.Add(new KeyValuePair<int, double>(i, d));
            }
            if (sortByDistance) found.Sort((a, b) => a.Value.CompareTo(b.Value));
            foreach (KeyValuePair<int, double> f in found) Include(f.Key, f.Value);
        }

        public void Include_GUID(string attribute, QueryType type, Guid value)
        {
            EngQuery query = Engine;
            int index = query.Table.AttributeIndex(attribute);
            for (int i = 0; i < query.Table.Records.Count; i++)
            {
                EngRecord r = query.Table.Records[i];
                if (r.Deleted || !(r.Values[index] is Guid)) continue;
                int c = ((Guid)r.Values[index]).CompareTo(value);
                bool match;
                switch (type)
                {
                    case QueryType.EQUAL_TO: match = c == 0; break;
                    case QueryType.NOT_EQUAL_TO: match = c != 0; break;
                    case QueryType.LESS_THAN: match = c < 0; break;
                    case QueryType.LESS_THAN_OR_EQUAL_TO: match = c <= 0; break;
                    case QueryType.GREATER_THAN: match = c > 0; break;
                    case QueryType.GREATER_THAN_OR_EQUAL_TO: match = c >= 0; break;
                    default: throw new COMException("Invalid query.", (int)GeoDBErrorCodes.E_INVALID_QUERY);
                }
                if (match) Include(i, 0);
            }
        }

        /// <summary>Adds the entries whose record flags carry MODIFIED.</summary>
        public void Include_Modified()
        {
            EngQuery query = Engine;
            for (int i = 0; i < query.Table.Records.Count; i++)
            {
                EngRecord r = query.Table.Records[i];
                if (!r.Deleted && r.Values[1] is int && ((int)r.Values[1] & (int)RecordFlags.MODIFIED) != 0) Include(i, 0);
            }
        }
    }

    unsafe public partial class AttributeList
    {
        /// <summary>Index of the attribute with that name (any case), or -1.</summary>
        public int Find(string name)
        {
            return _attributeList->Find(name);
        }
    }

    public partial class Point
    {
        /// <summary>This point carried through the transformation in the given direction, as a new point.</summary>
        public Point Project(XformSpec transformation, TransformationDirection direction)
        {
            if (transformation == null) return new Point(this);
            double[] p = { X, Y, Z, M };
            XformMath.Transform(transformation, direction, p);
            return new Point(p[0], p[1], p[2], p[3]);
        }

        /// <summary>
        /// This point moved from the source datum to the target datum. For UTM (and the map library's
        /// projection 2) X/Y are easting/northing in the zone; for Geographic they are longitude/latitude.
        /// </summary>
        public Point Project(GeoDbProjection projection, int sourceDatum, int targetDatum, int zone)
        {
            double[] p = { X, Y, Z, M };
            XformMath.Project(projection, (GeoDbDatum)sourceDatum, (GeoDbDatum)targetDatum, zone, p);
            return new Point(p[0], p[1], p[2], p[3]);
        }
    }

    unsafe public partial class XformSpec
    {
        public XformSpec()
        {
            _spec = (global::XformSpec*)NativeEngine.@new(64);
        }

        private void SetProj4CustDefn(string value)
        {
            SetSlot(0, value);
        }

        private void SetProj4CfsDefn(string value)
        {
            SetSlot(4, value);
        }

        /// <summary>Stores a string in one of the two 32-bit string slots, freeing the old one.</summary>
        private void SetSlot(int offset, string value)
        {
            int* slot = (int*)((byte*)_spec + offset);
            if (*slot != 0) NativeEngine.free((void*)(uint)*slot);
            *slot = string.IsNullOrEmpty(value) ? 0 : (int)NativeHeap.LowStr(value);
        }
    }

    public partial class Util
    {
        /// <summary>Carries coordinate arrays through the transformation in place (z may be null).</summary>
        public static void Project(XformSpec transformation, TransformationDirection direction, double[] x, double[] y, double[] z)
        {
            if (transformation == null) return;
            for (int i = 0; i < x.Length; i++)
            {
                double[] p = { x[i], y[i], z != null ? z[i] : 0, 0 };
                XformMath.Transform(transformation, direction, p);
                x[i] = p[0];
                y[i] = p[1];
                if (z != null) z[i] = p[2];
            }
        }

        /// <summary>The path of a special folder (created when asked); hwndOwner and token are not used.</summary>
        public static string GetSpecialFolderPath(IntPtr hwndOwner, FOLDER folder, [MarshalAs(UnmanagedType.U1)] bool create, ValueType token)
        {
            Environment.SpecialFolder special;
            switch (folder)
            {
                case FOLDER.CSIDLPersonal: special = Environment.SpecialFolder.Personal; break;
                case FOLDER.CSIDLCommonAppData: special = Environment.SpecialFolder.CommonApplicationData; break;
                case FOLDER.CSIDLFonts: special = Environment.SpecialFolder.Fonts; break;
                default: special = Environment.SpecialFolder.LocalApplicationData; break;
            }
            string path = Environment.GetFolderPath(special, create ? Environment.SpecialFolderOption.Create : Environment.SpecialFolderOption.None);
            if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), folder.ToString());
            if (create) System.IO.Directory.CreateDirectory(path);
            return path;
        }
    }

    unsafe public partial class Symbology
    {
        private EngSymbology Engine
        {
            get { return EngObject.Of<EngSymbology>(_symbology); }
        }

        private void ReleaseNative()
        {
            if (_symbology == null) return;
            Engine.Unregister();
            NativeEngine.delete(_symbology);
            _symbology = null;
        }

        /// <summary>Adds the symbol shown for a value of a table's symbol attribute.</summary>
        public void AddSymbol(string tableName, string value, ushort code, [MarshalAs(UnmanagedType.U1)] bool customColor, uint color, [MarshalAs(UnmanagedType.U1)] bool customSize, ushort size)
        {
            Engine.Symbols.Add(new object[] { tableName, value, code, customColor, color, customSize, size });
        }
    }

    public partial class DbTableTemp
    {
        private void ReleaseNative()
        {
        }
    }

    public partial class MetadataAttributeInfo
    {
        /// <summary>Name, type and size of the attribute the engine fills for a metadata item.</summary>
        public static MetadataAttributeInfo GetMetadataAttributeInfo(MetadataAttribute attribute)
        {
            MetadataAttributeInfo info = new MetadataAttributeInfo();
            info._attribute = attribute;
            info._cpName = attribute.ToString();
            string name = attribute.ToString();
            info._type = GeoDbAttributeType.Double;
            info._length = 8;
            if (attribute == MetadataAttribute.CreatedBy || attribute == MetadataAttribute.ModifiedBy || name.Contains("Name") || name.Contains("Barcode") || name.Contains("Receiver") || name.Contains("SerialNumber") || name.Contains("STRING") || name.Contains("Tag"))
            {
                info._type = GeoDbAttributeType.Character;
                info._length = 40;
            }
            else if (name.EndsWith("Key") || name.Contains("Project") || name.EndsWith("_Id") || name.EndsWith("_ID"))
            {
                info._type = GeoDbAttributeType.GUID;
                info._length = 16;
            }
            else if (name.Contains("Time") || name.Contains("Date") || name.Contains("TIME") || name.Contains("DATE") || name.EndsWith("On") || name.EndsWith("Utc"))
            {
                info._type = GeoDbAttributeType.Datetime;
            }
            else if (name.Contains("Modified") || name.Contains("Valid") || name.StartsWith("Has") || name == "PostProcessed" || name == "BoreholeCalculated")
            {
                info._type = GeoDbAttributeType.Logical;
                info._length = 1;
            }
            else if (name.Contains("Satellites") || name.Contains("Type") || name.Contains("Mode") || name.Contains("Index") || name.Contains("Week") || name == "DGPSID" || name == "FLAGS")
            {
                info._type = GeoDbAttributeType.Integer;
                info._length = 4;
            }
            return info;
        }
    }
}

namespace GARRALIA.Ole32
{
    public partial class Objbase
    {
        [DllImport("ole32.dll", CharSet = CharSet.Unicode, EntryPoint = "CLSIDFromProgID")]
        private static extern int NativeCLSIDFromProgID(string progId, out Guid clsid);

        /// <summary>
        /// The class id registered for a ProgID; an HRESULT, 0 when found. Where there is no COM
        /// registry (not Windows) every ProgID is unknown: CO_E_CLASSSTRING.
        /// </summary>
        public static int CLSIDFromProgID(string progId, ref Guid clsid)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return unchecked((int)0x800401F3);
            return NativeCLSIDFromProgID(progId, out clsid);
        }
    }
}
