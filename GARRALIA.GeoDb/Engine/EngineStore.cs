// Stand-in for the native GeoDB engine (which is not served): the project's files and the XML
// import. A project lives in <directory>/<name>.gpj, an XML file in the same layout as the import
// XML that 020's XMLWriter writes (Project / Role / GeoDatabase / Tables / <type> / Schema / Entry),
// so Open, Save and Import share one reader and one writer. Check points hold record copies.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Keeps a project's tables, check points and XML form in step: Save builds one XmlDocument
    /// from the whole project, Load and Read rebuild the project from such a document, and
    /// CheckPoint and Revert push and pop per-table record copies on project.CheckPoints.
    /// </summary>
    internal static unsafe class EngStore
    {
        /// <summary>
        /// Errors are raised as COMException with the GeoDB error code as its HResult, so callers
        /// read the code from ErrorCode.
        /// </summary>
        private static COMException Error(GeoDBErrorCodes code, string message)
        {
            return new COMException(message, (int)code);
        }

        /// <summary>
        /// Every feature this class creates, whether new, copied or read, comes from here with its
        /// own NativeHeap block.
        /// </summary>
        internal static EngFeature NewFeature(int type, int zone)
        {
            return new EngFeature(NativeHeap.Alloc(16), type, zone);
        }

        /// <summary>
        /// Cloning Values gives the copy its own slots but shares the value objects themselves. A
        /// feature, when present, becomes a new EngFeature with zero type and zone, whose contents
        /// CopyFrom then takes from the source.
        /// </summary>
        internal static EngRecord CopyRecord(EngRecord r)
        {
            EngRecord copy = new EngRecord { Values = (object[])r.Values.Clone(), Deleted = r.Deleted };
            if (r.Feature != null)
            {
                copy.Feature = NewFeature(0, 0);
                copy.Feature.CopyFrom(r.Feature);
            }
            return copy;
        }

        /// <summary>
        /// A null database keeps the copy in the source's database. Clearing Attributes before
        /// adding leaves the copy with exactly the source's attributes in the same order, which
        /// record Values rely on: Values[i] belongs to Attributes.Items[i], as WriteTable shows.
        /// </summary>
        internal static EngTable CopyTable(EngTable source, EngDatabase database)
        {
            EngTable copy = new EngTable { Database = database ?? source.Database, Name = source.Name, FriendlyName = source.FriendlyName, Type = source.Type, Flags = source.Flags };
            copy.Attributes.Items.Clear();
            foreach (EngAttribute a in source.Attributes.Items)
                copy.Attributes.Add(new EngAttribute { Name = a.Name, FriendlyName = a.FriendlyName, Type = a.Type, Length = a.Length, Decimal = a.Decimal, KeyType = a.KeyType, DefaultValue = a.DefaultValue });
            foreach (EngRecord r in source.Records) copy.Records.Add(CopyRecord(r));
            // Properties are copied after attributes and records, and CopyFor receives the new
            // table rather than the source.
            copy.Properties = source.Properties.CopyFor(copy);
            return copy;
        }

        /// <summary>
        /// Snapshots are keyed by table instance and hold copies, so later edits to the live
        /// records don't reach the check point. Check points stack, and each CheckPoint call needs
        /// one Revert to undo it.
        /// </summary>
        internal static void CheckPoint(EngProject project)
        {
            Dictionary<EngTable, List<EngRecord>> snapshot = new Dictionary<EngTable, List<EngRecord>>();
            foreach (EngDatabase db in project.Databases)
                foreach (EngTable t in db.Tables)
                    snapshot[t] = t.Records.ConvertAll(CopyRecord);
            project.CheckPoints.Push(snapshot);
        }

        /// <summary>
        /// Pops the newest check point and puts its record copies back in place of each table's
        /// current records; with no check point it does nothing.
        /// </summary>
        internal static void Revert(EngProject project)
        {
            if (project.CheckPoints.Count == 0) return;
            // Only tables that existed when the check point was taken are touched, and a table
            // added since keeps its records. The snapshot lists are moved in without another copy,
            // since the popped snapshot is no longer held anywhere.
            foreach (KeyValuePair<EngTable, List<EngRecord>> entry in project.CheckPoints.Pop())
            {
                entry.Key.Records.Clear();
                entry.Key.Records.AddRange(entry.Value);
                // Version rises by one on each restore, marking the table's records as replaced.
                entry.Key.Version++;
            }
        }

        #region Writing
        /// <summary>
        /// Builds the whole project into a fresh document and writes it to project.FilePath,
        /// replacing any file there; Directory.CreateDirectory does nothing when the folder already
        /// exists.
        /// </summary>
        internal static void Save(EngProject project)
        {
            Directory.CreateDirectory(project.Directory);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Project");
            doc.AppendChild(root);
            root.SetAttribute("Name", project.Name);
            root.SetAttribute("UserName", project.UserName);
            root.SetAttribute("DefaultUtmZone", project.DefaultUtmZone.ToString(CultureInfo.InvariantCulture));
            // The area of interest is written as four round-trip numbers in the order MinX MaxY
            // MaxX MinY, separated by single spaces; Read splits on a space and passes them to
            // Rectangle in that same order.
            if (project.Aoi != null)
                root.SetAttribute("Aoi", string.Join(" ", Array.ConvertAll(new[] { project.Aoi.MinX, project.Aoi.MaxY, project.Aoi.MaxX, project.Aoi.MinY }, Text)));
            foreach (EngRole role in project.Roles)
            {
                XmlElement r = Child(root, "Role");
                r.SetAttribute("Name", role.Name);
                // A null password is written as empty, so on reading it comes back as an empty
                // string, not null.
                r.SetAttribute("Password", role.Password ?? "");
                r.SetAttribute("Id", role.Id.ToString());
                foreach (string table in role.Tables) Child(r, "Table").SetAttribute("Name", table);
                foreach (KeyValuePair<string, string> option in role.OptionSets)
                {
                    XmlElement o = Child(r, "OptionSet");
                    o.SetAttribute("Name", option.Key);
                    o.InnerText = option.Value;
                }
            }
            foreach (string link in project.Links) Child(root, "Link").SetAttribute("Name", link);
            // Each summary query is a five-string array of role, database, table, name and query,
            // in the index order Read rebuilds.
            foreach (string[] q in project.SummaryQueries)
            {
                XmlElement e = Child(root, "SummaryQuery");
                e.SetAttribute("Role", q[0]); e.SetAttribute("Database", q[1]); e.SetAttribute("Table", q[2]); e.SetAttribute("Name", q[3]); e.SetAttribute("Query", q[4]);
            }
            foreach (EngDatabase db in project.Databases)
            {
                XmlElement d = Child(root, "GeoDatabase");
                d.SetAttribute("Name", db.Name);
                XmlElement tables = Child(d, "Tables");
                foreach (EngTable t in db.Tables) WriteTable(tables, t);
            }
            // ZOrder is written even when empty and names each layer by database and table name,
            // which Read resolves only after all databases are loaded.
            XmlElement layers = Child(root, "ZOrder");
            foreach (EngTable t in project.ZOrder)
            {
                XmlElement l = Child(layers, "Layer");
                l.SetAttribute("Database", t.Database.Name);
                l.SetAttribute("Table", t.Name);
            }
            doc.Save(project.FilePath);
        }

        private static XmlElement Child(XmlElement parent, string name)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(name);
            parent.AppendChild(e);
            return e;
        }

        /// <summary>
        /// The "R" format with the invariant culture gives text that parses back to the same
        /// double, so saving and reloading keeps coordinates exact in any locale.
        /// </summary>
        private static string Text(double value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The element is named after the GeoDbTableType value and the numeric Type attribute is
        /// written as well; ReadTable prefers the number and falls back to the element name.
        /// </summary>
        private static void WriteTable(XmlElement tables, EngTable t)
        {
            XmlElement e = Child(tables, ((GeoDbTableType)t.Type).ToString());
            e.SetAttribute("Name", t.Name);
            e.SetAttribute("Type", t.Type.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("FriendlyName", t.FriendlyName ?? "");
            e.SetAttribute("Flags", t.Flags.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("LabelAttribute", t.Properties.LabelAttribute ?? "");
            XmlElement schema = Child(e, "Schema");
            foreach (EngAttribute a in t.Attributes.Items)
            {
                // Attributes whose names start with "$$" are left out of the schema.
                if (a.Name.StartsWith("$$")) continue;
                XmlElement ae = Child(schema, "Attribute");
                ae.SetAttribute("Name", a.Name);
                ae.SetAttribute("FriendlyName", a.FriendlyName ?? "");
                ae.SetAttribute("Type", ((int)a.Type).ToString(CultureInfo.InvariantCulture));
                ae.SetAttribute("Length", a.Length.ToString(CultureInfo.InvariantCulture));
                ae.SetAttribute("Decimal", a.Decimal.ToString(CultureInfo.InvariantCulture));
                ae.SetAttribute("KeyType", a.KeyType.ToString());
                if (a.DefaultValue != null) ae.SetAttribute("Default", a.DefaultValue);
            }
            foreach (EngRecord r in t.Records)
            {
                XmlElement entry = Child(e, "Entry");
                if (r.Deleted) entry.SetAttribute("Deleted", "True");
                // A feature without points writes no DiscreteFeature, so after reloading that
                // record has no feature at all.
                if (r.Feature != null && r.Feature.Points.Count > 0)
                {
                    XmlElement f = Child(entry, "DiscreteFeature");
                    f.SetAttribute("Type", r.Feature.Type.ToString(CultureInfo.InvariantCulture));
                    f.SetAttribute("Zone", r.Feature.Zone.ToString(CultureInfo.InvariantCulture));
                    for (int p = 0; p < r.Feature.Parts.Count; p++)
                    {
                        XmlElement part = Child(f, "Part");
                        // Parts[p] is the index of part p's first point and PartCount(p) its
                        // number of points; for example Parts = {0, 3} with PartCount(1) = 2
                        // writes points 0 to 2 into the first Part and 3 to 4 into the second.
                        for (int i = r.Feature.Parts[p]; i < r.Feature.Parts[p] + r.Feature.PartCount(p); i++)
                        {
                            XmlElement pt = Child(part, "Point");
                            double[] c = r.Feature.Points[i];
                            Child(pt, "X").InnerText = Text(c[0]);
                            Child(pt, "Y").InnerText = Text(c[1]);
                            Child(pt, "Z").InnerText = Text(c[2]);
                            Child(pt, "M").InnerText = Text(c[3]);
                        }
                    }
                }
                // Values are matched to attributes by index. Null values are not written, and
                // ReadEntry then leaves that attribute at whatever NewRecord set.
                for (int i = 0; i < r.Values.Length; i++)
                {
                    if (r.Values[i] == null) continue;
                    XmlElement v = Child(entry, "Attribute");
                    v.SetAttribute("Name", t.Attributes.Items[i].Name);
                    v.InnerText = EngAttribute.Format(r.Values[i]);
                }
            }
        }
        #endregion

        #region Reading
        internal static void Load(EngProject project, string file)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(file);
            Read(project, doc);
        }

        /// <summary>Reads a project document (a saved project or an import XML) into the project.</summary>
        internal static void Read(EngProject project, XmlDocument doc)
        {
            XmlElement root = doc.DocumentElement;
            // The root and project name are checked before project.Clear, so a document failing
            // these leaves the project as it was; an error found later, such as a bad role or
            // table, leaves it partly loaded.
            if (root == null || root.Name != "Project") throw Error(GeoDBErrorCodes.E_XML_MISSING_PROJECT, "Missing Project element.");
            string name = root.GetAttribute("Name");
            if (string.IsNullOrEmpty(name)) throw Error(GeoDBErrorCodes.E_XML_INVALID_PROJECT_NAME, "Invalid project name.");
            project.Clear();
            project.Name = name;
            if (root.HasAttribute("UserName")) project.UserName = root.GetAttribute("UserName");
            int zone;
            // A missing or non-integer zone keeps the project's current zone.
            if (int.TryParse(root.GetAttribute("DefaultUtmZone"), out zone)) project.DefaultUtmZone = zone;
            if (root.HasAttribute("Aoi"))
            {
                string[] a = root.GetAttribute("Aoi").Split(' ');
                // Exactly four space-separated invariant numbers are expected: fewer makes the
                // array index throw, and extra ones are ignored.
                project.Aoi = new Rectangle(Num(a[0]), Num(a[1]), Num(a[2]), Num(a[3]));
            }
            // Top-level children are handled in document order, and unlisted element names, ZOrder
            // among them, are skipped here.
            foreach (XmlElement e in Elements(root))
            {
                switch (e.Name)
                {
                    case "Role":
                        {
                            if (string.IsNullOrEmpty(e.GetAttribute("Name"))) throw Error(GeoDBErrorCodes.E_XML_INVALID_ROLE_NAME, "Invalid role name.");
                            EngRole role = new EngRole { Name = e.GetAttribute("Name"), Password = e.GetAttribute("Password") };
                            // Guid's constructor throws FormatException on a malformed Id; without
                            // an Id the role keeps EngRole's own value.
                            if (e.HasAttribute("Id")) role.Id = new Guid(e.GetAttribute("Id"));
                            foreach (XmlElement c in Elements(e))
                            {
                                // A repeated OptionSet name keeps the last value read.
                                if (c.Name == "Table") role.Tables.Add(c.GetAttribute("Name"));
                                else if (c.Name == "OptionSet") role.OptionSets[c.GetAttribute("Name")] = c.InnerText;
                            }
                            project.Roles.Add(role);
                            break;
                        }
                    case "Link":
                        project.Links.Add(e.GetAttribute("Name"));
                        break;
                    case "SummaryQuery":
                        project.SummaryQueries.Add(new[] { e.GetAttribute("Role"), e.GetAttribute("Database"), e.GetAttribute("Table"), e.GetAttribute("Name"), e.GetAttribute("Query") });
                        break;
                    case "GeoDatabase":
                        ReadDatabase(project, e);
                        break;
                }
            }
            // The z-order is resolved after the loop so every GeoDatabase has been read, wherever
            // it sits in the file; layers naming an unknown database or table, or repeating a
            // table, are dropped.
            XmlElement zOrder = root["ZOrder"];
            if (zOrder != null)
            {
                foreach (XmlElement l in Elements(zOrder))
                {
                    EngDatabase db = project.FindDatabase(l.GetAttribute("Database"));
                    EngTable t = db == null ? null : db.FindTable(l.GetAttribute("Table"));
                    if (t != null && !project.ZOrder.Contains(t)) project.ZOrder.Add(t);
                }
            }
            // Every table that isn't data-only and wasn't placed yet is appended in database and
            // table order, so an import with no ZOrder still lists all its layers.
            foreach (EngDatabase db in project.Databases)
                foreach (EngTable t in db.Tables)
                    if (!t.IsDataOnly && !project.ZOrder.Contains(t)) project.ZOrder.Add(t);
        }

        /// <summary>
        /// Skips text, comment and whitespace nodes, so callers see only elements.
        /// </summary>
        private static IEnumerable<XmlElement> Elements(XmlNode parent)
        {
            foreach (XmlNode n in parent.ChildNodes)
                if (n is XmlElement) yield return (XmlElement)n;
        }

        private static double Num(string text)
        {
            return double.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A GeoDatabase whose name matches one already read is merged into it, so tables from both
        /// elements end up in one database.
        /// </summary>
        private static void ReadDatabase(EngProject project, XmlElement e)
        {
            string name = e.GetAttribute("Name");
            if (string.IsNullOrEmpty(name)) throw Error(GeoDBErrorCodes.E_XML_INVALID_DATABASE_NAME, "Invalid database name.");
            EngDatabase db = project.FindDatabase(name);
            if (db == null)
            {
                db = new EngDatabase { Project = project, Name = name };
                project.Databases.Add(db);
            }
            XmlElement tables = e["Tables"];
            // A database without Tables is still created, just empty.
            if (tables == null) return;
            foreach (XmlElement t in Elements(tables)) ReadTable(db, t);
        }

        private static void ReadTable(EngDatabase db, XmlElement e)
        {
            string name = e.GetAttribute("Name");
            if (string.IsNullOrEmpty(name)) throw Error(GeoDBErrorCodes.E_XML_INVALID_TABLE_NAME, "Invalid table name.");
            EngTable table = new EngTable { Database = db, Name = name };
            int type;
            // Saved projects carry a numeric Type; when it is missing or not an integer, the
            // element name is parsed as a GeoDbTableType name, ignoring case.
            if (int.TryParse(e.GetAttribute("Type"), out type)) table.Type = type;
            else
            {
                GeoDbTableType parsed;
                if (!Enum.TryParse(e.Name, true, out parsed)) throw Error(GeoDBErrorCodes.E_XML_INVALID, "Invalid table type: " + e.Name);
                table.Type = (int)parsed;
            }
            if (e.HasAttribute("FriendlyName") && e.GetAttribute("FriendlyName").Length > 0) table.FriendlyName = e.GetAttribute("FriendlyName");
            uint flags;
            if (uint.TryParse(e.GetAttribute("Flags"), out flags)) table.Flags = flags;
            // Properties.Flags mirrors table.Flags here, and again after ReadTableRole changes
            // them.
            table.Properties.Flags = table.Flags;
            table.Properties.LabelAttribute = e.GetAttribute("LabelAttribute");
            XmlElement schema = e["Schema"];
            // A Schema is required even for a table with no attributes, because entries find their
            // attributes through it.
            if (schema == null) throw Error(GeoDBErrorCodes.E_XML_MISSING_SCHEMA, "Missing schema for table " + name);
            foreach (XmlElement a in Elements(schema))
            {
                string attributeName = a.GetAttribute("Name");
                if (string.IsNullOrEmpty(attributeName)) throw Error(GeoDBErrorCodes.E_XML_INVALID_ATTRIBUTE_NAME, "Invalid attribute name.");
                // A repeated attribute name keeps the first definition.
                if (table.Attributes.Find(attributeName) >= 0) continue;
                GeoDbAttributeType attributeType;
                // Enum.TryParse also accepts digits, which is how saved projects write Type;
                // IsDefined then rejects any number that matches no member.
                if (!Enum.TryParse(a.GetAttribute("Type"), true, out attributeType) || !Enum.IsDefined(typeof(GeoDbAttributeType), attributeType))
                    throw Error(GeoDBErrorCodes.E_XML_INVALID_ATTRIBUTE_TYPE, "Invalid type for attribute " + attributeName);
                int length, dec;
                // Length and Decimal fall back to 0 when missing or not integers, since TryParse
                // sets the out value to 0 on failure.
                int.TryParse(a.GetAttribute("Length"), out length);
                int.TryParse(a.GetAttribute("Decimal"), out dec);
                EngAttribute attribute = table.AddAttribute(attributeName, attributeType, length, dec);
                if (a.GetAttribute("FriendlyName").Length > 0) attribute.FriendlyName = a.GetAttribute("FriendlyName");
                GeoDbKeyType keyType;
                if (Enum.TryParse(a.GetAttribute("KeyType"), true, out keyType)) attribute.KeyType = keyType;
                if (a.HasAttribute("Default")) attribute.DefaultValue = a.GetAttribute("Default");
            }
            // Role and Entry children are read after the whole schema, in document order, so every
            // entry can find its attributes. The table joins the database only after its entries,
            // so an error midway leaves it out.
            foreach (XmlElement c in Elements(e))
            {
                if (c.Name == "Role") ReadTableRole(table, c);
                else if (c.Name == "Entry") ReadEntry(table, c);
            }
            db.Tables.Add(table);
        }

        private static void ReadTableRole(EngTable table, XmlElement e)
        {
            // Only a Role without a Name changes the table; named roles are ignored here.
            if (e.GetAttribute("Name").Length > 0) return;
            if (e.GetAttribute("FriendlyName").Length > 0) table.FriendlyName = e.GetAttribute("FriendlyName");
            Func<string, bool> on = n => string.Equals(e.GetAttribute(n), "True", StringComparison.OrdinalIgnoreCase);
            // These flags can only be set here; a false or missing value leaves each flag as it
            // was.
            if (on("ReadOnlyData")) table.Flags |= (uint)TableFlags.READONLY;
            if (on("ReadOnlySchema")) table.Flags |= (uint)TableFlags.RO_SCHEMA;
            if (on("SummaryCreateOnly")) table.Flags |= (uint)TableFlags.SUMMARY_ONLY_CREATE;
            // Visibility can only be cleared, and only by an IsVisible that is present and isn't
            // "True" in any case.
            if (e.HasAttribute("IsVisible") && !on("IsVisible")) table.Flags &= ~(uint)TableFlags.VISIBLE;
            table.Properties.Flags = table.Flags;
            if (e.HasAttribute("LabelAttribute")) table.Properties.LabelAttribute = e.GetAttribute("LabelAttribute");
            if (e.HasAttribute("SummaryAttribute")) table.Properties.SummaryAttributes[1] = e.GetAttribute("SummaryAttribute");
        }

        private static void ReadEntry(EngTable table, XmlElement e)
        {
            EngRecord record = table.NewRecord();
            // Deleted matches only the exact text "True", unlike the case-insensitive role flags;
            // Save writes exactly that text.
            record.Deleted = e.GetAttribute("Deleted") == "True";
            // Children are read in order, and when an entry holds more than one feature element
            // the last one replaces the others.
            foreach (XmlElement c in Elements(e))
            {
                if (c.Name == "Attribute")
                {
                    int index = table.Attributes.Find(c.GetAttribute("Name"));
                    if (index < 0) throw Error(GeoDBErrorCodes.E_XML_INVALID_ATTRIBUTE_NAME, "Unknown attribute " + c.GetAttribute("Name") + " in table " + table.Name);
                    EngAttribute attribute = table.Attributes.Items[index];
                    string text = c.InnerText;
                    bool isText = attribute.Type == GeoDbAttributeType.Character || attribute.Type == GeoDbAttributeType.Memo;
                    // Character and Memo values keep an empty string through Coerce; any other
                    // type with empty text becomes null.
                    record.Values[index] = (text.Length == 0 && !isText) ? null : attribute.Coerce(text);
                }
                else if (c.Name == "BinaryFeature")
                {
                    BinaryFeatureFormat format;
                    // Format must name a BinaryFeatureFormat member. The feature takes the table's
                    // type and zone 0, then Import reads the decoded bytes with the format's
                    // number; text that isn't valid Base64 throws FormatException.
                    if (!Enum.TryParse(c.GetAttribute("Format"), true, out format)) throw Error(GeoDBErrorCodes.E_XML_INVALID_BFEATURE_FORMAT, "Invalid binary feature format.");
                    record.Feature = NewFeature(table.Type, 0);
                    record.Feature.Import((int)format, Convert.FromBase64String(c.InnerText.Trim()));
                }
                else if (c.Name == "DiscreteFeature")
                {
                    int type;
                    // The feature type falls back to the table type when Type is missing or not an
                    // integer, and the zone stays 0 unless Zone parses.
                    record.Feature = NewFeature(int.TryParse(c.GetAttribute("Type"), out type) ? type : table.Type, 0);
                    int zone;
                    if (int.TryParse(c.GetAttribute("Zone"), out zone)) record.Feature.Zone = zone;
                    ReadDiscrete(record.Feature, c);
                }
            }
        }

        private static void ReadDiscrete(EngFeature feature, XmlElement e)
        {
            // Reads the X, Y, Z and M children of a point, leaving a missing one at 0; a point
            // with only X and Y gets z = 0 and m = 0.
            Func<XmlElement, double[]> point = p =>
            {
                double[] c = new double[4];
                string[] names = { "X", "Y", "Z", "M" };
                for (int i = 0; i < 4; i++) if (p[names[i]] != null) c[i] = Num(p[names[i]].InnerText);
                return c;
            };
            // Coordinates placed directly under the feature element make a one-point feature
            // through AddPart.
            if (e["X"] != null)
            {
                double[] c = point(e);
                feature.AddPart(c[0], c[1], c[2], c[3]);
                return;
            }
            // Each Part element feeds its points to the next part index, starting at 0. Loose
            // Point elements always go to part 0, so mixed with Part elements they join the first
            // part.
            int part = 0;
            foreach (XmlElement c in Elements(e))
            {
                if (c.Name == "Part")
                {
                    foreach (XmlElement p in Elements(c))
                    {
                        double[] xyzm = point(p);
                        feature.AddVertex(part, xyzm[0], xyzm[1], xyzm[2], xyzm[3]);
                    }
                    part++;
                }
                else if (c.Name == "Point")
                {
                    double[] xyzm = point(c);
                    feature.AddVertex(0, xyzm[0], xyzm[1], xyzm[2], xyzm[3]);
                }
            }
        }
        #endregion
    }
}
