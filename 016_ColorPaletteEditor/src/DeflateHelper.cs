/*
 * Decompresses a stream of stored and Huffman-coded blocks into plain bytes, and CopyStream pumps
 * a DeflateDecoder's output into a destination in fixed-size chunks. The decoder pulls bits
 * least-significant first through a BitReader, opens one block header at a time and decodes
 * literal bytes and back-references. Every output byte also goes into a SlidingWindow that matches
 * copy from. Block and match progress is kept in fields, so a stored block or a match can be split
 * across ReadBytes calls and resume on the next one.
 */
using System;
using System.IO;

internal sealed class DeflateHelper
{
  #region Static Methods

  /// <summary>
  /// Copies all the data from one stream to another.
  /// </summary>
  /// <param name="source">The stream to source data from.</param>
  /// <param name="destination">The stream to write data to.</param>
  public static void CopyStream(Stream source, Stream destination)
  {
    const int BufferSize = 0x14000;

    DeflateDecoder input;
    byte[] buffer;
    int read;

    buffer = new byte[BufferSize];
    input = new DeflateDecoder(source);
    // ReadBytes returns 0 only once the last block is finished, so a short read does not end the
    // copy.
    read = input.ReadBytes(buffer, 0, BufferSize);
    while (read > 0)
    {
      destination.Write(buffer, 0, read);
      read = input.ReadBytes(buffer, 0, BufferSize);
    }
  }

  #endregion

  #region Nested Types

  public sealed class DeflateDecoder
  {
    #region Constants

    private const int StoredBlock = 6;

    private const int FixedBlock = 5;

    private const int DynamicBlock = 3;

    private const int StoredLengthMask = 37685;

    /// <summary>
    /// Literal/length symbols below this are literal bytes; those above it, up to
    /// MaximumLengthSymbol, start a match.
    /// </summary>
    private const int EndOfBlockSymbol = 256;

    private const int MaximumLengthSymbol = 285;

    #endregion

    #region Instance Fields

    private readonly SlidingWindow _window = new SlidingWindow(32769);

    private readonly BitReader _bitStream;

    private CodeTables _tables;

    /// <summary>
    /// -1 means no block is open, so ReadBytes reads a header next.
    /// </summary>
    private int _blockType = -1;

    /// <summary>
    /// Kept so a match cut short by a full buffer can be resumed.
    /// </summary>
    private int _distance = -1;

    private bool _isLastBlock;

    private int _storedRemaining;

    private long _blockStart;

    private long _blockEnd;

    private bool _completedLastBlock;

    /// <summary>
    /// Match bytes still owed after the caller's buffer filled; they are copied first on the next
    /// call.
    /// </summary>
    private int _copyRemaining;

    /// <summary>
    /// Set by the end-of-block symbol; the next ReadDecompressedData call then returns 0.
    /// </summary>
    private bool _endOfBlock;

    #endregion

    #region Constructors

