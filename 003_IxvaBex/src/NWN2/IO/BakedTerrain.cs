/*
 * Two separate checkers over binary files, with values read through BitConverter. BakedTerrain
 * reads a container's packet table and checks that the number of tile packets matches the size
 * record. It also checks that the walkmesh packet, inflated if compressed, is laid out exactly to
 * its last byte, and it joins every problem into one message. GffContent decides whether two
 * documents of structs, labelled fields and lists hold the same content. Identical bytes pass at
 * once; otherwise both headers are parsed and the root structs are compared recursively, with
 * fields sorted by label so their stored order does not matter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace IxvaBex.NWN2.IO
{
    /// <summary>
    /// Problem is the only entry point; every other member is a helper for it, and all offsets are
    /// byte positions in the container or the unpacked walkmesh.
    /// </summary>
    internal static class BakedTerrain
    {
        /// <summary>
        /// Container layout: a u32 packet count at byte 8, then 8-byte table entries from byte 12,
        /// each a fourcc and a u32 offset; at that offset sit a fourcc and a u32 size, so the data
        /// starts 8 bytes later.
        /// </summary>
        private const int EntryCountAt = 8;
        private const int EntriesAt    = 12;
        private const int EntrySize    = 8;
        private const int PacketData = 8;       // a fourcc type, and its size
        private const int TypeSize   = 4;

        /// <summary>
        /// The size record holds two u32 values whose product is the expected number of tile
        /// packets.
        /// </summary>
        private const string Size       = "TRWH";
        private const int    SizeFields = 8;    // two u32
        private const string Tile       = "TRRN";
        private const string Walkmesh   = "ASWM";
        private const string Compressed = "COMP";

        /// <summary>
        /// A compressed packet's data starts with COMP, then the packed and full sizes, then a zlib
        /// stream whose 2-byte header is skipped so DeflateStream can read the raw deflate data.
        /// </summary>
        private const int CompressedHeader = 12;    // type, packed size, full size
        private const int ZlibHeader       = 2;

        /// <summary>
        /// Walkmesh layout: a 53-byte header whose point, edge and triangle counts sit at 37, 41
        /// and 45, followed by the fixed-size records of each list.
        /// </summary>
        private const int MeshHeader = 53;
        private const int CountsAt   = 37;          // points, edges, triangles
        private const int TrianglesAt = 45;
        private const int PointSize    = 12;
        private const int EdgeSize     = 16;
        private const int TriangleSize = 64;
        /// <summary>
        /// A 16-byte grid header follows the mesh; its two u32 at 8 and 12 multiply to the number
        /// of tiles.
        /// </summary>
        private const int GridSize     = 16;
        private const int GridHeightAt = 8;
        /// <summary>
        /// Each tile has a 57-byte header whose byte 32 is nonzero when the tile carries its own
        /// mesh, with that mesh's three counts right after it.
        /// </summary>
        private const int TileHeader = 57;
        private const int TileOwnsAt = 32;
        /// <summary>
        /// Each tile's path header is 13 bytes, with a u32 at 4 and a one-byte node count at 8.
        /// </summary>
        private const int PathHeader     = 13;
        private const int PathCountsAt   = 4;
        private const int NodeIndexSize  = 4;
        private const int TileFlagsSize  = 4;
        private const int BorderSize     = 4;
        private const int CountSize      = 4;  // a count before its list
        /// <summary>
        /// An island is a 24-byte header, then three lists each prefixed by a u32 count of 4-byte
        /// indices; after all islands comes an 8-byte record for every ordered pair of islands.
        /// </summary>
        private const int IslandHeader = 24;
        private const int IslandLists  = 3;
        private const int ListItemSize = 4;     // one index
        private const int IslandPathRecord = 8;

        // The first thing wrong with a saved world, or null
        public static string Problem(byte[] trx, byte[] trn, bool bHasTerrain)
        {
            // A malformed packet table stops here with its single message; otherwise both checks
            // run and every problem they report is joined with semicolons.
            List<Packet> packets;
            try { packets = Packets(trx); }
            catch (FormatException e) { return e.Message; }

            var found = new List<string>();
            // The tile count is enforced only when the caller says the area has terrain or the
            // companion file holds at least one TRRN packet; a null or unreadable companion counts
            // as none.
            TileProblem(trx, packets, bHasTerrain || TileCount(trn) > 0, found);
            WalkmeshProblem(trx, packets, found);
            return found.Count == 0 ? null : String.Join("; ", found);
        }

        private static void TileProblem(byte[] trx, List<Packet> packets,
                                        bool bExterior, List<string> found)
        {
            // Only the first TRWH packet is used; with fewer than 8 bytes its two u32 can't be
            // read, so the tile check is abandoned.
            int nSize = Find(packets, Size);
            if (nSize < 0 || packets[nSize].Size < SizeFields)
            {
                found.Add("it has no size (TRWH)");
                return;
            }
            // For example, a size record of 4 and 4 expects 16 TRRN packets in this file; 15 would
            // report "it has 15 of its 16 terrain tiles".
            long wanted = U32(trx, packets[nSize].At) * U32(trx, packets[nSize].At + 4);
            int got = Count(packets, Tile);
            if (bExterior && got != wanted)
                found.Add("it has " + got + " of its " + wanted + " terrain tiles");
        }

        private static void WalkmeshProblem(byte[] trx, List<Packet> packets,
                                            List<string> found)
        {
            // Only the first ASWM packet is inspected.
            int nPacket = Find(packets, Walkmesh);
            if (nPacket < 0)
            {
                found.Add("it has no walkmesh");
                return;
            }
            try
            {
                // Unpack may add a size-mismatch note to found and still return the bytes, so the
                // layout checks below still run.
                byte[] mesh = Unpack(trx, packets[nPacket], found);
                // WalkmeshEnd throws FormatException once any counted list would run past the
                // buffer; that lands in the catch below and skips both checks.
                long end = WalkmeshEnd(mesh);
                if (U32(mesh, TrianglesAt) == 0)
                    found.Add("its walkmesh has no triangles");
                // The layout must end exactly at the buffer's end; a 1000-byte buffer whose layout
                // ends at 990 reports 10 bytes after its end.
                if (end != mesh.Length)
                    found.Add("its walkmesh has " + (mesh.Length - end) + " bytes after its end");
            }
            catch (FormatException e) { found.Add(e.Message); }
            catch (InvalidDataException) { found.Add("its walkmesh does not unpack"); }
        }

        // the packet's bytes, unpacked if it is compressed
        private static byte[] Unpack(byte[] trx, Packet packet, List<string> found)
        {
            // Packets too short for the 12-byte compressed header, or not starting with COMP, are
            // returned as a copy of their raw data.
            if (packet.Size < CompressedHeader || TypeAt(trx, packet.At) != Compressed)
                return Slice(trx, packet.At, packet.Size);

            long packed = U32(trx, packet.At + 4);
            long full   = U32(trx, packet.At + 8);
            // The packed size must cover at least the 2-byte zlib header and fit inside the packet
            // after the 12-byte header, which keeps Inflate's range inside the file.
            if (packed < 2 || packed > packet.Size - CompressedHeader)
                throw new FormatException("its walkmesh's packed size is past its end");
            // Deflate data starts 14 bytes into the packet data; a packed size of 300 inflates 298
            // bytes.
            byte[] mesh = Inflate(trx, packet.At + CompressedHeader + ZlibHeader,
                                  (int)packed - ZlibHeader);
            // A disagreeing full size is only reported; the inflated bytes are still returned.
            if (mesh.Length != full)
                found.Add("its walkmesh is " + mesh.Length + " bytes, its header says " + full);
            return mesh;
        }

        private static byte[] Inflate(byte[] file, int at, int length)
        {
            // Corrupt deflate data throws InvalidDataException, which WalkmeshProblem turns into a
            // message.
            using (var zlib = new DeflateStream(new MemoryStream(file, at, length),
                                                CompressionMode.Decompress))
            using (var to = new MemoryStream())
            {
                zlib.CopyTo(to);
                return to.ToArray();
            }
        }

        // where the walkmesh's layout ends
        private static long WalkmeshEnd(byte[] mesh)
        {
            // Each Take returns where its span starts and advances past it, so the final At is the
            // offset just past the last structure.
            var r = new Reader(mesh);
            // Take(MeshHeader) returns 0 here, so the mesh counts are read at 37, 41 and 45, and
            // their records are skipped after the 53-byte header.
            SkipMesh(r, r.Take(MeshHeader) + CountsAt);

            int partition = r.Take(GridSize);
            // An 8 by 8 grid means 64 tiles skipped in turn.
            long tiles = U32(mesh, partition + GridHeightAt) *
                U32(mesh, partition + GridHeightAt + 4);
            for (long i = 0; i < tiles; i++)
                SkipTile(r);

            r.Take(TileFlagsSize);
            // The island count follows 4 bytes of flags; Take returns the count's offset, which
            // U32 then reads.
            long islands = U32(mesh, r.Take(BorderSize));
            for (long i = 0; i < islands; i++)
                SkipIsland(r);
            // One 8-byte record per ordered pair of islands, so 3 islands add 72 bytes.
            r.Take(8 * islands * islands);
            return r.At;
        }

        // three counts and their lists: points, edges, triangles
        private static void SkipMesh(Reader r, int countsAt)
        {
            // Counts are read at countsAt, not at the reader's position, which must already be
            // past the header holding them.
            long points = U32(r.Data, countsAt), edges = U32(r.Data, countsAt + 4),
                 triangles = U32(r.Data, countsAt + 8);
            // 10 points, 20 edges and 5 triangles skip 120 + 320 + 320 = 760 bytes.
            r.Take(PointSize * points + EdgeSize * edges + TriangleSize * triangles);
        }

        // a tile, its own mesh if it owns one, then its path
        private static void SkipTile(Reader r)
        {
            int tile = r.Take(TileHeader);
            // The flag byte decides whether a nested mesh follows; its counts are the three u32
            // right after the flag, inside the tile header.
            if (r.Data[tile + TileOwnsAt] != 0)
                SkipMesh(r, tile + TileOwnsAt + 1);

            int path = r.Take(PathHeader);
            long points = U32(r.Data, path + PathCountsAt);
            // The point count is a u32, but the node count is the single byte at 8, so it is at
            // most 255.
            long nodes = r.Data[path + PathCountsAt + 4];

            // Points count single bytes here; 10 points and 3 nodes make a path body of 10 + 12 +
            // 9 + 4 = 35 bytes.
            r.Take(points + nodes * NodeIndexSize + nodes * nodes + TileFlagsSize);
        }

        // an island's header, then its three counted lists
        private static void SkipIsland(Reader r)
        {
            r.Take(IslandHeader);
            // Each list's count is read where Take just reserved it; list counts 2, 0 and 5 make
            // the island 24 + 12 + 4 + 24 = 64 bytes.
            for (int i = 0; i < IslandLists; i++)
                r.Take(ListItemSize * U32(r.Data, r.Take(CountSize)));
        }

        // the packets in the order the header lists them
        private static List<Packet> Packets(byte[] file)
        {
            var packets = new List<Packet>();
            long count = U32(file, EntryCountAt);
            // Entry i lies at 12 + 8i; a count larger than the table throws FormatException in
            // PacketAt at the first entry past the file's end.
            for (long i = 0; i < count; i++)
                packets.Add(PacketAt(file, EntriesAt + i * EntrySize));
            return packets;
        }

        private static Packet PacketAt(byte[] file, long entry)
        {
            // Three bounds checks in order: the table entry, the 8-byte header at the packet's
            // offset, then the declared size, with long sums.
            if (entry + EntrySize > file.Length)
                throw new FormatException("it is cut short (its packet table)");
            long at = U32(file, entry + TypeSize);
            if (at + EntrySize > file.Length)
                throw new FormatException("it is cut short (a packet's header)");
            long size = U32(file, at + TypeSize);
            if (at + EntrySize + size > file.Length)
                throw new FormatException("it is cut short (a packet)");
            // The type comes from the table entry, not the packet's own header, and At points past
            // the 8-byte header to the data.
            return new Packet { Type = TypeAt(file, (int)entry), At = (int)at + PacketData, Size = (int)size };
        }

        private static int TileCount(byte[] trn)
        {
            // A missing or malformed companion file counts as having no tiles.
            try { return trn == null ? 0 : Count(Packets(trn), Tile); }
            catch (FormatException) { return 0; }
        }

        private static int Find(List<Packet> packets, string type)
        {
            // Index of the first packet of that type, or -1.
            return packets.FindIndex(p => p.Type == type);
        }

        private static int Count(List<Packet> packets, string type)
        {
            return packets.FindAll(p => p.Type == type).Count;
        }

        private static string TypeAt(byte[] file, int at)
        {
            // Each byte becomes one char, so the fourcc compares directly with the type constants.
            var type = new char[TypeSize];
            for (int i = 0; i < TypeSize; i++)
                type[i] = (char)file[at + i];
            return new string(type);
        }

        private static byte[] Slice(byte[] file, int at, int length)
        {
            var slice = new byte[length];
            Buffer.BlockCopy(file, at, slice, 0, length);
            return slice;
        }

        private static long U32(byte[] file, long at)
        {
            // Negative or out-of-range offsets throw FormatException, which the callers catch and
            // turn into a message.
            if (at < 0 || at + 4 > file.Length)
                throw new FormatException("it is cut short");
            return BitConverter.ToUInt32(file, (int)at);
        }

        /// <summary>
        /// Forward-only cursor over the unpacked walkmesh; At is the next unread byte.
        /// </summary>
        private sealed class Reader
        {
            public readonly byte[] Data;
            public long At;

            public Reader(byte[] data)
            {
                Data = data;
            }

            public int Take(long size)
            {
                long at = At;
                // At moves before the check, so after a throw the reader is past the end and is
                // abandoned by its callers; negative sizes are rejected too.
                At += size;
                if (size < 0 || At > Data.Length)
                    throw new FormatException("its walkmesh ends inside its own layout");
                return (int)at;
            }
        }

        /// <summary>
        /// At and Size describe the packet's data, after its 8-byte header.
        /// </summary>
        private struct Packet { public string Type; public int At; public int Size; }
    }

    /// <summary>
    /// Documents consist of a header, struct records, field records, 16-byte labels, field data,
    /// and field and list index arrays.
    /// </summary>
    public static class GffContent
    {
        private const int HeaderBytes = 56;
        private const int TypeBytes   = 8;
        private const uint StructBytes = 12;    // Type, index of Data, Field_Count
        private const uint FieldBytes  = 12;    // Type, Label_Index, Data
        private const uint LabelBytes  = 16;    // fixed-length, NUL-padded
        /// <summary>
        /// Nesting of structs and list elements beyond 64 levels counts as malformed, which bounds
        /// recursion on cyclic struct references.
        /// </summary>
        private const int MaxDepth = 64;

        /// <summary>
        /// Type codes 0 to 5 and 8 are handled by InlineBytes; these are the codes stored
        /// elsewhere.
        /// </summary>
        private const uint TypeDword64   = 6;
        private const uint TypeInt64     = 7;
        private const uint TypeDouble    = 9;
        private const uint TypeExoString = 10;
        private const uint TypeResRef    = 11;
        private const uint TypeExoLocString = 12;
        private const uint TypeVoid      = 13;
        private const uint TypeStruct    = 14;
        private const uint TypeList      = 15;
        private const uint TypeOrientation = 16;
        private const uint TypeVector    = 17;
        private const uint TypeStrRef    = 18;

        // the type's bytes inside its field, 0 for the types that refer
        // rather than hold
        private static readonly int[] InlineBytes = { 1, 1, 2, 2, 4, 4, 0, 0, 4 };

        // the same bytes, or the same structs and fields in any field order
        public static bool Same(byte[] a, byte[] b)
        {
            // Identical bytes pass at once; otherwise both headers must parse and their first 8
            // bytes match before struct 0, the root, is compared.
            if (a.Length == b.Length && Equal(a, 0, b, 0, a.Length))
                return true;
            try
            {
                Reader ra = Open(a), rb = Open(b);
                return ra != null && rb != null && Equal(a, 0, b, 0, TypeBytes)
                    && SameStruct(ra, 0, rb, 0, 0);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException
                                      || e is FormatException)
            {
                // Out-of-range reads and structural errors all mean the documents are not treated
                // as the same.
                return false;
            }
        }

        private static Reader Open(byte[] data)
        {
            // Data shorter than the header, or with no structs, makes Same return false unless the
            // bytes matched exactly.
            if (data.Length < HeaderBytes)
                return null;
            // Offsets and counts come in dword pairs from byte 8; the counts of field data, field
            // indices and list indices, at 36, 44 and 52, are not read.
            var r = new Reader
            {
                Data = data,
                StructOffset = Dword(data, 8),
                StructCount = Dword(data, 12),
                FieldOffset = Dword(data, 16),
                FieldCount = Dword(data, 20),
                LabelOffset = Dword(data, 24),
                LabelCount = Dword(data, 28),
                FieldDataOffset = Dword(data, 32),
                FieldIndicesOffset = Dword(data, 40),
                ListIndicesOffset = Dword(data, 48)
            };
            return r.StructCount == 0 ? null : r;
        }

        private static bool SameStruct(Reader ra, uint sa, Reader rb, uint sb, int nDepth)
        {
            // Each nested struct or list element adds one level; the FormatException past 64 makes
            // Same return false.
            if (nDepth > MaxDepth)
                throw new FormatException("structs nested past " + MaxDepth);
            uint nIdA, nIdB;
            FieldRef[] fieldsA = Fields(ra, sa, out nIdA);
            FieldRef[] fieldsB = Fields(rb, sb, out nIdB);
            // Struct ids and field counts must match before the sorted fields are paired up by
            // position.
            if (nIdA != nIdB || fieldsA.Length != fieldsB.Length)
                return false;
            for (int i = 0; i < fieldsA.Length; i++)
                if (!SameField(ra, fieldsA[i], rb, fieldsB[i], nDepth))
                    return false;
            return true;
        }

        // a struct's fields, sorted by label and type
        private static FieldRef[] Fields(Reader r, uint nStruct, out uint nId)
        {
            if (nStruct >= r.StructCount)
                throw new FormatException("struct " + nStruct);
            // Struct records are 12 bytes: id, data and field count.
            uint at = r.StructOffset + nStruct * StructBytes;
            nId = Dword(r.Data, at);
            uint data = Dword(r.Data, at + 4);
            uint count = Dword(r.Data, at + 8);
            // A struct can't claim more fields than the file holds, which also caps the array
            // allocated below.
            if (count > r.FieldCount)
                throw new FormatException("struct of " + count);

            var fields = new FieldRef[count];
            for (uint i = 0; i < count; i++)
                fields[i] = Field(r, count == 1 ? data : Dword(r.Data, r.FieldIndicesOffset + data + i * 4));
            // Sorting both sides by label and then type makes stored field order irrelevant; list
            // elements are not sorted, so their order still matters.
            Array.Sort(fields, (x, y) => CompareFields(r, x, y));
            return fields;
        }

        private static FieldRef Field(Reader r, uint nField)
        {
            if (nField >= r.FieldCount)
                throw new FormatException("field " + nField);
            uint at = r.FieldOffset + nField * FieldBytes;
            var field = new FieldRef
            {
                Type = Dword(r.Data, at),
                Label = Dword(r.Data, at + 4),
                Data = Dword(r.Data, at + 8)
            };
            // The label index and the label's 16 bytes must lie inside the file; ulong arithmetic
            // keeps the end check from wrapping.
            if (field.Label >= r.LabelCount
                || r.LabelOffset + (field.Label + 1) * (ulong)LabelBytes > (ulong)r.Data.Length)
                throw new FormatException("label " + field.Label);
            return field;
        }

        private static int CompareFields(Reader r, FieldRef x, FieldRef y)
        {
            uint atX = r.LabelOffset + x.Label * LabelBytes;
            uint atY = r.LabelOffset + y.Label * LabelBytes;
            for (uint i = 0; i < LabelBytes; i++)
            {
                // Labels compare as raw bytes, including NUL padding, with the type code as
                // tie-breaker.
                int n = r.Data[(int)(atX + i)].CompareTo(r.Data[(int)(atY + i)]);
                if (n != 0)
                    return n;
            }
            return x.Type.CompareTo(y.Type);
        }

        private static bool SameField(Reader ra, FieldRef fa, Reader rb, FieldRef fb, int nDepth)
        {
            // Fields pair up only if their type codes and full 16-byte labels agree.
            if (fa.Type != fb.Type
                || !Equal(ra.Data, (int)ra.LabelOffset + (int)fa.Label * (int)LabelBytes,
                          rb.Data, (int)rb.LabelOffset + (int)fb.Label * (int)LabelBytes,
                          (int)LabelBytes))
                return false;

            // Small types live in the Data dword itself and only their low bytes count, so a
            // 2-byte type compares under mask 0xFFFF and ignores the upper bytes.
            if (fa.Type < InlineBytes.Length && InlineBytes[fa.Type] > 0)
            {
                // Multiplication binds before the shift; for 4 bytes, (1L << 32) - 1 gives
                // 0xFFFFFFFF, and the long keeps a 32-bit shift meaningful.
                uint mask = (uint)((1L << InlineBytes[fa.Type] * 8) - 1);
                return (fa.Data & mask) == (fb.Data & mask);
            }

            switch (fa.Type)
            {
                case TypeStruct:
                    // For a struct field, Data is the child struct's index.
                    return SameStruct(ra, fa.Data, rb, fb.Data, nDepth + 1);
                case TypeList:
                    // Depth is not raised here; SameList raises it for each element struct.
                    return SameList(ra, fa.Data, rb, fb.Data, nDepth);
                default:
                    // Other types hold a byte offset into field data; sizes must agree and the
                    // bytes match, and Equal gives false rather than throwing when a span runs
                    // past the end.
                    uint atA = ra.FieldDataOffset + fa.Data;
                    uint atB = rb.FieldDataOffset + fb.Data;
                    uint size = ValueBytes(ra.Data, atA, fa.Type);
                    return size == ValueBytes(rb.Data, atB, fb.Type)
                        && Equal(ra.Data, (int)atA, rb.Data, (int)atB, (int)size);
            }
        }

        // the bytes a field's value takes in the field data
        private static uint ValueBytes(byte[] data, uint at, uint nType)
        {
            // ExoString, ExoLocString and Void carry a u32 length prefix, and ResRef a one-byte
            // length, so a 6-character ResRef takes 7 bytes; unknown codes throw FormatException.
            switch (nType)
            {
                case TypeDword64:
                case TypeInt64:
                case TypeDouble:
                case TypeStrRef:
                    return 8;
                case TypeExoString:
                case TypeExoLocString:
                case TypeVoid:
                    return 4 + Dword(data, at);
                case TypeResRef:
                    return 1u + data[(int)at];
                case TypeOrientation:
                    return 16;
                case TypeVector:
                    return 12;
                default:
                    throw new FormatException("type " + nType);
            }
        }

        private static bool SameList(Reader ra, uint la, Reader rb, uint lb, int nDepth)
        {
            // List data is a u32 count followed by that many u32 struct indices, starting at
            // ListIndicesOffset plus the field's offset.
            uint atA = ra.ListIndicesOffset + la;
            uint atB = rb.ListIndicesOffset + lb;
            uint count = Dword(ra.Data, atA);
            // Counts must match and can't exceed the struct count, which bounds the loop on a
            // corrupt count.
            if (count != Dword(rb.Data, atB) || count > ra.StructCount)
                return false;
            // Indices start 4 bytes in, past the count, and elements are compared in stored order.
            for (uint i = 1; i <= count; i++)
                if (!SameStruct(ra, Dword(ra.Data, atA + i * 4), rb, Dword(rb.Data, atB + i * 4), nDepth + 1))
                    return false;
            return true;
        }

        private static uint Dword(byte[] data, uint at)
        {
            // The ulong sum keeps an offset near the uint maximum from wrapping past the bounds
            // check.
            if (at + 4UL > (ulong)data.Length)
                throw new FormatException("past the end");
            return BitConverter.ToUInt32(data, (int)at);
        }

        private static bool Equal(byte[] a, int nA, byte[] b, int nB, int nCount)
        {
            // Out-of-range spans give false instead of an exception, so a bad offset in either
            // file just makes the comparison fail.
            if (nA < 0 || nB < 0 || nCount < 0
                || (long)nA + nCount > a.Length || (long)nB + nCount > b.Length)
                return false;
            for (int i = 0; i < nCount; i++)
                if (a[nA + i] != b[nB + i])
                    return false;
            return true;
        }

        /// <summary>
        /// Header values filled in by Open; every offset is an absolute byte position in Data.
        /// </summary>
        private sealed class Reader
        {
            public byte[] Data;
            public uint StructOffset;
            public uint StructCount;
            public uint FieldOffset;
            public uint FieldCount;
            public uint LabelOffset;
            public uint LabelCount;
            public uint FieldDataOffset;
            public uint FieldIndicesOffset;
            public uint ListIndicesOffset;
        }

        /// <summary>
        /// A raw field record: type code, label index and a Data dword whose meaning depends on the
        /// type.
        /// </summary>
        private struct FieldRef { public uint Type; public uint Label; public uint Data; }
    }
}
