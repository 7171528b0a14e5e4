/*
 * Decompresses a block-structured, Huffman-coded stream by pulling bytes through InflateStream
 * until it reports no more data. InflateStream reads a header for each block, then serves raw
 * stored bytes, or decodes literal and length/distance symbols using fixed or per-block Huffman
 * trees, and copies back-references out of a SlidingWindow of recent output. BitReader supplies
 * every header field, code and extra-bit value least significant bit first, and hands stored bytes
 * straight from the stream. InflateStream keeps its block state and any half-finished match in
 * fields, so output may be requested in chunks of any size across calls.
 */
using System;
using System.IO;

/// <summary>
/// Decompresses data stored in a deflate-style block format.
/// </summary>
internal sealed class DeflateDecompressor
{
  #region Constants

  private const int BufferSize = 81920;

  #endregion Constants

  #region Methods

  /// <summary>
  /// Decompress the <paramref name="inStream">input</paramref>
  /// writing uncompressed data to the <paramref name="outStream">output stream</paramref>.
  /// </summary>
  /// <param name="inStream">A compressed stream</param>
  /// <param name="outStream">The stream to write uncompressed data to.</param>
  public static void Decompress(Stream inStream, Stream outStream)
  {
    byte[] buffer = new byte[BufferSize];

    int sz;
    // Both streams are left open, since nothing here disposes them; the loop ends when Read
    // returns zero after the final block is used up.
    InflateStream bis = new InflateStream(inStream);
    while ((sz = bis.Read(buffer, 0, buffer.Length)) > 0)
    {
      outStream.Write(buffer, 0, sz);
    }
  }

  #endregion Methods

  #region Nested Types

  /// <summary>
  /// Reads uncompressed data from a compressed source stream.
  /// </summary>
  public sealed class InflateStream
  {
    #region Constants

    private const int DynamicBlock = 5;

    private const int EndOfBlock = 256;

    private const int FixedBlock = 11;

    private const int StoredBlock = 6;

    private const int StoredLengthMask = 64095;

    private const int WindowSize = 32769;

    #endregion Constants

    #region Fields

    /// <summary>
    /// The bit source for every header, tree and symbol; it owns the read position in the
    /// compressed stream.
    /// </summary>
    private readonly BitReader _reader;

    /// <summary>
    /// Shared across blocks, so a back-reference can reach bytes written by an earlier block.
    /// </summary>
    private readonly SlidingWindow _window = new SlidingWindow(WindowSize);

    private bool _blockEnded;

    private long _blockEnd;

    private long _blockStart;

    /// <summary>
    /// A negative value means no block is active and the next Read must parse a header first.
    /// </summary>
    private int _blockType = -1;

    /// <summary>
    /// _copyRemaining and _distance keep a match that did not fit in the caller's buffer, so the
    /// next Read resumes it before decoding new symbols.
    /// </summary>
    private int _copyRemaining;

    private int _distance = -1;

    private bool _endOfStream;

    private bool _isFinalBlock;

    private int _storedRemaining;

