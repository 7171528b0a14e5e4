/*
 * Builds and applies lookup tables for a table-driven CRC-32 that consumes 16 input bytes per step
 * (slicing-by-16). BuildTable lays 16 tables of 256 entries end to end in one array; each
 * ComputeCrc method XORs the running CRC into the first four bytes of a 16-byte block, and
 * SlicingBy16 combines one table lookup per byte into the new CRC. Callers must pass a table built
 * with the matching bit order and at least 16 readable bytes from offset.
 */
using System.Runtime.CompilerServices;

namespace Cyotek.IO.Compression
{
  internal static class Crc32Calculator
  {
    #region Constants

    /// <summary>
    /// Number of 256-entry tables; BuildTable allocates 16 × 256 = 4096 entries.
    /// </summary>
    internal const int SliceCount = 16;

    #endregion

    #region Methods

    internal static uint[] BuildTable(uint polynomial, bool isLittleEndian)
    {
      uint[] table;
      int i;

      table = new uint[4096];

      for (i = 0; i < 256; i++)
      {
        uint crc;
        int slice;

        // In reflected (little-endian) form the byte starts in the low bits and shifts right;
        // otherwise it starts in the top byte and shifts left.
        crc = isLittleEndian ? (uint)i : (uint)i << 24;

        // The CRC carries over between slices, so slice k holds byte i followed by k zero bytes:
        // slice 0 is the usual single-byte table, slice 15 is that after 15 more zero bytes.
        for (slice = 0; slice < SliceCount; slice++)
        {
          int j;

          for (j = 0; j < 8; j++)
          {
            if (isLittleEndian)
            {
              if ((crc & 1) == 1)
              {
                crc = polynomial ^ (crc >> 1);
              }
              else
              {
                crc >>= 1;
              }
            }
            else
            {
              if ((crc & 0x80000000) != 0)
              {
                crc = polynomial ^ (crc << 1);
              }
              else
              {
                crc <<= 1;
              }
            }
          }

          // Table k begins at k × 256, which gives the offsets used in SlicingBy16, such as 3840
          // for slice 15.
          table[(slice * 256) + i] = crc;
        }
      }

      return table;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static uint ComputeCrcBigEndian(byte[] buf, int offset, uint[] table, uint crc)
    {
      byte n0;
      byte n1;
      byte n2;
      byte n3;

      // Big-endian form XORs the top CRC byte into the first data byte.
      n0 = (byte)((byte)(crc >> 24) ^ buf[offset + 0]);
      n1 = (byte)((byte)(crc >> 16) ^ buf[offset + 1]);
      n2 = (byte)((byte)(crc >> 8) ^ buf[offset + 2]);
      n3 = (byte)((byte)(crc >> 0) ^ buf[offset + 3]);

      return SlicingBy16(buf, offset, table, n0, n1, n2, n3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static uint ComputeCrcLittleEndian(byte[] buf, int offset, uint[] table, uint crc)
    {
      byte n0;
      byte n1;
      byte n2;
      byte n3;

      n0 = (byte)((byte)(crc >> 0) ^ buf[offset + 0]);
      // The shifts change only the local copy; for a CRC of 0xAABBCCDD the four results are 0xDD,
      // 0xCC, 0xBB and 0xAA, each XORed with the next data byte.
      n1 = (byte)((byte)(crc >>= 8) ^ buf[offset + 1]);
      n2 = (byte)((byte)(crc >>= 8) ^ buf[offset + 2]);
      n3 = (byte)((byte)(crc >>= 8) ^ buf[offset + 3]);

      return SlicingBy16(buf, offset, table, n0, n1, n2, n3);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static uint SlicingBy16(byte[] buf, int offset, uint[] table, byte n0, byte n1, byte n2, byte n3)
    {
      uint crc;
      uint temp0;
      uint temp1;

      crc = table[3840 + n0] ^ table[3584 + n1];

      temp0 = table[3328 + n2] ^ table[3072 + n3];

      temp1 = table[2816 + buf[offset + 4]] ^ table[2560 + buf[offset + 5]];
      crc ^= table[1536 + buf[offset + 9]];

      temp1 ^= table[2304 + buf[offset + 6]] ^ table[2048 + buf[offset + 7]] ^ table[1792 + buf[offset + 8]];
      temp0 ^= table[512 + buf[offset + 13]];

      return temp1 ^ table[1280 + buf[offset + 10]] ^ table[1024 + buf[offset + 11]] ^ table[768 + buf[offset + 12]] ^ crc ^ table[256 + buf[offset + 14]] ^ table[0 + buf[offset + 15]] ^ temp0;
    }

    #endregion
  }
}
