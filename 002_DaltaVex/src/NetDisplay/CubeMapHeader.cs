/*
 * Reports whether the first count bytes of head describe a cube map: an extended header decides by
 * its misc flag, and any other header by its caps2 bits.
 */
using System;

namespace DaltaVex.NetDisplay
{
    public static class CubeMapHeader
    {
        public const int Length = 148;

        const uint Magic = 0x20534444u;
        const uint FourCcDx10 = 0x30315844u;

        // Offsets from the start of the file, after the magic number
        const int FourCcAt = 4 + 80;
        const int Caps2At = 4 + 108;
        const int MiscFlagAt = 4 + 132;

        const uint CubeMap = 0x200u;
        const uint AllFaces = 0xFC00u;
        const uint MiscTextureCube = 0x4u;

        public static bool IsCubeMap(byte[] head, int count)
        {
            // count is the number of valid bytes in head, and it must reach past the caps2 field
            // (116 bytes).
            if (head == null || count < Caps2At + 4 || BitConverter.ToUInt32(head, 0) != Magic)
                return false;
            if (BitConverter.ToUInt32(head, FourCcAt) == FourCcDx10)
                return count >= MiscFlagAt + 4 && (BitConverter.ToUInt32(head, MiscFlagAt) & MiscTextureCube) != 0;
            uint c = BitConverter.ToUInt32(head, Caps2At);
            // The cube-map bit and all six face bits in 0xFC00 must be set.
            return (c & CubeMap) != 0 && (c & AllFaces) == AllFaces;
        }
    }
}