    private HuffmanTrees _trees;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="InflateStream"/> class.
    /// </summary>
    /// <param name="stream">The compressed source stream.</param>
    public InflateStream(Stream stream)
    {
      _reader = new BitReader(stream);
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Reads all remaining data, discarding it.
    /// </summary>
    public void Drain()
    {
      // The empty loop body is intended: each Read advances the decoder and the data is thrown
      // away.
      byte[] buffer = new byte[1024];

      do
      {
      } while (this.Read(buffer, 0, 1024) > 0);
    }

    /// <summary>
    /// Reads uncompressed data into the specified buffer.
    /// </summary>
    /// <param name="buffer">The buffer to fill.</param>
    /// <param name="offset">The offset in the buffer to start writing at.</param>
    /// <param name="count">The maximum number of bytes to read.</param>
    /// <returns>The number of bytes read.</returns>
    public int Read(byte[] buffer, int offset, int count)
    {
      int total;

      // A zero count returns at once without touching the block state, so no header is consumed.
      if (count == 0 || _endOfStream)
        return 0;

      total = 0;

      while (total < count)
      {
        int read;

        // ReadBlockHeader returns false only when the previous block was marked final, which turns
        // into end of stream.
        while (_blockType < 0 && !_endOfStream)
          _endOfStream = !this.ReadBlockHeader();

        if (_endOfStream)
          break;

        // A result of zero means the current block has nothing more to give, so its type is
        // cleared and the next pass reads a new header; the loop stops early only at end of
        // stream.
        read = this.ReadBlock(buffer, offset + total, count - total);

        if (read > 0)
          total += read;
        else
          _blockType = -1;
      }

      return total;
    }

    /// <summary>
    /// Skips the specified number of uncompressed bytes.
    /// </summary>
    /// <param name="count">The number of bytes to skip.</param>
    /// <returns><c>true</c> if all bytes were skipped, otherwise <c>false</c>.</returns>
    public bool Skip(int count)
    {
      byte[] buffer = new byte[1024];
      int read;

      // Reads at most 1024 bytes per pass and never more than is left to skip; it returns false if
      // the data ends before count bytes are passed over, and true at once for a count of zero or
      // less.
      while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
      {
        count -= read;
      }

      return count <= 0;
    }

    private static int DecodeSymbol(BitReader reader, HuffmanNode node)
    {
      // Walks the tree one bit per level, 1 going to One and 0 to Zero, until a leaf is reached.
      while (node != null && !node.IsLeaf)
      {
        node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
      }

      return node.Value;
    }

    private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths = new int[count];

      for (int i = 0; i < count; i++)
      {
        int symbol = DecodeSymbol(reader, tree);

        // Symbols 0 to 15 are literal lengths; 16 repeats the previous length 3 to 6 times, 17
        // skips 3 to 10 entries and 18 skips 11 to 138, which stay zero because the array is new.
        if (symbol < 16)
        {
          lengths[i] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat = reader.ReadBits(2) + 3;

          for (int j = 0; j < repeat; j++)
            lengths[i + j] = lengths[i - 1];

          // The loop's own increment adds the last step, so for repeat 4 the index moves 3 here
          // and 1 there.
          i += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros = reader.ReadBits(3) + 3;

          i += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros = reader.ReadBits(7) + 11;

          i += zeros - 1;
        }
      }

      return lengths;
    }

    private static int ReadDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol = DecodeSymbol(reader, tree);
      // The distance is a table base plus the value of a per-symbol number of extra bits read
      // after the symbol.
      int distance = DeflateTables.DistanceBase[symbol];
      int extraBits = DeflateTables.DistanceExtraBits[symbol];

      if (extraBits > 0)
        return distance + reader.ReadBits(extraBits);

      return distance;
    }

    private static int ReadLength(BitReader reader, int symbol)
    {
      int length;
      int extraBits;

      DeflateTables.GetLengthBase(symbol, out length, out extraBits);

      if (extraBits > 0)
        return length + reader.ReadBits(extraBits);

      return length;
    }

    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      // Copies only as much of the match as the caller has room for; the rest stays in
      // _copyRemaining.
      int length = Math.Min(_copyRemaining, count);
      // When the match is longer than its distance the source overlaps the output, so the last
      // distance bytes are fetched once and repeated; for example distance 1 and length 4 after
      // "a" gives "aaaa".
      byte[] recent = _window.GetRecentBytes(_distance, Math.Min(length, _distance));

      count = count - length;
      _copyRemaining -= length;

      while (length > recent.Length)
      {
        Array.Copy(recent, 0, buffer, offset, recent.Length);
        offset = offset + recent.Length;
        length -= recent.Length;
        // Each chunk also goes into the window, keeping later back-references in step with the
        // output.
        _window.WriteBytes(recent, 0, recent.Length);
      }

