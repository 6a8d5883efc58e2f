// Stand-in for the native GeoDB engine (which is not served): its feature (geometry) object and
// the binary forms it reads and writes (ESRI shape buffer, OGC WKB and WKT, and its own layout).
// Coordinates are X = longitude, Y = latitude (WGS84) with optional Z and M; a feature is a list
// of parts, each a run of vertices. Type codes are GeoDbTableType values: geometry bits 256 point,
// 512 multipoint, 1024 line, 2048 polygon (4096 overlay polygon), plus 1 for Z and 2 for M.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace GARRALIA.GeoDb
{
    /// <summary>
    /// A geometry held as flat lists. Parts holds, for each part, the index in Points where it
    /// starts. Every reader and writer keeps that list ascending, so a part ends where the next one
    /// begins.
    /// </summary>
    internal unsafe class EngFeature : EngObject
    {
        /// <summary>
        /// Geometry bits plus 1 for Z and 2 for M, e.g. 2051 is a polygon with Z and M.
        /// </summary>
        internal int Type;
        internal int Zone;
        /// <summary>
        /// Start index of each part in Points; part k runs up to Parts[k+1] or to the end.
        /// </summary>
        internal List<int> Parts = new List<int>();
        /// <summary>
        /// Each vertex is always four doubles (x, y, z, m); unused z or m stays 0.
        /// </summary>
        internal List<double[]> Points = new List<double[]>();

        internal EngFeature(void* memory, int type, int zone) : base(memory)
        {
            Type = type;
            Zone = zone;
        }

        /// <summary>
        /// Deep copy: each vertex array is cloned, so later edits to either feature leave the other
        /// unchanged.
        /// </summary>
        internal void CopyFrom(EngFeature other)
        {
            Type = other.Type;
            Zone = other.Zone;
            Parts = new List<int>(other.Parts);
            Points = new List<double[]>();
            foreach (double[] p in other.Points) Points.Add((double[])p.Clone());
        }

        /// <summary>
        /// Clears the Z and M bits, e.g. 1027 gives 1024 with HasZ and HasM both true.
        /// </summary>
        internal int Geometry { get { return Type & ~3; } }
        internal bool HasZ { get { return (Type & 1) != 0; } }
        internal bool HasM { get { return (Type & 2) != 0; } }
        internal bool IsPolygon { get { return Geometry == 2048 || Geometry == 4096; } }

        internal int PartStart(int part) { return Parts[part]; }

        internal int PartCount(int part)
        {
            // E.g. Parts [0,3] with 5 points: part 0 has 3 vertices, part 1 has 5−3=2.
            return (part + 1 < Parts.Count ? Parts[part + 1] : Points.Count) - Parts[part];
        }

        internal int PartOf(int vertex)
        {
            // Returns the last part starting at or before the vertex, or −1 when there are no
            // parts or the vertex lies before the first part.
            int part = -1;
            for (int i = 0; i < Parts.Count && Parts[i] <= vertex; i++) part = i;
            return part;
        }

        internal void Clear()
        {
            Parts.Clear();
            Points.Clear();
        }

        /// <summary>Appends a vertex to the end of a part; missing parts up to it are opened empty.</summary>
        internal void AddVertex(int part, double x, double y, double z, double m)
        {
            while (Parts.Count <= part) Parts.Add(Points.Count);
            // Inserts at the part's end and shifts later starts by one, e.g. Parts [0,2] with 4
            // points: adding to part 0 inserts at index 2, giving Parts [0,3].
            int end = part + 1 < Parts.Count ? Parts[part + 1] : Points.Count;
            Points.Insert(end, new[] { x, y, z, m });
            for (int i = part + 1; i < Parts.Count; i++) Parts[i]++;
        }

        internal void AddPart(double x, double y, double z, double m)
        {
            // Opens a new last part whose first vertex is the given one.
            Parts.Add(Points.Count);
            Points.Add(new[] { x, y, z, m });
        }

        internal double[] Extents()
        {
            // Result order is minX, minY, maxX, maxY over X and Y only.
            double[] e = { double.MaxValue, double.MaxValue, double.MinValue, double.MinValue };
            foreach (double[] p in Points)
            {
                e[0] = Math.Min(e[0], p[0]); e[1] = Math.Min(e[1], p[1]);
                e[2] = Math.Max(e[2], p[0]); e[3] = Math.Max(e[3], p[1]);
            }
            // With no points the sentinels would be meaningless, so four zeros are returned.
            return Points.Count == 0 ? new double[4] : e;
        }

        /// <summary>
        /// Drops repeated vertices, closes polygon parts and removes parts too small to keep.
        /// Returns true when anything was changed.
        /// </summary>
        internal bool Fix()
        {
            bool changed = false;
            List<int> parts = new List<int>();
            // Builds into new lists and swaps them in at the end, so the part starts of the result
            // stay consistent.
            List<double[]> points = new List<double[]>();
            for (int part = 0; part < Parts.Count; part++)
            {
                List<double[]> run = new List<double[]>();
                for (int i = Parts[part]; i < Parts[part] + PartCount(part); i++)
                {
                    double[] p = Points[i];
                    // Drops a vertex whose X and Y equal the one just kept; Z and M are ignored.
                    // Points and multipoints keep repeats.
                    if (Geometry != 256 && Geometry != 512 && run.Count > 0 && run[run.Count - 1][0] == p[0] && run[run.Count - 1][1] == p[1]) { changed = true; continue; }
                    run.Add(p);
                }
                // Closes an open polygon ring with a copy of its first vertex.
                if (IsPolygon && run.Count > 0 && (run[0][0] != run[run.Count - 1][0] || run[0][1] != run[run.Count - 1][1]))
                {
                    run.Add((double[])run[0].Clone());
                    changed = true;
                }
                int minimum = IsPolygon ? 4 : (Geometry == 1024 ? 2 : 1);
                if (run.Count < minimum) { changed = true; continue; }
                parts.Add(points.Count);
                points.AddRange(run);
            }
            Parts = parts;
            Points = points;
            return changed;
        }

        /// <summary>Least distance in meters from a latitude/longitude to this feature (0 inside a polygon).</summary>
        internal double DistanceTo(double lat, double lon)
        {
            if (Points.Count == 0) return double.MaxValue;
            // Local flat approximation in meters: one degree of longitude is about 111320·cos(lat)
            // m and one degree of latitude about 110540 m. Vertices are shifted so the query point
            // is the origin.
            double kx = 111320.0 * Math.Cos(lat * Math.PI / 180.0), ky = 110540.0;
            double best = double.MaxValue;
            bool inside = false;
            for (int part = 0; part < Parts.Count; part++)
            {
                int start = Parts[part], count = PartCount(part);
                for (int i = start; i < start + count; i++)
                {
                    double ax = (Points[i][0] - lon) * kx, ay = (Points[i][1] - lat) * ky;
                    // Points, multipoints and single-vertex parts use the plain distance to the
                    // vertex.
                    if (Geometry == 256 || Geometry == 512 || count == 1)
                    {
                        best = Math.Min(best, Math.Sqrt(ax * ax + ay * ay));
                        continue;
                    }
                    // The last vertex starts no segment, so a ring's closing edge exists only when
                    // the ring repeats its first vertex, as Fix ensures.
                    if (i + 1 >= start + count) continue;
                    double bx = (Points[i + 1][0] - lon) * kx, by = (Points[i + 1][1] - lat) * ky;
                    double dx = bx - ax, dy = by - ay, len = dx * dx + dy * dy;
                    // Projects the origin onto the segment and clamps to its ends; a zero-length
                    // segment uses its first end.
                    double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, -(ax * dx + ay * dy) / len));
                    double px = ax + t * dx, py = ay + t * dy;
                    best = Math.Min(best, Math.Sqrt(px * px + py * py));
                    // Ray cast along +X from the origin, toggling on each edge that straddles Y=0
                    // and crosses at positive X. The toggle runs over all rings, so a point inside
                    // a hole ends up outside.
                    if (IsPolygon && ((ay > 0) != (by > 0)) && (0 < ax + (0 - ay) * dx / dy)) inside = !inside;
                }
            }
            return inside ? 0 : best;
        }

        #region Binary forms
        /// <summary>
        /// Shapefile base types in geometry order: point 1, multipoint 8, polyline 3, polygon 5.
        /// </summary>
        private static readonly int[] EsriOfGeometry = { 1, 8, 3, 5 };

        /// <summary>
        /// Z wins over M: a Z type adds 10 because shapefile Z records also carry M, and an M-only
        /// type adds 20. E.g. 1025 gives 13; 4096 maps to polygon 5.
        /// </summary>
        internal static int EsriType(int type)
        {
            int g = type & ~3;
            int index = g == 256 ? 0 : g == 512 ? 1 : g == 1024 ? 2 : (g == 2048 || g == 4096) ? 3 : -1;
            if (index < 0) return 0;
            int esri = EsriOfGeometry[index];
            if ((type & 1) != 0) return esri + 10;
            if ((type & 2) != 0) return esri + 20;
            return esri;
        }

        internal static int TypeOfEsri(int esri)
        {
            if (esri == 0) return 0;
            // Above 20 is M only (dims 2); 11 to 20 is Z, which also carries M (dims 3). E.g. 15
            // gives 2048+3=2051. An unknown base type gives 0.
            int dims = esri > 20 ? 2 : esri > 10 ? 3 : 0;
            int baseType = esri > 20 ? esri - 20 : esri > 10 ? esri - 10 : esri;
            int g = baseType == 1 ? 256 : baseType == 8 ? 512 : baseType == 3 ? 1024 : baseType == 5 ? 2048 : 0;
            return g == 0 ? 0 : g + dims;
        }

        /// <summary>
        /// Format 1 is shapefile, 3 WKB, 4 WKT as ASCII, and any other value the internal layout.
        /// </summary>
        internal byte[] Export(int format)
        {
            switch (format)
            {
                case 1: return ToEsri();
                case 3: return ToWkb();
                case 4: return Encoding.ASCII.GetBytes(ToWkt());
                default: return ToInternal();
            }
        }

        internal void Import(int format, byte[] data)
        {
            // Readers append, so the lists are emptied first; Type and Zone stay as they were
            // unless the reader sets them.
            Clear();
            switch (format)
            {
                case 1: FromEsri(data); break;
                case 3: FromWkb(new BinaryReader(new MemoryStream(data))); break;
                // Removes trailing nulls, spaces and line ends that a fixed-size buffer or file
                // may add.
                case 4: FromWkt(Encoding.ASCII.GetString(data).Trim('\0', ' ', '\r', '\n')); break;
                default: FromInternal(data); break;
            }
        }

        private byte[] ToInternal()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // Internal layout: type, zone, part count and point count as int32, then the part
            // starts, then four doubles per point. FromInternal reads the same order.
            w.Write(Type); w.Write(Zone); w.Write(Parts.Count); w.Write(Points.Count);
            foreach (int p in Parts) w.Write(p);
            foreach (double[] p in Points) { w.Write(p[0]); w.Write(p[1]); w.Write(p[2]); w.Write(p[3]); }
            return ms.ToArray();
        }

        private void FromInternal(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            Type = r.ReadInt32(); Zone = r.ReadInt32();
            int parts = r.ReadInt32(), points = r.ReadInt32();
            for (int i = 0; i < parts; i++) Parts.Add(r.ReadInt32());
            for (int i = 0; i < points; i++) Points.Add(new[] { r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble() });
        }

        /// <summary>Parts, then X/Y pairs, then Z and M runs when present: the vertex block of an SHC record.</summary>
        internal void WriteVertices(Stream stream)
        {
            // Flush pushes the bytes to the stream; the writer is not disposed, so the caller's
            // stream stays open.
            BinaryWriter w = new BinaryWriter(stream);
            foreach (int p in Parts) w.Write(p);
            foreach (double[] p in Points) { w.Write(p[0]); w.Write(p[1]); }
            if (HasZ) foreach (double[] p in Points) w.Write(p[2]);
            if (HasM) foreach (double[] p in Points) w.Write(p[3]);
            w.Flush();
        }

        private byte[] ToEsri()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            int esri = EsriType(Type);
            // Types 11 to 19 write Z, and every type above 10 writes M.
            bool z = esri > 10 && esri < 20, m = esri > 10;
            w.Write(esri);
            // A null shape is only its type code.
            if (esri == 0) return ms.ToArray();
            if (Geometry == 256)
            {
                // A point with no vertex is written as zeros.
                double[] p = Points.Count > 0 ? Points[0] : new double[4];
                w.Write(p[0]); w.Write(p[1]);
                if (z) w.Write(p[2]);
                if (m) w.Write(p[3]);
                return ms.ToArray();
            }
            double[] e = Extents();
            w.Write(e[0]); w.Write(e[1]); w.Write(e[2]); w.Write(e[3]);
            // Multipoint records have no part count or part starts.
            if (Geometry != 512) w.Write(Parts.Count);
            w.Write(Points.Count);
            if (Geometry != 512) foreach (int p in Parts) w.Write(p);
            foreach (double[] p in Points) { w.Write(p[0]); w.Write(p[1]); }
            // Pass 2 writes Z and pass 3 writes M, each as a min/max range followed by one value
            // per point.
            for (int d = 2; d <= 3; d++)
            {
                if ((d == 2 && !z) || (d == 3 && !m)) continue;
                double min = double.MaxValue, max = double.MinValue;
                foreach (double[] p in Points) { min = Math.Min(min, p[d]); max = Math.Max(max, p[d]); }
                w.Write(Points.Count > 0 ? min : 0); w.Write(Points.Count > 0 ? max : 0);
                foreach (double[] p in Points) w.Write(p[d]);
            }
            return ms.ToArray();
        }

        private void FromEsri(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            int esri = r.ReadInt32();
            int type = TypeOfEsri(esri);
            if (type == 0) return;
            Type = type;
            bool z = esri > 10 && esri < 20, m = esri > 10;
            // The remaining length lets optional M data, and Z or M blocks, be missing at the end
            // of the buffer.
            long length = data.Length;
            if (Geometry == 256)
            {
                double x = r.ReadDouble(), y = r.ReadDouble();
                double zz = z ? r.ReadDouble() : 0;
                double mm = m && r.BaseStream.Position + 8 <= length ? r.ReadDouble() : 0;
                AddPart(x, y, zz, mm);
                return;
            }
            // Skips the bounding box of four doubles; it is not stored.
            r.ReadBytes(32);
            // A multipoint becomes one part starting at vertex 0.
            int numParts = Geometry == 512 ? 1 : r.ReadInt32();
            int numPoints = r.ReadInt32();
            for (int i = 0; i < numParts; i++) Parts.Add(Geometry == 512 ? 0 : r.ReadInt32());
            for (int i = 0; i < numPoints; i++) Points.Add(new[] { r.ReadDouble(), r.ReadDouble(), 0, 0 });
            for (int d = 2; d <= 3; d++)
            {
                // A block is read only if its 16-byte range plus 8 bytes per point fit in what is
                // left.
                if ((d == 2 && !z) || (d == 3 && !m) || r.BaseStream.Position + 16 + 8 * numPoints > length) continue;
                r.ReadBytes(16);
                foreach (double[] p in Points) p[d] = r.ReadDouble();
            }
        }

        private void WriteWkbCoords(BinaryWriter w, int start, int count)
        {
            for (int i = start; i < start + count; i++)
            {
                w.Write(Points[i][0]); w.Write(Points[i][1]);
                if (HasZ) w.Write(Points[i][2]);
                if (HasM) w.Write(Points[i][3]);
            }
        }

        private byte[] ToWkb()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            // ISO WKB adds 1000 for Z, 2000 for M and 3000 for both.
            int dims = (HasZ ? 1000 : 0) + (HasM ? 2000 : 0);
            // Byte-order flag 1 means little-endian, which BinaryWriter always writes.
            w.Write((byte)1);
            if (Geometry == 256)
            {
                w.Write(1 + dims);
                // An empty point writes its header but no coordinates.
                WriteWkbCoords(w, 0, Math.Min(1, Points.Count));
            }
            else if (Geometry == 512)
            {
                w.Write(4 + dims); w.Write(Points.Count);
                // Each member of a multipoint is a full WKB point with its own header.
                for (int i = 0; i < Points.Count; i++) { w.Write((byte)1); w.Write(1 + dims); WriteWkbCoords(w, i, 1); }
            }
            else if (Geometry == 1024 && Parts.Count <= 1)
            {
                w.Write(2 + dims); w.Write(Points.Count);
                WriteWkbCoords(w, 0, Points.Count);
            }
            else if (Geometry == 1024)
            {
                w.Write(5 + dims); w.Write(Parts.Count);
                for (int p = 0; p < Parts.Count; p++) { w.Write((byte)1); w.Write(2 + dims); w.Write(PartCount(p)); WriteWkbCoords(w, Parts[p], PartCount(p)); }
            }
            else
            {
                w.Write(3 + dims); w.Write(Parts.Count);
                // Every part is written as a ring of one POLYGON, including overlay polygons and
                // separate outer rings.
                for (int p = 0; p < Parts.Count; p++) { w.Write(PartCount(p)); WriteWkbCoords(w, Parts[p], PartCount(p)); }
            }
            return ms.ToArray();
        }

        private void FromWkb(BinaryReader r)
        {
            // Any flag other than 1 is read as big-endian, and the lambdas reverse the bytes.
            bool little = r.ReadByte() == 1;
            Func<uint> u32 = () => { byte[] b = r.ReadBytes(4); if (!little) Array.Reverse(b); return BitConverter.ToUInt32(b, 0); };
            Func<double> f64 = () => { byte[] b = r.ReadBytes(8); if (!little) Array.Reverse(b); return BitConverter.ToDouble(b, 0); };
            uint code = u32();
            // Accepts both the high-bit extended flags and the ISO thousands for Z and M.
            bool z = (code & 0x80000000) != 0 || (code % 10000) / 1000 == 1 || (code % 10000) / 1000 == 3;
            bool m = (code & 0x40000000) != 0 || (code % 10000) / 1000 == 2 || (code % 10000) / 1000 == 3;
            // E.g. 0x80000003 or 1003 both give kind 3 (polygon) with Z.
            uint kind = (code & 0xFFFF) % 1000;
            Func<double[]> coord = () => new[] { f64(), f64(), 0.0, 0.0 };
            Action<double[]> rest = p => { if (z) p[2] = f64(); if (m) p[3] = f64(); };
            int dims = (z ? 1 : 0) + (m ? 2 : 0);
            switch (kind)
            {
                // Type is set only for the first part, so members of a multipoint do not override
                // the collection's type.
                case 1: { double[] p = coord(); rest(p); if (Parts.Count == 0) Type = 256 + dims; AddPart(p[0], p[1], p[2], p[3]); break; }
                // Each linestring appends one part, so members of a collection accumulate in the
                // same lists.
                case 2: { if (Type == 0 || Parts.Count == 0) Type = 1024 + dims; uint n = u32(); Parts.Add(Points.Count); for (uint i = 0; i < n; i++) { double[] p = coord(); rest(p); Points.Add(p); } break; }
                case 3: { if (Type == 0 || Parts.Count == 0) Type = 2048 + dims; uint rings = u32(); for (uint k = 0; k < rings; k++) { uint n = u32(); Parts.Add(Points.Count); for (uint i = 0; i < n; i++) { double[] p = coord(); rest(p); Points.Add(p); } } break; }
                case 4: case 5: case 6: case 7:
                    {
                        uint n = u32();
                        int start = Parts.Count;
                        // Recursion appends each member's vertices and parts to this feature.
                        for (uint i = 0; i < n; i++) FromWkb(r);
                        Type = (kind == 4 ? 512 : kind == 5 ? 1024 : 2048) + dims;
                        // The members' one-point parts are removed so a multipoint keeps a single
                        // part at 0.
                        if (kind == 4) { Parts.RemoveRange(start, Parts.Count - start); if (Parts.Count == 0) Parts.Add(0); }
                        break;
                    }
                default:
                    throw new System.Runtime.InteropServices.COMException("Unsupported WKB geometry.", (int)GeoDBErrorCodes.E_UNSUPPORTED);
            }
        }

        private string ToWkt()
        {
            CultureInfo ic = CultureInfo.InvariantCulture;
            Func<int, int, string> run = (start, count) =>
            {
                StringBuilder sb = new StringBuilder();
                for (int i = start; i < start + count; i++)
                {
                    if (i > start) sb.Append(", ");
                    // The "R" format with the invariant culture keeps every double exact and
                    // always uses a dot.
                    sb.Append(Points[i][0].ToString("R", ic)).Append(' ').Append(Points[i][1].ToString("R", ic));
                    if (HasZ) sb.Append(' ').Append(Points[i][2].ToString("R", ic));
                    if (HasM) sb.Append(' ').Append(Points[i][3].ToString("R", ic));
                }
                return sb.ToString();
            };
            string dims = HasZ && HasM ? " ZM" : HasZ ? " Z" : HasM ? " M" : "";
            List<string> parts = new List<string>();
            for (int p = 0; p < Parts.Count; p++) parts.Add("(" + run(Parts[p], PartCount(p)) + ")");
            // A point with no vertex becomes POINT EMPTY.
            if (Geometry == 256) return Points.Count == 0 ? "POINT EMPTY" : "POINT" + dims + " (" + run(0, 1) + ")";
            if (Geometry == 512)
            {
                List<string> pts = new List<string>();
                for (int i = 0; i < Points.Count; i++) pts.Add("(" + run(i, 1) + ")");
                return "MULTIPOINT" + dims + " (" + string.Join(", ", pts.ToArray()) + ")";
            }
            if (Geometry == 1024 && Parts.Count == 1) return "LINESTRING" + dims + " " + parts[0];
            if (Geometry == 1024) return "MULTILINESTRING" + dims + " (" + string.Join(", ", parts.ToArray()) + ")";
            // Polygons and overlay polygons are both written as one POLYGON with their rings in
            // order.
            return "POLYGON" + dims + " (" + string.Join(", ", parts.ToArray()) + ")";
        }

        private void FromWkt(string wkt)
        {
            int open = wkt.IndexOf('(');
            // The text before the first parenthesis gives the kind and an optional Z, M or ZM
            // word.
            string head = (open < 0 ? wkt : wkt.Substring(0, open)).Trim().ToUpperInvariant();
            string[] words = head.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string kind = words.Length > 0 ? words[0] : "";
            string dimWord = words.Length > 1 ? words[1] : "";
            int geometry = kind == "POINT" ? 256 : kind == "MULTIPOINT" ? 512 : (kind == "LINESTRING" || kind == "MULTILINESTRING") ? 1024 : (kind == "POLYGON" || kind == "MULTIPOLYGON") ? 2048 : 0;
            if (geometry == 0) throw new System.Runtime.InteropServices.COMException("Unsupported WKT geometry.", (int)GeoDBErrorCodes.E_UNSUPPORTED);
            // Without a parenthesis, e.g. "POINT EMPTY", only the bare geometry type is set and no
            // vertices are added.
            if (open < 0) { Type = geometry; return; }
            // Every innermost parenthesised run of coordinates becomes a part (one point each for MULTIPOINT).
            List<List<double[]>> runs = new List<List<double[]>>();
            int depth = 0, runStart = -1, width = 0;
            for (int i = open; i < wkt.Length; i++)
            {
                char c = wkt[i];
                // Each '(' restarts the run, so only innermost runs are parsed; an outer ')' finds
                // runStart at −1 and adds nothing.
                if (c == '(') { depth++; runStart = i + 1; }
                else if (c == ')')
                {
                    if (runStart >= 0)
                    {
                        List<double[]> points = new List<double[]>();
                        foreach (string tuple in wkt.Substring(runStart, i - runStart).Split(','))
                        {
                            string[] n = tuple.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Tuples with fewer than two numbers, such as an empty one, are
                            // skipped.
                            if (n.Length < 2) continue;
                            width = n.Length;
                            double[] p = new double[4];
                            for (int k = 0; k < n.Length && k < 4; k++) p[k] = double.Parse(n[k], CultureInfo.InvariantCulture);
                            // With the M word, a third number is the measure, not a height.
                            if (n.Length == 3 && dimWord == "M") { p[3] = p[2]; p[2] = 0; }
                            points.Add(p);
                        }
                        runs.Add(points);
                    }
                    runStart = -1;
                    depth--;
                }
            }
            // With no dimension word, the number count of the last tuple decides: 3 means Z, 4
            // means Z and M.
            bool z = dimWord == "Z" || dimWord == "ZM" || (dimWord == "" && width >= 3);
            bool m = dimWord == "M" || dimWord == "ZM" || (dimWord == "" && width == 4);
            Type = geometry + (z ? 1 : 0) + (m ? 2 : 0);
            foreach (List<double[]> points in runs)
            {
                // A multipoint puts all its runs into one part; every other kind opens one part
                // per run.
                if (geometry != 512 || Parts.Count == 0) Parts.Add(Points.Count);
                Points.AddRange(points);
            }
        }
        #endregion
    }
}
