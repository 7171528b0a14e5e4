/*
 * Decompresses a block-structured, Huffman-coded stream in which each block is stored raw, coded
 * with fixed tables or coded with tables sent in the block itself. Decompress pumps
 * InflateDecoder.Read in 81920-byte chunks into the destination until Read returns 0.
 * InflateDecoder pulls bits through BitReader, decodes literals and length/distance pairs with
 * trees from DeflateTables, and mirrors every output byte into OutputWindow so later
 * back-references can copy from it. Block type, remaining stored bytes and any unfinished match
 * survive between Read calls, so callers may pass buffers of any size.
 */
using System;
using System.IO;

internal sealed class Inflater
{
  #region Static Methods

  public static void Decompress(Stream sourceStream, Stream destinationStream)
  {
    const int buffSize = 81920;
    byte[] buffer = new byte[buffSize];
    // One decoder serves the whole source, so its block and window state carry across loop passes.
    InflateDecoder o = new InflateDecoder(sourceStream);
    int size;

    do
    {
      // Read returns fewer than the requested bytes only once the stream has ended, and 0 only
      // then, which ends this loop.
      size = o.Read(buffer, 0, buffer.Length);
      if (size > 0)
      {
        destinationStream.Write(buffer, 0, size);
      }
    }
    while (size > 0);
  }

  #endregion

  #region Nested Types

  /// <summary>
  /// Reads decompressed data from a compressed stream.
  /// </summary>
  public sealed class InflateDecoder
  {
    #region Constants

    private const int DynamicBlockType = 3;

    private const int EndOfBlockSymbol = 256;

    private const int FixedBlockType = 5;

    private const int MaximumLengthSymbol = 285;

    private const int StoredBlockType = 4;

    /// <summary>
    /// The 16-bit stored length is XORed with this mask to give the byte count.
    /// </summary>
    private const int StoredLengthMask = 0xC0BC;

    /// <summary>
    /// Caps how far back a match may reach; ReadBlock rejects distances above capacity.
    /// </summary>
    private const int WindowSize = 32769;

    #endregion

    #region Fields

    private readonly BitReader _reader;

    private readonly OutputWindow _window = new OutputWindow(WindowSize);

    private long _blockStartPosition;

    /// <summary>
    /// -1 means no block is active, which makes Read fetch a new header first.
    /// </summary>
    private int _blockType = -1;

    /// <summary>
    /// With _copyRemaining, holds a match cut short when the caller's buffer filled, so the next
    /// ReadBlock can finish it.
    /// </summary>
    private int _copyDistance = -1;

    private int _copyRemaining;

    /// <summary>
    /// Set when the end symbol is decoded; stored blocks set it at once so the Huffman branch of
    /// ReadBlock is skipped.
    /// </summary>
    private bool _endOfBlock;

    /// <summary>
    /// Indicates the EOF has reached.
    /// </summary>
    private bool _endOfStream;

    /// <summary>
    /// Once set by a header, the next ReadBlockHeader returns false and the stream ends.
    /// </summary>
    private bool _isFinalBlock;

    private long _position;

    /// <summary>
    /// Bytes still to copy from the current stored block.
    /// </summary>
    private int _storedRemaining;

    private BlockTables _tables;

    #endregion

    #region Constructors

