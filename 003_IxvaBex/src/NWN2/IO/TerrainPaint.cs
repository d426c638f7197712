/*
 * Finds the two blend maps stored after the vertex and triangle arrays of each TRRN tile in a
 * terrain file, and rewrites their DDS headers or pixel bytes in place. Maps walks the entry table
 * and passes each tile to AddTileMaps, and the public methods act on the offsets it returns.
 * Checked guards reads against the end of the file. SwappedAgainst compares two files map by map,
 * while SwapRedBlue exchanges bytes 0 and 2 of each pixel and then writes the same header that
 * StandardHeaders writes.
 */
using System;
using System.Collections.Generic;

namespace IxvaBex.NWN2.IO
{
    internal static class TerrainPaint
    {
        private const int EntryCountAt = 8, EntriesAt = 12, EntrySize = 8, PacketData = 8,
            CountsAt = 392, VerticesAt = 400, VertexSize = 44, TriangleSize = 6, MapsPerTile = 2,
            HeaderSize = 128, RedMaskAt = 92, PixelSize = 4;
        /// <summary>
        /// WriteStandardHeader stores 0xFF0000 at RedMaskAt, so a rewritten header no longer
        /// matches this value.
        /// </summary>
        private const uint SwappedRedMask = 0xFF;

        public struct Map
        {
            public int At;
            public int Length;
        }

        public static List<Map> Maps(byte[] file)
        {
            List<Map> found = new List<Map>();
            // The count comes from the file, so each entry is bounds-checked before its tag and
            // offset are read.
            for (int i = (int)U32(file, EntryCountAt), e = 0; e < i; e++)
            {
                int entry = Checked(file, EntriesAt + e * EntrySize, EntrySize);
                if (IsTile(file, entry))
                    AddTileMaps(file, (int)U32(file, entry + 4) + PacketData, found);
            }
            return found;
        }

        public static int StandardHeaders(byte[] trn)
        {
            int done = 0;
            // Only matching headers are rewritten, so a second call on the same bytes returns 0.
            foreach (Map map in Maps(trn))
                if (U32(trn, map.At + RedMaskAt) == SwappedRedMask)
                {
                    WriteStandardHeader(trn, map);
                    done++;
                }
            return done;
        }

        public static bool SwappedAgainst(byte[] trx, byte[] trn)
        {
            List<Map> source = Maps(trx);
            List<Map> target = Maps(trn);
            if (source.Count == 0 || source.Count != target.Count)
                return false;

            bool pixelsDiffer = false;
            for (int i = 0; i < source.Count; i++)
            {
                // Maps are paired by position, and one length mismatch or unswapped pixel fails
                // the whole comparison.
                if (source[i].Length != target[i].Length || !PixelsSwapped(trx, source[i], trn, target[i]))
                    return false;

                // If every pixel has equal bytes 0 and 2, the swap changes nothing, and the result
                // stays false.
                pixelsDiffer = pixelsDiffer || !SamePixels(trx, source[i], trn, target[i]);
            }

            return pixelsDiffer;
        }

        public static int SwapRedBlue(byte[] trx)
        {
            List<Map> maps = Maps(trx);
            foreach (Map map in maps)
            {
                // Steps through whole pixels only. For example, a Length of 139 swaps bytes 128 to
                // 135 and leaves 136 to 138 untouched.
                for (int e = map.At + HeaderSize; e + PixelSize <= map.At + map.Length; e += PixelSize)
                {
                    byte red = trx[e];

                    trx[e] = trx[e + 2];
                    trx[e + 2] = red;
                }

                // The return counts maps, and a second call swaps the pixels back.
                WriteStandardHeader(trx, map);
            }

            return maps.Count;
        }

        private static bool IsTile(byte[] file, int entry)
        {
            return file[entry] == (byte)'T' && file[entry + 1] == (byte)'R' &&
                file[entry + 2] == (byte)'R' && file[entry + 3] == (byte)'N';
        }

        private static void AddTileMaps(byte[] file, int tile, List<Map> maps)
        {
            // For example, counts of 10 and 4 put the first length field at tile + 400 + 440 + 24
            // = tile + 864.
            long triples = U32(file, tile + CountsAt), points = U32(file, tile + CountsAt + 4);
            long blend = tile + VerticesAt + triples * VertexSize + points * TriangleSize;
            for (int map = 0; map < MapsPerTile; map++)
            {
                // Each map is a 4-byte length followed by that many bytes, and the second map
                // starts right after the first.
                uint length = U32(file, Checked(file, blend, 4));
                maps.Add(new Map { At = Checked(file, blend + 4, length), Length = (int)length });
                // This rejects maps too short to hold the 128-byte header that later code
                // overwrites.
                if (maps[maps.Count - 1].Length < HeaderSize)
                    throw new FormatException("a blend map shorter than its DDS header");

                blend += 4 + length;
            }
        }

        private static void WriteStandardHeader(byte[] file, Map map)
        {
            int at = map.At;
            // Both values are read before the clear wipes them, and then written back to the same
            // offsets.
            uint height = U32(file, at + 12), width = U32(file, at + 16);

            Array.Clear(file, at, HeaderSize);

            file[at] = (byte)'D';
            file[at + 1] = (byte)'D';
            file[at + 2] = (byte)'S';
            file[at + 3] = (byte)' ';
            Put(file, at + 4, 124);
            Put(file, at + 8, 0x1007);
            Put(file, at + 12, height);
            Put(file, at + 16, width);
            Put(file, at + 76, 32);
            Put(file, at + 80, 0x41);
            Put(file, at + 88, 32);
            // The masks are red 0xFF0000, green 0xFF00, blue 0xFF and alpha 0xFF000000, so the
            // pixel bytes are in B, G, R, A order.
            Put(file, at + RedMaskAt, 0xFF0000);
            Put(file, at + 96, 0xFF00);
            Put(file, at + 100, SwappedRedMask);
            Put(file, at + 104, 0xFF000000u);
            Put(file, at + 108, 0x1002);
        }

        private static bool PixelsSwapped(byte[] a, Map ma, byte[] b, Map mb)
        {
            int pixels = ma.Length - HeaderSize;
            for (int p = 0; p + PixelSize <= pixels; p += PixelSize)
            {
                int x = ma.At + HeaderSize + p, y = mb.At + HeaderSize + p;
                if (a[x] != b[y + 2] || a[x + 1] != b[y + 1] || a[x + 2] != b[y] || a[x + 3] != b[y + 3])
                    return false;
            }
            return true;
        }

        private static bool SamePixels(byte[] a, Map ma, byte[] b, Map mb)
        {
            // Unlike PixelsSwapped, this also compares any trailing partial pixel.
            for (int p = HeaderSize; p < ma.Length; p++)
                if (a[ma.At + p] != b[mb.At + p])
                    return false;

            return true;
        }

        private static int Checked(byte[] file, long at, long length)
        {
            // The sum is done in long, so lengths read as uint cannot wrap before the comparison.
            if (at < 0 || length < 0 || at + length > file.Length)
                throw new FormatException("a terrain tile runs past the end of the file");
            return (int)at;
        }

        private static uint U32(byte[] file, long at) { Checked(file, at, 4); return BitConverter.ToUInt32(file, (int)at); }
        private static void Put(byte[] file, int at, uint value) { Array.Copy(BitConverter.GetBytes(value), 0, file, at, 4); }
    }
}
