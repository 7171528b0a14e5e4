/*
 * Decompresses a bit-packed stream of Huffman-coded literals and back-references. Deflate.CopyTo
 * pulls chunks from an Inflater and writes them to an output stream. The Inflater reads block
 * headers and data through a BitReader that takes bits least-significant first. It decodes symbols
 * by walking HuffmanNode trees one bit at a time and records every output byte in a circular
 * OutputWindow, which later back-references copy from. Block type, remaining raw bytes and pending
 * match length and distance persist between Read calls, so a caller can stop mid-block or
 * mid-match and resume.
 */
using System;
using System.IO;

#pragma warning disable

/// <summary>
/// Growable int list backed by an array that starts at 16 slots.
/// </summary>
internal class IntList
{
  private int[] _data;
  private int _next;

  public IntList()
  {
    this._data = new int[16];
  }

  public int Count => this._next;

  [System.Runtime.CompilerServices.IndexerName("Entry")]
  public int this[int index] => this._data[index];

  /// <summary>
  /// Returns the index the entry was stored at; when full the array doubles, e.g. the 17th Add
  /// copies 16 items into a 32-slot array first.
  /// </summary>
  public int Add(int entry)
  {
    if (this._next == this._data.Length)
    {
      int[] destinationArray = new int[this._next << 1];
      System.Array.Copy(this._data, 0, destinationArray, 0, this._next);
      this._data = destinationArray;
    }
    this._data[this._next] = entry;
    return this._next++;
  }

  public int[] ToArray()
  {
    int[] destinationArray = new int[this._next];
    System.Array.Copy(this._data, 0, destinationArray, 0, this._next);
    return destinationArray;
  }
}

/// <summary>
/// In ReadDynamicTables, Value receives each symbol's decoded code length before the array goes to
/// bh.yo.
/// </summary>
internal struct HuffmanEntry
{
  public int Length;
  public int Value;
}

/// <summary>
/// Decoding tree node: inner nodes branch on one input bit (ZeroChild for 0, OneChild for 1) and
/// leaves carry Symbol.
/// </summary>
internal sealed class HuffmanNode
{
  internal bool IsLeaf;
  internal ushort Symbol;
  internal HuffmanNode ZeroChild;
  internal HuffmanNode OneChild;
}

/// <summary>
/// Literal decodes literals, end-of-block and length symbols; Distance decodes the distance symbol
/// that follows each length.
/// </summary>
internal sealed class HuffmanTables
{
  internal HuffmanNode Literal;
  internal HuffmanNode Distance;
}

internal sealed class Deflate
{
  /// <summary>
  /// Inflater.Read returns 0 only after the final block is fully consumed, so this loop drains the
  /// whole stream.
  /// </summary>
  public static void CopyTo(System.IO.Stream inputStream, System.IO.Stream outputStream)
  {
    byte[] buffer = new byte[81920];
    Deflate.Inflater inflater = new Deflate.Inflater(inputStream);
    while (true)
    {
      int count = inflater.Read(buffer, 0, buffer.Length);
      if (count <= 0)
        break;
      outputStream.Write(buffer, 0, count);
    }
  }

  public sealed class Inflater
  {
    private Deflate.BitReader _reader;
    private HuffmanTables _tables;
    private bool _isLastBlock;
    /// <summary>
    /// Raw bytes still to copy for the current type 5 block.
    /// </summary>
    private int _storedRemaining;
    private bool _finished;
    /// <summary>
    /// Bytes of a back-reference not yet delivered because the caller's buffer filled; CopyMatch
    /// resumes them on the next Read.
    /// </summary>
    private int _matchRemaining;
    /// <summary>
    /// True once symbol 256 is decoded; type 5 headers set it immediately so the symbol-decoding
    /// branch is skipped.
    /// </summary>
    private bool _endOfBlock;
    private Deflate.OutputWindow _window = new Deflate.OutputWindow(32769);
    /// <summary>
    /// -1 means no block is open and Read must parse a header next.
    /// </summary>
    private int _blockType = -1;
    private int _matchDistance = -1;

    public Inflater(System.IO.Stream stream) => this._reader = new Deflate.BitReader(stream);

