/*
 * Decompresses a bit-packed stream of Huffman-coded and stored blocks and copies the output to
 * another stream. InflateStream pulls bits through BitReader, reads one block header at a time,
 * and decodes literals and back-references into the caller's buffer. Every produced byte is also
 * appended to OutputWindow, so later back-references can copy from recent output. A match longer
 * than the caller's remaining space is held in pendingLength and distance and resumed on the next
 * Read.
 */
using System;
using System.IO;

internal sealed class Inflater
{
  #region Public Class Members

  /// <summary>
  /// Reads in 81920-byte chunks until Read returns 0, which only happens once the final block has
  /// been fully decoded.
  /// </summary>
  public static void CopyInflated(Stream input, Stream output)
  {
    byte[] buffer;
    InflateStream stream;
    int read;

    buffer = new byte[81920];
    stream = new InflateStream(input);

    while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
    {
      output.Write(buffer, 0, read);
    }
  }

  #endregion

  #region Nested Types

  /// <summary>
  /// Pull-style decoder: each Read resumes from where the previous call stopped, whether that is
  /// mid-block, mid-match or between blocks.
  /// </summary>
  public sealed class InflateStream
  {
    #region Constants

    private const int DynamicBlock = 5;

    private const int EndOfBlockSymbol = 256;

    private const int FixedBlock = 3;

    private const int LastLengthSymbol = 285;

    private const int StoredBlock = 8;

    private const int StoredLengthMask = 6031;

    #endregion

    #region Fields

    private readonly BitReader reader;

    /// <summary>
    /// Circular history of emitted bytes; match distances are checked against its size before
    /// copying.
    /// </summary>
    private readonly OutputWindow window = new OutputWindow(32769);

    /// <summary>
    /// Bit offset at which the current block header began.
    /// </summary>
    private long blockStart;

    /// <summary>
    /// Negative means no block is open, so Read must parse a header before decoding.
    /// </summary>
    private int blockType = -1;

    /// <summary>
    /// Distance of the match being copied, kept with pendingLength so a split match resumes with
    /// the same source offset.
    /// </summary>
    private int distance = -1;

    /// <summary>
    /// Set when the end-of-block symbol is decoded, and also for stored blocks so the Huffman path
    /// is skipped for them.
    /// </summary>
    private bool endOfBlock;

    private bool finished;

    private bool isFinalBlock;

    /// <summary>
    /// Bytes of the current match still owed to the caller after a Read ran out of space.
    /// </summary>
    private int pendingLength;

    /// <summary>
    /// Bit offset reached after the last header or data read.
    /// </summary>
    private long position;

    private int storedRemaining;

    private HuffmanTables tables;

    #endregion

    #region Constructors

    public InflateStream(Stream stream)
    {
      reader = new BitReader(stream);
    }

    #endregion

    #region Public Members

    /// <summary>
    /// Decodes and discards everything left until the final block ends.
    /// </summary>
    public void Drain()
    {
      byte[] buffer;

      buffer = new byte[1024];

      while (this.Read(buffer, 0, 1024) > 0)
      {
      }
    }

    /// <summary>
    /// Fills up to count bytes and returns how many were written; a return below count means the
    /// final block has ended.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      int total;

      if (count == 0 || finished)
      {
        return 0;
      }

      total = 0;

      while (total < count)
      {
        int read;

        // ReadBlockHeader returns false once the final block is done, which ends the stream for
        // all later calls.
        while (blockType < 0 && !finished)
        {
          finished = !this.ReadBlockHeader();
        }

        if (finished)
        {
          break;
        }

        read = this.ReadBlockData(buffer, offset + total, count - total);

        if (read > 0)
        {
          total += read;
        }
        else
        {
          // A zero result means the current block is exhausted, so the next pass parses a new
          // header.
          blockType = -1;
        }
      }

      return total;
    }

