/*
 * Exports one table from a reader into a fixed-layout binary .gdt attribute file and, for spatial
 * tables, into a .shc shape file and a .sci spatial index as well. All three files are named after
 * the table and placed in a chosen directory. StreamToFileImp first computes a record layout: a
 * reserved byte, the record ID, the flags, one slot per non-spatial attribute, then a null-bit
 * vector. It keeps that layout in instance fields, which RowToBytes reads for every row. It then
 * writes the headers, a default row, one record per reader row with matching shape and index
 * entries, end markers and attribute descriptors, and finally seeks back to patch the counts and
 * extents. Memo and image values are saved as separate files under the export directory and
 * referenced from the record by a counter and a GUID.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using GARRALIA.DataInterchange;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;
using GARRALIA.Util.Async;
using File = System.IO.File;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Streams a DB table to GDT, SHC and SCI files
    /// </summary>
    public class DbTableStreamer
    {
        /// <summary>
        /// Bundles the rows to read and the output directory so they can travel as the single
        /// argument of the wrapped StreamToFile call.
        /// </summary>
        public class StreamArgs
        {
            /// <summary>
            /// Passed to the table's GetDataReader to choose which rows are exported.
            /// </summary>
            public TableTransferList TransferList;

            /// <summary>
            /// Target directory
            /// </summary>
            public string Directory;

            /// <summary>
            /// Initialize an instance
            /// </summary>
            /// <param name="transferList"></param>
            /// <param name="directory"></param>
            public StreamArgs(TableTransferList transferList, string directory)
            {
                this.TransferList = transferList;
                this.Directory = directory;
            }
        }

        #region File structs
        #region GeoDb2004

        /// <summary>
        /// Fixed 56-byte header at the start of the .gdt file; it is written once before the
        /// records and rewritten in place if the number of written records differs from the
        /// reader's row count.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 56)]
        struct GDTHeader2004
        {
            [FieldOffset(0)]
            public UInt32 fileCode;
            [FieldOffset(4)]
            public UInt32 version;
            [FieldOffset(8)]
            public Int32 year;
            [FieldOffset(12)]
            public Int32 month;
            [FieldOffset(16)]
            public Int32 day;
            [FieldOffset(20)]
            public Int32 secondOfDay;
            /// <summary>
            /// A new GUID is generated for every export.
            /// </summary>
            [FieldOffset(24)]
            public Guid schemaID;
            [FieldOffset(40)]
            public Int32 numAttributes;
            [FieldOffset(44)]
            public Int32 maxRecords;
            [FieldOffset(48)]
            public UInt32 recordLength;
            [FieldOffset(52)]
            public Int32 numRecords;
        }

        /// <summary>
        /// One 56-byte descriptor per record slot, written after all records; each is followed by
        /// the UTF-8 name and alias, each ending in a zero byte.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 56)]
        struct GDTAttributeDescriptor2004
        {
            [FieldOffset(0)]
            public int attributeNum;
            [FieldOffset(4)]
            public Guid attributeID;
            [FieldOffset(20)]
            public UInt32 type;
            [FieldOffset(24)]
            public int length;
            [FieldOffset(28)]
            public int dec;
            [FieldOffset(32)]
            public int keyType;
            /// <summary>
            /// A fixed buffer, so the struct needs an unsafe context.
            /// </summary>
            [FieldOffset(36)]
            public unsafe fixed byte dbfName[12];
            [FieldOffset(48)]
            public int nameLength;
            [FieldOffset(52)]
            public int fnameLength;
        }

        /// <summary>
        /// 96-byte header of the .shc file; its extent fields are still zero when it is first
        /// written and are filled in by a second write at the end, once all feature extents are
        /// known.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 96)]
        struct SHCHeader2004
        {
            [FieldOffset(0)]
            public UInt32 fileCode;
            [FieldOffset(4)]
            public UInt32 version;
            [FieldOffset(8)]
            public Int32 year;
            [FieldOffset(12)]
            public Int32 month;
            [FieldOffset(16)]
            public Int32 day;
            [FieldOffset(20)]
            public Int32 secondOfDay;
            [FieldOffset(24)]
            public UInt32 fileFeatureType;
            [FieldOffset(28)]
            public Int32 masterDatum;
            [FieldOffset(32)]
            public Double xMin;
            [FieldOffset(40)]
            public Double yMin;
            [FieldOffset(48)]
            public Double xMax;
            [FieldOffset(56)]
            public Double yMax;
            [FieldOffset(64)]
            public Double zMin;
            [FieldOffset(72)]
            public Double zMax;
            [FieldOffset(80)]
            public Double mMin;
            [FieldOffset(88)]
            public Double mMax;
        }

        /// <summary>
        /// 36-byte header placed before each feature's geometry in the .shc file; a copy with
        /// recordNum -1 also marks the end of the file.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 36)]
        struct SHCRecordHeader2004
        {
            [FieldOffset(0)]
            public Int32 recordNum;
            [FieldOffset(4)]
            public UInt32 featureType;
            [FieldOffset(8)]
            public Guid featureID;
            [FieldOffset(24)]
            public Int32 numParts;
            [FieldOffset(28)]
            public Int32 numPoints;
            [FieldOffset(32)]
            public Int32 numVertexIDs;
        }

        /// <summary>
        /// 92-byte .sci header; unlike the .shc header it has no datum field, so its doubles start
        /// at offset 28 and are packed without 8-byte alignment.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 92)]
        struct SCIHeader
        {
            [FieldOffset(0)]
            public UInt32 fileCode;
            [FieldOffset(4)]
            public UInt32 version;
            [FieldOffset(8)]
            public Int32 year;
            [FieldOffset(12)]
            public Int32 month;
            [FieldOffset(16)]
            public Int32 day;
            [FieldOffset(20)]
            public Int32 secondOfDay;

            /// <summary>
            /// The primary feature type of the file, the same value as given
            /// for the SHC record header.
            /// </summary>
            [FieldOffset(24)]
            public UInt32 fileFeatureType;

            [FieldOffset(28)]
            public Double xMin;
            [FieldOffset(36)]
            public Double yMin;
            [FieldOffset(44)]
            public Double xMax;
            [FieldOffset(52)]
            public Double yMax;
            [FieldOffset(60)]
            public Double zMin;
            [FieldOffset(68)]
            public Double zMax;
            [FieldOffset(76)]
            public Double mMin;
            [FieldOffset(84)]
            public Double mMax;
        }

        /// <summary>
        /// 44-byte .sci entry per written feature, holding its bounding box and the .shc offset
        /// where its record header begins.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 44)]
        struct SCIRecord
        {
            [FieldOffset(0)]
            public UInt32 fileCode;
            [FieldOffset(4)]
            public Int32 recordNum;
            [FieldOffset(8)]
            public Double xMin;
            [FieldOffset(16)]
            public Double yMin;
            [FieldOffset(24)]
            public Double xMax;
            [FieldOffset(32)]
            public Double yMax;
            /// <summary>
            /// Taken from the .shc file pointer before the feature's record header is written, so
            /// it points at that header.
            /// </summary>
            [FieldOffset(40)]
            public UInt32 shcOffset;
        }
        #endregion

        /// <summary>
        /// Magic values written as the first field of each header and again as the last four bytes
        /// of each file; the .sci file also repeats its code in every index entry.
        /// </summary>
        private const UInt32 GDT_FILECODE = 3688618971;
        private const UInt32 SHC_FILECODE = 4244438268;
        private const UInt32 SCI_FILECODE = 4059165169;

        /// <summary>
        /// Synthetic attributes shared by all instances; they take record slots 0 and 1 in every
        /// export unless the table supplies its own record ID attribute.
        /// </summary>
        private static readonly IAttribute RecordIDAttribute;
        private static readonly IAttribute FlagsAttribute;

        #endregion

        /// <summary>
        /// Set once by the constructor; the fields below are reassigned at the start of each
        /// StreamToFileImp call and then read by RowToBytes for every row.
        /// </summary>
        private ITable _table;
        private string _directory;
        /// <summary>
        /// Byte offset of each attribute's value within a record.
        /// </summary>
        private SortedList<IAttribute, UInt32> _attributeByteIndexes;
        /// <summary>
        /// Slot number of each attribute, used both for its bit in the null vector and for the
        /// order of the descriptors.
        /// </summary>
        private SortedList<IAttribute, UInt32> _attributeIndexes;
        private UInt32 _recordLength;
        /// <summary>
        /// Byte offset of the null vector, which follows the last attribute value.
        /// </summary>
        private UInt32 _nullVectorIndex;
        private UInt32 _nullVectorLength;
        /// <summary>
        /// Running counts of memo and image values in the current export; they choose subfolders
        /// and are stored in the record, and are reset to zero before each export's rows.
        /// </summary>
        private int _memoCounter;
        private int _attachmentCounter;

        /// <summary>
        /// Builds the two synthetic attributes; their lengths of 16 and 4 match the byte offsets 1
        /// and 17 that StreamToFileImp gives them.
        /// </summary>
        static DbTableStreamer()
        {
            // Make record ID attribute
            RecordIDAttribute = new CDIAttribute(null, "$$REC_ID", "$$REC_ID", -3);
            RecordIDAttribute.DataType = typeof(Guid);
            RecordIDAttribute.IsAutoIncrement = true;
            RecordIDAttribute.Length = 16;

            // Make flags attribute
            FlagsAttribute = new CDIAttribute(null, "$$FLAGS", "$$FLAGS", -4);
            FlagsAttribute.DataType = typeof(Int32);
            FlagsAttribute.Length = 4;
        }

        /// <summary>
        /// Initialize an instance
        /// </summary>
        /// <param name="table"></param>
        public DbTableStreamer(ITable table)
        {
            _table = table;
            // StreamToFile wraps StreamToFileImp; the handle it passes in is what the export uses
            // for progress reports and cancellation checks.
            this.StreamToFile = new AsyncMethodWrapper<int, StreamArgs>(StreamToFileImp);
        }

        /// <summary>
        /// The .gdt, .shc and .sci files and the memo and attachment subfolders are all named from
        /// this.
        /// </summary>
        private string BaseFileName => _table.CPName;

        /// <summary>
        /// Runs the whole export and returns the number of the last written record, which is the
        /// count minus one (so -1 for no rows), or 0 when cancelled. It overwrites instance fields,
        /// so two exports must not run on one instance at the same time.
        /// </summary>
        private int StreamToFileImp(AsyncMethodWrapperHandle<int, StreamArgs> h, StreamArgs args)
        {
            _directory = args.Directory;
            TableTransferList transferList = args.TransferList;

            // Initialize stuff
            _recordLength = (uint)(1 + RecordIDAttribute.Length + FlagsAttribute.Length);
            _attributeByteIndexes = new SortedList<IAttribute, uint>();
            _attributeIndexes = new SortedList<IAttribute, uint>();

            // Find bytes indexes of each attribute & calculate record length
            _attributeByteIndexes.Add(RecordIDAttribute, 1);
            _attributeIndexes.Add(RecordIDAttribute, 0);
            // The flags follow the 16-byte record ID at byte 17 and take slot 1.
            _attributeByteIndexes.Add(FlagsAttribute, 17u);
            _attributeIndexes.Add(FlagsAttribute, 1);
            // Becomes true when the table exports its own attribute named like the synthetic
            // record ID; rows then already carry the ID and no GUID is generated per row.
            bool recordIDExists = false;
            foreach (IAttribute attribute in _table.ExportAttributes)
            {
                // Only non-spatial attributes are given a slot in the record; spatial bindings are
                // left out of the layout, the null vector and the descriptors (features go to .shc).
                if (attribute.SpatialAttributeType != SpatialAttributeType.None) continue;

                // The table's attribute takes over the record ID's byte offset 1 and slot 0, and
                // the synthetic entry is dropped, so the slot count and the record length stay
                // unchanged.
                if (attribute.CPName.Equals(RecordIDAttribute.CPName, StringComparison.CurrentCultureIgnoreCase))
                {
                    _attributeByteIndexes.Add(attribute, _attributeByteIndexes[RecordIDAttribute]);
                    _attributeIndexes.Add(attribute, _attributeIndexes[RecordIDAttribute]);
                    _attributeByteIndexes.Remove(RecordIDAttribute);
                    _attributeIndexes.Remove(RecordIDAttribute);
                    recordIDExists = true;
                }
                else
                {
                    // Slots are laid out in export order. For example, attributes of 4 and 10
                    // bytes go at offsets 21 and 25 and take slots 2 and 3, leaving the record
                    // length at 35.
                    _attributeByteIndexes.Add(attribute, _recordLength);
                    _recordLength += (uint)attribute.Bytes;
                    _attributeIndexes.Add(attribute, (uint)_attributeIndexes.Count);
                }
            }
            _nullVectorIndex = _recordLength;
            // One bit per slot, rounded up to whole bytes. Continuing the example, 4 slots need 1
            // byte at offset 35, so each record is 36 bytes long; 9 slots would need 2 bytes.
            _nullVectorLength = (uint)((_attributeIndexes.Count / 8) + (_attributeIndexes.Count % 8 == 0 ? 0 : 1));
            _recordLength += _nullVectorLength;

            // The reader and the .gdt stream are disposed, and the finally block closes the .shc
            // handle and .sci stream, whether the export returns, is cancelled or throws.
            using (IDataReader reader = _table.GetDataReader(transferList))
            {
                using (FileStream fileStream = new FileStream(Path.Combine(_directory, BaseFileName + ".gdt"), FileMode.Create))
                {
                    IntPtr shcHandle = IntPtr.Zero;
                    FileStream sciStream = null;
                    // Only spatial tables get .shc and .sci files. The .shc file is opened as a
                    // native handle because the geometry is written by Feature.WriteToFile, which
                    // takes that handle.
                    if (_table.Type != GeoDbTableType.Table)
                    {
                        shcHandle = Win32.CreateFile(Path.Combine(_directory, BaseFileName + ".shc"), Win32.FILE_ACCESS.GENERIC_WRITE, 0, IntPtr.Zero,
                            FileMode.Create, 0, IntPtr.Zero);
                        sciStream = new FileStream(Path.Combine(_directory, BaseFileName + ".sci"), FileMode.Create);
                    }

                    try
                    {
                        // One local timestamp is taken so that all three headers carry the same
                        // date and time.
                        DateTime now = DateTime.Now;
                        
                        // Write GeoDb struct
                        GDTHeader2004 gdt = new GDTHeader2004();
                        gdt.fileCode = GDT_FILECODE;
                        gdt.version = 2004;
                        gdt.year = now.Year;
                        gdt.month = now.Month;
                        gdt.day = now.Day;
                        // Seconds since local midnight; for example, 13:45:10 gives
                        // (13*60+45)*60+10 = 49510.
                        gdt.secondOfDay = ((now.Hour* 60) + now.Minute) * 60 + now.Second;
                        gdt.schemaID = System.Guid.NewGuid();
                        gdt.numAttributes = _attributeIndexes.Count;
                        // Both counts start from the reader's row count and are corrected after
                        // the loop if rows were skipped.
                        gdt.numRecords = reader.NumRows;
                        gdt.maxRecords = reader.NumRows;
                        gdt.recordLength = _recordLength;

                        // Write header
                        byte[] bytes = StructureToByteArray(gdt);
                        // The stream position is zero here, so the whole header array is written
                        // from its first byte.
                        fileStream.Write(bytes, (int)fileStream.Position, bytes.Length);

                        // Write blank row
                        TransferDefRow emptyRow = new TransferDefRow();
                        // Builds a record from each slot's default value, or null when there is
                        // none. It is written directly after the header and before any data
                        // record, and it is not counted in numRecords.
                        foreach (IAttribute attribute in _attributeIndexes.Keys)
                        {
                            if (!String.IsNullOrEmpty(attribute.DefaultValue))
                            {
                                emptyRow.AddMidaLiaString(attribute, attribute.DefaultValue);
                            }
                            else
                            {
                                // Slots without a default stay marked as null in this row.
                                emptyRow.AddNativeValue(attribute, null);
                            }
                        }
                        fileStream.Write(RowToBytes(emptyRow), 0, (int)_recordLength);

                        // Write SHC.sci header
                        SHCHeader2004 shcHeader = new SHCHeader2004();
                        shcHeader.fileCode = SHC_FILECODE;
                        SCIHeader sciHeader = new SCIHeader();
                        sciHeader.fileCode = SCI_FILECODE;
                        // For plain tables both headers are built but never written.
                        if (_table.Type != GeoDbTableType.Table)
                        {
                            // The .shc and .sci headers copy the version and timestamp from the
                            // GDT header.
                            shcHeader.version = sciHeader.version = gdt.version;
                            shcHeader.year = sciHeader.year = gdt.year;
                            shcHeader.month = sciHeader.month = gdt.month;
                            shcHeader.day = sciHeader.day = gdt.day;
                            shcHeader.secondOfDay = sciHeader.secondOfDay = gdt.secondOfDay;
                            GeoDbTableType tableType = _table.Type;
                            uint geoDbTableType = (uint)tableType;
                            sciHeader.fileFeatureType = (uint)tableType;
                            shcHeader.fileFeatureType = geoDbTableType;
                            // The same fixed datum value is written into every .shc header.
                            shcHeader.masterDatum = 23;
                            bytes = StructureToByteArray(shcHeader);
                            WriteBytesToFile(shcHandle, bytes);
                            bytes = StructureToByteArray(sciHeader);
                            sciStream.Write(bytes, 0, bytes.Length);
                        }
                        // Stays null until the first feature is written; it decides whether the
                        // extents are patched at the end.
                        Rectangle fileExtents = null;

                        // Starts at -1 so that the first row read becomes record 0.
                        int recordNum = -1;
                        _memoCounter = 0;
                        _attachmentCounter = 0;

                        // Write records
                        SHCRecordHeader2004 shcRecordHeader = new SHCRecordHeader2004();
                        SCIRecord sciRecord = new SCIRecord();
                        sciRecord.fileCode = SCI_FILECODE;
                        while (reader.Next())
                        {
                            recordNum++;
                            // Progress is reported at records 0, 50, 100 and so on.
                            if ((recordNum % 50) == 0)
                            {
                                // Progress is reported every 50 records. The count leaves out
                                // records skipped before this one.
                                h.FireUpdate("Exporting table: " + _table.QualifiedCPName, recordNum);
                            }
                            // Cancellation returns 0 at once; the finally block still closes every
                            // file, leaving partly written output whose header counts still come
                            // from NumRows.
                            if (h.IsCancelled) return 0;

                            // Base flag value for every record; bit 24 is added below when the M
                            // data is descending.
                            int flags = 0x10000000;
                            switch (_table.Type)
                            {
                                // Only line and area rows are filtered here. Rows of other spatial
                                // types keep their record number even when their feature is null;
                                // they just get no shape entry below.
                                case GeoDbTableType.Line:
                                case GeoDbTableType.Area:
                                    Feature feature = reader.Row.Feature;
                                    // Line and area rows with a null feature are skipped. Their
                                    // number is given back, so the next row takes it and the final
                                    // count covers only the rows written.
                                    if (feature.IsNull) { recordNum--; continue; }
                                    if (feature.MDataIsDescending)
                                    {
                                        // 0x10000000 + (1 << 24) gives 0x11000000.
                                        flags += 1 << 24;
                                    }
                                    break;
                            }

                            // add flags
                            if (!recordIDExists)
                            {
                                // Gives each row a fresh GUID when the table has no record ID
                                // attribute of its own; the row is changed in place before it is
                                // encoded.
                                reader.Row.AddNativeValue(RecordIDAttribute, Guid.NewGuid());
                            }
                            // Sets the flags value on the row so that RowToBytes writes it into
                            // slot 1.
                            reader.Row.AddNativeValue(FlagsAttribute, flags);

                            // Write attribute row
                            fileStream.Write(RowToBytes(reader.Row), 0, (int)_recordLength);

                            // Write spatial feature
                            if (_table.Type == GeoDbTableType.Table) continue;
                            Feature feat = reader.Row.Feature;
                            // A row of another spatial type whose feature is null gets an
                            // attribute record but no .sci or .shc entry.
                            if (feat.IsNull) continue;

                            // update extents
                            if (fileExtents == null)
                            {
                                // Takes the first feature's extents; later features widen them
                                // through Expand.
                                fileExtents = feat.Extents;
                            }
                            else
                            {
                                fileExtents.Expand(feat.Extents);
                            }

                            // Convert & write features
                            sciRecord.recordNum = recordNum;
                            // Reads the .shc file pointer before this record's header is written,
                            // so the stored offset points at the header.
                            sciRecord.shcOffset = Win32.GetFilePosition(shcHandle);
                            sciRecord.xMin = feat.Extents.UpperLeft.X;
                            sciRecord.xMax = feat.Extents.LowerRight.X;
                            // The minimum Y comes from the lower-right corner and the maximum from
                            // the upper-left, the same mapping used for the file extents at the
                            // end.
                            sciRecord.yMin = feat.Extents.LowerRight.Y;
                            sciRecord.yMax = feat.Extents.UpperLeft.Y;
                            bytes = StructureToByteArray(sciRecord);
                            sciStream.Write(bytes, 0, bytes.Length);

                            // Write features
                            shcRecordHeader.recordNum = recordNum;
                            shcRecordHeader.featureType = (uint)_table.Type;
                            // Feature IDs and vertex IDs are not exported: the ID is empty and the
                            // vertex ID count is zero.
                            shcRecordHeader.featureID = Guid.Empty;
                            shcRecordHeader.numParts = feat.NumParts;
                            shcRecordHeader.numPoints = feat.NumPoints;
                            shcRecordHeader.numVertexIDs = 0;
                            bytes = StructureToByteArray(shcRecordHeader);
                            WriteBytesToFile(shcHandle, bytes);
                            // Writes the geometry through the same handle, so it follows the
                            // record header and advances the file pointer that the next .sci
                            // offset reads.
                            feat.WriteToFile(shcHandle);
                        }

                        // update num records
                        if (recordNum != gdt.numRecords - 1)
                        {
                            // Update header with number of actually written records
                            long currentPosition = fileStream.Position;
                            // For example, NumRows of 100 with three line rows skipped for null
                            // features ends at recordNum 96, so the header is rewritten with 97
                            // and the write position is restored for the descriptors.
                            fileStream.Position = 0;
                            gdt.numRecords = recordNum + 1;
                            gdt.maxRecords = recordNum + 1;
                            bytes = StructureToByteArray(gdt);
                            // Position was just set to zero, so the whole header is written again
                            // from its first byte.
                            fileStream.Write(bytes, (int)fileStream.Position, bytes.Length);
                            fileStream.Position = currentPosition;
                        }

                        if (_table.Type != GeoDbTableType.Table)
                        {
                            // Write EOF to files
                            sciRecord.fileCode = SCI_FILECODE;
                            // The end markers reuse the last record's structs, so apart from
                            // recordNum -1 their fields keep that record's values, or zeros when
                            // no feature was written; each file then ends with its magic code.
                            shcRecordHeader.recordNum = sciRecord.recordNum = -1;
                            bytes = StructureToByteArray(shcRecordHeader);
                            WriteBytesToFile(shcHandle, bytes);
                            WriteBytesToFile(shcHandle, BitConverter.GetBytes(SHC_FILECODE));
                            bytes = StructureToByteArray(sciRecord);
                            sciStream.Write(bytes, 0, bytes.Length);
                            sciStream.Write(BitConverter.GetBytes(SCI_FILECODE), 0, 4);
                        }

                        // Write attribute descriptors
                        GDTAttributeDescriptor2004 descriptor = new GDTAttributeDescriptor2004();
                        // Numbering starts at -1 and is incremented before each use, so
                        // descriptors are numbered from 0.
                        descriptor.attributeNum = -1;
                        // Inverts the slot map so that descriptors come out in slot order: record
                        // ID, flags, then the exported attributes.
                        SortedList<uint, IAttribute> orderedAttributeList = new SortedList<uint, IAttribute>();
                        foreach (KeyValuePair<IAttribute, uint> pair in _attributeIndexes)
                        {
                            orderedAttributeList.Add(pair.Value, pair.Key);
                        }
                        foreach (KeyValuePair<uint, IAttribute> pair in orderedAttributeList)
                        {
                            descriptor.attributeNum = descriptor.attributeNum + 1;
                            // A new GUID per descriptor, so attribute IDs differ between exports.
                            descriptor.attributeID = Guid.NewGuid();
                            descriptor.type = (uint)pair.Value.MidaLiaDataType;
                            descriptor.length = pair.Value.Bytes;
                            descriptor.dec = pair.Value.DecimalLength;
                            descriptor.keyType = (int)pair.Value.KeyType;
                            descriptor.nameLength = Encoding.UTF8.GetByteCount(pair.Value.CPName);
                            // Zero when there is no alias; only the terminating zero byte is
                            // written then.
                            descriptor.fnameLength = (String.IsNullOrEmpty(pair.Value.Alias)) ? 0 : Encoding.UTF8.GetByteCount(pair.Value.Alias);

                            bytes = StructureToByteArray(descriptor);
                            fileStream.Write(bytes, 0, bytes.Length);
                            fileStream.Write(Encoding.UTF8.GetBytes(pair.Value.CPName), 0, descriptor.nameLength);
                            // BitConverter turns '\0' into zero bytes, so this writes one zero
                            // terminator after the name.
                            fileStream.WriteByte(BitConverter.GetBytes('\0')[0]);
                            if (!String.IsNullOrEmpty(pair.Value.Alias))
                            {
                                fileStream.Write(Encoding.UTF8.GetBytes(pair.Value.Alias), 0, descriptor.fnameLength);
                            }
                            fileStream.WriteByte(BitConverter.GetBytes('\0')[0]);
                        }

                        // tble writing stuff
                        fileStream.Write(BitConverter.GetBytes(GDT_FILECODE), 0, 4);

                        // After the GDT file code trailer, the .shc and .sci headers are rewritten
                        // with the overall extents, provided at least one feature was written.
                        if (_table.Type != GeoDbTableType.Table)
                        {
                            if (fileExtents != null)
                            {
                                // Update file extents in SHC.sci file headers
                                shcHeader.xMin = sciHeader.xMin = fileExtents.UpperLeft.X;
                                shcHeader.xMax = sciHeader.xMax = fileExtents.LowerRight.X;
                                shcHeader.yMin = sciHeader.yMin = fileExtents.LowerRight.Y;
                                shcHeader.yMax = sciHeader.yMax = fileExtents.UpperLeft.Y;
                                bytes = StructureToByteArray(shcHeader);
                                int zhack = 0;
                                // Moves the native .shc file pointer back to the start so that
                                // WriteBytesToFile overwrites the header.
                                Win32.SetFilePointer(shcHandle, 0, ref zhack, SeekOrigin.Begin);
                                WriteBytesToFile(shcHandle, bytes);
                                bytes = StructureToByteArray(sciHeader);
                                sciStream.Seek(0, SeekOrigin.Begin);
                                sciStream.Write(bytes, 0, bytes.Length);
                            }
                        }
                        // The last record number, e.g. 96 when 97 records were written.
                        return recordNum;
                    }
                    finally
                    {
                        // Runs on normal return, on cancellation and on exceptions alike.
                        fileStream.Flush();
                        fileStream.Close();
                        if (_table.Type != GeoDbTableType.Table)
                        {
                            // The .sci stream is created before the try block, so for spatial
                            // tables it is always set here; only the handle is checked.
                            if (shcHandle != IntPtr.Zero)
                            {   
                                Win32.CloseHandle(shcHandle);
                            }
                            sciStream.Flush();
                            sciStream.Close();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Encodes one row into a record of _recordLength bytes, using the layout computed by
        /// StreamToFileImp, so it must not run before that layout exists. As a side effect it
        /// writes memo and image values to separate files and advances the shared counters.
        /// </summary>
        private byte[] RowToBytes(TransferDefRow row)
        {
            byte[] bytes = new byte[(int)_recordLength];
            // Byte 0 is set to 32 in every record, including the default row.
            bytes[0] = 32;

            // fill null vector
            for (int i = 0; i < _attributeIndexes.Count; i++)
            {
                // Starts with every slot marked null, taking bits from the most significant end:
                // slot 10 sets the mask 128 >> 2 = 0x20 in the second null-vector byte.
                bytes[(int)_nullVectorIndex + (i / 8)] |= (byte)(((byte)128) >> (i % 8));
            }
            
            // write values
            foreach (IAttribute attribute in row)
            {
                // Extension attributes have no slot and are not written.
                if (attribute.IsExtensionAttribute) continue;
                // Null values keep their null bit set and their bytes zero.
                if (row.GetMidaLiaValue(attribute) == null) continue;

                // unset field as null in null vector
                UInt32 nullVectorByteIndex = _nullVectorIndex + (_attributeIndexes[attribute] / 8);
                byte nullVectorByte = (byte) (128 >> (int) (_attributeIndexes[attribute] % 8));
                bytes[nullVectorByteIndex] = (byte) (bytes[nullVectorByteIndex] & ~nullVectorByte);
                
                switch (attribute.MidaLiaDataType)
                {
                    case GeoDbAttributeType.Character:
                    case GeoDbAttributeType.CPString:
                        byte[] stringBytes = Encoding.UTF8.GetBytes((String)row.GetMidaLiaValue(attribute));
                        // Strings are cut to MidaLiaLength bytes of UTF-8; shorter strings leave
                        // the rest of the field as zero bytes.
                        if (stringBytes.Length > attribute.MidaLiaLength)
                        {
                            Array.Resize(ref stringBytes, attribute.MidaLiaLength);
                        }
                        Array.Copy(stringBytes, 0, bytes, (int)_attributeByteIndexes[attribute], stringBytes.Length);
                        break;
                    case GeoDbAttributeType.Blob:
                        // Bytes of the counter in little-endian order: bytes 2 and 1 name two
                        // folder levels, and byte 0 cycles within a folder. Counter 300 gives
                        // bytes 44, 1, 0 and folder 00\01; counter 256 gives 0, 1, 0 and is the
                        // first to use that folder.
                        byte[] countBytes = (BitConverter.GetBytes(_memoCounter));
                        byte h1 = countBytes[2];
                        byte h2 = countBytes[1];

                        Guid guid = Guid.NewGuid();
                        // Backslashes in the template are replaced by the platform's separator.
                        string path = String.Format("{0}\\$$Memos\\{1}\\{2:00}\\{3:00}\\", _directory, _table.CPName, h1, h2).Replace('\\', Path.DirectorySeparatorChar);
                        string filename = String.Format("{{{0}}}", guid.ToString());
                        // A folder is created only when the counter's low byte is 0, that is, for
                        // the first of each run of 256 values, which is the first value to use
                        // that folder.
                        if (countBytes[0] == 0)
                        {
                            Directory.CreateDirectory(path);
                        }
                        File.WriteAllText(path + filename, (String)row.GetMidaLiaValue(attribute), Encoding.UTF8);

                        // The 18-byte field holds counter bytes 1 and 2 (the two folder numbers)
                        // followed by the 16-byte GUID that names the file.
                        Array.Copy(BitConverter.GetBytes(_memoCounter), 1, bytes, (int)_attributeByteIndexes[attribute], 2);
                        Array.Copy(guid.ToByteArray(), 0, bytes, (int)_attributeByteIndexes[attribute] + 2, 16);

                        _memoCounter++;
                        break;
                    case GeoDbAttributeType.Image:
                        countBytes = (BitConverter.GetBytes(_attachmentCounter));
                        h1 = countBytes[2];
                        h2 = countBytes[1];

                        guid = System.Guid.NewGuid();
                        string extension = "";
                        // The extension comes from the row's companion extension attribute when
                        // present, and a missing dot is added, so "jpg" becomes ".jpg".
                        if (row.Contains(attribute.AttachmentExtensionAttribute))
                        {
                            extension = (String)row.GetMidaLiaValue(attribute.AttachmentExtensionAttribute);
                            if (!String.IsNullOrEmpty(extension) && !extension.StartsWith("."))
                            {
                                extension = '.' + extension;
                            }
                        }
                        path = String.Format("{0}\\$$Attachments\\{1}\\{2:00}\\{3:00}\\", _directory, _table.CPName, h1, h2).Replace('\\', Path.DirectorySeparatorChar);
                        filename = String.Format("{{{0}}}{1}", guid.ToString(), extension);
                        if (countBytes[0] == 0)
                        {
                            Directory.CreateDirectory(path);
                        }
                        // Image values are written as raw bytes, whereas memo values are written
                        // as UTF-8 text.
                        File.WriteAllBytes(path + filename, (Byte[])row.GetMidaLiaValue(attribute));

                        Array.Copy(BitConverter.GetBytes(_attachmentCounter), 1, bytes, (int)_attributeByteIndexes[attribute], 2);
                        Array.Copy(guid.ToByteArray(), 0, bytes, (int)_attributeByteIndexes[attribute] + 2, 16);

                        _attachmentCounter++;
                        break;
                    case GeoDbAttributeType.Float:
                        // Numeric values are copied as BitConverter bytes, taking attribute.Bytes
                        // of them.
                        Array.Copy(BitConverter.GetBytes((float)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.Double:
                        Array.Copy(BitConverter.GetBytes((double)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.Date:
                        GeoDbDateTime gdbDate = new GeoDbDateTime();
                        gdbDate.SystemDT = (DateTime) row.GetMidaLiaValue(attribute);
                        // GeoDbDateTime supplies the 8 bytes stored for a date.
                        Array.Copy(gdbDate.bytes, 0, bytes, (int)_attributeByteIndexes[attribute], 8);
                        break;
                    case GeoDbAttributeType.TinyInt:
                        Array.Copy(BitConverter.GetBytes((Byte)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.SmallInt:
                        Array.Copy(BitConverter.GetBytes((Int16)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.Int:
                        Array.Copy(BitConverter.GetBytes((Int32)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.Long:
                        Array.Copy(BitConverter.GetBytes((Int64)row.GetMidaLiaValue(attribute)), 0, bytes, (int)_attributeByteIndexes[attribute], attribute.Bytes);
                        break;
                    case GeoDbAttributeType.Logical:
                        // Only the first byte of the char's two-byte encoding is kept, so the slot
                        // holds 'T' or 'F' as one byte.
                        Array.Copy(BitConverter.GetBytes((Boolean) row.GetMidaLiaValue(attribute) ? 'T' : 'F'), 0, bytes, (int)_attributeByteIndexes[attribute], 1);
                        break;
                    case GeoDbAttributeType.Guid:
                    case GeoDbAttributeType.RelationshipID:
                        Array.Copy(((Guid)row.GetMidaLiaValue(attribute)).ToByteArray(), 0, bytes, (int)_attributeByteIndexes[attribute], 16);
                        break;
                    // Other types get no value bytes, but their null bit has already been cleared.
                    default:
                        break;
                }
            }

            return bytes;
        }

        /// <summary>
        /// Copies a struct's marshalled bytes out through a temporary unmanaged buffer, so the
        /// explicit FieldOffset and Size layouts fix the output length, e.g. 56 bytes for the GDT
        /// header.
        /// </summary>
        private static byte[] StructureToByteArray(object obj)
        {
            int length = Marshal.SizeOf(obj);
            byte[] array = new byte[length];
            IntPtr pointer = Marshal.AllocHGlobal(length);
            Marshal.StructureToPtr(obj, pointer, true);
            Marshal.Copy(pointer, array, 0, length);
            Marshal.FreeHGlobal(pointer);
            return array;
        }

        private static void WriteBytesToFile(IntPtr fileHandle, byte[] bytes)
        {
            // Wraps the native handle without owning it (last argument false), so closing this
            // stream flushes the bytes but keeps the handle open; each write continues from the
            // handle's current file pointer.
            FileStream fileStream = new FileStream(fileHandle, FileAccess.Write, false);
            fileStream.Write(bytes, 0, bytes.Length);
            fileStream.Flush();
            fileStream.Close();
        }

        /// <summary>
        /// Public entry point, created in the constructor around StreamToFileImp.
        /// </summary>
        public readonly AsyncMethodWrapper<int, StreamArgs> StreamToFile;
    }
}
