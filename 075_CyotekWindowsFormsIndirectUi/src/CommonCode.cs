/*
 * Decompresses a Huffman-coded block stream into a destination stream. Decompress pulls chunks
 * from InflateReader, which reads block headers and codes through a BitReader that takes the
 * lowest bit first. Every output byte is also recorded in a circular SlidingWindow, so later
 * back-references can copy from it. Blocks are stored, fixed-table or dynamic-table. The current
 * block type, the stored bytes still to come and any unfinished match survive between Read calls,
 * so the caller may ask for output in any chunk size. Malformed codes and bad back-references
 * raise InvalidDataException.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
  public static void Decompress(Stream source, Stream destination)
  {
    // Each pass asks for up to 81920 bytes. The loop ends only when Read returns 0, which happens
    // once the final block has been used up.
    byte[] buffer = new byte[81920];
    InflateReader inflaterStream = new InflateReader(source);
    int bytesRead;
    while ((bytesRead = inflaterStream.Read(buffer, 0, buffer.Length)) > 0)
    {
      destination.Write(buffer, 0, bytesRead);
    }
  }

  public sealed class InflateReader
  {
    private const int StoredBlock = 14;
    private const int FixedBlock = 8;
    private const int DynamicBlock = 9;
    private const int EndOfBlock = 256;
    private const int LastLengthSymbol = 285;

    private BitReader input;
    private DecodeTables tables;
    private bool isFinalBlock;
    private int storedRemaining;
    private long blockStartPosition;
    private long blockEndPosition;
    private bool endOfStream;
    /// <summary>
    /// Bytes of a back-reference still owed when the caller's buffer filled in the middle of a
    /// match; CopyMatch resumes them on the next call.
    /// </summary>
    private int copyRemaining;
    private bool blockFinished;
    private SlidingWindow window = new SlidingWindow(32769);
    /// <summary>
    /// A negative block type means no block is active, so Read fetches a new header.
    /// </summary>
    private int blockType = -1;
    private int copyDistance = -1;

    public InflateReader(Stream stream)
    {
      input = new BitReader(stream);
    }

    public int Read(byte[] buffer, int offset, int count)
    {
      if (count == 0 || endOfStream)
      {
        return 0;
      }

      int total = 0;
      while (total < count)
      {
        // Once the final block's header has been consumed, ReadBlockHeader returns false and the
        // stream is marked ended.
        while (blockType < 0 && !endOfStream)
        {
          endOfStream = !ReadBlockHeader();
        }

        if (endOfStream)
        {
          break;
        }

        int read = ReadBlockData(buffer, offset + total, count - total);
        if (read > 0)
        {
          total += read;
        }
        else
        {
          // A block that yields nothing is finished (end-of-block seen or stored bytes used up),
          // so it is marked inactive to force a header read.
          blockType = -1;
        }
      }

      return total;
    }

    private bool ReadBlockHeader()
    {
      if (isFinalBlock)
      {
        return false;
      }

      blockStartPosition = input.bitPosition;
      // The final flag is set as this header is read, so the final block itself is still decoded
      // in full; only the next header request stops.
      isFinalBlock = input.ReadBits(1) > 0;
      blockType = input.ReadBits(4);

      if (blockType == StoredBlock)
      {
        // Stored data starts on a byte boundary; its 16-bit length is read after alignment and
        // XORed with a fixed constant before use.
        input.AlignToByte();
        int length = input.ReadBits(16) ^ 16424;
        storedRemaining = length;
        tables = null;
        // Setting blockFinished skips the Huffman path in ReadBlockData; stored bytes are counted
        // down through storedRemaining instead.
        blockFinished = true;
      }
      else if (blockType == FixedBlock)
      {
        storedRemaining = 0;
        tables = DeflateTables.FixedTables;
        blockFinished = false;
      }
      else if (blockType == DynamicBlock)
      {
        HuffmanEntry[] literals;
        HuffmanEntry[] distances;

        ReadDynamicTables(input, out literals, out distances);
        storedRemaining = 0;
        tables = DeflateTables.CreateTables(literals, distances);
        blockFinished = false;
      }

      blockEndPosition = input.bitPosition;
      return true;
    }

    private int ReadBlockData(byte[] buffer, int offset, int count)
    {
      int start = offset;

      if (blockType == StoredBlock)
      {
        if (storedRemaining > 0)
        {
          // Raw bytes go to the caller and into the window, so later blocks can refer back to
          // them.
          int chunk = Math.Min(count, storedRemaining);
          input.ReadBytes(buffer, offset, chunk);
          window.Write(buffer, offset, chunk);
          storedRemaining -= chunk;
          count -= chunk;
          offset += chunk;
        }
      }
      else if (!blockFinished)
      {
        // A match cut short on the previous call is finished before any new symbol is decoded.
        if (copyRemaining > 0)
        {
          CopyMatch(buffer, ref offset, ref count);
        }

        while (count > 0)
        {
          int symbol = DecodeSymbol(input, tables.LiteralTree);
          // End-of-block returns the bytes gathered so far; the next call then yields 0, which
          // triggers a new header.
          blockFinished = symbol == EndOfBlock;
          if (blockFinished)
          {
            break;
          }

          // Symbols 0-255 are literal bytes; 257 to 285 encode a match length, followed by a
          // distance code.
          if (symbol < EndOfBlock)
          {
            buffer[offset++] = (byte)symbol;
            window.WriteByte((byte)symbol);
            count--;
          }
          else if (symbol <= LastLengthSymbol)
          {
            int length = ReadLength(input, symbol);
            int distance = ReadDistance(input, tables.DistanceTree);
            // A distance may reach at most WindowSize bytes back, and never before the first byte
            // written.
            if (length <= 0 || distance <= 0 || distance > window.WindowSize || distance > window.TotalWritten)
            {
              throw new InvalidDataException("Invalid back-reference in compressed data.");
            }

            copyDistance = distance;
            copyRemaining = length;
            CopyMatch(buffer, ref offset, ref count);
          }
        }
      }

      blockEndPosition = input.bitPosition;
      return offset - start;
    }

    /// <summary>
    /// The history slice is at most copyDistance long, so when length exceeds distance it repeats:
    /// distance 2 and length 5 with history "ab" write ab, ab, then a, giving ababa. Each piece
    /// also goes to the window, and bytes beyond count stay in copyRemaining.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(copyRemaining, count);
      byte[] history = window.CopyFromHistory(copyDistance, Math.Min(length, copyDistance));
      count -= length;
      copyRemaining -= length;

      while (length > history.Length)
      {
        Array.Copy(history, 0, buffer, offset, history.Length);
        offset += history.Length;
        length -= history.Length;
        window.Write(history, 0, history.Length);
      }

      Array.Copy(history, 0, buffer, offset, length);
      offset += length;
      window.Write(history, 0, length);
    }

    /// <summary>
    /// Discards up to count decoded bytes in steps of 1024; returns false if the stream ended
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

    /// <summary>
    /// Walks the tree one bit at a time, 1 to Right and 0 to Left, until a leaf is reached; a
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

      return node.Symbol;
    }

    private static int ReadLength(BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;

      DeflateTables.GetLengthInfo(symbol, out baseLength, out extraBits);
      if (extraBits > 0)
      {
        // Extra bits are read as an unsigned value and added to the symbol's base length.
        return baseLength + reader.ReadBits(extraBits);
      }

      return baseLength;
    }

    private static int ReadDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol = DecodeSymbol(reader, tree);
      int baseDistance = DeflateTables.DistanceBase[symbol];
      int extraBits = DeflateTables.DistanceExtraBits[symbol];
      if (extraBits <= 0)
      {
        return baseDistance;
      }

      int extra = reader.ReadBits(extraBits);
      return baseDistance + extra;
    }

    private void ReadDynamicTables(BitReader reader, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
    {
      // The ranges are 257-288 literal/length codes, 1-32 distance codes and 4-19 code-length
      // codes.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.CodeLengthOrder;
      int[] codeLengths = new int[19];

      for (int i = 0; i < codeLengthCount; i++)
      {
        // Code-length lengths arrive in CodeLengthOrder's permutation; entries that are not sent
        // stay 0.
        codeLengths[order[i]] = reader.ReadBits(3);
      }

      HuffmanNode codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateEntries(codeLengths));
      // Literal and distance lengths are decoded as one sequence, so a repeat run may cross from
      // the literal part into the distance part.
      int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literals = new HuffmanEntry[literalCount];
      for (int i = 0; i < literalCount; i++)
      {
        literals[i].Length = lengths[i];
      }
      DeflateTables.AssignCodes(literals);

      distances = new HuffmanEntry[distanceCount];
      for (int i = 0; i < distanceCount; i++)
      {
        distances[i].Length = lengths[i + literalCount];
      }
      DeflateTables.AssignCodes(distances);
    }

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
          // repeats the previous length
          int repeats = reader.ReadBits(2) + 3;
          // Symbol 16 repeats the previous length 3 to 6 times; it may neither open the sequence
          // nor run past count.
          if (i == 0 || i + repeats > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          for (int j = 0; j < repeats; j++)
          {
            lengths[i + j] = lengths[i - 1];
          }
          // The for loop adds the final step: 4 repeats at i=10 fill 10..13, and the next symbol
          // goes to 14.
          i += repeats - 1;
        }
        else if (symbol == 17)
        {
          // Zero runs need no writes because the array starts zeroed; symbol 17 gives 3 to 10
          // zeros.
          int zeros = reader.ReadBits(3) + 3;
          if (i + zeros > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          i += zeros - 1;
        }
        else if (symbol == 18)
        {
          // Symbol 18 gives 11 to 138 zeros. With extra bits 0 the run is 11: i jumps by 10 and
          // the loop's increment adds one more.
          int zeros = reader.ReadBits(7) + 11;
          if (i + zeros > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          i += zeros - 1;
        }
      }

      return lengths;
    }
  }

  /// <summary>
  /// Reads bits in order from a byte chunk stream.
  /// Bits are read from lowest to highest index.
  /// </summary>
  private sealed class BitReader
  {
    /// <summary>
    /// Holds loaded bits, with the next unread bit at position consumedBits; bitPosition counts the
    /// bits passed since creation.
    /// </summary>
    private uint buffer;
    private int consumedBits;
    private int loadedBits;
    private Stream stream;
    internal long bitPosition;

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    internal int ReadBits(int count)
    {
      bitPosition += count;

      // Whole bytes are loaded above the existing bits until enough unread bits exist. At end of
      // stream ReadByte returns -1, and the checked cast throws OverflowException.
      for (int remainingBits = count - (loadedBits - consumedBits); remainingBits > 0; remainingBits -= 8)
      {
        buffer |= checked((uint)stream.ReadByte()) << loadedBits;
        loadedBits += 8;
      }

      // The mask keeps count bits; count 3 gives mask 7.
      int result = (int)(buffer >> consumedBits) & ((1 << count) - 1);
      consumedBits += count;

      if (loadedBits == consumedBits)
      {
        loadedBits = consumedBits = 0;
        buffer = 0;
        return result;
      }

      // Once a byte or more has been consumed, it is shifted out so the 32-bit buffer has room for
      // new bytes.
      if (consumedBits >= 8)
      {
        buffer >>= consumedBits;
        loadedBits -= consumedBits;
        consumedBits = 0;
      }

      return result;
    }

    internal void AlignToByte()
    {
      // Drops every buffered unread bit and counts it as passed, so the next read starts at the
      // stream's next byte.
      if (loadedBits != consumedBits)
      {
        bitPosition += loadedBits - consumedBits;
      }

      loadedBits = consumedBits = 0;
      buffer = 0;
    }

    internal void ReadBytes(byte[] data, int offset, int count)
    {
      int read = stream.Read(data, offset, count);
      bitPosition += read << 3;
    }
  }

  /// <summary>
  /// Circular history buffer: position is the next write index, and TotalWritten counts every byte
  /// ever written.
  /// </summary>
  private sealed class SlidingWindow
  {
    private byte[] buffer;
    private int position;
    internal int WindowSize;
    internal long TotalWritten;

    internal SlidingWindow(int size)
    {
      WindowSize = size;
      buffer = new byte[size];
    }

    internal void WriteByte(byte value)
    {
      buffer[position++] = value;
      if (position >= WindowSize)
      {
        position = 0;
      }

      TotalWritten++;
    }

    internal void Write(byte[] data, int offset, int count)
    {
      TotalWritten += count;

      // Only the last WindowSize bytes of a long write matter; they fill the buffer from index 0.
      if (count >= WindowSize)
      {
        Array.Copy(data, offset + count - WindowSize, buffer, 0, WindowSize);
        position = 0;
        return;
      }

      // Writes that cross the end of the buffer are split, and the remainder continues at index 0.
      if (position + count > WindowSize)
      {
        int first = WindowSize - position;
        int wrapped = position + count - WindowSize;
        Array.Copy(data, offset, buffer, position, first);
        Array.Copy(data, offset + first, buffer, 0, wrapped);
        position = wrapped;
        return;
      }

      Array.Copy(data, offset, buffer, position, count);
      position += count;
      if (position == WindowSize)
      {
        position = 0;
      }
    }

    /// <summary>
    /// Returns length bytes starting distance bytes behind position, wrapping backwards past index
    /// 0. With WindowSize 10, position 3, distance 5 and length 4, tail is 2, so buffer[8..9] and
    /// then buffer[0..1] are copied.
    /// </summary>
    internal byte[] CopyFromHistory(int distance, int length)
    {
      byte[] result = new byte[length];

      if (position >= distance)
      {
        Array.Copy(buffer, position - distance, result, 0, length);
      }
      else
      {
        int tail = distance - position;
        if (tail < length)
        {
          Array.Copy(buffer, WindowSize - tail, result, 0, tail);
          Array.Copy(buffer, 0, result, tail, length - tail);
        }
        else
        {
          Array.Copy(buffer, WindowSize - tail, result, 0, length);
        }
      }

      return result;
    }
  }
}

/// <summary>
/// ReadDynamicTables sets only Length in these entries before passing the array to
/// DeflateTables.AssignCodes.
/// </summary>
internal struct HuffmanEntry
{
  public int Symbol;
  public int Length;
}