    public DeflateDecoder(Stream stream)
    {
      _bitStream = new BitReader(stream);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns fewer than count bytes only after the last block has ended. Whenever the open block
    /// yields nothing, _blockType is reset so the loop reads the next header, letting one call span
    /// several blocks.
    /// </summary>
    public int ReadBytes(byte[] buffer, int offset, int count)
    {
      int totalBytesRead;

      if (count == 0 || _completedLastBlock)
        return 0;

      totalBytesRead = 0;
      while (totalBytesRead < count)
      {
        int bytesRead;

        // ReadHeader returns false only when the previous header was the last; otherwise it sets a
        // 3-bit type, so this runs once.
        while (_blockType < 0 && !_completedLastBlock)
          _completedLastBlock = !ReadHeader();

        if (_completedLastBlock)
          break;

        bytesRead = ReadDecompressedData(buffer, offset + totalBytesRead, count - totalBytesRead);
        if (bytesRead > 0)
          totalBytesRead += bytesRead;
        else
          _blockType = -1;
      }

      return totalBytesRead;
    }

    /// <summary>
    /// Reads the input stream until the given number of uncompressed bytes are read.
    /// </summary>
    /// <param name="count">How many bytes to skip.</param>
    /// <returns>true if all specified number of bytes were read; otherwise false.</returns>
    /// <remarks>Useful for positioning the input stream.</remarks>
    public bool SkipBytes(int count)
    {
      byte[] skipBuffer;
      int bytesRead;

      skipBuffer = new byte[1024];

      while (count > 0 && (bytesRead = ReadBytes(skipBuffer, 0, Math.Min(1024, count))) > 0)
        count -= bytesRead;

      return count <= 0;
    }

    /// <summary>
    /// Reads and discards all remaining data.
    /// </summary>
    public void Drain()
    {
      byte[] skipBuffer;

      skipBuffer = new byte[1024];
      while (ReadBytes(skipBuffer, 0, 1024) > 0)
      {
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads the final flag and 3-bit type, then sets up that block's length or tables. A type
    /// matching no constant leaves _tables and _endOfBlock as they were.
    /// </summary>
    private bool ReadHeader()
    {
      CodeEntry[] literalCodes;
      CodeEntry[] distanceCodes;
      int length;

      if (_isLastBlock)
        return false;

      _blockStart = _bitStream.TotalBitsRead;
      _isLastBlock = _bitStream.ReadBits(1) > 0;
      _blockType = _bitStream.ReadBits(3);

      if (_blockType == StoredBlock)
      {
        // ReadRawBytes bypasses the bit buffer, so leftover bits are dropped first; the 16-bit
        // read then uses up exactly the two bytes it loads.
        _bitStream.AlignToByte();
        length = _bitStream.ReadBits(16) ^ StoredLengthMask;
        _storedRemaining = length;
        _tables = null;
        _endOfBlock = true;
      }
      else if (_blockType == FixedBlock)
      {
        _storedRemaining = 0;
        _tables = Huffman.FixedTables;
        _endOfBlock = false;
      }
      else if (_blockType == DynamicBlock)
      {
        ReadDynamicTables(_bitStream, out literalCodes, out distanceCodes);
        _storedRemaining = 0;
        _tables = Huffman.CreateTables(literalCodes, distanceCodes);
        _endOfBlock = false;
      }

      _blockEnd = _bitStream.TotalBitsRead;

      return true;
    }

    /// <summary>
    /// Returns how many bytes of the open block it wrote, 0 meaning the block is exhausted. Huffman
    /// blocks finish any pending match before decoding symbols, and stop at a full buffer or the
    /// end symbol.
    /// </summary>
    private int ReadDecompressedData(byte[] buffer, int offset, int count)
    {
      int start;

      start = offset;

      if (_blockType == StoredBlock)
      {
        if (_storedRemaining > 0)
        {
          int length;

          length = Math.Min(count, _storedRemaining);
          _bitStream.ReadRawBytes(buffer, offset, length);
          _window.AppendBytes(buffer, offset, length);
          _storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!_endOfBlock)
      {
        if (_tables == null)
          throw new InvalidDataException("Unsupported block type.");

        if (_copyRemaining > 0)
          CopyMatch(buffer, ref offset, ref count);

        if (count > 0)
        {
          do
          {
            int symbol;

            symbol = DecodeSymbol(_bitStream, _tables.LengthCodes);
            _endOfBlock = symbol == EndOfBlockSymbol;
            if (_endOfBlock)
              break;

            if (symbol < 256)
            {
              buffer[offset++] = (byte)symbol;
              count -= 1;
              _window.AppendByte((byte)symbol);
            }
            else if (symbol <= MaximumLengthSymbol)
            {
              int length;

              length = DecodeLength(_bitStream, symbol);
              _distance = DecodeDistance(_bitStream, _tables.DistanceCodes);
              // No earlier byte exists at distance 0 or beyond the window.
              if (_distance <= 0 || _distance > _window.Size)
                throw new InvalidDataException("Invalid match distance.");
              _copyRemaining = length;
              CopyMatch(buffer, ref offset, ref count);
            }
          }
          while (count > 0);
        }
      }

      _blockEnd = _bitStream.TotalBitsRead;

      return offset - start;
    }

    /// <summary>
    /// Writes min(_copyRemaining, count) bytes. A match longer than its distance overlaps its own
    /// output, so only distance bytes are fetched and repeated: with the window ending 'ab',
    /// distance 2 and length 5, the loop writes 'ab' twice (5 to 3 to 1) and the last copy writes
    /// 'a', giving 'ababa'. Appending each chunk to _window keeps a resumed match reading from the
    /// right place.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length;
      byte[] data;

      length = Math.Min(_copyRemaining, count);
      data = _window.GetLastBytes(_distance, Math.Min(length, _distance));
      count -= length;
      _copyRemaining -= length;

      while (length > data.Length)
      {
        Array.Copy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        length -= data.Length;
        _window.AppendBytes(data, 0, data.Length);
      }

      Array.Copy(data, 0, buffer, offset, length);
      offset += length;
      _window.AppendBytes(data, 0, length);
    }

    /// <summary>
    /// Follows OneChild on a 1 bit and ZeroChild on a 0 bit until a leaf; a missing child means the
    /// bits form no code.
    /// </summary>
    private static int DecodeSymbol(BitReader reader, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
        node = reader.ReadBits(1) > 0 ? node.OneChild : node.ZeroChild;

      if (node == null)
        throw new InvalidDataException("Invalid code in compressed data.");

      return node.Symbol;
    }

    private static int DecodeLength(BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;

      Huffman.GetLengthBase(symbol, out baseLength, out extraBits);
      if (extraBits > 0)
        return baseLength + reader.ReadBits(extraBits);

      return baseLength;
    }

    private static int DecodeDistance(BitReader reader, HuffmanNode tree)
    {
      int code;
      int baseDistance;
      int extraBits;

      code = DecodeSymbol(reader, tree);
      if (code >= Huffman.DistanceBase.Length || code >= Huffman.DistanceExtraBits.Length)
        throw new InvalidDataException("Invalid distance code.");
      baseDistance = Huffman.DistanceBase[code];
      extraBits = Huffman.DistanceExtraBits[code];
      if (extraBits <= 0)
        return baseDistance;

      return baseDistance + reader.ReadBits(extraBits);
    }

    private void ReadDynamicTables(BitReader reader, out CodeEntry[] literalCodes, out CodeEntry[] distanceCodes)
    {
      int literalCount;
      int distanceCount;
      int codeLengthCount;
      int[] order;
      int[] codeLengthLengths;
      HuffmanNode codeLengthTree;
      int[] lengths;

      // Counts are stored biased: 5 bits holding 29 give 286 literal/length codes, and 4 bits
      // holding 15 give 19, filling codeLengthLengths. Lengths not read stay 0.
      literalCount = reader.ReadBits(5) + 257;
      distanceCount = reader.ReadBits(5) + 1;
      codeLengthCount = reader.ReadBits(4) + 4;
      order = Huffman.CodeLengthOrder;
      codeLengthLengths = new int[19];
      // Read in the order given by Huffman.CodeLengthOrder, not by symbol.
      for (int i = 0; i < codeLengthCount; i++)
        codeLengthLengths[order[i]] = reader.ReadBits(3);

      codeLengthTree = Huffman.BuildTree(Huffman.CreateCodes(codeLengthLengths));
      // Both alphabets' lengths come as one run, so a repeat can cross from literal into distance
      // lengths; they are split by index below.
      lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalCodes = new CodeEntry[literalCount];
      for (int i = 0; i < literalCount; i++)
        literalCodes[i].Length = lengths[i];
      Huffman.AssignCodes(literalCodes);

      distanceCodes = new CodeEntry[distanceCount];
      for (int i = 0; i < distanceCount; i++)
        distanceCodes[i].Length = lengths[i + literalCount];
      Huffman.AssignCodes(distanceCodes);
    }

    /// <summary>
    /// Symbols 0 to 15 are lengths, 16 repeats the previous length 3 to 6 times, 17 gives 3 to 10
    /// zeros and 18 gives 11 to 138 zeros. The new array already holds zeros, so 17 and 18 only
    /// advance i.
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

          repeat = reader.ReadBits(2) + 3;
          if (i == 0 || i + repeat > count)
            throw new InvalidDataException("Invalid code length repeat.");
          for (int j = 0; j < repeat; j++)
            lengths[i + j] = lengths[i - 1];

          // Minus one for the loop's own increment: at i 5 with repeat 5, entries 5 to 9 are
          // filled and the next symbol goes to 10.
          i += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros;

          zeros = reader.ReadBits(3) + 3;
          i += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros;

          zeros = reader.ReadBits(7) + 11;
          i += zeros - 1;
        }
      }

      return lengths;
    }