      Array.Copy(recent, 0, buffer, offset, length);
      offset = offset + length;
      _window.WriteBytes(recent, 0, length);
    }

    private int ReadBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;

      if (_blockType == StoredBlock)
      {
        if (_storedRemaining > 0)
        {
          int length = Math.Min(count, _storedRemaining);

          _reader.ReadRaw(buffer, offset, length);
          // Stored bytes go into the window too, so a later compressed block can refer back to
          // them.
          _window.WriteBytes(buffer, offset, length);
          _storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!_blockEnded)
      {
        if (_copyRemaining > 0)
          this.CopyMatch(buffer, ref offset, ref count);

        if (count > 0)
        {
          do
          {
            int symbol = DecodeSymbol(_reader, _trees.Literals);

            // _blockEnded persists, so once the end symbol is seen later calls to ReadBlock return
            // zero for this block.
            _blockEnded = symbol == EndOfBlock;

            if (_blockEnded)
              break;

            if (symbol < 256)
            {
              buffer[offset++] = (byte)symbol;
              _window.WriteByte((byte)symbol);
              count -= 1;
            }
            else if (symbol <= 285)
            {
              int length = ReadLength(_reader, symbol);

              _distance = ReadDistance(_reader, _trees.Distances);
              _copyRemaining = length;
              // A new match replaces any finished one and is copied at once, in part if count runs
              // short.
              this.CopyMatch(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      _blockEnd = _reader.bitsRead;

      return offset - start;
    }

    private bool ReadBlockHeader()
    {
      if (_isFinalBlock)
        return false;

      _blockStart = _reader.bitsRead;
      // One bit flags the final block, then four bits give the type that selects the branch below.
      _isFinalBlock = _reader.ReadBits(1) > 0;
      _blockType = _reader.ReadBits(4);

      if (_blockType == StoredBlock)
      {
        int length;

        // The stored length is read from a byte boundary, and after the 16-bit read the bit buffer
        // is empty, so ReadRaw can then read straight from the stream.
        _reader.AlignToByte();
        length = _reader.ReadBits(16) ^ StoredLengthMask;
        _storedRemaining = length;
        _trees = null;
        // Setting _blockEnded keeps the symbol-decoding branch from running for a stored block,
        // which is served only from _storedRemaining.
        _blockEnded = true;
      }
      else if (_blockType == FixedBlock)
      {
        _storedRemaining = 0;
        _trees = DeflateTables.FixedTrees;
        _blockEnded = false;
      }
      else if (_blockType == DynamicBlock)
      {
        CodeEntry[] literalCodes;
        CodeEntry[] distanceCodes;

        this.ReadDynamicTrees(_reader, out literalCodes, out distanceCodes);
        _storedRemaining = 0;
        _trees = DeflateTables.CreateTrees(literalCodes, distanceCodes);
        _blockEnded = false;
      }

      _blockEnd = _reader.bitsRead;

      return true;
    }

    private void ReadDynamicTrees(BitReader reader, out CodeEntry[] literalCodes, out CodeEntry[] distanceCodes)
    {
      // Five, five and four bits give the literal, distance and code-length counts, offset by 257,
      // 1 and 4.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.CodeLengthOrder;
      int[] codeLengths = new int[19];
      HuffmanNode codeLengthTree;
      int[] lengths;

      for (int i = 0; i < codeLengthCount; i++)
      {
        // Code-length code lengths arrive three bits each in the table's fixed order; any not sent
        // stay zero.
        codeLengths[order[i]] = reader.ReadBits(3);
      }

      codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateCodes(codeLengths));
      // Literal and distance lengths are decoded as one run and then split, so a repeat code may
      // cross from one set into the other.
      lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalCodes = new CodeEntry[literalCount];

      for (int i = 0; i < literalCount; i++)
      {
        literalCodes[i].Value = lengths[i];
      }

      DeflateTables.AssignCodes(literalCodes);

      distanceCodes = new CodeEntry[distanceCount];

      for (int i = 0; i < distanceCount; i++)
      {
        distanceCodes[i].Value = lengths[i + literalCount];
      }

      DeflateTables.AssignCodes(distanceCodes);
    }

    #endregion Methods
  }

  /// <summary>
  /// Reads individual bits from a stream.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    /// <summary>
    /// Counts every bit consumed, including bits discarded by AlignToByte and bytes read by
    /// ReadRaw.
    /// </summary>
    internal long bitsRead;

    private readonly Stream _stream;

    private int _bitCount;

    private int _bitPosition;

    private uint _buffer;

    #endregion Fields

    #region Constructors

    internal BitReader(Stream stream)
    {
      _stream = stream;
    }

    #endregion Constructors

    #region Methods

    internal void AlignToByte()
    {
      // Unread bits in the current byte are dropped but still counted as read.
      if (_bitCount != _bitPosition)
        bitsRead += _bitCount - _bitPosition;

      _bitCount = _bitPosition = 0;
      _buffer = 0u;
    }

    internal int ReadBits(int count)
    {
      int result;

      bitsRead += count;

      // Whole bytes are fetched until enough bits are buffered; at end of data ReadByte returns -1
      // and the checked cast throws OverflowException.
      for (int needed = count - (_bitCount - _bitPosition); needed > 0; needed -= 8)
      {
        _buffer |= checked((uint)_stream.ReadByte()) << _bitCount;
        _bitCount += 8;
      }

      // Takes count bits from the current position, low bits first, masking off anything above
      // them.
      result = (int)(_buffer >> _bitPosition) & ((1 << count) - 1);
      _bitPosition += count;

      if (_bitCount == _bitPosition)
      {
        _bitCount = _bitPosition = 0;
        _buffer = 0u;
        return result;
      }

      // Shifts consumed bits out once a whole byte or more is used, so the 32-bit buffer keeps
      // room for the next byte.
      if (_bitPosition >= 8)
      {
        _buffer >>= _bitPosition;
        _bitCount -= _bitPosition;
        _bitPosition = 0;
      }

      return result;
    }

    internal void ReadRaw(byte[] buffer, int offset, int count)
    {
      int read = _stream.Read(buffer, offset, count);

      // Bytes read are counted as eight bits each.
      bitsRead += read << 3;
    }

    #endregion Methods
  }

  /// <summary>
  /// Holds the most recently written bytes for back references.
  /// </summary>
  private sealed class SlidingWindow
  {
    #region Fields

    internal long bytesWritten;

    internal int windowSize;

    private readonly byte[] _buffer;

    /// <summary>
    /// Index of the next byte to write; the buffer is circular and this wraps to zero at
    /// windowSize.
    /// </summary>
    private int _position;

    #endregion Fields

    #region Constructors

    internal SlidingWindow(int size)
    {
      windowSize = size;
      _buffer = new byte[size];
    }

    #endregion Constructors

    #region Methods

    internal byte[] GetRecentBytes(int distance, int count)
    {
      byte[] result = new byte[count];

      if (_position >= distance)
      {
        Array.Copy(_buffer, _position - distance, result, 0, count);
      }
      else
      {
        // The wanted bytes start before the wrap point; for a window of 10, position 2, distance 5
        // and count 4, tail is 3, so bytes 7 to 9 are copied and then byte 0.
        int tail = distance - _position;

        if (tail >= count)
        {
          Array.Copy(_buffer, windowSize - tail, result, 0, count);
        }
        else
        {
          Array.Copy(_buffer, windowSize - tail, result, 0, tail);
          Array.Copy(_buffer, 0, result, tail, count - tail);
        }
      }

      return result;
    }

    internal void WriteByte(byte value)
    {
      _buffer[_position++] = value;

      if (_position >= windowSize)
        _position = 0;

      bytesWritten++;
    }

    internal void WriteBytes(byte[] buffer, int offset, int count)
    {
      bytesWritten += count;

      // Only the last windowSize bytes of a large write can matter, so they fill the buffer from
      // index zero.
      if (count >= windowSize)
      {
        Array.Copy(buffer, offset + count - windowSize, _buffer, 0, windowSize);
        _position = 0;
        return;
      }

      // A write that runs past the end is split, the head filling to the end and the rest starting
      // again at zero.
      if (_position + count > windowSize)
      {
        int head = windowSize - _position;
        int remaining = _position + count - windowSize;

        Array.Copy(buffer, offset, _buffer, _position, head);
        Array.Copy(buffer, offset + head, _buffer, 0, remaining);
        _position = remaining;
        return;
      }

      Array.Copy(buffer, offset, _buffer, _position, count);
      _position += count;

      if (_position == windowSize)
        _position = 0;
    }

    #endregion Methods
  }

  #endregion Nested Types
}
