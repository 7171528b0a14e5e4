/*
 * Decompresses a DEFLATE-like stream: Decompress pulls output through InflateReader in 81,920-byte
 * chunks and writes each chunk to the destination. InflateReader reads a block header whenever no
 * block is active. It then fills the caller's buffer from stored bytes or from Huffman-decoded
 * literals and back-references. An unfinished back-reference is kept in fields, so one copy can
 * span Read calls. BitInput serves bits least significant first, and SlidingWindow keeps recent
 * output so back-references can be resolved.
 */
using System;
using System.IO;

internal sealed class Inflater
{
  #region Static Methods

  /// <summary>
  /// Loops until Read returns 0, which happens once the last block is finished; neither stream is
  /// flushed or closed here.
  /// </summary>
  public static void Decompress(Stream initialStream, Stream destinationStream)
  {
    byte[] buffer;
    InflateReader reader;
    int bytesRead;

    buffer = new byte[4096 * 20];
    reader = new InflateReader(initialStream);

    while ((bytesRead = reader.Read(buffer, 0, buffer.Length)) > 0)
    {
      destinationStream.Write(buffer, 0, bytesRead);
    }
  }

  #endregion

  public sealed class InflateReader
  {
    #region Instance Fields

    private BitInput _input;

    private HuffmanTree _tree;

    private bool _isLastBlock;

    /// <summary>
    /// Bytes still to copy from the current stored block.
    /// </summary>
    private int _uncompressedBytesRemaining;

    private bool _endOfStream;

    /// <summary>
    /// Length of a back-reference that was not fully written because the caller's buffer filled;
    /// CopyRepeat resumes it on the next Read together with _repeatDistance.
    /// </summary>
    private int _repeatLength;

    /// <summary>
    /// Set when end-of-block symbol 256 is decoded, after which InflateBlock returns 0 for this
    /// block.
    /// </summary>
    private bool _blockFinished;

    private SlidingWindow _window = new SlidingWindow(32769);

    /// <summary>
    /// -1 means no block is active and the next Read must read a header; 1, 3 and 4 are the only
    /// kinds ReadBlockHeader accepts.
    /// </summary>
    private int _blockType = -1;

    private int _repeatDistance = -1;

    #endregion

    #region Constructors

    public InflateReader(Stream inputStream)
    {
      this._input = new BitInput(inputStream);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fills up to count bytes, crossing block boundaries as needed; it returns fewer than count
    /// only once the last block is finished, and 0 on every call after that.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      int done;

      if (count == 0 || this._endOfStream)
      {
        return 0;
      }

      for (done = 0; done < count;)
      {
        // ReadBlockHeader returns false only after the block flagged as last has been consumed,
        // which ends the stream.
        while (this._blockType < 0 && !this._endOfStream)
        {
          this._endOfStream = !this.ReadBlockHeader();
        }

        if (this._endOfStream)
        {
          break;
        }

        int bytesRead = this.InflateBlock(buffer, offset + done, count - done);

        if (bytesRead > 0)
        {
          done += bytesRead;
        }
        else
        {
          // the current block is exhausted, so start a new one
          this._blockType = -1;
        }
      }

      return done;
    }

