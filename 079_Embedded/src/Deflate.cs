/*
 * Decompresses a bit stream made of blocks, each either a stored run of raw bytes or Huffman-coded
 * literals and back-references. CopyStream drives an Inflater, which pulls bits through a
 * BitReader, parses each block header, decodes symbols by walking HuffmanNode trees, and mirrors
 * every output byte into a SlidingWindow so that back-references can copy earlier output. Read can
 * resume across calls: a stored block's remaining length and an unfinished match are kept in
 * fields, so output can stop at any buffer boundary. Stored bytes are read only after the bit
 * reader has been aligned to a byte.
 */
using System;
using System.IO;

internal sealed class Deflate
{
  #region Methods

  /// <summary>
  /// Copies the whole decompressed output of input into output in chunks of up to 81920 bytes,
  /// stopping at the first 0 from Read, which signals the end of the stream.
  /// </summary>
  public static void CopyStream(Stream input,
                                Stream output)
  {
    byte[] buffer;
    Inflater inflater;

    buffer = new byte[81920];
    inflater = new Inflater(input);

    while (true)
    {
      int read;

      read = inflater.Read(buffer, 0, buffer.Length);
      if (read <= 0)
      {
        break;
      }

      output.Write(buffer, 0, read);
    }
  }

  #endregion

  #region Nested Types

  public sealed class Inflater
  {
    #region Private Fields

    private readonly BitReader _reader;

    /// <summary>
    /// Holds recent output so that matches can reach back into it, including bytes produced by
    /// earlier Read calls.
    /// </summary>
    private readonly SlidingWindow _window = new SlidingWindow(32769);

    /// <summary>
    /// Trees for the current coded block; set to null while a stored block is open.
    /// </summary>
    private HuffmanTables _tables;

    private bool _isFinalBlock;

    /// <summary>
    /// Bytes of the current stored block not yet handed to a caller.
    /// </summary>
    private int _storedRemaining;

    /// <summary>
    /// _blockStart and _blockEnd record bit positions from BitReader.Position: where the header
    /// began and where reading last stopped.
    /// </summary>
    private long _blockStart;

    private long _blockEnd;

    private bool _endOfStream;

    /// <summary>
    /// Bytes still owed from the current back-reference. This is nonzero when the caller's buffer
    /// filled mid-match, and the next Read finishes those bytes first.
    /// </summary>
    private int _matchRemaining;

    /// <summary>
    /// Set once the end-of-block symbol 256 has been decoded in a coded block.
    /// </summary>
    private bool _blockDone;

    /// <summary>
    /// -1 means no block is open, so Read must parse a header before decoding any data.
    /// </summary>
    private int _blockType = -1;

    private int _matchDistance = -1;

    #endregion

    #region Constructors

    public Inflater(Stream stream)
    {
      _reader = new BitReader(stream);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fills up to count bytes and crosses block boundaries as needed. When ReadBlockData yields
    /// nothing, the block is finished, _blockType drops to -1 and the next header is read. Read
    /// returns fewer than count bytes when the final block ends.
    /// </summary>
    public int Read(byte[] buffer,
                    int offset,
                    int count)
    {
      int total;

      if (count == 0 || _endOfStream)
      {
        return 0;
      }

      total = 0;

      while (total < count)
      {
        int read;

        // ReadBlockHeader returns false once the final block is over; this latches _endOfStream,
        // so later calls return 0 at once.
        while (_blockType < 0 && !_endOfStream)
        {
          _endOfStream = !this.ReadBlockHeader();
        }

        if (_endOfStream)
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
          // An empty result means the open block is exhausted; resetting the type forces a header
          // read on the next pass.
          _blockType = -1;
        }
      }

      return total;
    }

    /// <summary>
    /// Discards up to count decompressed bytes in steps of up to 1024. Returns true if all were
    /// skipped and false if the stream ended first; a count of 0 or less returns true without
    /// reading.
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

    /// <summary>
    /// Decompresses and throws away everything up to the end of the stream.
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
    /// Walks from the root one bit per level, taking OneChild on 1 and ZeroChild on 0, until it
    /// reaches a leaf. For example, bits 1 then 0 reach root.OneChild.ZeroChild.
    /// </summary>
    private static int DecodeSymbol(BitReader reader,
                                    HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
      {
        node = reader.ReadBits(1) > 0 ? node.OneChild : node.ZeroChild;
      }

      return node.Symbol;
    }

