/*
 * Decompresses a bit-packed block stream: Decompress pulls chunks out of InflateReader and writes
 * them to the destination until Read returns zero. InflateReader reads a block header, then emits
 * either raw stored bytes or Huffman-decoded literals and back-references, moving to the next
 * header whenever ReadBlock yields nothing. BitReader serves bits least significant first and
 * never keeps eight or more unread bits buffered, which is what lets stored blocks be read
 * byte-aligned straight from the stream. Every emitted byte also goes into SlidingWindow, whose
 * history backs the distance/length copies, and a copy cut short by a full caller buffer is
 * resumed on the next Read.
 */
using System;
using System.IO;

/// <summary>
/// Decompressor for a Deflate style block format.
/// </summary>
internal sealed class DeflateDecoder
{
  #region Static Methods

  /// <summary>
  /// Neither stream is closed or flushed here; the loop ends when Read returns zero, which happens
  /// once the final block has been used up.
  /// </summary>
  public static void Decompress(Stream source, Stream destination)
  {
    byte[] buffer;
    InflateReader inflater;
    buffer = new byte[81920];
    inflater = new InflateReader(source);
    while (true)
    {
      int read;
      read = inflater.Read(buffer, 0, buffer.Length);
      if (read <= 0)
        break;
      destination.Write(buffer, 0, read);
    }
  }

  #endregion

  #region Nested Types

  /// <summary>
  /// Reads decompressed data from a compressed source stream.
  /// </summary>
  public sealed class InflateReader
  {
    #region Constants

    /// <summary>
    /// Block type codes, compared against the 4-bit field that follows the last-block flag in each
    /// header.
    /// </summary>
    private const int StoredBlock = 13;

    private const int FixedBlock = 5;

    private const int DynamicBlock = 2;

    /// <summary>
    /// XORed with the 16-bit value that follows a stored block header to obtain that block's byte
    /// count.
    /// </summary>
    private const int StoredLengthMask = 28664;

    /// <summary>
    /// Literal/length symbols below this are literal bytes, this one ends the block, and values
    /// from here up to MaxLengthSymbol select a copy length.
    /// </summary>
    private const int EndOfBlockSymbol = 256;

    private const int MaxLengthSymbol = 285;

    #endregion

    #region Fields

    private readonly BitReader _input;

    /// <summary>
    /// Literal and distance trees for the current Huffman block; set to null while a stored block
    /// is open.
    /// </summary>
    private CodeTables _tables;

    /// <summary>
    /// Taken from the header flag; once set, the next header request returns false and Read marks
    /// the stream finished.
    /// </summary>
    private bool _lastBlock;

    /// <summary>
    /// Bytes of the current stored block still to be copied out.
    /// </summary>
    private int _storedLength;

    private long _blockStart;

    private long _position;

    private bool _finished;

    /// <summary>
    /// Together with _copyDistance, holds a back-reference that did not fit in the caller's buffer;
    /// ReadBlock resumes it before decoding more symbols.
    /// </summary>
    private int _copyLength;

    /// <summary>
    /// True after the end-of-block symbol, so the next ReadBlock returns 0 and Read moves on to the
    /// next header.
    /// </summary>
    private bool _endOfBlock;

    /// <summary>
    /// History of every emitted byte, so a distance can reach back at most this many bytes.
    /// </summary>
    private readonly SlidingWindow _window = new SlidingWindow(32769);

    /// <summary>
    /// -1 means no block is open and a header must be read before more output.
    /// </summary>
    private int _blockType = -1;

    private int _copyDistance = -1;

    #endregion

    #region Constructors