    /// <summary>
    /// Keeps filling across block boundaries: whenever ReadBlockData yields nothing, the block is
    /// closed and the next header is read. A return shorter than count therefore means the data has
    /// ended.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      if (count == 0 || this._finished)
        return 0;
      int total = 0;
      while (total < count)
      {
        while (this._blockType < 0 && !this._finished)
          this._finished = !this.ReadBlockHeader();
        if (this._finished)
          break;
        int read = this.ReadBlockData(buffer, offset + total, count - total);
        if (read <= 0)
          this._blockType = -1;
        else
          total += read;
      }
      return total;
    }

    /// <summary>
    /// Reads a 1-bit last-block flag, then a 3-bit type; returns false only when the previous
    /// header was already marked last.
    /// </summary>
    private bool ReadBlockHeader()
    {
      if (this._isLastBlock)
        return false;
      this._isLastBlock = this._reader.ReadBits(1) > 0;
      this._blockType = this._reader.ReadBits(3);
      // Type 5 content is byte-aligned, so the rest of the current byte is dropped before the
      // 16-bit count is read.
      if (this._blockType == 5)
      {
        this._reader.AlignToByte();
        this._storedRemaining = this._reader.ReadBits(16) ^ 42654;
        this._tables = null;
        this._endOfBlock = true;
      }
      else if (this._blockType == 6)
      {
        this._storedRemaining = 0;
        this._tables = bh.yf;
        this._endOfBlock = false;
      }
      else if (this._blockType == 1)
      {
        HuffmanEntry[] literals;
        HuffmanEntry[] distances;
        this.ReadDynamicTables(this._reader, out literals, out distances);
        this._storedRemaining = 0;
        this._tables = bh.yp(literals, distances);
        this._endOfBlock = false;
      }
      return true;
    }

    /// <summary>
    /// Returns the number of bytes written to buffer; 0 tells Read the block is exhausted.
    /// </summary>
    private int ReadBlockData(byte[] buffer, int offset, int count)
    {
      int start = offset;
      if (this._blockType == 5)
      {
        if (this._storedRemaining > 0)
        {
          int length = Math.Min(count, this._storedRemaining);
          this._reader.ReadRaw(buffer, offset, length);
          this._window.Write(buffer, offset, length);
          this._storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!this._endOfBlock)
      {
        // A match left over from the previous call is finished before new symbols are decoded,
        // which keeps output in order.
        if (this._matchRemaining > 0)
          this.CopyMatch(buffer, ref offset, ref count);
        if (count > 0)
        {
          do
          {
            int symbol = Inflater.DecodeSymbol(this._reader, this._tables.Literal);
            // After symbol 256 the next call returns 0, and Read moves on to the next header.
            this._endOfBlock = symbol == 256;
            if (this._endOfBlock)
              break;
            if (symbol < 256)
            {
              // Each literal also goes into the window so later matches can refer to it.
              buffer[offset++] = (byte)symbol;
              this._window.WriteByte((byte)symbol);
              --count;
              continue;
            }
            // Symbols 257–285 begin a back-reference: length extra bits come first, then the
            // distance symbol and its extra bits.
            if (symbol <= 285)
            {
              int length = Inflater.DecodeLength(this._reader, symbol);
              this._matchDistance = Inflater.DecodeDistance(this._reader, this._tables.Distance);
              // A distance of zero or beyond the window cannot point at earlier output, so the
              // data is rejected.
              if (this._matchDistance <= 0 || this._matchDistance > this._window.WindowSize)
                throw new InvalidDataException();
              this._matchRemaining = length;
              this.CopyMatch(buffer, ref offset, ref count);
            }
          }
          while (count > 0);
        }
      }
      return offset - start;
    }

    /// <summary>
    /// Copies as much of the pending match as fits. When distance is shorter than length, the
    /// source overlaps the output, so the distance-sized chunk repeats. E.g. history "ab", distance
    /// 2, length 5 emits "ab", "ab", "a", giving "ababa". Each chunk is also written to the window.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(this._matchRemaining, count);
      byte[] data = this._window.ReadBack(this._matchDistance, Math.Min(length, this._matchDistance));
      count -= length;
      this._matchRemaining -= length;
      while (length > data.Length)
      {
        Array.Copy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        length -= data.Length;
        this._window.Write(data, 0, data.Length);
      }
      Array.Copy(data, 0, buffer, offset, length);
      offset += length;
      this._window.Write(data, 0, length);
    }

    /// <summary>
    /// Discards output in steps of at most 1024 bytes; e.g. skipping 3000 with 2500 left reads
    /// everything and returns false.
    /// </summary>
    public bool SkipBytes(int count)
    {
      byte[] buffer = new byte[1024];
      int read;
      while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
        count -= read;
      return count <= 0;
    }

