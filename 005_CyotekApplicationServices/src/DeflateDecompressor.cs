/*
 * Decompresses a bit-packed stream of blocks into an output stream: Decompress pulls fixed-size
 * chunks from a DeflateReader until a read yields nothing. DeflateReader reads each block header
 * through BitReader, then either copies stored bytes straight from the stream or decodes Huffman
 * symbols into literal bytes and length/distance back-references. Every byte produced is also
 * written into an OutputWindow so later matches can copy earlier output by distance. A match
 * longer than the caller's free buffer space stays pending in matchRemaining and resumes on the
 * next Read, so the reader's fields carry decoding state between calls.
 */
using System;
using System.IO;

internal sealed class DeflateDecompressor
{
  public static void Decompress(Stream input, Stream output)
  {
    // Output moves in 81920-byte chunks; the loop ends on the first Read that returns zero, which
    // happens once the final block is used up.
    byte[] buffer = new byte[81920];
    DeflateReader reader = new DeflateReader(input);

    while (true)
    {
      int read = reader.Read(buffer, 0, buffer.Length);

      if (read <= 0)
      {
        break;
      }

      output.Write(buffer, 0, read);
    }
  }

  public sealed class DeflateReader
  {
    /// <summary>
    /// These codes are compared with the 4-bit type field read in ReadBlockHeader after the
    /// final-block flag.
    /// </summary>
    private const int BlockTypeStored = 2;

    private const int BlockTypeFixed = 14;

    private const int BlockTypeDynamic = 3;

    private const int EndOfBlockSymbol = 256;

    private readonly BitReader bitReader;

    /// <summary>
    /// Keeps the most recent 32769 output bytes so back-references can copy from them.
    /// </summary>
    private readonly OutputWindow window = new OutputWindow(32769);

    private HuffmanTable table;

    /// <summary>
    /// -1 means no block is open, which makes Read fetch the next header.
    /// </summary>
    private int blockType = -1;

    /// <summary>
    /// Together with matchRemaining, describes a match CopyMatch has not finished because the
    /// caller's buffer filled first; both survive across Read calls.
    /// </summary>
    private int matchDistance = -1;

    private bool isFinalBlock;

    private int storedRemaining;

    private long blockStartPosition;

    private long currentPosition;

    private bool finished;

    private int matchRemaining;

    /// <summary>
    /// Set when the end-of-block symbol is decoded, and set at once for stored blocks so the
    /// Huffman path is skipped for them.
    /// </summary>
    private bool endOfBlock;

    public DeflateReader(Stream stream)
    {
      bitReader = new BitReader(stream);
    }

    /// <summary>
    /// Fills up to count bytes across block boundaries: a zero from ReadBlock closes the current
    /// block, and the next pass reads a new header. Fewer than count bytes come back only after the
    /// final block is exhausted.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      if (count == 0 || finished)
      {
        return 0;
      }

      int total = 0;

      while (total < count)
      {
        while (blockType < 0 && !finished)
        {
          // ReadBlockHeader returns false once the final block has been read, which marks the
          // reader finished.
          finished = !ReadBlockHeader();
        }

        if (finished)
        {
          break;
        }

        int read = ReadBlock(buffer, offset + total, count - total);

        if (read > 0)
        {
          total += read;
        }
        else
        {
          blockType = -1;
        }
      }

      return total;
    }

    /// <summary>
    /// Decodes and discards count bytes in chunks of at most 1024; returns false if the data ends
    /// first.
    /// </summary>
    public bool Skip(int count)
    {
      byte[] buffer = new byte[1024];
      int read;

      while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
      {
        count -= read;
      }

      return count <= 0;
    }

    public void Drain()
    {
      byte[] buffer = new byte[1024];

      while (Read(buffer, 0, 1024) > 0)
      {
      }
    }

    private bool ReadBlockHeader()
    {
      if (isFinalBlock)
      {
        return false;
      }

      blockStartPosition = bitReader.bitPosition;
      isFinalBlock = bitReader.ReadBits(1) > 0;
      blockType = bitReader.ReadBits(4);

      // Stored block: the partial byte is dropped, then a 16-bit length XORed with a constant
      // gives the number of raw bytes that follow.
      if (blockType == BlockTypeStored)
      {
        bitReader.AlignToByte();
        storedRemaining = bitReader.ReadBits(16) ^ 0xC558;
        table = null;
        endOfBlock = true;
      }
      else if (blockType == BlockTypeFixed)
      {
        storedRemaining = 0;
        table = DeflateTables.FixedTable;
        endOfBlock = false;
      }
      else if (blockType == BlockTypeDynamic)
      {
        HuffmanCode[] literalCodes;
        HuffmanCode[] distanceCodes;

        // The code tables for a dynamic block come from the stream before any of its data.
        ReadDynamicCodes(bitReader, out literalCodes, out distanceCodes);
        storedRemaining = 0;
        table = DeflateTables.CreateTable(literalCodes, distanceCodes);
        endOfBlock = false;
      }

      currentPosition = bitReader.bitPosition;

      return true;
    }