    public InflateDecoder(Stream sourceStream)
    {
      this._reader = new BitReader(sourceStream);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads a number of decompressed bytes into the specified byte array.
    /// </summary>
    /// <param name="buffer">The array to store decompressed data.</param>
    /// <param name="offset">The offset on the array to start writing data.</param>
    /// <param name="count">How many decompressed bytes to be read.</param>
    /// <returns>The number of bytes that have been decompressed and stored into the buffer.</returns>
    public int Read(byte[] buffer, int offset, int count)
    {
      // Returns 0 at once for an empty request or after the end has been reached.
      if (count == 0 || this._endOfStream)
      {
        return 0;
      }

      int n = 0;
      while (n < count)
      {
        while (this._blockType < 0 && !this._endOfStream)
        {
          this._endOfStream = !this.ReadBlockHeader();
        }
        if (this._endOfStream)
        {
          break;
        }

        // Zero means the block is exhausted; resetting the type forces a header read. Example:
        // count 10 with 4 stored bytes left gives 4, then 0, then output continues from the next
        // block.
        int size = this.ReadBlock(buffer, offset + n, count - n);
        if (size > 0)
        {
          n += size;
        }
        else
        {
          this._blockType = -1;
        }
      }
      return n;
    }

    /// <summary>
    /// True only if all count bytes were consumed; false if the stream ended first.
    /// </summary>
    public bool SkipBytes(int count)
    {
      byte[] data = new byte[1024];
      int size;

      while (count > 0 && (size = this.Read(data, 0, Math.Min(1024, count))) > 0)
      {
        count -= size;
      }

      return count <= 0;
    }

    /// <summary>
    /// Drains output until the stream ends, discarding it.
    /// </summary>
    public void DiscardRemaining()
    {
      byte[] data = new byte[1024];

      do
      {
      }
      while (this.Read(data, 0, 1024) > 0);
    }

    private bool ReadBlockHeader()
    {
      if (this._isFinalBlock)
      {
        return false;
      }

      this._blockStartPosition = this._reader.totalBits;
      // Header layout: one final-block bit, then a 3-bit block type.
      this._isFinalBlock = this._reader.ReadBits(1) > 0;
      this._blockType = this._reader.ReadBits(3);

      if (this._blockType == StoredBlockType)
      {
        // Stored data starts on a byte boundary, so leftover bits are dropped before the length
        // field.
        this._reader.AlignToByte();
        this._storedRemaining = this._reader.ReadBits(16) ^ StoredLengthMask;
        this._tables = null;
        // Keeps ReadBlock out of symbol decoding; the block ends when _storedRemaining reaches 0
        // and ReadBlock returns 0.
        this._endOfBlock = true;
      }
      else if (this._blockType == FixedBlockType)
      {
        this._storedRemaining = 0;
        this._tables = DeflateTables.FixedTables;
        this._endOfBlock = false;
      }
      else if (this._blockType == DynamicBlockType)
      {
        HuffmanEntry[] literalEntries;
        HuffmanEntry[] distanceEntries;

        // Dynamic blocks carry their own code lengths, from which both trees are built.
        this.ReadDynamicTables(this._reader, out literalEntries, out distanceEntries);
        this._storedRemaining = 0;
        this._tables = DeflateTables.CreateTables(literalEntries, distanceEntries);
        this._endOfBlock = false;
      }

      this._position = this._reader.totalBits;

      return true;
    }

    /// <summary>
    /// Returns bytes written; 0 tells Read the block is finished.
    /// </summary>
    private int ReadBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;

      if (this._blockType == StoredBlockType)
      {
        if (this._storedRemaining > 0)
        {
          int size = Math.Min(count, this._storedRemaining);

          this._reader.ReadBytes(buffer, offset, size);
          this._window.Write(buffer, offset, size);
          this._storedRemaining -= size;
          count -= size;
          offset += size;
        }
      }
      else if (!this._endOfBlock)
      {
        // A match left over from the previous call is finished before new symbols are decoded.
        if (this._copyRemaining > 0)
        {
          this.CopyMatch(buffer, ref offset, ref count);
        }

        while (count > 0)
        {
          int symbol = DecodeSymbol(this._reader, this._tables.LengthTable);

          // On the end symbol the bytes written so far are returned; the next call returns 0
          // because _endOfBlock stays set.
          this._endOfBlock = symbol == EndOfBlockSymbol;
          if (this._endOfBlock)
          {
            break;
          }

          // Symbols below 256 are literal bytes; symbols above MaximumLengthSymbol fall through
          // both branches and produce no output.
          if (symbol < 256)
          {
            buffer[offset++] = (byte)symbol;
            this._window.WriteByte((byte)symbol);
            count--;
          }
          else if (symbol <= MaximumLengthSymbol)
          {
            int length = ReadLength(this._reader, symbol);
            int distance = ReadDistance(this._reader, this._tables.DistanceTable);

            // The distance must lie within bytes already written and within the window. Example:
            // after 10 output bytes, distance 11 throws.
            if (distance <= 0 || distance > this._window.capacity || distance > this._window.totalWritten)
            {
              throw new InvalidDataException("Invalid match distance in compressed data.");
            }

            this._copyDistance = distance;
            this._copyRemaining = length;
            this.CopyMatch(buffer, ref offset, ref count);
          }
        }
      }

      this._position = this._reader.totalBits;

      return offset - start;
    }

    /// <summary>
    /// Copies at most count bytes of the pending match, leaving the rest in _copyRemaining for a
    /// later call.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(this._copyRemaining, count);
      // Fetching at most distance bytes keeps the source inside written data; when length exceeds
      // distance the chunk repeats. Example: window ends "ab", distance 2, length 5: writes "ab",
      // "ab", then "a", giving "ababa".
      byte[] data = this._window.CopyBack(this._copyDistance, Math.Min(length, this._copyDistance));