    /// <summary>
    /// Returns the base length plus extraBits further bits read as a number; i.bu gives both values
    /// for the symbol.
    /// </summary>
    private static int DecodeLength(BitReader reader,
                                    int symbol)
    {
      int baseLength;
      int extraBits;

      i.bu(symbol, out baseLength, out extraBits);

      if (extraBits > 0)
      {
        return baseLength + reader.ReadBits(extraBits);
      }

      return baseLength;
    }

    /// <summary>
    /// Decodes a distance code with the tree, then adds extra bits in the same way as DecodeLength,
    /// using i.bl and i.bm indexed by that code.
    /// </summary>
    private static int DecodeDistance(BitReader reader,
                                      HuffmanNode tree)
    {
      int code;
      int baseDistance;
      int extraBits;

      code = DecodeSymbol(reader, tree);
      baseDistance = i.bl[code];
      extraBits = i.bm[code];

      if (extraBits <= 0)
      {
        return baseDistance;
      }

      return baseDistance + reader.ReadBits(extraBits);
    }

    /// <summary>
    /// Decodes count code lengths with the code-length tree. Symbols below 16 are lengths as they
    /// stand. Symbol 16 repeats the previous length 3 to 6 times (2 extra bits). Symbols 17 and 18
    /// skip 3 to 10 and 11 to 138 entries, which stay 0 from the new array.
    /// </summary>
    private static int[] ReadCodeLengths(BitReader reader,
                                         HuffmanNode tree,
                                         int count)
    {
      int[] lengths;

      lengths = new int[count];

      for (int index = 0; index < count; index++)
      {
        int symbol;

        symbol = DecodeSymbol(reader, tree);

        if (symbol < 16)
        {
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat;

          repeat = reader.ReadBits(2) + 3;

          for (int j = 0; j < repeat; j++)
          {
            lengths[index + j] = lengths[index - 1];
          }

          // The for loop adds one more, so index lands just past the run. For example, repeat 4 at
          // index 10 fills 10 to 13 and decoding continues at 14.
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          int repeat;

          repeat = reader.ReadBits(3) + 3;
          index += repeat - 1;
        }
        else if (symbol == 18)
        {
          int repeat;

          repeat = reader.ReadBits(7) + 11;
          index += repeat - 1;
        }
      }

      return lengths;
    }

    /// <summary>
    /// Reads a one-bit final flag and a 3-bit type, and returns false without reading once the
    /// previous block was final. Type 6 is a stored block, type 3 uses the fixed tables i.bh, and
    /// type 4 reads its tables from the stream.
    /// </summary>
    private bool ReadBlockHeader()
    {
      if (_isFinalBlock)
      {
        return false;
      }

      _blockStart = _reader.Position;
      _isFinalBlock = _reader.ReadBits(1) > 0;
      _blockType = _reader.ReadBits(3);

      if (_blockType == 6)
      {
        int length;

        // The stored length starts at a byte boundary, so the leftover bits of the current byte
        // are dropped first. The 16 bits read are XORed with a constant to give the byte count.
        _reader.AlignToByte();
        length = _reader.ReadBits(16) ^ 40516;
        _storedRemaining = length;
        _tables = null;
        _blockDone = true;
      }
      else if (_blockType == 3)
      {
        _storedRemaining = 0;
        _tables = i.bh;
        _blockDone = false;
      }
      else if (_blockType == 4)
      {
        CodeEntry[] literalCodes;
        CodeEntry[] distanceCodes;

        this.ReadDynamicTables(_reader, out literalCodes, out distanceCodes);
        _storedRemaining = 0;
        _tables = i.br(literalCodes, distanceCodes);
        _blockDone = false;
      }

      _blockEnd = _reader.Position;

      return true;
    }