    #endregion
  }

  /// <summary>
  /// _bitBuffer holds _bitLength loaded bits whose lowest _bitsRequired are consumed; TotalBitsRead
  /// counts every bit returned or skipped.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    private readonly Stream _baseStream;

    private uint _bitBuffer; // Bits go into here
    private int _bitLength; // available bits.
    private int _bitsRequired;

    internal long TotalBitsRead;

    #endregion

    #region Constructors

    internal BitReader(Stream baseStream)
    {
      _baseStream = baseStream;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads whole bytes until bitCount unconsumed bits are buffered and returns them as the low
    /// bits. From empty, ReadBits(3) loads a byte and returns bits 0 to 2; ReadBits(7) then loads a
    /// second byte above it, returns bits 3 to 9 and shifts out the 10 consumed bits, leaving 6.
    /// </summary>
    internal int ReadBits(int bitCount)
    {
      int rval;

      TotalBitsRead += bitCount;

      for (int needed = bitCount - (_bitLength - _bitsRequired); needed > 0; needed -= 8)
      {
        // At end of stream ReadByte returns -1, which the checked cast turns into an
        // OverflowException.
        _bitBuffer |= checked((uint)_baseStream.ReadByte()) << _bitLength;
        _bitLength += 8;
      }

      rval = (int)(_bitBuffer >> _bitsRequired) & (1 << bitCount) - 1;

      _bitsRequired += bitCount;

      if (_bitLength == _bitsRequired)
      {
        _bitLength = _bitsRequired = 0;
        _bitBuffer = 0;
      }
      else
      {
        if (_bitsRequired >= 8)
        {
          _bitBuffer = _bitBuffer >> _bitsRequired;
          _bitLength -= _bitsRequired;
          _bitsRequired = 0;
        }
      }
      return rval;
    }

    /// <summary>
    /// Counts the skipped bits as read; bytes are loaded whole, so the next read starts at the
    /// stream's next byte.
    /// </summary>
    internal void AlignToByte()
    {
      if (_bitLength != _bitsRequired)
        TotalBitsRead += _bitLength - _bitsRequired;

      _bitLength = _bitsRequired = 0;
      _bitBuffer = 0;
    }

    internal void ReadRawBytes(byte[] buffer, int position, int count)
    {
      int read;

      read = _baseStream.Read(buffer, position, count);
      TotalBitsRead += read << 3;
    }

    #endregion
  }