    /// <summary>
    /// Discards up to count output bytes in reads of at most 1 KB; returns true if all were skipped
    /// and false if the stream ended first, with a count of 0 or less giving true at once.
    /// </summary>
    public bool Skip(int count)
    {
      byte[] buffer = new byte[1024];
      int bytesRead;

      while (count > 0 && (bytesRead = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
      {
        count -= bytesRead;
      }

      return count <= 0;
    }

    public void Drain()
    {
      byte[] buffer = new byte[1024];

      while (this.Read(buffer, 0, 1024) > 0)
      {
      }
    }

    /// <summary>
    /// Reads the last-block flag bit and a 3-bit block kind, then sets up that kind: stored blocks
    /// get a byte count, fixed blocks reuse DeflateTables.FixedTree, and dynamic blocks build a
    /// tree from their own header.
    /// </summary>
    private bool ReadBlockHeader()
    {
      TableEntry[] literals;
      TableEntry[] distances;

      if (this._isLastBlock)
      {
        return false;
      }

      this._isLastBlock = this._input.ReadBits(1) > 0;
      this._blockType = this._input.ReadBits(3);

      if (this._blockType == 1)
      {
        // uncompressed
        this._input.AlignToByte();
        // The partial byte was dropped above, so this 16-bit read consumes exactly two whole bytes
        // and leaves the bit buffer empty for the direct ReadBytes calls in InflateBlock.
        this._uncompressedBytesRemaining = this._input.ReadBits(16) ^ 0x5B61;
        this._tree = null;
        // InflateBlock does not consult _blockFinished for stored blocks; it ends them when
        // _uncompressedBytesRemaining reaches 0.
        this._blockFinished = true;
      }
      else if (this._blockType == 3)
      {
        // static huffman
        this._uncompressedBytesRemaining = 0;
        this._tree = DeflateTables.FixedTree;
        this._blockFinished = false;
      }
      else if (this._blockType == 4)
      {
        // dynamic huffman
        this.ReadDynamicTables(this._input, out literals, out distances);
        this._uncompressedBytesRemaining = 0;
        this._tree = DeflateTables.CreateTree(literals, distances);
        this._blockFinished = false;
      }
      else
      {
        throw new InvalidDataException("Invalid block type.");
      }

      return true;
    }

    /// <summary>
    /// Writes decoded bytes at offset and returns how many; 0 tells Read the block is done. Every
    /// byte written also goes into the window so later back-references can reach it.
    /// </summary>
    private int InflateBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;

      if (this._blockType == 1)
      {
        if (this._uncompressedBytesRemaining > 0)
        {
          int length = Math.Min(count, this._uncompressedBytesRemaining);

          this._input.ReadBytes(buffer, offset, length);
          this._window.WriteBlock(buffer, offset, length);
          this._uncompressedBytesRemaining -= length;
          offset += length;
        }
      }
      else if (!this._blockFinished)
      {
        // Finishes a back-reference left over from the previous call before decoding new symbols.
        if (this._repeatLength > 0)
        {
          this.CopyRepeat(buffer, ref offset, ref count);
        }

        if (count > 0)
        {
          do
          {
            // Symbols 0-255 are literal bytes, 256 ends the block, and 257-285 start a
            // length/distance back-reference.
            int symbol = DecodeSymbol(this._input, this._tree.Literal);

            this._blockFinished = symbol == 256;

            if (this._blockFinished)
            {
              break;
            }

            if (symbol < 256)
            {
              // can't repeat, just output
              buffer[offset++] = (byte)symbol;
              this._window.WriteByte((byte)symbol);
              count--;
            }
            else if (symbol <= 285)
            {
              int length = DecodeLength(this._input, symbol);

              this._repeatDistance = DecodeDistance(this._input, this._tree.Distance);

              // Rejects distances that point before the first byte ever written or beyond the
              // window's history.
              if (this._repeatDistance <= 0 || this._repeatDistance > this._window.Size || this._repeatDistance > this._window.TotalWritten)
              {
                throw new InvalidDataException("Invalid repeat distance.");
              }

              // CopyRepeat writes as much as count allows; the rest stays in _repeatLength for the
              // next call.
              this._repeatLength = length;

              this.CopyRepeat(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      return offset - start;
    }

    /// <summary>
    /// Copies min(_repeatLength, count) bytes. When the distance is shorter than the length, the
    /// last distance bytes are fetched once and repeated: distance 2 and length 5 over output
    /// ending in 'ab' writes 'ababa'.
    /// </summary>
    private void CopyRepeat(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(this._repeatLength, count);
      byte[] history = this._window.CopyLast(this._repeatDistance, Math.Min(length, this._repeatDistance));

      count -= length;
      this._repeatLength -= length;

      // Each full copy of history is also pushed into the window, keeping the window equal to the
      // output so far.
      while (length > history.Length)
      {
        Array.Copy(history, 0, buffer, offset, history.Length);
        offset += history.Length;
        length -= history.Length;
        this._window.WriteBlock(history, 0, history.Length);
      }

      Array.Copy(history, 0, buffer, offset, length);
      offset += length;
      this._window.WriteBlock(history, 0, length);
    }

    /// <summary>
    /// Walks the tree one bit at a time until it reaches a leaf; reaching null means the bits read
    /// form no valid code.
    /// </summary>
    private static int DecodeSymbol(BitInput input, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
      {
        node = input.ReadBits(1) > 0 ? node.Right : node.Left;
      }

      if (node == null)
      {
        throw new InvalidDataException("Invalid huffman code.");
      }

      return node.Symbol;
    }

    /// <summary>
    /// The length is the table base for the symbol plus its extra bits, read as an unsigned number.
    /// </summary>
    private static int DecodeLength(BitInput input, int symbol)
    {
      int baseLength;
      int extraBits;

      DeflateTables.GetLengthBase(symbol, out baseLength, out extraBits);

      if (extraBits > 0)
      {
        return baseLength + input.ReadBits(extraBits);
      }

      return baseLength;
    }

    /// <summary>
    /// Uses the same base-plus-extra scheme for distances, after checking that the symbol indexes
    /// both distance tables.
    /// </summary>
    private static int DecodeDistance(BitInput input, HuffmanNode node)
    {
      int symbol = DecodeSymbol(input, node);

      if (symbol < 0 || symbol >= DeflateTables.DistanceBase.Length || symbol >= DeflateTables.DistanceExtraBits.Length)
      {
        throw new InvalidDataException("Invalid distance symbol.");
      }

      int distance = DeflateTables.DistanceBase[symbol];
      int extraBits = DeflateTables.DistanceExtraBits[symbol];

      if (extraBits > 0)
      {
        return distance + input.ReadBits(extraBits);
      }

      return distance;
    }

    /// <summary>
    /// Parses a header in DEFLATE's dynamic layout. The literal count is 5 bits plus 257, the
    /// distance count 5 bits plus 1, and the code-length-code count 4 bits plus 4. The code-length
    /// codes come 3 bits each in CodeLengthOrder order, with unlisted ones left at 0. They build a
    /// small tree that decodes all literal and distance lengths as one run.
    /// </summary>
    private void ReadDynamicTables(BitInput input, out TableEntry[] literals, out TableEntry[] distances)
    {
      var hlit = input.ReadBits(5) + 257;
      var hdist = input.ReadBits(5) + 1;
      var hclen = input.ReadBits(4) + 4;
      int[] codeOrder = DeflateTables.CodeLengthOrder;
      int[] tmpCodeLengths = new int[19];

      for (int i = 0; i < hclen; i++)
      {
        tmpCodeLengths[codeOrder[i]] = input.ReadBits(3);
      }

      HuffmanNode tmpCodeLengthsTree = DeflateTables.CreateNode(DeflateTables.CreateTable(tmpCodeLengths));

      // literal and distance code lengths are written using huffman codes and RLE
      int[] codeLengths = ReadCodeLengths(input, tmpCodeLengthsTree, hlit + hdist);

      // The single run is split: the first hlit lengths go to literals and the rest to distances,
      // each stored in Value before AssignCodes runs.
      literals = new TableEntry[hlit];

      for (int i = 0; i < hlit; i++)
      {
        literals[i].Value = codeLengths[i];
      }

      DeflateTables.AssignCodes(literals);

      distances = new TableEntry[hdist];

      for (int i = 0; i < hdist; i++)
      {
        distances[i].Value = codeLengths[i + hlit];
      }

      DeflateTables.AssignCodes(distances);
    }

    /// <summary>
    /// Symbols 0-15 are lengths; 16 repeats the previous length 3-6 times, 17 skips 3-10 entries
    /// and 18 skips 11-138. Skipped entries stay 0 from the array's default, so 18 with extra bits
    /// of 5 covers 16 zero entries.
    /// </summary>
    private static int[] ReadCodeLengths(BitInput input, HuffmanNode node, int count)
    {
      int[] codeLengths = new int[count];

      for (int i = 0; i < count; i++)
      {
        int symbol = DecodeSymbol(input, node);

        if (symbol < 16)
        {
          codeLengths[i] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat = input.ReadBits(2) + 3;

          if (i == 0 || i + repeat > count)
          {
            throw new InvalidDataException("Invalid code length repeat.");
          }

          for (int j = 0; j < repeat; j++)
          {
            codeLengths[i + j] = codeLengths[i - 1];
          }

          // Minus one because the for loop's own increment covers the last repeated entry.
          i += repeat - 1;
        }
        else if (symbol == 17)
        {
          int repeat = input.ReadBits(3) + 3;

          i += repeat - 1;
        }
        else if (symbol == 18)
        {
          int repeat = input.ReadBits(7) + 11;

          i += repeat - 1;
        }
      }

      return codeLengths;
    }

    #endregion
  }

  /// <summary>
  /// Supplies bits least significant first from a byte stream. _bitPosition is the next unread bit
  /// in _bits and _bitCount is how many bits are loaded.
  /// </summary>
  private sealed class BitInput
  {
    #region Instance Fields

    private uint _bits;

    private int _bitPosition;

    private int _bitCount;

    private Stream _stream;

    /// <summary>
    /// Counts bits consumed, including the ones AlignToByte discards.
    /// </summary>
    internal long TotalBitsRead;

    #endregion

    #region Constructors

    internal BitInput(Stream stream)
    {
      this._stream = stream;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Loads whole bytes until count bits are available, then masks them out. With _bitCount 8 and
    /// _bitPosition 5, ReadBits(4) loads one byte and returns bits 5-8. Because the position has
    /// passed 8, it then shifts so 7 unread bits sit at position 0.
    /// </summary>
    internal int ReadBits(int count)
    {
      this.TotalBitsRead += count;

      for (int needed = count - (this._bitCount - this._bitPosition); needed > 0; needed -= 8)
      {
        // At end of stream ReadByte returns -1, and the checked cast throws OverflowException.
        this._bits |= checked((uint)this._stream.ReadByte()) << this._bitCount;
        this._bitCount += 8;
      }

      int value = (int)(this._bits >> this._bitPosition) & ((1 << count) - 1);

      this._bitPosition += count;

      if (this._bitCount == this._bitPosition)
      {
        this._bitCount = this._bitPosition = 0;
        this._bits = 0u;
        return value;
      }

      // Keeping _bitPosition below 8 between calls lets the 32-bit _bits hold the leftover bits
      // plus the bytes a 16-bit read needs.
      if (this._bitPosition >= 8)
      {
        this._bits >>= this._bitPosition;
        this._bitCount -= this._bitPosition;
        this._bitPosition = 0;
      }

      return value;
    }

    /// <summary>
    /// Drops the unread bits of the current byte so the next read starts at a fresh byte.
    /// </summary>
    internal void AlignToByte()
    {
      if (this._bitCount != this._bitPosition)
      {
        this.TotalBitsRead += this._bitCount - this._bitPosition;
      }

      this._bitCount = this._bitPosition = 0;
      this._bits = 0u;
    }

    /// <summary>
    /// Reads straight from the stream and bypasses _bits, so it relies on the bit buffer being
    /// empty, as it is right after a stored block's length.
    /// </summary>
    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      int bytesRead = this._stream.Read(buffer, offset, count);

      this.TotalBitsRead += bytesRead << 3;
    }

    #endregion
  }

  /// <summary>
  /// Circular buffer of the most recent Size output bytes; _position is where the next byte goes,
  /// so the byte at distance d sits at _position - d, wrapping past the start.
  /// </summary>
  private sealed class SlidingWindow
  {
    #region Instance Fields

    private byte[] _buffer;

    private int _position;

    internal int Size;

    internal long TotalWritten;

    #endregion

    #region Constructors

    internal SlidingWindow(int size)
    {
      this.Size = size;
      this._buffer = new byte[size];
    }

    #endregion

    #region Methods

    internal void WriteByte(byte value)
    {
      this._buffer[this._position++] = value;

      if (this._position >= this.Size)
      {
        this._position = 0;
      }

      this.TotalWritten++;
    }

    internal void WriteBlock(byte[] data, int offset, int count)
    {
      this.TotalWritten += count;

      // A block at least as long as the window replaces it entirely with its last Size bytes.
      if (count >= this.Size)
      {
        Array.Copy(data, offset + count - this.Size, this._buffer, 0, this.Size);
        this._position = 0;
        return;
      }

      // Wraps: with Size 10, _position 8 and count 5, it writes 2 bytes at the end and 3 at the
      // start, leaving _position at 3.
      if (this._position + count > this.Size)
      {
        int firstLength = this.Size - this._position;
        int secondLength = this._position + count - this.Size;

        Array.Copy(data, offset, this._buffer, this._position, firstLength);
        Array.Copy(data, offset + firstLength, this._buffer, 0, secondLength);
        this._position = secondLength;
        return;
      }

      Array.Copy(data, offset, this._buffer, this._position, count);
      this._position += count;

      if (this._position == this.Size)
      {
        this._position = 0;
      }
    }

    /// <summary>
    /// Returns length bytes starting distance bytes back; CopyRepeat keeps length at most distance.
    /// With _position 3, distance 5 and length 4, tailLength is 2, so 2 bytes come from the
    /// buffer's end and 2 from its start.
    /// </summary>
    internal byte[] CopyLast(int distance, int length)
    {
      byte[] result = new byte[length];

      if (this._position >= distance)
      {
        Array.Copy(this._buffer, this._position - distance, result, 0, length);
      }
      else
      {
        int tailLength = distance - this._position;

        if (tailLength >= length)
        {
          Array.Copy(this._buffer, this.Size - tailLength, result, 0, length);
        }
        else
        {
          Array.Copy(this._buffer, this.Size - tailLength, result, 0, tailLength);
          Array.Copy(this._buffer, 0, result, tailLength, length - tailLength);
        }
      }

      return result;
    }

    #endregion
  }
}