    /// <summary>
    /// Writes up to count bytes of the open block into buffer and returns how many were written; 0
    /// means the block has nothing left.
    /// </summary>
    private int ReadBlockData(byte[] buffer,
                              int offset,
                              int count)
    {
      int start;

      start = offset;

      // Stored bytes come straight from the stream and are also written to the window, so matches
      // in later coded blocks can refer to them.
      if (_blockType == 6)
      {
        if (_storedRemaining > 0)
        {
          int length;

          length = Math.Min(count, _storedRemaining);

          _reader.ReadBytes(buffer, offset, length);
          _window.Write(buffer, offset, length);
          _storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!_blockDone)
      {
        // A match cut short by a full buffer in the previous call is finished before any new
        // symbol is decoded.
        if (_matchRemaining > 0)
        {
          this.CopyMatch(buffer, ref offset, ref count);
        }

        if (count > 0)
        {
          do
          {
            int symbol;

            symbol = DecodeSymbol(_reader, _tables.LiteralTree);
            _blockDone = symbol == 256;

            if (_blockDone)
            {
              break;
            }

            // Symbols 0 to 255 are literal bytes and 257 to 285 start a length/distance match;
            // symbols above 285 are decoded and then passed over.
            if (symbol < 256)
            {
              buffer[offset++] = (byte)symbol;
              _window.WriteByte((byte)symbol);
              count--;
              continue;
            }

            if (symbol <= 285)
            {
              int length;

              length = DecodeLength(_reader, symbol);
              _matchDistance = DecodeDistance(_reader, _tables.DistanceTree);
              // The match goes through CopyMatch, so any part that does not fit in the buffer
              // stays in _matchRemaining.
              _matchRemaining = length;

              this.CopyMatch(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      _blockEnd = _reader.Position;

      return offset - start;
    }

    /// <summary>
    /// Copies min(_matchRemaining, count) bytes from _matchDistance back. The window read is capped
    /// at the distance, so when the length exceeds the distance the chunk is repeated. For example,
    /// distance 2 and length 5 over "ab" give "ab", "ab", "a", which is "ababa". Each piece is also
    /// written to the window.
    /// </summary>
    private void CopyMatch(byte[] buffer,
                           ref int offset,
                           ref int count)
    {
      int length;
      byte[] chunk;

      length = Math.Min(_matchRemaining, count);
      chunk = _window.ReadBack(_matchDistance, Math.Min(length, _matchDistance));
      count -= length;
      _matchRemaining -= length;

      while (length > chunk.Length)
      {
        Array.Copy(chunk, 0, buffer, offset, chunk.Length);
        offset += chunk.Length;
        length -= chunk.Length;
        _window.Write(chunk, 0, chunk.Length);
      }

      Array.Copy(chunk, 0, buffer, offset, length);
      offset += length;
      _window.Write(chunk, 0, length);
    }

    /// <summary>
    /// Reads the counts first: literals 257 to 288, distances 1 to 32 and code-length codes 4 to
    /// 19. It then reads 3-bit lengths for the code-length alphabet in the order given by i.bi, and
    /// unread entries stay 0. Both alphabets' lengths are decoded as one sequence, so a repeat can
    /// run from literal lengths into distance lengths. The sequence is then split into the two
    /// CodeEntry arrays, and each is passed to i.bq.
    /// </summary>
    private void ReadDynamicTables(BitReader reader,
                                   out CodeEntry[] literalCodes,
                                   out CodeEntry[] distanceCodes)
    {
      int literalCount;
      int distanceCount;
      int codeLengthCount;
      int[] codeLengthOrder;
      int[] codeLengths;
      HuffmanNode codeLengthTree;
      int[] lengths;

      literalCount = reader.ReadBits(5) + 257;
      distanceCount = reader.ReadBits(5) + 1;
      codeLengthCount = reader.ReadBits(4) + 4;
      codeLengthOrder = i.bi;
      codeLengths = new int[19];

      for (int index = 0; index < codeLengthCount; index++)
      {
        codeLengths[codeLengthOrder[index]] = reader.ReadBits(3);
      }

      codeLengthTree = i.bs(i.bp(codeLengths));

      lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalCodes = new CodeEntry[literalCount];
      for (int index = 0; index < literalCount; index++)
      {
        literalCodes[index].Length = lengths[index];
      }

      i.bq(literalCodes);

      distanceCodes = new CodeEntry[distanceCount];
      for (int index = 0; index < distanceCount; index++)
      {
        distanceCodes[index].Length = lengths[index + literalCount];
      }

      i.bq(distanceCodes);
    }

    #endregion
  }

  /// <summary>
  /// Reads bits least-significant first: each new byte is ORed in above the buffered bits, and
  /// results are taken from _bitOffset upward. Position counts the bits consumed, including stored
  /// bytes.
  /// </summary>
  private sealed class BitReader
  {
    #region Private Fields

    private readonly Stream _stream;

    private uint _bitBuffer;

    private int _bitOffset;

    private int _bitCount;

    #endregion

    #region Internal Fields

    internal long Position;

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
      int result;

      Position += count;

      // Pulls whole bytes until the unread bits cover count; for example, with 3 bits left and
      // count 7 it reads one byte. At the end of the stream ReadByte gives -1, and the checked
      // cast throws OverflowException.
      for (int needed = count - (_bitCount - _bitOffset); needed > 0; needed -= 8)
      {
        _bitBuffer |= checked((uint)_stream.ReadByte()) << _bitCount;
        _bitCount += 8;
      }

      result = (int)(_bitBuffer >> _bitOffset) & ((1 << count) - 1);
      _bitOffset += count;

      // When every buffered bit has been used, the buffer resets. Otherwise, once 8 or more bits
      // have been consumed, they are shifted out so the 32-bit buffer keeps room for more.
      if (_bitCount == _bitOffset)
      {
        _bitCount = _bitOffset = 0;
        _bitBuffer = 0;
        return result;
      }

      if (_bitOffset >= 8)
      {
        _bitBuffer >>= _bitOffset;
        _bitCount -= _bitOffset;
        _bitOffset = 0;
      }

      return result;
    }

    /// <summary>
    /// Drops the unread bits of the current byte and counts them in Position, so the next read
    /// starts on a byte boundary.
    /// </summary>
    internal void AlignToByte()
    {
      if (_bitCount != _bitOffset)
      {
        Position += _bitCount - _bitOffset;
      }

      _bitCount = _bitOffset = 0;
      _bitBuffer = 0;
    }

    /// <summary>
    /// Reads straight from the stream and bypasses the bit buffer, so it belongs after AlignToByte.
    /// Position grows by 8 for each byte actually read.
    /// </summary>
    internal void ReadBytes(byte[] buffer,
                            int offset,
                            int count)
    {
      int read;

      read = _stream.Read(buffer, offset, count);
      Position += read << 3;
    }

    #endregion
  }

  /// <summary>
  /// Circular buffer of the last WindowSize output bytes. _position is the next write index, and
  /// TotalWritten counts every byte ever written.
  /// </summary>
  private sealed class SlidingWindow
  {
    #region Private Fields

    private readonly byte[] _buffer;

    private int _position;

    #endregion

    #region Internal Fields

    internal int WindowSize;

    internal long TotalWritten;

    #endregion

    #region Constructors

    internal SlidingWindow(int windowSize)
    {
      WindowSize = windowSize;
      _buffer = new byte[windowSize];
    }

    #endregion

    #region Methods

    internal void WriteByte(byte value)
    {
      _buffer[_position++] = value;

      if (_position >= WindowSize)
      {
        _position = 0;
      }

      TotalWritten++;
    }

    internal void Write(byte[] data,
                        int offset,
                        int count)
    {
      TotalWritten += count;

      // A write at least as large as the window keeps only its last WindowSize bytes, placed from
      // index 0.
      if (count >= WindowSize)
      {
        Array.Copy(data, offset + count - WindowSize, _buffer, 0, WindowSize);
        _position = 0;
        return;
      }

      // A write that wraps is split in two. With WindowSize 10, _position 8 and count 5, 2 bytes
      // go to 8 and 9 and 3 go to 0 through 2, leaving _position at 3.
      if (_position + count > WindowSize)
      {
        int firstPart;
        int secondPart;

        firstPart = WindowSize - _position;
        secondPart = _position + count - WindowSize;

        Array.Copy(data, offset, _buffer, _position, firstPart);
        Array.Copy(data, offset + firstPart, _buffer, 0, secondPart);
        _position = secondPart;
        return;
      }

      Array.Copy(data, offset, _buffer, _position, count);
      _position += count;

      if (_position == WindowSize)
      {
        _position = 0;
      }
    }

    /// <summary>
    /// Returns count bytes starting distance bytes before _position; count must not exceed
    /// distance, which CopyMatch ensures. For example, with _position 3 and distance 5, wrapped is
    /// 2, so 2 bytes come from WindowSize-2 and the rest from index 0.
    /// </summary>
    internal byte[] ReadBack(int distance,
                             int count)
    {
      byte[] result;

      result = new byte[count];

      if (_position >= distance)
      {
        Array.Copy(_buffer, _position - distance, result, 0, count);
      }
      else
      {
        int wrapped;

        wrapped = distance - _position;

        if (wrapped >= count)
        {
          Array.Copy(_buffer, WindowSize - wrapped, result, 0, count);
        }
        else
        {
          Array.Copy(_buffer, WindowSize - wrapped, result, 0, wrapped);
          Array.Copy(_buffer, 0, result, wrapped, count - wrapped);
        }
      }

      return result;
    }

    #endregion
  }

  #endregion
}