    /// <summary>
    /// Initialises a new instance of the <see cref="InflateReader"/> class for the specified <paramref name="stream"/>.
    /// </summary>
    /// <param name="stream">The <see cref="Stream">stream</see> to read compressed data from.</param>
    public InflateReader(Stream stream)
    {
      _input = new BitReader(stream);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads decompressed data into the specified <paramref name="buffer"/>.
    /// </summary>
    /// <param name="buffer">The buffer that receives the decompressed data.</param>
    /// <param name="offset">The zero-based byte offset in <paramref name="buffer"/> at which to begin storing the data read from the current stream.</param>
    /// <param name="count">The maximum number of bytes to be read from the current stream.</param>
    /// <returns>
    /// The total number of uncompressed bytes read into the buffer. If the end of the compressed data has been reached, zero or a lesser number than count.
    /// </returns>
    public int Read(byte[] buffer, int offset, int count)
    {
      int bytesRead;
      if (count == 0 || _finished)
        return 0;
      bytesRead = 0;
      while (bytesRead < count)
      {
        int read;
        // A header is read only when the previous block is exhausted; after the last block
        // ReadBlockHeader returns false, which ends all further reads.
        while (_blockType < 0 && !_finished)
          _finished = !ReadBlockHeader();
        if (_finished)
          break;
        read = ReadBlock(buffer, offset + bytesRead, count - bytesRead);
        // Zero output means the current block has nothing left, so a new header is read on the
        // next pass. Example: a block ends after 3 of 10 requested bytes; that ReadBlock returns
        // 3, the next returns 0, and the loop continues into the following block.
        if (read <= 0)
          _blockType = -1;
        else
          bytesRead += read;
      }
      return bytesRead;
    }

    /// <summary>
    /// Skips the specified number of <paramref name="bytes"/> in the stream.
    /// </summary>
    /// <param name="bytes">The number of bytes to skip.</param>
    /// <returns>
    /// <c>true</c> if the specified number of bytes was skipped; otherwise <c>false</c>.
    /// </returns>
    public bool Skip(int bytes)
    {
      byte[] buffer;
      buffer = new byte[1024];
      // Each chunk is capped at the remaining count, so no more than the requested bytes are
      // consumed; if the data ends first, bytes stays positive and the result is false.
      while (bytes > 0)
      {
        int read;
        read = Read(buffer, 0, Math.Min(1024, bytes));
        if (read <= 0)
          break;
        bytes -= read;
      }
      return bytes <= 0;
    }

    /// <summary>
    /// Reads and discards data until the end of the stream.
    /// </summary>
    public void Drain()
    {
      byte[] buffer;
      buffer = new byte[1024];
      // Runs the decoder to the end, consuming the remaining compressed input and leaving
      // _finished set.
      while (Read(buffer, 0, 1024) > 0)
      {
      }
    }

    private bool ReadBlockHeader()
    {
      if (_lastBlock)
        return false;
      _blockStart = _input.totalBitsRead;
      // One flag bit followed by a 4-bit type, both read least significant bit first.
      _lastBlock = _input.ReadBits(1) > 0;
      _blockType = _input.ReadBits(4);
      if (_blockType == StoredBlock)
      {
        int length;
        // Stored data starts on a byte boundary, so the header bits left in the current byte are
        // discarded.
        _input.AlignToByte();
        // With the bit buffer empty after alignment, these 16 bits are exactly the next two stream
        // bytes, low byte first; reading them leaves the buffer empty again, which ReadBytes
        // relies on.
        length = _input.ReadBits(16) ^ StoredLengthMask;
        _storedLength = length;
        _tables = null;
        _endOfBlock = true;
      }
      else if (_blockType == FixedBlock)
      {
        _storedLength = 0;
        // Fixed blocks use shared prebuilt tables instead of reading code lengths.
        _tables = InflateTables.FixedTables;
        _endOfBlock = false;
      }
      else if (_blockType == DynamicBlock)
      {
        HuffmanEntry[] literals;
        HuffmanEntry[] distances;
        // Dynamic blocks carry their own code lengths, which are turned into trees here before any
        // symbol is decoded.
        ReadDynamicEntries(_input, out literals, out distances);
        _storedLength = 0;
        _tables = InflateTables.BuildTables(literals, distances);
        _endOfBlock = false;
      }
      _position = _input.totalBitsRead;
      return true;
    }

    private int ReadBlock(byte[] buffer, int offset, int count)
    {
      int start;
      start = offset;
      // Returns how many bytes were written at offset; 0 signals the block is used up.
      if (_blockType == StoredBlock)
      {
        if (_storedLength > 0)
        {
          int length;
          // Copies at most what the caller asked for; the rest of the stored block waits for the
          // next call.
          length = Math.Min(count, _storedLength);
          _input.ReadBytes(buffer, offset, length);
          // Stored bytes enter the window too, so later blocks can refer back into them.
          _window.AddBytes(buffer, offset, length);
          _storedLength -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!_endOfBlock)
      {
        // A back-reference cut off by the previous call is finished first so the output keeps its
        // order.
        if (_copyLength > 0)
          CopyFromWindow(buffer, ref offset, ref count);
        if (count > 0)
        {
          do
          {
            int symbol;
            symbol = ReadSymbol(_input, _tables.LiteralTree);
            // End of block stops decoding even if the buffer has room; the bytes written so far
            // are returned and the next call returns 0.
            _endOfBlock = symbol == EndOfBlockSymbol;
            if (_endOfBlock)
              break;
            if (symbol < EndOfBlockSymbol)
            {
              buffer[offset++] = (byte)symbol;
              _window.AddByte((byte)symbol);
              count--;
            }
            else if (symbol <= MaxLengthSymbol)
            {
              int length;
              int distance;
              length = ReadLength(_input, symbol);
              distance = ReadDistance(_input, _tables.DistanceTree);
              // A distance must fall inside the window and reach no further back than the bytes
              // produced so far; for example, after 100 output bytes a distance of 101 is
              // rejected.
              if (distance <= 0 || distance > _window.size || distance > _window.totalWritten)
                throw new InvalidDataException("Invalid distance in compressed data.");
              // The copy is recorded before it runs so any part that does not fit stays pending in
              // _copyLength for the next call.
              _copyDistance = distance;
              _copyLength = length;
              CopyFromWindow(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }
      _position = _input.totalBitsRead;
      return offset - start;
    }

    private void CopyFromWindow(byte[] buffer, ref int offset, ref int count)
    {
      byte[] history;
      int length;
      // Only as much of the pending copy as fits in count is emitted; count and _copyLength are
      // reduced up front.
      length = Math.Min(_copyLength, count);
      // At most distance bytes are fetched, because when length exceeds distance the copy overlaps
      // its own output; the snapshot is then repeated, since that output repeats every distance
      // bytes. Example: window ends in "ab", distance 2, length 5: history is "ab" and the output
      // is "ab", "ab", "a".
      history = _window.CopyFromHistory(_copyDistance, Math.Min(length, _copyDistance));
      count = count - length;
      _copyLength -= length;
      while (length > history.Length)
      {
        Array.Copy(history, 0, buffer, offset, history.Length);
        offset = offset + history.Length;
        length -= history.Length;
        // Each emitted piece is added to the window so its history stays in step with the output.
        _window.AddBytes(history, 0, history.Length);
      }
      Array.Copy(history, 0, buffer, offset, length);
      offset = offset + length;
      _window.AddBytes(history, 0, length);
    }

    private static int ReadSymbol(BitReader input, HuffmanNode node)
    {
      // Walks the tree one bit per edge, a 1 bit following One; a missing child, or a null tree,
      // means the bits form no valid code.
      while (node != null && !node.IsLeaf)
        node = input.ReadBits(1) > 0 ? node.One : node.Zero;
      if (node == null)
        throw new InvalidDataException("Invalid code in compressed data.");
      return node.Value;
    }

    private static int ReadLength(BitReader input, int symbol)
    {
      int length, extraBits;
      // The symbol maps to a base length plus a number of extra raw bits that are added to it.
      InflateTables.GetLengthBase(symbol, out length, out extraBits);
      if (extraBits > 0)
        return length + input.ReadBits(extraBits);
      return length;
    }

    private static int ReadDistance(BitReader input, HuffmanNode tree)
    {
      int symbol, distance, extraBits;
      symbol = ReadSymbol(input, tree);
      // The symbol is checked against both tables before indexing, so an out-of-range code throws
      // InvalidDataException rather than IndexOutOfRangeException.
      if (symbol < 0 || symbol >= InflateTables.DistanceBase.Length || symbol >= InflateTables.DistanceExtraBits.Length)
        throw new InvalidDataException("Invalid distance code in compressed data.");
      distance = InflateTables.DistanceBase[symbol];
      extraBits = InflateTables.DistanceExtraBits[symbol];
      if (extraBits <= 0)
        return distance;
      return distance + input.ReadBits(extraBits);
    }

    private void ReadDynamicEntries(BitReader input, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
    {
      int literalCount, distanceCount, codeLengthCount;
      int[] order, codeLengths, lengths;
      HuffmanNode codeLengthTree;
      // Counts are stored with offsets: 257 to 288 literal/length codes, 1 to 32 distance codes
      // and 4 to 19 code-length codes.
      literalCount = input.ReadBits(5) + 257;
      distanceCount = input.ReadBits(5) + 1;
      codeLengthCount = input.ReadBits(4) + 4;
      order = InflateTables.CodeLengthOrder;
      codeLengths = new int[19];
      // Code-length code lengths arrive 3 bits each in the permuted order from CodeLengthOrder;
      // entries not sent stay 0, meaning unused.
      for (int index = 0; index < codeLengthCount; index++)
        codeLengths[order[index]] = input.ReadBits(3);
      codeLengthTree = InflateTables.BuildTree(InflateTables.CreateEntries(codeLengths));
      // Literal and distance lengths are decoded as one sequence, so a repeat run may cross from
      // the literal part into the distance part.
      lengths = ReadCodeLengths(input, codeLengthTree, literalCount + distanceCount);
      literals = new HuffmanEntry[literalCount];
      for (int index = 0; index < literalCount; index++)
        literals[index].Length = lengths[index];
      // Codes are assigned only after every Length field has been filled.
      InflateTables.AssignCodes(literals);
      distances = new HuffmanEntry[distanceCount];
      for (int index = 0; index < distanceCount; index++)
        distances[index].Length = lengths[index + literalCount];
      InflateTables.AssignCodes(distances);
    }

    private static int[] ReadCodeLengths(BitReader input, HuffmanNode tree, int count)
    {
      int[] lengths;
      lengths = new int[count];
      for (int index = 0; index < count; index++)
      {
        int symbol;
        symbol = ReadSymbol(input, tree);
        // Symbols 0 to 15 are lengths themselves; 16, 17 and 18 are run codes followed by extra
        // bits.
        if (symbol < 16)
        {
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat;
          repeat = input.ReadBits(2) + 3;
          // 16 copies the previous length 3 to 6 times, so it cannot start the sequence or run
          // past count. Example: previous length 8 and extra bits 1 give four more 8s, and index
          // advances by 3 plus the loop's own increment.
          if (index == 0 || index + repeat > count)
            throw new InvalidDataException("Invalid code length repeat in compressed data.");
          for (int offset = 0; offset < repeat; offset++)
            lengths[index + offset] = lengths[index - 1];
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros;
          zeros = input.ReadBits(3) + 3;
          // Zeros are not written because the array starts zeroed; skipping 3 to 10 entries is
          // enough.
          index += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros;
          zeros = input.ReadBits(7) + 11;
          // Same as 17 but for 11 to 138 zeros, using 7 extra bits.
          index += zeros - 1;
        }
      }
      return lengths;
    }

    #endregion
  }

  /// <summary>
  /// Serves bits least significant first: each new byte is placed above the bits already buffered.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    private uint _buffer;

    /// <summary>
    /// The next unread bit in _buffer, while _bitCount is the number of bits loaded; the bits in
    /// between are unread and, after any call, number fewer than eight.
    /// </summary>
    private int _bitPosition;

    private int _bitCount;

    private readonly Stream _stream;

    /// <summary>
    /// Counts bits consumed rather than loaded, plus bits dropped by alignment and whole bytes
    /// taken by ReadBytes.
    /// </summary>
    internal long totalBitsRead;

    #endregion

    #region Constructors

    internal BitReader(Stream stream)
    {
      _stream = stream;
    }

    #endregion

    #region Methods

    internal int ReadBits(int count)
    {
      int value;
      totalBitsRead += count;
      // Loads whole bytes until enough unread bits exist. Example: from empty, ReadBits(3) loads
      // one byte and returns its low 3 bits; a following ReadBits(5) loads nothing and returns
      // bits 3 to 7.
      for (int needed = count - (_bitCount - _bitPosition); needed > 0; needed -= 8)
      {
        // ReadByte gives -1 at end of stream, and the checked cast of -1 to uint throws
        // OverflowException, so running out of input in the middle of a code throws.
        _buffer |= checked((uint)_stream.ReadByte()) << _bitCount;
        _bitCount += 8;
      }
      value = (int)(_buffer >> _bitPosition) & ((1 << count) - 1);
      _bitPosition += count;
      // When everything loaded has been consumed the buffer resets to empty, the state AlignToByte
      // and ReadBytes depend on.
      if (_bitCount == _bitPosition)
      {
        _bitCount = _bitPosition = 0;
        _buffer = 0u;
        return value;
      }
      // Consumed low bits are shifted out so new bytes keep fitting in 32 bits.
      if (_bitPosition >= 8)
      {
        _buffer >>= _bitPosition;
        _bitCount -= _bitPosition;
        _bitPosition = 0;
      }
      return value;
    }

    internal void AlignToByte()
    {
      // Since fewer than eight bits are ever left unread, this drops only the rest of the current
      // byte.
      if (_bitCount != _bitPosition)
        totalBitsRead += _bitCount - _bitPosition;
      _bitCount = _bitPosition = 0;
      _buffer = 0u;
    }

    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      int total;
      int read;
      total = 0;
      // Reads straight from the stream, bypassing the bit buffer, so it must be called only when
      // that buffer is empty; it stops early if the stream ends, and only the bytes actually read
      // are counted.
      do
      {
        read = _stream.Read(buffer, offset + total, count - total);
        total += read;
      } while (read > 0 && total < count);
      totalBitsRead += total << 3;
    }

    #endregion
  }

  /// <summary>
  /// Circular history buffer; _position is the next write index and wraps to 0 at size.
  /// </summary>
  private sealed class SlidingWindow
  {
    #region Fields

    private readonly byte[] _buffer;

    private int _position;

    internal int size;

    /// <summary>
    /// All bytes ever added, not capped at size; ReadBlock uses it to reject distances reaching
    /// before the first output byte.
    /// </summary>
    internal long totalWritten;

    #endregion

    #region Constructors

    internal SlidingWindow(int size)
    {
      this.size = size;
      _buffer = new byte[size];
    }

    #endregion

    #region Methods

    internal void AddByte(byte value)
    {
      _buffer[_position++] = value;
      if (_position >= size)
        _position = 0;
      totalWritten++;
    }

    internal void AddBytes(byte[] data, int offset, int count)
    {
      totalWritten += count;
      // A write at least as large as the window keeps only its last size bytes, stored from index
      // 0 so the next write lands on the oldest slot.
      if (count >= size)
      {
        Array.Copy(data, offset + count - size, _buffer, 0, size);
        _position = 0;
        return;
      }
      // Example: size 10, position 8, count 5: two bytes go to slots 8 and 9, three to slots 0 to
      // 2, and position becomes 3.
      if (_position + count > size)
      {
        int firstPart, remainder;
        firstPart = size - _position;
        remainder = _position + count - size;
        Array.Copy(data, offset, _buffer, _position, firstPart);
        Array.Copy(data, offset + firstPart, _buffer, 0, remainder);
        _position = remainder;
        return;
      }
      Array.Copy(data, offset, _buffer, _position, count);
      _position += count;
      if (_position == size)
        _position = 0;
    }

    internal byte[] CopyFromHistory(int distance, int length)
    {
      byte[] content;
      content = new byte[length];
      // The source starts distance bytes behind the write position, wrapping to the end of the
      // buffer when that would be negative.
      if (_position >= distance)
      {
        Array.Copy(_buffer, _position - distance, content, 0, length);
      }
      else
      {
        int wrapped;
        wrapped = distance - _position;
        // Callers pass a length no greater than distance, so the copy never reaches the write
        // position. Example: size 10, position 2, distance 5, length 4: wrapped is 3, so slots 7
        // to 9 and then slot 0 are copied.
        if (wrapped >= length)
        {
          Array.Copy(_buffer, size - wrapped, content, 0, length);
        }
        else
        {
          Array.Copy(_buffer, size - wrapped, content, 0, wrapped);
          Array.Copy(_buffer, 0, content, wrapped, length - wrapped);
        }
      }
      return content;
    }

    #endregion
  }

  #endregion
}