    /// <summary>
    /// Decodes and discards all remaining output, advancing the reader past the final block.
    /// </summary>
    public void Flush()
    {
      byte[] buffer = new byte[1024];
      do
      {
      }
      while (this.Read(buffer, 0, 1024) > 0);
    }

    /// <summary>
    /// Walks from the root one bit per level; a bit pattern with no matching child throws
    /// InvalidDataException.
    /// </summary>
    private static int DecodeSymbol(Deflate.BitReader reader, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
        node = reader.ReadBits(1) > 0 ? node.OneChild : node.ZeroChild;
      if (node == null)
        throw new InvalidDataException();
      return node.Symbol;
    }

    private static int DecodeLength(Deflate.BitReader reader, int symbol)
    {
      int length;
      int extraBits;
      bh.ys(symbol, out length, out extraBits);
      if (extraBits > 0)
        return length + reader.ReadBits(extraBits);
      return length;
    }

    /// <summary>
    /// The symbol indexes the parallel arrays bh.yj and bh.yk; a positive value from the second
    /// gives how many extra bits are read and added.
    /// </summary>
    private static int DecodeDistance(Deflate.BitReader reader, HuffmanNode tree)
    {
      int symbol = Inflater.DecodeSymbol(reader, tree);
      int distance = bh.yj[symbol];
      int extraBits = bh.yk[symbol];
      if (extraBits <= 0)
        return distance;
      int extra = reader.ReadBits(extraBits);
      return distance + extra;
    }

    /// <summary>
    /// Three counts come first, e.g. raw bits 29, 29 and 15 give 286 literal, 30 distance and 19
    /// code-length entries. The code-length tree then decodes one combined list, which is split
    /// into the literal and distance arrays.
    /// </summary>
    private void ReadDynamicTables(Deflate.BitReader reader, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
    {
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = bh.yg;
      int[] codeLengthLengths = new int[19];
      // Slots beyond codeLengthCount stay 0.
      for (int index = 0; index < codeLengthCount; ++index)
        codeLengthLengths[order[index]] = reader.ReadBits(3);
      HuffmanNode tree = bh.yq(bh.yn(codeLengthLengths));
      int[] codeLengths = Inflater.ReadCodeLengths(reader, tree, literalCount + distanceCount);
      literals = new HuffmanEntry[literalCount];
      for (int index = 0; index < literalCount; ++index)
        literals[index].Value = codeLengths[index];
      bh.yo(literals);
      distances = new HuffmanEntry[distanceCount];
      for (int index = 0; index < distanceCount; ++index)
        distances[index].Value = codeLengths[index + literalCount];
      bh.yo(distances);
    }

    /// <summary>
    /// Symbols 0–15 are lengths; 16 repeats the previous length 3–6 times, 17 skips 3–10 and 18
    /// skips 11–138 entries, which stay zero. The index advances by the run minus one because the
    /// loop adds one. Overlong runs, or a 16 with no previous entry, throw.
    /// </summary>
    private static int[] ReadCodeLengths(Deflate.BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths = new int[count];
      for (int index = 0; index < count; ++index)
      {
        int symbol = Inflater.DecodeSymbol(reader, tree);
        if (symbol < 16)
        {
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat = reader.ReadBits(2) + 3;
          if (index == 0 || index + repeat > count)
            throw new InvalidDataException();
          for (int offset = 0; offset < repeat; ++offset)
            lengths[index + offset] = lengths[index - 1];
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros = reader.ReadBits(3) + 3;
          if (index + zeros > count)
            throw new InvalidDataException();
          index += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros = reader.ReadBits(7) + 11;
          if (index + zeros > count)
            throw new InvalidDataException();
          index += zeros - 1;
        }
        else
        {
          throw new InvalidDataException();
        }
      }
      return lengths;
    }
  }

  /// <summary>
  /// Keeps unread bits in a 32-bit buffer between calls; BitPosition counts bits consumed.
  /// </summary>
  private sealed class BitReader
  {
    private uint _bitBuffer;
    private int _bitIndex;
    private int _bitCount;
    private System.IO.Stream _stream;
    internal long BitPosition;

    internal BitReader(System.IO.Stream stream) => this._stream = stream;