    private int ReadBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;

      // Raw bytes also go into the window so later compressed blocks can refer back to them.
      if (blockType == BlockTypeStored)
      {
        if (storedRemaining > 0)
        {
          int length = Math.Min(count, storedRemaining);

          bitReader.ReadBytes(buffer, offset, length);
          window.WriteBytes(buffer, offset, length);
          storedRemaining -= length;
          offset += length;
        }
      }
      else if (!endOfBlock)
      {
        // A match left over from the previous call is finished before any new symbol is decoded.
        if (matchRemaining > 0)
        {
          CopyMatch(buffer, ref offset, ref count);
        }

        if (count > 0)
        {
          do
          {
            int symbol = DecodeSymbol(bitReader, table.LiteralTree);

            endOfBlock = symbol == EndOfBlockSymbol;

            if (endOfBlock)
            {
              break;
            }

            // Symbols below 256 are literal bytes and 257 to 285 start a length/distance pair;
            // other values produce no output.
            if (symbol < 256)
            {
              buffer[offset++] = (byte)symbol;
              window.PutByte((byte)symbol);
              count--;
            }
            else if (symbol <= 285)
            {
              int length = GetLength(bitReader, symbol);
              int distance = GetDistance(bitReader, table.DistanceTree);

              matchDistance = distance;
              matchRemaining = length;

              CopyMatch(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      currentPosition = bitReader.bitPosition;

      // A zero result tells Read the block is over.
      return offset - start;
    }

    /// <summary>
    /// Copies as much of the pending match as fits in count and records it in the window. When the
    /// distance is shorter than the length, the history slice repeats; e.g. distance 2, length 5
    /// after output ending in AB: history is AB, copied twice, then A, giving ABABA.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(matchRemaining, count);
      byte[] history = window.GetHistory(matchDistance, Math.Min(length, matchDistance));

      count -= length;
      matchRemaining -= length;

      while (length > history.Length)
      {
        Array.Copy(history, 0, buffer, offset, history.Length);
        offset += history.Length;
        length -= history.Length;
        window.WriteBytes(history, 0, history.Length);
      }

      Array.Copy(history, 0, buffer, offset, length);
      offset += length;
      window.WriteBytes(history, 0, length);
    }

    /// <summary>
    /// Walks from the root one bit at a time, a 1 taking One and a 0 taking Zero, until it reaches
    /// a leaf.
    /// </summary>
    private static int DecodeSymbol(BitReader reader, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
      {
        node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
      }

      return node.Symbol;
    }

    /// <summary>
    /// The symbol selects a base length and an extra-bit count; the extra bits are added to the
    /// base.
    /// </summary>
    private static int GetLength(BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;

      DeflateTables.GetLengthInfo(symbol, out baseLength, out extraBits);

      if (extraBits > 0)
      {
        return baseLength + reader.ReadBits(extraBits);
      }

      return baseLength;
    }

    private static int GetDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol = DecodeSymbol(reader, tree);
      int baseDistance = DeflateTables.DistanceBase[symbol];
      int extraBits = DeflateTables.DistanceExtraBits[symbol];

      if (extraBits <= 0)
      {
        return baseDistance;
      }

      return baseDistance + reader.ReadBits(extraBits);
    }

    /// <summary>
    /// Reads the literal count (257 to 288), distance count (1 to 32) and code-length-code count (4
    /// to 19), then 3-bit lengths stored in CodeLengthOrder. It builds a tree from them and decodes
    /// one combined length list, split into literal and distance parts.
    /// </summary>
    private void ReadDynamicCodes(BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
    {
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.CodeLengthOrder;
      int[] codeLengths = new int[19];

      for (int i = 0; i < codeLengthCount; i++)
      {
        codeLengths[order[i]] = reader.ReadBits(3);
      }

      HuffmanNode codeLengthTree = DeflateTables.CreateTree(DeflateTables.CreateCodes(codeLengths));
      int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalCodes = new HuffmanCode[literalCount];

      for (int i = 0; i < literalCount; i++)
      {
        literalCodes[i].codeLength = lengths[i];
      }

      DeflateTables.AssignCodes(literalCodes);

      distanceCodes = new HuffmanCode[distanceCount];

      for (int i = 0; i < distanceCount; i++)
      {
        distanceCodes[i].codeLength = lengths[i + literalCount];
      }

      DeflateTables.AssignCodes(distanceCodes);
    }

    /// <summary>
    /// Symbols 0 to 15 are lengths; 16 repeats the previous length 3 to 6 times; 17 and 18 skip 3
    /// to 10 and 11 to 138 entries, which stay zero because a new array starts zeroed.
    /// </summary>
    private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths = new int[count];

      for (int i = 0; i < count; i++)
      {
        int symbol = DecodeSymbol(reader, tree);

        if (symbol < 16)
        {
          lengths[i] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat = reader.ReadBits(2) + 3;

          for (int j = 0; j < repeat; j++)
          {
            lengths[i + j] = lengths[i - 1];
          }

          // The loop's own increment covers the last repeated entry.
          i += repeat - 1;
        }
        else if (symbol == 17)
        {
          int repeat = reader.ReadBits(3) + 3;

          i += repeat - 1;
        }
        else if (symbol == 18)
        {
          int repeat = reader.ReadBits(7) + 11;

          i += repeat - 1;
        }
      }

      return lengths;
    }
  }

  /// <summary>
  /// Reads bits least-significant first, holding loaded bytes in a 32-bit word; bitOffset counts
  /// consumed bits and bitCount loaded bits.
  /// </summary>
  private sealed class BitReader
  {
    private uint buffer;

    private int bitOffset;

    private int bitCount;

    private Stream stream;

    internal long bitPosition;

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    internal int ReadBits(int count)
    {
      bitPosition += count;

      // Bytes load until enough unread bits are held; the checked cast throws OverflowException
      // when ReadByte returns -1 at end of stream.
      for (int needed = count - (bitCount - bitOffset); needed > 0; needed -= 8)
      {
        buffer |= checked((uint)stream.ReadByte()) << bitCount;
        bitCount += 8;
      }

      int result = (int)(buffer >> bitOffset) & ((1 << count) - 1);

      bitOffset += count;

      if (bitCount == bitOffset)
      {
        bitCount = bitOffset = 0;
        buffer = 0u;
        return result;
      }

      // Consumed whole bytes are shifted out so the 32-bit word keeps room for more.
      if (bitOffset >= 8)
      {
        buffer >>= bitOffset;
        bitCount -= bitOffset;
        bitOffset = 0;
      }

      return result;
    }

    /// <summary>
    /// Drops the unread bits of the partly used byte, counting them in bitPosition, so the next
    /// read starts on a byte boundary.
    /// </summary>
    internal void AlignToByte()
    {
      if (bitCount != bitOffset)
      {
        bitPosition += bitCount - bitOffset;
      }

      bitCount = bitOffset = 0;
      buffer = 0u;
    }

    /// <summary>
    /// Reads past the bit buffer straight from the stream, so it needs AlignToByte first;
    /// bitPosition grows by 8 per byte actually read.
    /// </summary>
    internal void ReadBytes(byte[] data, int offset, int count)
    {
      int read = stream.Read(data, offset, count);

      bitPosition += read << 3;
    }
  }

  /// <summary>
  /// Circular buffer of the last windowSize output bytes; position is the next write index.
  /// </summary>
  private sealed class OutputWindow
  {
    private byte[] buffer;

    private int position;

    internal int windowSize;

    internal long totalWritten;

    internal OutputWindow(int size)
    {
      windowSize = size;
      buffer = new byte[size];
    }

    internal void PutByte(byte value)
    {
      buffer[position++] = value;

      if (position >= windowSize)
      {
        position = 0;
      }

      totalWritten++;
    }

    internal void WriteBytes(byte[] data, int offset, int count)
    {
      totalWritten += count;

      // A write at least as large as the window keeps only its last windowSize bytes.
      if (count >= windowSize)
      {
        Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
        position = 0;
        return;
      }

      // Wrapping write, e.g. size 10, position 8, count 5: 2 bytes go to 8 and 9, 3 to 0 through
      // 2, and position becomes 3.
      if (position + count > windowSize)
      {
        int first = windowSize - position;
        int rest = position + count - windowSize;

        Array.Copy(data, offset, buffer, position, first);
        Array.Copy(data, offset + first, buffer, 0, rest);
        position = rest;
        return;
      }

      Array.Copy(data, offset, buffer, position, count);
      position += count;

      if (position == windowSize)
      {
        position = 0;
      }
    }

    /// <summary>
    /// Returns length bytes starting distance bytes behind position, reading across the wrap point
    /// when distance exceeds position.
    /// </summary>
    internal byte[] GetHistory(int distance, int length)
    {
      byte[] result = new byte[length];

      if (position >= distance)
      {
        Array.Copy(buffer, position - distance, result, 0, length);
      }
      else
      {
        int back = distance - position;

        if (back >= length)
        {
          Array.Copy(buffer, windowSize - back, result, 0, length);
        }
        else
        {
          Array.Copy(buffer, windowSize - back, result, 0, back);
          Array.Copy(buffer, 0, result, back, length - back);
        }
      }

      return result;
    }
  }
}