    /// <summary>
    /// Discards count bytes; returns false if the data ended before that many were produced.
    /// </summary>
    public bool Skip(int count)
    {
      byte[] buffer;
      int read;

      buffer = new byte[1024];

      while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
      {
        count -= read;
      }

      return count <= 0;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Walks the tree one bit at a time, 1 to Right and 0 to Left, until it reaches a leaf; a
    /// missing child means the bits match no code.
    /// </summary>
    private static int DecodeSymbol(BitReader reader, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
      {
        node = reader.ReadBits(1) > 0 ? node.Right : node.Left;
      }

      if (node == null)
      {
        throw new InvalidDataException("Invalid Huffman code in compressed data.");
      }

      return node.Value;
    }

    /// <summary>
    /// Decodes count code lengths; lengths not set explicitly stay 0 because the array starts
    /// zeroed.
    /// </summary>
    private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths;

      lengths = new int[count];

      for (int i = 0; i < count; i++)
      {
        int symbol;

        symbol = DecodeSymbol(reader, tree);

        if (symbol < 16)
        {
          lengths[i] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat;

          // Repeats the previous length 3 to 6 times, so it cannot be the first entry.
          repeat = reader.ReadBits(2) + 3;

          if (i == 0 || i + repeat > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          for (int j = 0; j < repeat; j++)
          {
            lengths[i + j] = lengths[i - 1];
          }

          // Minus one because the for loop adds one, e.g. at i=4 with repeat 3, entries 4 to 6 are
          // set and the next symbol goes to 7.
          i += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros;

          // Skips 3 to 10 entries, leaving them at zero.
          zeros = reader.ReadBits(3) + 3;

          if (i + zeros > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          i += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros;

          // Skips 11 to 138 entries, leaving them at zero.
          zeros = reader.ReadBits(7) + 11;

          if (i + zeros > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          i += zeros - 1;
        }
      }

      return lengths;
    }

    private static int ReadDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol;
      int baseDistance;
      int extraBits;
      int extra;

      symbol = DecodeSymbol(reader, tree);
      baseDistance = g.bd[symbol];
      extraBits = g.be[symbol];

      if (extraBits <= 0)
      {
        return baseDistance;
      }

      // The extra bits are read low bit first and added to the base.
      extra = reader.ReadBits(extraBits);

      return baseDistance + extra;
    }

    private static int ReadLength(BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;

      g.bm(symbol, out baseLength, out extraBits);

      if (extraBits > 0)
      {
        return baseLength + reader.ReadBits(extraBits);
      }

      return baseLength;
    }

    /// <summary>
    /// Emits up to count bytes of the pending match. Only min(length, distance) bytes are read from
    /// the window and that chunk is repeated, which covers overlapping matches: with distance 2,
    /// length 5 and recent output "ab", the chunk "ab" is written twice and then one byte, giving
    /// "ababa". Any bytes that do not fit stay in pendingLength.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length;
      byte[] chunk;

      length = Math.Min(pendingLength, count);
      chunk = window.CopyFromWindow(distance, Math.Min(length, distance));
      count = count - length;
      pendingLength -= length;

      while (length > chunk.Length)
      {
        Array.Copy(chunk, 0, buffer, offset, chunk.Length);
        offset = offset + chunk.Length;
        length -= chunk.Length;
        window.WriteBytes(chunk, 0, chunk.Length);
      }

      Array.Copy(chunk, 0, buffer, offset, length);
      offset = offset + length;
      window.WriteBytes(chunk, 0, length);
    }

    /// <summary>
    /// Returns false only when the previous block was marked final; otherwise it records the block
    /// type and prepares either a stored length or Huffman tables.
    /// </summary>
    private bool ReadBlockHeader()
    {
      if (isFinalBlock)
      {
        return false;
      }

      blockStart = reader.bitPosition;
      isFinalBlock = reader.ReadBits(1) > 0;
      blockType = reader.ReadBits(4);

      if (blockType == StoredBlock)
      {
        int length;

        // Stored data begins on a byte boundary, so leftover bits of the current byte are dropped.
        reader.AlignToByte();
        // After alignment and this 16-bit read the bit buffer is empty, which lets ReadBytes read
        // straight from the stream.
        length = reader.ReadBits(16) ^ StoredLengthMask;
        storedRemaining = length;
        tables = null;
        endOfBlock = true;
      }
      else if (blockType == FixedBlock)
      {
        CodeEntry[] literalCodes;
        CodeEntry[] distanceCodes;

        literalCodes = g.ax;
        distanceCodes = g.ay;
        storedRemaining = 0;
        tables = g.az;
        endOfBlock = false;
      }
      else if (blockType == DynamicBlock)
      {
        CodeEntry[] literalCodes;
        CodeEntry[] distanceCodes;

        this.ReadDynamicCodes(reader, out literalCodes, out distanceCodes);
        storedRemaining = 0;
        tables = g.bj(literalCodes, distanceCodes);
        endOfBlock = false;
      }

      position = reader.bitPosition;

      return true;
    }

    /// <summary>
    /// Returns the number of bytes written; 0 tells Read that the block is finished.
    /// </summary>
    private int ReadBlockData(byte[] buffer, int offset, int count)
    {
      int start;

      start = offset;

      if (blockType == StoredBlock)
      {
        if (storedRemaining > 0)
        {
          int length;

          length = Math.Min(count, storedRemaining);
          reader.ReadBytes(buffer, offset, length);
          // Stored bytes go into the window too, so later blocks can refer back to them.
          window.WriteBytes(buffer, offset, length);
          storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!endOfBlock)
      {
        if (pendingLength > 0)
        {
          // An unfinished match from the previous call is completed before any new symbol is
          // decoded.
          this.CopyMatch(buffer, ref offset, ref count);
        }

        if (count > 0)
        {
          do
          {
            int symbol;

            symbol = DecodeSymbol(reader, tables.LiteralTree);
            // On the end-of-block symbol the loop stops, and the next call returns 0 through the
            // endOfBlock check.
            endOfBlock = symbol == EndOfBlockSymbol;

            if (endOfBlock)
            {
              break;
            }

            if (symbol < EndOfBlockSymbol)
            {
              buffer[offset++] = (byte)symbol;
              window.WriteByte((byte)symbol);
              count -= 1;
              continue;
            }

            if (symbol <= LastLengthSymbol)
            {
              int length;
              int matchDistance;

              length = ReadLength(reader, symbol);
              matchDistance = ReadDistance(reader, tables.DistanceTree);

              // A distance must point inside the history window, from 1 back to its full size.
              if (matchDistance <= 0 || matchDistance > window.windowSize)
              {
                throw new InvalidDataException("Invalid match distance in compressed data.");
              }

              distance = matchDistance;
              pendingLength = length;
              this.CopyMatch(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      position = reader.bitPosition;

      return offset - start;
    }

    /// <summary>
    /// Reads the header of a dynamic block: 257 to 288 literal/length lengths, 1 to 32 distance
    /// lengths, and 4 to 19 code-length-code lengths of 3 bits each, stored in the slot order[i]
    /// names. Lengths not read stay 0.
    /// </summary>
    private void ReadDynamicCodes(BitReader reader, out CodeEntry[] literalCodes, out CodeEntry[] distanceCodes)
    {
      int literalCount;
      int distanceCount;
      int codeLengthCount;
      int[] order;
      int[] codeLengthLengths;
      HuffmanNode codeLengthTree;
      int[] lengths;

      literalCount = reader.ReadBits(5) + 257;
      distanceCount = reader.ReadBits(5) + 1;
      codeLengthCount = reader.ReadBits(4) + 4;
      order = g.ba;
      codeLengthLengths = new int[19];

      for (int i = 0; i < codeLengthCount; i++)
      {
        codeLengthLengths[order[i]] = reader.ReadBits(3);
      }

      codeLengthTree = g.bk(g.bh(codeLengthLengths));
      // Literal and distance lengths are decoded as one run, so a repeat code may span both sets.
      lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalCodes = new CodeEntry[literalCount];

      for (int i = 0; i < literalCount; i++)
      {
        literalCodes[i].Length = lengths[i];
      }

      g.bi(literalCodes);

      distanceCodes = new CodeEntry[distanceCount];

      for (int i = 0; i < distanceCount; i++)
      {
        distanceCodes[i].Length = lengths[i + literalCount];
      }

      g.bi(distanceCodes);
    }

    #endregion
  }

  /// <summary>
  /// Reads values least significant bit first. Whole bytes are loaded above the unread bits in
  /// bitBuffer, bitOffset marks the next unread bit, and bitPosition counts every bit consumed.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    private readonly Stream stream;

    internal long bitPosition;

    private uint bitBuffer;

    private int bitCount;

    private int bitOffset;

    #endregion

    #region Constructors

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    #endregion

    #region Members

    /// <summary>
    /// Drops the unread bits of the current byte, counting them as consumed; fewer than 8 remain
    /// after any ReadBits.
    /// </summary>
    internal void AlignToByte()
    {
      if (bitCount != bitOffset)
      {
        bitPosition += bitCount - bitOffset;
      }

      bitCount = bitOffset = 0;
      bitBuffer = 0u;
    }

    internal int ReadBits(int count)
    {
      int result;

      bitPosition += count;

      // Loads bytes until at least count unread bits exist. At end of stream ReadByte returns -1,
      // and the checked cast throws OverflowException.
      for (int needed = count - (bitCount - bitOffset); needed > 0; needed -= 8)
      {
        bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
        bitCount += 8;
      }

      result = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
      bitOffset += count;

      if (bitCount == bitOffset)
      {
        bitCount = bitOffset = 0;
        bitBuffer = 0u;
        return result;
      }

      // Shifts out consumed bits to keep the 32-bit buffer from filling. Example: 3 unread bits at
      // offset 5, ReadBits(4) loads one byte (bitCount 16), offset becomes 9, and the shift leaves
      // 7 bits at offset 0.
      if (bitOffset >= 8)
      {
        bitBuffer >>= bitOffset;
        bitCount -= bitOffset;
        bitOffset = 0;
      }

      return result;
    }

    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      int read;

      read = stream.Read(buffer, offset, count);
      // Advances the bit count by eight per byte actually returned by the stream.
      bitPosition += read << 3;
    }

    #endregion
  }

  /// <summary>
  /// Circular buffer of the latest output; position is the next write slot, and totalWritten counts
  /// all bytes ever written.
  /// </summary>
  private sealed class OutputWindow
  {
    #region Fields

    private readonly byte[] buffer;

    internal long totalWritten;

    internal int windowSize;

    private int position;

    #endregion

    #region Constructors

    internal OutputWindow(int size)
    {
      windowSize = size;
      buffer = new byte[size];
    }

    #endregion

    #region Members

    /// <summary>
    /// Copies length bytes starting distance back from position; callers keep length at or below
    /// distance. Example with size 10, position 3, distance 5, length 4: wrapped is 2, so bytes 8
    /// and 9 are copied, then bytes 0 and 1.
    /// </summary>
    internal byte[] CopyFromWindow(int distance, int length)
    {
      byte[] result;

      result = new byte[length];

      if (position >= distance)
      {
        Array.Copy(buffer, position - distance, result, 0, length);
      }
      else
      {
        int wrapped;

        wrapped = distance - position;

        if (wrapped >= length)
        {
          Array.Copy(buffer, windowSize - wrapped, result, 0, length);
        }
        else
        {
          Array.Copy(buffer, windowSize - wrapped, result, 0, wrapped);
          Array.Copy(buffer, 0, result, wrapped, length - wrapped);
        }
      }

      return result;
    }

    internal void WriteByte(byte value)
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

      // Only the last windowSize bytes can be kept, so earlier ones are skipped and the window
      // restarts at 0.
      if (count >= windowSize)
      {
        Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
        position = 0;
      }
      else if (position + count > windowSize)
      {
        int first;
        int second;

        // Split write, e.g. size 10, position 8, count 5: 2 bytes fill slots 8 and 9, then 3 go to
        // slots 0 to 2 and position becomes 3.
        first = windowSize - position;
        second = position + count - windowSize;
        Array.Copy(data, offset, buffer, position, first);
        Array.Copy(data, offset + first, buffer, 0, second);
        position = second;
      }
      else
      {
        Array.Copy(data, offset, buffer, position, count);
        position += count;

        if (position == windowSize)
        {
          position = 0;
        }
      }
    }

    #endregion
  }

  #endregion
}

/// <summary>
/// Node of a decoding tree: inner nodes branch on a 0 bit to Left and a 1 bit to Right, and a
/// leaf's Value is the decoded symbol.
/// </summary>
internal sealed class HuffmanNode
{
  #region Fields

  internal bool IsLeaf;

  internal HuffmanNode Left;

  internal HuffmanNode Right;

  internal ushort Value;

  #endregion
}

/// <summary>
/// Trees for one Huffman-coded block: one for literals, lengths and end-of-block, one for match
/// distances.
/// </summary>
internal sealed class HuffmanTables
{
  #region Fields

  internal HuffmanNode DistanceTree;

  internal HuffmanNode LiteralTree;

  #endregion
}

/// <summary>
/// Per-symbol code entry; ReadDynamicCodes fills Length from the decoded code lengths.
/// </summary>
internal struct CodeEntry
{
  public int Code;

  public int Length;
}
