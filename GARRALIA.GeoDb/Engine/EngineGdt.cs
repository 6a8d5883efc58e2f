// Stand-in for the native GeoDB engine (which is not served): reading a table that 020's
// DbTableStreamer streamed into a database directory (name.gdt with its records and attribute
// descriptors; name.shc with the features), as DBase.AddTable takes it in.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// Loads one table from its database directory into a new EngTable. The table's .gdt file
    /// supplies the attribute descriptors and the fixed-length records, and an optional .shc file
    /// supplies a geometry feature for each record. Read checks the 56-byte header, then jumps past
    /// the record area to the descriptor block to build the attributes. It then decodes each
    /// record's values through Value, skipping any value whose bit is set in the record's trailing
    /// null bitmap. Memo and attachment values are read from separate files, not from the record.
    /// ReadFeatures runs last because it attaches features to records by record number.
    /// </summary>
    internal static class EngGdt
    {
        /// <summary>
        /// Must equal the first four bytes of the .gdt file, or Read rejects the file as
        /// E_OBJECT_INVALID.
        /// </summary>
        private const uint GdtFileCode = 3688618971;
        /// <summary>
        /// Must equal the first four bytes of the .shc file; a mismatch only means no features are
        /// read, not an error.
        /// </summary>
        private const uint ShcFileCode = 4244438268;

        internal static EngTable Read(EngDatabase db, string name)
        {
            string gdt = Path.Combine(db.Directory, name + ".gdt");
            if (!File.Exists(gdt)) throw new COMException("Table file not found: " + gdt, (int)GeoDBErrorCodes.E_OBJECT_NOT_FOUND);
            byte[] data = File.ReadAllBytes(gdt);
            if (data.Length < 56 || BitConverter.ToUInt32(data, 0) != GdtFileCode)
                throw new COMException("Not a table file: " + gdt, (int)GeoDBErrorCodes.E_OBJECT_INVALID);
            // Header fields used here: attribute count at 40, record length at 48, record count at
            // 52; the other header bytes are not read.
            int numAttributes = BitConverter.ToInt32(data, 40);
            int recordLength = (int)BitConverter.ToUInt32(data, 48);
            int numRecords = BitConverter.ToInt32(data, 52);

            EngTable table = new EngTable { Database = db, Name = name };
            // The EngTable constructor seeds two reserved attributes; clearing them leaves only
            // the file's descriptors, in file order.
            table.Attributes.Items.Clear();
            int[] offsets = new int[numAttributes];
            // The descriptor block follows the header and numRecords + 1 record-length slots,
            // because slot 0 is not a record (records start at slot 1, below). For example,
            // recordLength 30 and 2 records put it at 56 + 90 = 146. Value offsets start at 1
            // because byte 0 of each record is the deletion marker.
            int position = 56 + recordLength * (numRecords + 1), offset = 1;
            for (int i = 0; i < numAttributes; i++)
            {
                // Each descriptor is 56 fixed bytes (type at 20, length at 24, decimals at 28, key
                // type at 32, name length at 48, alias length at 52), followed by the name and the
                // alias, each with one extra terminator byte that is skipped.
                GeoDbAttributeType type = (GeoDbAttributeType)BitConverter.ToUInt32(data, position + 20);
                int length = BitConverter.ToInt32(data, position + 24), dec = BitConverter.ToInt32(data, position + 28);
                int keyType = BitConverter.ToInt32(data, position + 32);
                int nameLength = BitConverter.ToInt32(data, position + 48), aliasLength = BitConverter.ToInt32(data, position + 52);
                position += 56;
                string attributeName = Encoding.UTF8.GetString(data, position, nameLength);
                position += nameLength + 1;
                string alias = Encoding.UTF8.GetString(data, position, aliasLength);
                position += aliasLength + 1;
                EngAttribute attribute = new EngAttribute { Name = attributeName, FriendlyName = alias.Length > 0 ? alias : attributeName, Type = type, Length = length, Decimal = dec, KeyType = (GeoDbKeyType)keyType };
                table.Attributes.Add(attribute);
                // Add already set an offset from the Bytes sizes; it is overwritten with the
                // running sum of the file's own lengths, so the layout follows the file. Lengths
                // 16 and 4 give offsets 1 and 17, and the next value would start at 21.
                attribute.Offset = offsets[i] = offset;
                offset += length;
            }
            // The null bitmap sits right after the last value, with one bit per attribute, most
            // significant bit first. Attribute 9 is tested in byte nullVector + 1 with mask 128 >>
            // 1 = 64.
            int nullVector = offset;
            for (int r = 0; r < numRecords; r++)
            {
                int start = 56 + recordLength * (r + 1);
                // A first byte of 32 (a space) marks a live record; any other value marks it
                // deleted. Deleted records are still loaded.
                EngRecord record = new EngRecord { Values = new object[numAttributes], Deleted = data[start] != 32 };
                for (int i = 0; i < numAttributes; i++)
                {
                    if ((data[start + nullVector + i / 8] & (128 >> (i % 8))) != 0) continue;
                    record.Values[i] = Value(db, name, table.Attributes.Items[i], data, start + offsets[i]);
                }
                table.Records.Add(record);
            }
            // Runs after the records exist, because features are matched to records by index.
            ReadFeatures(db, name, table);
            return table;
        }

        /// <summary>
        /// Decodes one value at byte position at. Types without a case here, such as Numeric and
        /// Currency, come back as null.
        /// </summary>
        private static object Value(EngDatabase db, string table, EngAttribute a, byte[] data, int at)
        {
            switch (a.Type)
            {
                case GeoDbAttributeType.Character:
                case GeoDbAttributeType.CPString:
                    // Reads the fixed width and trims trailing NUL bytes; trailing spaces are
                    // kept.
                    return Encoding.UTF8.GetString(data, at, a.Length).TrimEnd('\0');
                case GeoDbAttributeType.Memo:
                case GeoDbAttributeType.Attachment:
                    {
                        string folder = a.Type == GeoDbAttributeType.Memo ? "$$Memos" : "$$Attachments";
                        // The record holds two directory bytes and then a 16-byte GUID. The file
                        // sits in folder/table/byte1/byte0, each byte written as two digits, and
                        // its name starts with the braced GUID. For example, bytes 3 and 12 give
                        // the path …/table/12/03.
                        string guid = "{" + new Guid(Sub(data, at + 2, 16)) + "}";
                        string dir = Path.Combine(Path.Combine(Path.Combine(Path.Combine(db.Directory, folder), table), data[at + 1].ToString("00")), data[at].ToString("00"));
                        string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, guid + "*") : new string[0];
                        // A missing directory or no matching file gives null; when several files
                        // match, the first one is used.
                        if (files.Length == 0) return null;
                        return a.Type == GeoDbAttributeType.Memo ? (object)File.ReadAllText(files[0], Encoding.UTF8) : File.ReadAllBytes(files[0]);
                    }
                case GeoDbAttributeType.Single: return BitConverter.ToSingle(data, at);
                case GeoDbAttributeType.Double: return BitConverter.ToDouble(data, at);
                case GeoDbAttributeType.Date:
                case GeoDbAttributeType.Datetime:
                    {
                        GeoDbDateTime date = new GeoDbDateTime();
                        // Passes the 8 raw bytes to GeoDbDateTime and returns its SystemDT
                        // conversion.
                        date.bytes = Sub(data, at, 8);
                        return date.SystemDT;
                    }
                // Integer8 comes back as a byte, not as an int.
                case GeoDbAttributeType.Integer8: return data[at];
                case GeoDbAttributeType.Integer16: return BitConverter.ToInt16(data, at);
                case GeoDbAttributeType.Integer: return BitConverter.ToInt32(data, at);
                case GeoDbAttributeType.Integer64: return BitConverter.ToInt64(data, at);
                // Only 'T' reads as true; any other byte is false.
                case GeoDbAttributeType.Logical: return data[at] == (byte)'T';
                case GeoDbAttributeType.GUID:
                case GeoDbAttributeType.RelationshipID:
                    return new Guid(Sub(data, at, 16));
                default:
                    return null;
            }
        }

        private static byte[] Sub(byte[] data, int at, int length)
        {
            byte[] result = new byte[length];
            Array.Copy(data, at, result, 0, length);
            return result;
        }

        /// <summary>SHC: a 96-byte header (feature type at 24), then per feature a 36-byte record header and its vertex block.</summary>
        private static void ReadFeatures(EngDatabase db, string name, EngTable table)
        {
            string shc = Path.Combine(db.Directory, name + ".shc");
            if (!File.Exists(shc)) return;
            BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(shc)));
            if (r.ReadUInt32() != ShcFileCode) return;
            // The table type is the uint at offset 24; EngTable.Geometry and IsDataOnly are
            // derived from it.
            r.BaseStream.Position = 24;
            table.Type = (int)r.ReadUInt32();
            r.BaseStream.Position = 96;
            // Stops once fewer than the 36 bytes of a record header remain.
            while (r.BaseStream.Position + 36 <= r.BaseStream.Length)
            {
                // Record header: record number, feature type, 16 skipped bytes, part count, point
                // count, and one skipped int.
                int recordNum = r.ReadInt32();
                int type = (int)r.ReadUInt32();
                r.ReadBytes(16);
                int numParts = r.ReadInt32(), numPoints = r.ReadInt32();
                r.ReadInt32();
                // A negative record number ends the reading, even if more bytes follow.
                if (recordNum < 0) break;
                EngFeature feature = EngStore.NewFeature(type, 0);
                // The vertex block holds part start ints, then X/Y pairs, then a Z block if HasZ,
                // then an M block if HasM. Each point is stored as [x, y, z, m], with z and m left
                // at 0 unless they are read.
                for (int i = 0; i < numParts; i++) feature.Parts.Add(r.ReadInt32());
                for (int i = 0; i < numPoints; i++) feature.Points.Add(new[] { r.ReadDouble(), r.ReadDouble(), 0, 0 });
                if (feature.HasZ) foreach (double[] p in feature.Points) p[2] = r.ReadDouble();
                if (feature.HasM) foreach (double[] p in feature.Points) p[3] = r.ReadDouble();
                // Record numbers beyond the loaded records are dropped; their vertex block has
                // already been read, so the next header stays aligned.
                if (recordNum < table.Records.Count) table.Records[recordNum].Feature = feature;
            }
        }
    }
}
