/*
 * Exports the export databases of a TransferDef to one XML document: the project and its roles,
 * then each database's tables with schema, per-role display settings and row data. Every public
 * Write overload funnels into the private Write. The file overloads open a UTF-8 StreamWriter and
 * pass the file's directory, so forms libraries are also written next to the output as .sfb files;
 * the TextWriter overloads pass null and skip them. The private Write validates, asks the
 * TransferDef to build a transfer set that picks the rows per table, and then streams XML.
 * CancelWrite is polled between tables and rows, WriteStatusUpdated reports progress, and
 * WriteFinished is raised on every exit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using GARRALIA.DataInterchange.Base;
using GARRALIA.GeoDb;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
    /// <summary>
    /// XMLWriter
    /// </summary>
    public class XMLWriter : ICommandlineXmlWriter
    {
        /// <summary>
        /// Source of the roles, databases, tables and validation; it is used for every write and
        /// never replaced after construction.
        /// </summary>
        private TransferDef _transferDef;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="transferDefinition">The information to be used to populate the XML file.</param>
        public XMLWriter(TransferDef transferDefinition)
        {
            _transferDef = transferDefinition;
        }
        #region Writing
        #region Events
        /// <summary>
        /// Polled before each table and each row; setting it during a write makes Write return
        /// early. Write resets it to false only when WriteStatusUpdated has a subscriber.
        /// </summary>
        public bool CancelWrite;
        /// <summary>
        /// Raised once at the start and once per table, with the same Status object each time,
        /// mutated between calls.
        /// </summary>
        public event OperationStatusUpdatedHandler WriteStatusUpdated;
        /// <summary>
        /// Raised from the outer finally, so it fires after success, a validation failure, a cancel
        /// or an exception.
        /// </summary>
        public event OperationFinishedHandler WriteFinished;
        #endregion
        /// <summary>
        /// No area of interest is passed (null), and forceDiscrete becomes forceBlobsToDiscrete.
        /// </summary>
        public void Write(TransferSet preSelectedKeys, IDictionary<String, String> filterValues, GARRALIA.Project.TransferDefExportType exportType, String outputFileName, bool forceDiscrete)
        {
            this.Write(preSelectedKeys, outputFileName, null, filterValues, exportType, forceDiscrete);
        }
        /// <summary>
        /// Same as the next overload with blobs kept in each table's own storage type.
        /// </summary>
        public void Write(TransferSet preSelectedKeys, String outputFileName, GARRALIA.GeoDb.Rectangle llwgs84aoi, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType)
        {
            this.Write(preSelectedKeys, outputFileName, llwgs84aoi, filterValues, exportType, false);
        }
        /// <summary>
        /// Overwrites the file (append is false) and passes its directory as the place where forms
        /// libraries are written.
        /// </summary>
        public void Write(GARRALIA.DataInterchange.Base.TransferSet preSelectedKeys, String outputFileName, GARRALIA.GeoDb.Rectangle llwgs84aoi, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType, bool forceBlobsToDiscrete)
        {
            using (StreamWriter tw = new StreamWriter(outputFileName, false, System.Text.Encoding.UTF8))
            {
                this.Write(preSelectedKeys, tw, llwgs84aoi, filterValues, exportType, forceBlobsToDiscrete, Path.GetDirectoryName(outputFileName));
            }
        }
        /// <summary>
        /// Writes to a caller-supplied writer with blobs left in their table storage type and no
        /// forms library files.
        /// </summary>
        public void Write(GARRALIA.DataInterchange.Base.TransferSet preSelectedKeys, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType, TextWriter tw, GARRALIA.GeoDb.Rectangle llwgs84aoi)
        {
            this.Write(preSelectedKeys, tw, llwgs84aoi, filterValues, exportType, false);
        }
        /// <summary>
        /// A null forms path means forms libraries are not written to disk.
        /// </summary>
        public void Write(GARRALIA.DataInterchange.Base.TransferSet preSelectedKeys, TextWriter tw, GARRALIA.GeoDb.Rectangle llwgs84aoi, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType, bool forceBlobsToDiscrete)
        {
            this.Write(preSelectedKeys, tw, llwgs84aoi, filterValues, exportType, forceBlobsToDiscrete, null);
        }
        /// <summary>
        /// Produces Project &gt; Role*, GeoDatabase &gt; Tables &gt; table element &gt; Schema,
        /// Role and Entry elements. A non-null outputFormsPath also writes forms library files.
        /// </summary>
        private void Write(GARRALIA.DataInterchange.Base.TransferSet preSelectedKeys, TextWriter tw, GARRALIA.GeoDb.Rectangle llwgs84aoi, IDictionary<string, string> filterValues, GARRALIA.Project.TransferDefExportType exportType, bool forceBlobsToDiscrete, String outputFormsPath)
        {
            try
            {
                Status status = new Status();
                // Progress is only built up and sent when someone listens.
                if (this.WriteStatusUpdated != null)
                {
                    this.CancelWrite = false;
                    status.Message = "Exporting XML";
                    status.ProgressTotal = 100;
                    status.ProgressValue = 0;
                    this.WriteStatusUpdated(status);
                }

                try
                {
                    // A failed validation writes a plain text line instead of XML and returns.
                    // Validate is called a second time to build the message.
                    if (this._transferDef.Validate().ValidationFailed)
                    {
                        tw.WriteLine("Could not write data.  Validation Failed: " + this._transferDef.Validate().ToString());
                        return;
                    }
                }
                catch (Exception e)
                {
                    // Validation errors and errors writing that line are rethrown with this
                    // message and the original as the inner exception.
                    throw new Exception("Error validating transfer definition or writing validation errors file.", e);
                }

                // The manifest maps each table to the transfer list that GetDataReader uses below;
                // the area of interest, preselected keys, filter values and export type all shape
                // it.
                TransferSet manifest = _transferDef.BuildTransferSet.Invoke(new GARRALIA.DataInterchange.Base.TransferDef.BuildTransferSetArgs(llwgs84aoi, preSelectedKeys, filterValues, exportType));

                // Declared outside the try so the finally block can close it if writing stops part
                // way.
                XmlTextWriter xmloutput = null;
                try
                {
                    xmloutput = new XmlTextWriter(tw);
                    xmloutput.Formatting = Formatting.Indented;
                    xmloutput.WriteStartDocument();
                    xmloutput.WriteComment("XML " + this._transferDef.ProjectName + " for import into " + Configuration.OEM.MobileName);
                    xmloutput.WriteComment("(c) 2006 - " + DateTime.Now.Year.ToString() + ", Contoso Mapping Ltd, Example City");
                    xmloutput.WriteStartElement("Project");
                    xmloutput.WriteAttributeString("Name", this._transferDef.ProjectName);
                    // ExportDate uses DateTime.ToString with no format, so its text follows the
                    // current culture.
                    xmloutput.WriteAttributeString("ExportDate", DateTime.Now.ToString());
                    foreach (Role role in this._transferDef.Roles)
                    {
                        // The "Default" role is not listed at project level; it still appears per
                        // table with an empty name.
                        if (role.Name != "Default")
                        {
                            xmloutput.WriteStartElement("Role");
                            xmloutput.WriteAttributeString("Name", role.Name);
                            xmloutput.WriteAttributeString("Password", role.Password);
                            xmloutput.WriteEndElement();
                        }
                    }

                    if (outputFormsPath != null)
                    {
                        foreach (Base.FormsLibrary fl in this._transferDef.FormsLibraries)
                        {
                            string xmlOutputPath = Path.Combine(outputFormsPath, fl.Name + ".sfb");
                            // An existing .sfb file with the same name is left untouched, so a
                            // library already on disk is not overwritten.
                            if (!File.Exists(xmlOutputPath))
                            {
                                File.WriteAllText(xmlOutputPath, fl.Text);
                            }
                        }
                    }

                    // Databases sharing a CPName are merged into one GeoDatabase element, and the
                    // SortedList orders them by name. For example, two databases named "Survey"
                    // with 3 and 2 export tables give one "Survey" entry with a count of 5.
                    SortedList<string, int> dbs = new SortedList<string, int>();
                    foreach (Database db in this._transferDef.ExportDatabases)
                    {
                        if (!dbs.ContainsKey(db.CPName))
                        {
                            dbs.Add(db.CPName, db.ExportTables.Count);
                        }
                        else
                        {
                            dbs[db.CPName] = dbs[db.CPName] + db.ExportTables.Count;
                        }
                    }

                    foreach (KeyValuePair<string, int> dbAndCount in dbs)
                    {
                        xmloutput.WriteStartElement("GeoDatabase");
                        xmloutput.WriteAttributeString("Name", dbAndCount.Key);

                        Database firstDb = this._transferDef.ExportDatabases.Find(dbAndCount.Key)[0];

                        xmloutput.WriteStartElement("Tables");

                        // Progress total is the merged table count of the current group.
                        status.ProgressTotal = dbAndCount.Value;

                        // Every database under this CPName contributes its tables to the one
                        // Tables element.
                        foreach (Database db in this._transferDef.ExportDatabases.Find(dbAndCount.Key))
                        {
                            foreach (ITable table in db.ExportTables)
                            {
                                if (this.CancelWrite)
                                {
                                    return;
                                }

                                if (this.WriteStatusUpdated != null)
                                {
                                    status.Message = "Transferring table: " + table.Name;
                                    status.ProgressValue++;
                                    this.WriteStatusUpdated(status);
                                }

                                // The element name is the table's type enum name, so point, line
                                // and attribute tables get different element names.
                                xmloutput.WriteStartElement(table.Type.ToString());
                                xmloutput.WriteAttributeString("Name", table.CPName);

                                xmloutput.WriteStartElement("Schema");
                                foreach (IAttribute att in table.ExportAttributes)
                                {
                                    // Spatial and extension attributes are left out of the schema;
                                    // the row loop below applies the same filter.
                                    if (att.SpatialAttributeType == SpatialAttributeType.None && !att.IsExtensionAttribute)
                                    {
                                        try
                                        {
                                            // Reading the data type before opening the element
                                            // means an UnknownMidaLiaDataTypeException leaves no
                                            // half-written Attribute element behind.
                                            string midaLiaType = att.MidaLiaDataType.ToString();
                                            xmloutput.WriteStartElement("Attribute");
                                            xmloutput.WriteAttributeString("Name", att.CPName);
                                            if (att.Alias != null && att.Alias.Length > 0)
                                            {
                                                xmloutput.WriteAttributeString("FriendlyName", att.Alias);
                                            }
                                            xmloutput.WriteAttributeString("Type", midaLiaType);

                                            xmloutput.WriteAttributeString("Length", att.Length.ToString());
                                            xmloutput.WriteAttributeString("Decimal", att.DecimalLength.ToString());
                                            xmloutput.WriteAttributeString("AllowNull", att.AllowDBNull.ToString());
                                            xmloutput.WriteAttributeString("AutoNumber", att.IsAutoIncrement.ToString());

                                            if (att.KeyType != GeoDbKeyType.None)
                                            {
                                                // KeyType is written only for key attributes.
                                                xmloutput.WriteAttributeString("KeyType", att.KeyTypeString);
                                            }

                                            xmloutput.WriteEndElement();
                                        }
                                        catch (Base.UnknownMidaLiaDataTypeException)
                                        {
                                            // An attribute whose type has no mapping is left out
                                            // of the schema and marked as not exported.
                                            att.Export = false;
                                        }
                                    }
                                }
                                xmloutput.WriteEndElement();

                                foreach (Role role in this._transferDef.Roles)
                                {
                                    if (role.Contains(table))
                                    {
                                        // Only roles that contain this table get a Role element
                                        // under it.
                                        GARRALIA.DataInterchange.Base.TableRole tableRole = role[table];
                                        xmloutput.WriteStartElement("Role");
                                        // Here the Default role is written with an empty name.
                                        xmloutput.WriteAttributeString("Name", (role.Name == "Default" ? "" : role.Name));
                                        xmloutput.WriteAttributeString("FriendlyName", tableRole.FriendlyName);
                                        xmloutput.WriteAttributeString("ReadOnlySchema", tableRole.ReadOnlySchema.ToString());
                                        xmloutput.WriteAttributeString("ReadOnlyData", tableRole.ReadOnlyData.ToString());
                                        xmloutput.WriteAttributeString("SummaryCreateOnly", tableRole.SummaryOnlyCreate.ToString());
                                        // Only the summary attribute at index 1 is written, and
                                        // only when it is set.
                                        if (tableRole.SummaryAttributes[1] != null)
                                        {
                                            xmloutput.WriteAttributeString("SummaryAttribute", tableRole.SummaryAttributes[1].Name);
                                        }

                                        // The goto cases make each geometry level add its settings
                                        // and then fall into the simpler level: polygon overlays
                                        // write Filled/FillColor, then LineStyle, then the point
                                        // settings; lines write LineStyle and the point settings;
                                        // points and areas write only the point settings; any
                                        // other type writes none.
                                        switch (table.Type)
                                        {
                                            case GeoDbTableType.PolygonOverlay:
                                            case GeoDbTableType.PolygonOverlayM:
                                            case GeoDbTableType.PolygonOverlayZ:
                                                if (tableRole.Filled)
                                                {
                                                    xmloutput.WriteAttributeString("Filled", "True");
                                                }

                                                xmloutput.WriteAttributeString("FillColor", CustomConversions.ColorToHexColor(tableRole.FillColor));
                                                goto case GeoDbTableType.Line;
                                            case GeoDbTableType.Line:
                                            case GeoDbTableType.LineM:
                                            case GeoDbTableType.LineZ:
                                                xmloutput.WriteAttributeString("LineStyle", tableRole.LineStyleString);
                                                goto case GeoDbTableType.Point;
                                            case GeoDbTableType.Point:
                                            case GeoDbTableType.PointM:
                                            case GeoDbTableType.PointZ:
                                            case GeoDbTableType.Area:
                                            case GeoDbTableType.AreaM:
                                            case GeoDbTableType.AreaZ:
                                                xmloutput.WriteAttributeString("IsVisible", tableRole.IsVisible.ToString());

                                                // Zero thresholds and a zero display width are left
                                                // out rather than written as 0.
                                                if (tableRole.DisplayThreshold != 0)
                                                {
                                                    xmloutput.WriteAttributeString("DisplayThreshold", tableRole.DisplayThreshold.ToString());
                                                }

                                                if (tableRole.DisplayLowerThreshold != 0)
                                                {
                                                    xmloutput.WriteAttributeString("DisplayLowerThreshold", tableRole.DisplayLowerThreshold.ToString());
                                                }

                                                // LabelThreshold is written for 0 and above, so only
                                                // a negative value omits it.
                                                if (tableRole.LabelThreshold >= 0)
                                                {
                                                    xmloutput.WriteAttributeString("LabelThreshold", tableRole.LabelThreshold.ToString());
                                                }
                                                if (tableRole.LabelAttribute != null)
                                                {
                                                    xmloutput.WriteAttributeString("LabelAttribute", tableRole.LabelAttribute.Name);
                                                }

                                                if (tableRole.DisplayWidth != 0)
                                                {
                                                    xmloutput.WriteAttributeString("DisplayWidth", tableRole.DisplayWidth.ToString());
                                                }
                                                xmloutput.WriteAttributeString("DisplayColor", CustomConversions.ColorToHexColor(tableRole.DisplayColor));
                                                break;
                                            default:
                                                break;
                                        }
                                        // The forms library is named once, then each form in the
                                        // role's list with its index in the library and whether it
                                        // is the default.
                                        if (tableRole.Forms.FormsLibrary != null)
                                        {
                                            xmloutput.WriteStartElement("FormsLibrary");
                                            xmloutput.WriteAttributeString("Name", tableRole.Forms.FormsLibrary.Name);
                                            foreach (string formname in tableRole.Forms)
                                            {
                                                xmloutput.WriteStartElement("Form");
                                                xmloutput.WriteAttributeString("Name", formname);
                                                xmloutput.WriteAttributeString("Index", tableRole.Forms.FormsLibrary[formname].Index.ToString());
                                                xmloutput.WriteAttributeString("IsDefault", (formname == tableRole.Forms.DefaultForm).ToString());
                                                xmloutput.WriteEndElement();
                                            }

                                            xmloutput.WriteEndElement();
                                        }
                                        xmloutput.WriteEndElement();
                                    }
                                }

                                // Any failure reading or writing this table's rows is rethrown
                                // with the table name attached.
                                try
                                {
                                    IDataReader reader = table.GetDataReader(manifest[table]);
                                    while (reader.Next())
                                    {
                                        // Cancelling mid-table returns from inside the open Entry
                                        // sequence; the finally blocks still close the writer and
                                        // raise WriteFinished.
                                        if (this.CancelWrite)
                                        {
                                            return;
                                        }

                                        TransferDefRow row = reader.Row;

                                        xmloutput.WriteStartElement("Entry");

                                        // A geometry element is written only for spatial tables
                                        // and only when the row's feature is not null;
                                        // attribute-only rows get just Attribute children.
                                        if (table.Type != GeoDbTableType.None && !row.Feature.IsNull)
                                        {
                                            Feature feature = row.Feature;

                                            FeatureStorageType storageType;

                                            // Forcing only chooses the element name here; what
                                            // goes inside is decided by the table's own storage
                                            // type below.
                                            if (forceBlobsToDiscrete)
                                            {
                                                storageType = FeatureStorageType.Discrete;
                                            }
                                            else
                                            {
                                                storageType = table.FeatureStorageType;
                                            }

                                            switch (storageType)
                                            {
                                                case FeatureStorageType.Binary:
                                                    xmloutput.WriteStartElement("BinaryFeature");
                                                    xmloutput.WriteAttributeString("Format", table.BinaryFeatureFormatString);
                                                break;
                                                case FeatureStorageType.Discrete:
                                                    xmloutput.WriteStartElement("DiscreteFeature");
                                                break;
                                                default:
                                                    // With forcing off, a storage type other than Binary
                                                    // or Discrete stops the export through the
                                                    // table-level catch.
                                                    throw new InvalidDataException("Non-Data table missing feature type indication");
                                            }

                                            // Content is converted only for non-discrete tables
                                            // while forcing is on. A Binary table with forcing on
                                            // gets a DiscreteFeature element with coordinates
                                            // taken from the geometry; a Discrete table goes to
                                            // the else branch in either case.
                                            if (table.FeatureStorageType != FeatureStorageType.Discrete && forceBlobsToDiscrete != false)
                                            {
                                                // This binary data is not in discrete form, but you are forcing it to be.  Convert to discrete.
                                                if ((feature.Type & GeoDbFeatureType.Point) == GeoDbFeatureType.Point)
                                                {
                                                    Point p = feature.GetPoint(0);
                                                    xmloutput.WriteElementString("X", p.X.ToString());
                                                    xmloutput.WriteElementString("Y", p.Y.ToString());
                                                    // Not all add-ons pass M and Z in discrete format.
                                                    if ((table.Type & GeoDbTableType.AttributeM) == GeoDbTableType.AttributeM)
                                                    {
                                                        xmloutput.WriteElementString("M", p.M.ToString());
                                                    }
                                                    if ((table.Type & GeoDbTableType.AttributeZ) == GeoDbTableType.AttributeZ)
                                                    {
                                                        xmloutput.WriteElementString("Z", p.Z.ToString());
                                                    }
                                                }
                                                else if ((feature.Type & GeoDbFeatureType.MultiPoint) == GeoDbFeatureType.MultiPoint)
                                                {
                                                    // Each multipoint vertex gets its own Point element.
                                                    for (int i = 0; i < feature.NumPoints; i++)
                                                    {
                                                        Point p = feature.GetPoint(i);
                                                        xmloutput.WriteStartElement("Point");
                                                        xmloutput.WriteElementString("X", p.X.ToString());
                                                        xmloutput.WriteElementString("Y", p.Y.ToString());
                                                        // Not all add-ons pass M and Z in discrete format.
                                                        if ((table.Type & GeoDbTableType.AttributeM) == GeoDbTableType.AttributeM)
                                                        {
                                                            xmloutput.WriteElementString("M", p.M.ToString());
                                                        }

                                                        if ((table.Type & GeoDbTableType.AttributeZ) == GeoDbTableType.AttributeZ)
                                                        {
                                                            xmloutput.WriteElementString("Z", p.Z.ToString());
                                                        }
                                                        xmloutput.WriteEndElement();
                                                    }
                                                }
                                                else if ((feature.Type & GeoDbFeatureType.LineSegment) == GeoDbFeatureType.LineSegment || (feature.Type & GeoDbFeatureType.Polygon) == GeoDbFeatureType.Polygon)
                                                {
                                                    // Lines and polygons are written as one Part element
                                                    // per part, each holding that part's vertices as
                                                    // Point elements.
                                                    for (int part = 0; part < feature.NumParts; part++)
                                                    {
                                                        xmloutput.WriteStartElement("Part");
                                                        for (int i = 0; i < feature.GetNumPointsInPart(part); i++)
                                                        {
                                                            Point p = feature.GetPoint(part, i);
                                                            xmloutput.WriteStartElement("Point");
                                                            xmloutput.WriteElementString("X", p.X.ToString());
                                                            xmloutput.WriteElementString("Y", p.Y.ToString());
                                                            // Not all add-ons pass M and Z in discrete format.
                                                            if ((table.Type & GeoDbTableType.AttributeM) == GeoDbTableType.AttributeM)
                                                            {
                                                                xmloutput.WriteElementString("M", p.M.ToString());
                                                            }
                                                            if ((table.Type & GeoDbTableType.AttributeZ) == GeoDbTableType.AttributeZ)
                                                            {
                                                                xmloutput.WriteElementString("Z", p.Z.ToString());
                                                            }
                                                            xmloutput.WriteEndElement();
                                                        }
                                                        xmloutput.WriteEndElement();
                                                    }
                                                }
                                                else
                                                {
                                                    // An unrecognised geometry type is logged and leaves
                                                    // the DiscreteFeature element empty, and the export
                                                    // continues.
                                                    Logger.LogError("Invalid feature type -- XML Writer: " + feature.Type.ToString());
                                                }
                                            }
                                            else
                                            {
                                                switch (table.FeatureStorageType)
                                                {
                                                    case FeatureStorageType.Binary:
                                                        // Binary geometry is exported in the table's format
                                                        // and transformation and written as base64 text.
                                                        xmloutput.WriteString(Convert.ToBase64String(feature.ExportBinary(table.BinaryFeatureFormat, table.SpatialTransformationToApply)));
                                                        break;
                                                    case FeatureStorageType.Discrete:
                                                        // A discrete table writes only the first vertex, as
                                                        // X, Y and M/Z elements when the flags are set.
                                                        xmloutput.WriteElementString("X", feature.GetX(0).ToString());
                                                        xmloutput.WriteElementString("Y", feature.GetY(0).ToString());
                                                        // Not all add-ons pass M and Z in discrete format.
                                                        if ((table.Type & GeoDbTableType.AttributeM) == GeoDbTableType.AttributeM)
                                                        {
                                                            xmloutput.WriteElementString("M", feature.GetM(0).ToString());
                                                        }
                                                        if ((table.Type & GeoDbTableType.AttributeZ) == GeoDbTableType.AttributeZ)
                                                        {
                                                            xmloutput.WriteElementString("Z", feature.GetZ(0).ToString());
                                                        }
                                                        break;
                                                    default:
                                                        throw new InvalidDataException("Unknown feature storage type.");
                                                }
                                            }

                                            // Closes the BinaryFeature or DiscreteFeature element
                                            // opened above.
                                            xmloutput.WriteEndElement();
                                        }

                                        foreach (IAttribute att in row)
                                        {
                                            if (att.SpatialAttributeType == SpatialAttributeType.None && !att.IsExtensionAttribute)
                                            {
                                                string value = row.GetMidaLiaString(att);
                                                xmloutput.WriteStartElement("Attribute");
                                                xmloutput.WriteAttributeString("Name", att.CPName);
                                                // Image file attributes also carry an Extension
                                                // attribute read from the row's companion extension
                                                // attribute, or "UNK" when the row lacks that
                                                // attribute or its value is null.
                                                if (att.MidaLiaDataType == GeoDbAttributeType.FeatureImageFile)
                                                {
                                                    if (att.AttachmentExtensionAttribute == null)
                                                    {
                                                        // An image file attribute with no companion
                                                        // extension attribute configured stops the export of
                                                        // this table.
                                                        throw new UnexpectedException("Validation error: extension attribute is null.");
                                                    }
                                                    string extension;
                                                    if (!row.Contains(att.AttachmentExtensionAttribute))
                                                    {
                                                        extension = "UNK";
                                                    }
                                                    else
                                                    {
                                                        extension = row.GetMidaLiaString(att.AttachmentExtensionAttribute);
                                                    }
                                                    if (extension == null)
                                                    {
                                                        extension = "UNK";
                                                    }
                                                    xmloutput.WriteAttributeString("Extension", extension);
                                                }
                                                // Value text is written after the attributes;
                                                // WriteString escapes markup characters.
                                                xmloutput.WriteString(value);
                                                xmloutput.WriteEndElement();

                                            }
                                        }
                                        xmloutput.WriteEndElement();
                                    }
                                }
                                catch (Exception ie)
                                {
                                    throw new Exception("Error writing table data for table: " + table.Name, ie);
                                }


                                // Closes the table element opened with the table's type name.
                                xmloutput.WriteEndElement();
                            }
                        }

                        // Closes Tables, then the GeoDatabase element, for this CPName group.
                        xmloutput.WriteEndElement();
                        xmloutput.WriteEndElement();
                    }

                    xmloutput.WriteEndElement();
                    xmloutput.WriteEndDocument();

                    // XmlTextWriter.Close also closes the underlying TextWriter, so a caller's
                    // writer cannot be used after a completed export.
                    xmloutput.Close();
                }
                catch (Exception e)
                {
                    // Errors already wrapped per table are wrapped once more here.
                    throw new Exception("Error exporting XML.", e);
                }
                finally
                {
                    // After an early return or an exception, the writer and with it the TextWriter
                    // are still closed.
                    if (xmloutput != null && xmloutput.WriteState != WriteState.Closed)
                    {
                        xmloutput.Close();
                    }
                }
            }
            finally
            {
                // Raised even when validation failed or the write was cancelled, so listeners
                // cannot use it alone to detect success.
                if (this.WriteFinished != null)
                {
                    this.WriteFinished();
                }
            }
        }
        #endregion
    }
}