    /// <summary>
    /// Loads whole bytes until enough unread bits are buffered, then masks the low count bits. E.g.
    /// with 3 unread bits and a 5-bit request, one byte is loaded above them; 3 old bits and 2 new
    /// ones are returned, and the consumed 10 bits are shifted out.
    /// </summary>
    internal int ReadBits(int count)
    {
      this.BitPosition += (long)count;
      for (int needed = count - (this._bitCount - this._bitIndex); needed > 0; needed -= 8)
      {
        // ReadByte gives -1 at end of stream, and the checked cast throws OverflowException, so
        // truncated input fails.
        this._bitBuffer |= checked((uint)this._stream.ReadByte()) << this._bitCount;
        this._bitCount += 8;
      }
      int value = (int)(this._bitBuffer >> this._bitIndex) & (1 << count) - 1;
      this._bitIndex += count;
      if (this._bitCount == this._bitIndex)
      {
        this._bitCount = this._bitIndex = 0;
        this._bitBuffer = 0U;
        return value;
      }
      if (this._bitIndex >= 8)
      {
        this._bitBuffer >>= this._bitIndex;
        this._bitCount -= this._bitIndex;
        this._bitIndex = 0;
      }
      return value;
    }

    /// <summary>
    /// After any ReadBits at most 7 unread bits remain, so this drops only the rest of the current
    /// byte.
    /// </summary>
    internal void AlignToByte()
    {
      if (this._bitCount != this._bitIndex)
        this.BitPosition += (long)(this._bitCount - this._bitIndex);
      this._bitCount = this._bitIndex = 0;
      this._bitBuffer = 0U;
    }

    /// <summary>
    /// Reads straight from the stream. After a type 5 header the bit buffer is empty, because the
    /// 16-bit count consumes exactly two aligned bytes.
    /// </summary>
    internal void ReadRaw(byte[] buffer, int offset, int count)
    {
      int read = this._stream.Read(buffer, offset, count);
      this.BitPosition += (long)(read << 3);
    }
  }

  /// <summary>
  /// Circular buffer of the latest output; _position is the next write slot and TotalWritten counts
  /// every byte ever written.
  /// </summary>
  private sealed class OutputWindow
  {
    private byte[] _buffer;
    private int _position;
    internal int WindowSize;
    internal long TotalWritten;

    internal OutputWindow(int size)
    {
      this.WindowSize = size;
      this._buffer = new byte[size];
    }

    internal void WriteByte(byte value)
    {
      this._buffer[this._position++] = value;
      if (this._position >= this.WindowSize)
        this._position = 0;
      ++this.TotalWritten;
    }

    /// <summary>
    /// Writes of WindowSize or more keep only their last WindowSize bytes. A write crossing the end
    /// is split: with size 10, position 8 and count 5, slots 8–9 and 0–2 are filled and position
    /// becomes 3.
    /// </summary>
    internal void Write(byte[] data, int offset, int count)
    {
      this.TotalWritten += (long)count;
      if (count >= this.WindowSize)
      {
        Array.Copy(data, offset + count - this.WindowSize, this._buffer, 0, this.WindowSize);
        this._position = 0;
        return;
      }
      if (this._position + count > this.WindowSize)
      {
        int first = this.WindowSize - this._position;
        int rest = this._position + count - this.WindowSize;
        Array.Copy(data, offset, this._buffer, this._position, first);
        Array.Copy(data, offset + first, this._buffer, 0, rest);
        this._position = rest;
        return;
      }
      Array.Copy(data, offset, this._buffer, this._position, count);
      this._position += count;
      if (this._position == this.WindowSize)
        this._position = 0;
    }

    /// <summary>
    /// Returns bytes starting distance back from _position, across the wrap if needed. E.g. size
    /// 10, position 3, distance 5, length 4 reads slots 8–9 then 0–1.
    /// </summary>
    internal byte[] ReadBack(int distance, int length)
    {
      byte[] result = new byte[length];
      if (this._position >= distance)
      {
        Array.Copy(this._buffer, this._position - distance, result, 0, length);
        return result;
      }
      int wrapped = distance - this._position;
      if (wrapped >= length)
      {
        Array.Copy(this._buffer, this.WindowSize - wrapped, result, 0, length);
        return result;
      }
      Array.Copy(this._buffer, this.WindowSize - wrapped, result, 0, wrapped);
      Array.Copy(this._buffer, 0, result, wrapped, length - wrapped);
      return result;
    }
  }
}