  /// <summary>
  /// Ring buffer of the last Size output bytes; the byte distance d back sits at _writeCursor - d,
  /// wrapping to the end.
  /// </summary>
  private sealed class SlidingWindow
  {
    #region Fields

    private readonly byte[] _codeList;

    private int _writeCursor;

    internal int Size;

    internal long TotalWritten;

    #endregion

    #region Constructors

    internal SlidingWindow(int size)
    {
      Size = size;
      _codeList = new byte[size];
    }

    #endregion

    #region Methods

    internal void AppendByte(byte value)
    {
      _codeList[_writeCursor++] = value;
      if (_writeCursor >= Size)
        _writeCursor = 0;

      TotalWritten += 1;
    }

    internal void AppendBytes(byte[] data, int position, int count)
    {
      TotalWritten += count;

      if (count >= Size)
      {
        // special copy
        Array.Copy(data, position + count - Size, _codeList, 0, Size);
        _writeCursor = 0;
      }
      // Split required?
      else if (_writeCursor + count > Size)
      {
        int count1;
        int count2;

        // Size 10, cursor 8, count 5: 2 bytes go to 8 and 9, 3 wrap to 0 to 2, and the cursor ends
        // at 3.
        count1 = Size - _writeCursor;
        count2 = _writeCursor + count - Size;
        Array.Copy(data, position, _codeList, _writeCursor, count1);
        Array.Copy(data, position + count1, _codeList, 0, count2);
        _writeCursor = count2;
      }
      else
      {
        // no split required
        Array.Copy(data, position, _codeList, _writeCursor, count);
        _writeCursor += count;
        if (_writeCursor == Size)
          _writeCursor = 0;
      }
    }

    /// <summary>
    /// count must not exceed distance, as CopyMatch ensures. Example: Size 10, cursor 3, distance
    /// 5, count 4: offset is 2, so 2 bytes come from 8 and 9 and 2 from 0 and 1.
    /// </summary>
    internal byte[] GetLastBytes(int distance, int count)
    {
      int offset;
      byte[] rval;

      rval = new byte[count];

      if (_writeCursor >= distance)
      {
        // In current buffer
        Array.Copy(_codeList, _writeCursor - distance, rval, 0, count);
      }
      else
      {
        offset = distance - _writeCursor;
        if (offset >= count)
        {
          Array.Copy(_codeList, Size - offset, rval, 0, count);
        }
        else
        {
          Array.Copy(_codeList, Size - offset, rval, 0, offset);
          Array.Copy(_codeList, 0, rval, offset, count - offset);
        }
      }

      return rval;
    }

    #endregion
  }

  #endregion
}
