/*
 * Computes the table-driven CRC-32 of a list of ints, feeding each int as four bytes, low byte
 * first; the 256-entry table is built once.
 */
using System;

namespace XlDiffLib.Hash
{
    /// <summary>
    /// CRC-32 (the zip polynomial) over the bytes of a list of ints, low byte first.
    /// </summary>
    public static class CRC32
    {
        private static readonly uint[] table = CreateTable();

        private static uint[] CreateTable()
        {
            uint[] t = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                t[n] = c;
            }
            return t;
        }

        public static int GetHash(int[] values)
        {
            uint crc = 0xFFFFFFFF;
            foreach (int value in values)
            {
                for (int shift = 0; shift < 32; shift += 8)
                {
                    // The cast keeps the low byte, so 0x01020304 feeds 04, 03, 02, 01.
                    byte b = (byte)(value >> shift);
                    crc = table[(crc ^ b) & 0xFF] ^ (crc >> 8);
                }
            }
            // Final inversion: an empty list gives 0xFFFFFFFF ^ 0xFFFFFFFF = 0, and results above
            // int.MaxValue come out negative.
            return unchecked((int)(crc ^ 0xFFFFFFFF));
        }
    }
}