      count -= length;
      this._copyRemaining -= length;

      while (length > data.Length)
      {
        Array.Copy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        length -= data.Length;
        // Each chunk also enters the window so later matches can reference it.
        this._window.Write(data, 0, data.Length);
      }

      Array.Copy(data, 0, buffer, offset, length);
      offset += length;
      this._window.Write(data, 0, length);
    }

    /// <summary>
    /// Walks from the root one bit per level, a 0 bit taking Zero, until a leaf.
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
    /// The symbol selects a base length and extra-bit count; extra bits read after it are added to
    /// the base.
    /// </summary>
    private static int ReadLength(BitReader reader, int symbol)
    {
      int length;
      int extraBits;

      DeflateTables.GetLengthBase(symbol, out length, out extraBits);

      if (extraBits > 0)
      {
        return length + reader.ReadBits(extraBits);
      }

      return length;
    }

    /// <summary>
    /// The decoded symbol indexes the base and extra-bit tables; any extra bits are added to the
    /// base.
    /// </summary>
    private static int ReadDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol = DecodeSymbol(reader, tree);
      int distance = DeflateTables.DistanceBase[symbol];
      int extraBits = DeflateTables.DistanceExtraBits[symbol];

      if (extraBits <= 0)
      {
        return distance;
      }

      return distance + reader.ReadBits(extraBits);
    }

    private void ReadDynamicTables(BitReader reader, out HuffmanEntry[] literalEntries, out HuffmanEntry[] distanceEntries)
    {
      // Header counts: literal/length codes are 5 bits plus 257, distance codes 5 bits plus 1,
      // code-length codes 4 bits plus 4.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.CodeLengthOrder;
      int[] codeLengths = new int[19];

      for (int i = 0; i < codeLengthCount; i++)
      {
        // Code-length lengths come 3 bits each in CodeLengthOrder order; entries not sent stay 0.
        codeLengths[order[i]] = reader.ReadBits(3);
      }

      HuffmanNode codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateEntries(codeLengths));
      // Literal and distance lengths are read as one sequence, so a repeat may span both; it is
      // split at literalCount below.
      int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalEntries = new HuffmanEntry[literalCount];
      for (int i = 0; i < literalCount; i++)
      {
        literalEntries[i].Length = lengths[i];
      }
      DeflateTables.AssignCodes(literalEntries);

      distanceEntries = new HuffmanEntry[distanceCount];
      for (int i = 0; i < distanceCount; i++)
      {
        distanceEntries[i].Length = lengths[i + literalCount];
      }
      DeflateTables.AssignCodes(distanceEntries);
    }

    /// <summary>
    /// Codes 0-15 are lengths; 16 repeats the previous length 3-6 times; 17 and 18 skip runs of
    /// 3-10 and 11-138, which stay zero from array initialisation.
    /// </summary>
    private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths = new int[count];

      for (int pos = 0; pos < count; pos++)
      {
        int code = DecodeSymbol(reader, tree);

        if (code < 16)
        {
          lengths[pos] = code;
        }
        else if (code == 16)
        {
          int repeat = reader.ReadBits(2) + 3;

          if (pos == 0 || pos + repeat > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          for (int i = 0; i < repeat; i++)
          {
            lengths[pos + i] = lengths[pos - 1];
          }

          // Minus one because the for loop adds one. Example: at pos 5 a run of 5 fills 5-9, pos
          // becomes 9, then 10.
          pos += repeat - 1;
        }
        else if (code == 17)
        {
          int repeat = reader.ReadBits(3) + 3;

          if (pos + repeat > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          pos += repeat - 1;
        }
        else if (code == 18)
        {
          int repeat = reader.ReadBits(7) + 11;

          if (pos + repeat > count)
          {
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          }

          pos += repeat - 1;
        }
      }

      return lengths;
    }

    #endregion
  }

  /// <summary>
  /// Reads bits least significant first: _buffer holds loaded bits, _bitCount how many are loaded,
  /// _bitOffset how many are consumed; totalBits counts bits consumed.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    private uint _buffer;

    private int _bitOffset;

    private int _bitCount;

    private readonly Stream _stream;

    internal long totalBits;

    #endregion

    #region Constructors

    internal BitReader(Stream stream)
    {
      this._stream = stream;
    }

    #endregion

    #region Methods

    internal int ReadBits(int count)
    {
      this.totalBits += count;

      // Loads whole bytes above the existing bits until enough are unread. Example: ReadBits(3) on
      // an empty buffer loads one byte and returns its low 3 bits. End of stream gives -1, and the
      // checked cast then throws OverflowException.
      for (int needed = count - (this._bitCount - this._bitOffset); needed > 0; needed -= 8)
      {
        this._buffer |= checked((uint)this._stream.ReadByte()) << this._bitCount;
        this._bitCount += 8;
      }

      int result = (int)(this._buffer >> this._bitOffset) & ((1 << count) - 1);

      this._bitOffset += count;

      if (this._bitCount == this._bitOffset)
      {
        this._bitCount = this._bitOffset = 0;
        this._buffer = 0;
        return result;
      }

      // Shifts out consumed whole bytes so _bitOffset drops back to zero.
      if (this._bitOffset >= 8)
      {
        this._buffer >>= this._bitOffset;
        this._bitCount -= this._bitOffset;
        this._bitOffset = 0;
      }

      return result;
    }

    /// <summary>
    /// Drops the unread bits of the partial byte, still counting them in totalBits.
    /// </summary>
    internal void AlignToByte()
    {
      if (this._bitCount != this._bitOffset)
      {
        this.totalBits += this._bitCount - this._bitOffset;
      }

      this._bitCount = this._bitOffset = 0;
      this._buffer = 0;
    }

    /// <summary>
    /// Reads straight from the stream, bypassing the bit buffer, so AlignToByte must run first;
    /// totalBits grows by the bytes actually returned.
    /// </summary>
    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      int read = this._stream.Read(buffer, offset, count);

      this.totalBits += read << 3;
    }

    #endregion
  }

  /// <summary>
  /// Ring buffer of the last capacity output bytes; _position is the next write index, and
  /// totalWritten, a lifetime count, lets ReadBlock reject distances reaching before the first
  /// byte.
  /// </summary>
  private sealed class OutputWindow
  {
    #region Fields

    private readonly byte[] _buffer;

    private int _position;

    internal int capacity;

    internal long totalWritten;

    #endregion

    #region Constructors

    internal OutputWindow(int size)
    {
      this.capacity = size;
      this._buffer = new byte[size];
    }

    #endregion

    #region Methods

    internal void WriteByte(byte value)
    {
      this._buffer[this._position++] = value;
      if (this._position >= this.capacity)
      {
        this._position = 0;
      }
      this.totalWritten++;
    }

    internal void Write(byte[] data, int offset, int count)
    {
      this.totalWritten += count;

      // Only the last capacity bytes matter, so they fill the whole buffer and the position
      // resets.
      if (count >= this.capacity)
      {
        Array.Copy(data, offset + count - this.capacity, this._buffer, 0, this.capacity);
        this._position = 0;
        return;
      }

      // Splits a write across the wrap point. Example: capacity 10, position 8, count 5: 2 bytes
      // go to 8-9, 3 to 0-2, position becomes 3.
      if (this._position + count > this.capacity)
      {
        int firstPart = this.capacity - this._position;
        int secondPart = this._position + count - this.capacity;

        Array.Copy(data, offset, this._buffer, this._position, firstPart);
        Array.Copy(data, offset + firstPart, this._buffer, 0, secondPart);
        this._position = secondPart;
        return;
      }

      Array.Copy(data, offset, this._buffer, this._position, count);
      this._position += count;
      if (this._position == this.capacity)
      {
        this._position = 0;
      }
    }

    /// <summary>
    /// Returns length bytes starting distance back from _position, assuming length is at most
    /// distance. Example: capacity 10, position 3, distance 5, length 4: wrapped 2, copies indices
    /// 8-9 then 0-1.
    /// </summary>
    internal byte[] CopyBack(int distance, int length)
    {
      byte[] result = new byte[length];

      if (this._position >= distance)
      {
        Array.Copy(this._buffer, this._position - distance, result, 0, length);
      }
      else
      {
        int wrapped = distance - this._position;

        if (wrapped >= length)
        {
          Array.Copy(this._buffer, this.capacity - wrapped, result, 0, length);
        }
        else
        {
          Array.Copy(this._buffer, this.capacity - wrapped, result, 0, wrapped);
          Array.Copy(this._buffer, 0, result, wrapped, length - wrapped);
        }
      }

      return result;
    }

    #endregion
  }

  #endregion
}
