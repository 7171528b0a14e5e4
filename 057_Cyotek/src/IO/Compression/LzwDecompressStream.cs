/*
 * A forward-only, read-only stream that decodes LZW data in the compress (.Z) format from a base
 * stream. The first Read parses the three-byte header, then compressed bytes are pulled into an 8
 * KB buffer, variable-width codes (9 bits up to the header's maximum) are extracted, and each is
 * expanded through prefix and suffix tables, using a decode stack to reverse the chain. A code may
 * expand into more bytes than the caller asked for, so the surplus stays on the stack and all
 * decoding state is copied back into fields whenever Read returns, letting the next call resume.
 * Once the base stream is exhausted, further reads return 0.
 */
using System;
using System.IO;

namespace Cyotek.IO.Compression
{
  internal class LzwDecompressStream : Stream
  {
    #region Private Member Declarations

    private Stream _baseStream;
    private bool _disposed;
    private bool _headerParsed;
    private bool _endOfFile;
    /// <summary>
    /// In block mode this code empties the string table and resets the code width.
    /// </summary>
    private const int TableClear = 256;
    private const int TableStart = 257;
    /// <summary>
    /// For each code above 255, the prefix table holds the code it extends and the suffix table its
    /// last byte.
    /// </summary>
    private int[] _prefixTable;
    private byte[] _suffixTable;
    /// <summary>
    /// Filled from the end backwards; _stackIndex equal to its length means the stack is empty.
    /// </summary>
    private byte[] _decodeStack;
    /// <summary>
    /// Set from header bit 0x80; when true, code 256 clears the table and the first free code is
    /// 257.
    /// </summary>
    private bool _isContiguous;
    private int _codeBits;
    private int _maxBits;
    private int _tableMax;
    /// <summary>
    /// Largest code allowed at the current width before it grows; Read calls it maxCode.
    /// </summary>
    private int _codeMaskLast;
    private int _codeMask;
    /// <summary>
    /// −1 means no code has been decoded yet, so the next code must be a literal byte.
    /// </summary>
    private int _oldCode;
    /// <summary>
    /// First byte of the most recent expansion, needed both for new table entries and for a code
    /// that is not yet in the table.
    /// </summary>
    private byte _byte;
    private int _stackIndex;
    private int _tableIndex;
    /// <summary>
    /// Bit position of the next code within _buffer, counted from its start.
    /// </summary>
    private int _bitIndex;
    private int _bytesRead;
    /// <summary>
    /// Byte count of the last base-stream read; zero or less means the input is exhausted.
    /// </summary>
    private int _lastReadCount;
    /// <summary>
    /// Read refills the buffer whenever fewer than this many bytes are held.
    /// </summary>
    private const int ArraySize = 64;
    private bool _closeBaseStream = true;
    private readonly byte[] _singleByteBuffer = new byte[1];
    /// <summary>
    /// 256 zeros copied over the start of the prefix table on a clear code.
    /// </summary>
    private readonly int[] _prefixes = new int[256];
    private readonly byte[] _buffer = new byte[8192];

    #endregion

    #region Constructors

    public LzwDecompressStream(Stream stream)
    {
      this._baseStream = stream;
    }

    #endregion

    #region Properties

    public bool CloseBaseStream
    {
      get => this._closeBaseStream;
      set => this._closeBaseStream = value;
    }

    #endregion

    #region Instance Methods

    // defined in the Stream class, but the implementation there uses new byte[] every time
    public override int ReadByte()
    {
      // Returns the byte as 0–255, or −1 when Read delivers nothing.
      return this.Read(this._singleByteBuffer, 0, 1) == 1 ? this._singleByteBuffer[0] & 0xFF : -1;
    }

    /// <summary>
    /// Drops the whole bytes before bitIndex and slides the rest to the front; for bitIndex 72,
    /// bytes 9 onward move to index 0, and the caller takes the returned 0 as its new bit index.
    /// </summary>
    private int ResetBuffer(int bitIndex)
    {
      int position = bitIndex >> 3;

      Array.Copy(this._buffer, position, this._buffer, 0, this._bytesRead - position);

      this._bytesRead -= position;

      return 0;
    }

    private void FillBuffer()
    {
      // New data goes after the bytes already held, leaving the last slot of the buffer unused.
      this._lastReadCount = this._baseStream.Read(this._buffer, this._bytesRead, this._buffer.Length - 1 - this._bytesRead);

      if (this._lastReadCount > 0)
      {
        this._bytesRead += this._lastReadCount;
      }
    }

    private void ParseHeader()
    {
      byte[] header;
      int count;

      // Set first so that the header is read only once, even if validation throws.
      this._headerParsed = true;

      header = new byte[3];
      count = this._baseStream.Read(header, 0, header.Length);

      if (count < 0)
      {
        throw new LzwException("Unable to read the stream header.");
      }

      // validate the header
      if (header[0] != 0x1F || header[1] != 0x9D)
      {
        throw new LzwException($"Unexpected magic bytes found {header[0]}, {header[1]} when File Header expected (31, 157).");
      }

      // Header byte 3 packs the block-mode flag in bit 0x80, reserved bits in 0x60 and the maximum
      // code width in the low five bits.
      this._isContiguous = (header[2] & 0x80) > 0;
      this._maxBits = header[2] & 0x1F;

      if (this._maxBits > 16)
      {
        throw new LzwException($"Stream compressed with {this._maxBits} bits but decompression can only handle 16 bits.");
      }

      if ((header[2] & 0x60) > 0)
      {
        throw new LzwException("Invalid File Header. The bit mask 0x60 in header byte is not 0.");
      }

      // For a 16-bit stream this gives 65,536 table entries; decoding always starts at 9 bits with
      // mask 0x1FF.
      this._tableMax = 1 << this._maxBits;
      this._codeBits = 9;
      this._codeMaskLast = (1 << this._codeBits) - 1;
      this._codeMask = this._codeMaskLast;
      this._oldCode = -1;
      this._byte = 0;

      // in block mode the first free code follows the table clear code
      this._tableIndex = this._isContiguous ? TableStart : TableClear;

      // prefix table must have one entry for each value of a code
      this._prefixTable = new int[1 << this._maxBits];
      this._suffixTable = new byte[1 << this._maxBits];
      this._decodeStack = new byte[1 << this._maxBits];
      this._stackIndex = this._decodeStack.Length;

      // Codes 0–255 stand for their own byte, so only their suffixes are needed.
      for (int i = 0; i < 256; i++)
      {
        this._suffixTable[i] = (byte)i;
      }
    }

    #endregion

    #region Stream Implementation

    public override int Read(byte[] buffer, int offset, int count)
    {
      if (!this._headerParsed)
      {
        this.ParseHeader();
      }

      if (this._endOfFile)
      {
        return 0;
      }

      // Start offset, kept so each return can report offset − indexA bytes written.
      int indexA = offset;

      // Fields are copied into locals for the loop and must be stored back before every return.
      int[] prefixTable = this._prefixTable;
      byte[] suffixTable = this._suffixTable;
      byte[] decodeStack = this._decodeStack;
      int codeBits = this._codeBits;
      int maxCode = this._codeMaskLast;
      int tableMax = this._tableMax;
      int codeMask = this._codeMask;
      int oldCode = this._oldCode;
      byte byteBuffer = this._byte;
      int stackIndex = this._stackIndex;
      int tableIndex = this._tableIndex;
      byte[] data = this._buffer;
      int bitIndex = this._bitIndex;
      int stackRemaining = decodeStack.Length - stackIndex;

      // Bytes left on the stack by the previous call are delivered before any new code is decoded.
      if (stackRemaining > 0)
      {
        int get = stackRemaining >= count ? count : stackRemaining;

        Array.Copy(decodeStack, stackIndex, buffer, offset, get);

        offset += get;
        count -= get;
        stackIndex += get;
      }

      if (count == 0)
      {
        this._stackIndex = stackIndex;

        return offset - indexA;
      }

      while (true)
      {
        bool restart = false;

        if (this._bytesRead < ArraySize)
        {
          this.FillBuffer();
        }

        // Decoding stops at this bit limit so that a code is never read past the buffered data;
        // for 100 bytes at 9 bits, (100 − 100 % 9) × 8 = 792 bits, i.e. 88 whole codes, and at end
        // of input (bytes × 8) − (width − 1) leaves any trailing partial code unread.
        int testCode = this._lastReadCount > 0 ? (this._bytesRead - this._bytesRead % codeBits) << 3 : ((this._bytesRead << 3) - (codeBits - 1));

        while (bitIndex < testCode)
        {
          if (count == 0)
          {
            // the output buffer is full so store the current state
            this._codeBits = codeBits;
            this._codeMaskLast = maxCode;
            this._tableMax = tableMax;
            this._codeMask = codeMask;
            this._oldCode = oldCode;
            this._byte = byteBuffer;
            this._stackIndex = stackIndex;
            this._tableIndex = tableIndex;
            this._bitIndex = bitIndex;

            return offset - indexA;
          }

          // The table has outgrown the current width, so the next code is one bit wider.
          if (tableIndex > maxCode)
          {
            // pad the code index so that we don't parse a code across a byte boundary, the data is still read
            //       from the correct place in the byte array using shifting to compensate
            // Padding to the multiple of codeBits
            int tb = codeBits << 3;
            // Rounds up to the next multiple of width × 8 bits, since codes come in groups of
            // width bytes; at 9 bits, bitIndex 100 becomes 144 and 144 stays 144.
            bitIndex = bitIndex - 1 + tb - (bitIndex - 1 + tb) % tb;
            codeBits++;
            // At the maximum width maxCode becomes tableMax, which tableIndex never exceeds, so
            // the width stops growing.
            maxCode = codeBits == this._maxBits ? tableMax : (1 << codeBits) - 1;
            codeMask = (1 << codeBits) - 1;

            bitIndex = this.ResetBuffer(bitIndex);

            restart = true;
            break;
          }

          // extract the x bits from the data array using the appropriate masks and offsets to avoid bit shifting across byte boundaries
          int ch = bitIndex >> 3;

          // Three bytes are read little-endian and shifted by the bit offset; 16 code bits plus up
          // to 7 offset bits fit within those 24 bits.
          int rawCode = ((data[ch] & 0xFF) | ((data[ch + 1] & 0xFF) << 8) | ((data[ch + 2] & 0xFF) << 16)) >> (bitIndex & 7) & codeMask;

          bitIndex += codeBits;

          if (oldCode == -1)
          {
            if (rawCode >= TableClear)
            {
              throw new LzwException("Corrupt stream - first code must be a single byte (0-255) - it's value is: " + rawCode + ".");
            }

            // The first code is a literal byte, written straight out with no table entry.
            byteBuffer = (byte)(oldCode = rawCode);
            buffer[offset++] = byteBuffer;
            count--;

            continue;
          }

          if (rawCode == TableClear && this._isContiguous)
          {
            // A clear code empties the table, skips to the next group boundary the same way as a
            // width change, and returns to 9-bit codes.
            Array.Copy(this._prefixes, 0, prefixTable, 0, this._prefixes.Length);

            tableIndex = TableClear;

            bitIndex = bitIndex - 1 + (8 * codeBits) - (bitIndex - 1 + (8 * codeBits)) % (8 * codeBits);
            codeBits = 9;
            maxCode = (1 << codeBits) - 1;
            codeMask = maxCode;

            bitIndex = this.ResetBuffer(bitIndex);

            restart = true;
            break;
          }

          int incode = rawCode;

          stackIndex = decodeStack.Length;

          // A code equal to the next free entry stands for the previous string plus its own first
          // byte, so that byte is pushed and the previous code is expanded.
          if (rawCode >= tableIndex)
          {
            if (rawCode > tableIndex)
            {
              throw new LzwException("Corrupt stream - invalid code encountered - it's value is: " + rawCode + ". The current table index is: " + tableIndex);
            }

            decodeStack[--stackIndex] = byteBuffer;

            rawCode = oldCode;
          }

          // Follows the prefix chain, pushing suffixes in reverse order, until a literal byte
          // remains.
          while (rawCode >= TableClear)
          {
            decodeStack[--stackIndex] = suffixTable[rawCode];
            rawCode = prefixTable[rawCode];
          }

          // The literal at the end of the chain is the string's first byte, written straight out;
          // the rest of the string is copied from the stack.
          byteBuffer = suffixTable[rawCode];
          buffer[offset++] = byteBuffer;
          count--;

          stackRemaining = decodeStack.Length - stackIndex;
          // Only what fits is copied; the rest stays on the stack for the next call.
          int get = stackRemaining >= count ? count : stackRemaining;

          Array.Copy(decodeStack, stackIndex, buffer, offset, get);

          offset += get;
          count -= get;
          stackIndex += get;

          // Each decoded code adds the entry previous string plus first byte of this one, until
          // the table reaches tableMax.
          if (tableIndex < tableMax)
          {
            prefixTable[tableIndex] = oldCode;
            suffixTable[tableIndex] = byteBuffer;
            tableIndex++;
          }

          // incode keeps the code as read, before any substitution made for a code not yet in the
          // table.
          oldCode = incode;

          if (count == 0)
          {
            // the output buffer is full so store the current state
            this._codeBits = codeBits;
            this._codeMaskLast = maxCode;
            this._codeMask = codeMask;
            this._oldCode = oldCode;
            this._byte = byteBuffer;
            this._stackIndex = stackIndex;
            this._tableIndex = tableIndex;
            this._bitIndex = bitIndex;

            return offset - indexA;
          }
        }

        // Width changes and clear codes have already compacted the buffer, so the loop starts over
        // to refill and recompute the limit.
        if (restart)
        {
          continue;
        }

        // Compacts the buffer so that the next fill appends after the unread bytes.
        bitIndex = this.ResetBuffer(bitIndex);

        if (this._lastReadCount <= 0)
        {
          break;
        }
      }

      this._codeBits = codeBits;
      this._codeMaskLast = maxCode;
      this._codeMask = codeMask;
      this._oldCode = oldCode;
      this._byte = byteBuffer;
      this._stackIndex = stackIndex;
      this._tableIndex = tableIndex;
      this._bitIndex = bitIndex;
      // Later reads return 0 without touching the base stream.
      this._endOfFile = true;

      return offset - indexA;
    }

    public override bool CanRead => this._baseStream.CanRead;

    public override bool CanSeek => false;

    public override bool CanWrite => false;

    /// <summary>
    /// Reports the byte count of the most recent base-stream read.
    /// </summary>
    public override long Length => this._lastReadCount;

    public override long Position
    {
      // Reflects the base stream, so it counts compressed bytes read ahead into the buffer rather
      // than bytes returned.
      get => this._baseStream.Position;
      set => throw new NotSupportedException("The property Position is not supported by this stream.");
    }

    public override void Flush()
    {
      this._baseStream.Flush();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      throw new NotSupportedException("This is a forward-only stream.");
    }

    public override void SetLength(long value)
    {
      throw new NotSupportedException("This stream is Read-Only.");
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      throw new NotSupportedException("This stream is Read-Only.");
    }

    public override void WriteByte(byte value)
    {
      throw new NotSupportedException("This stream is Read-Only.");
    }

    protected override void Dispose(bool disposing)
    {
      if (!this._disposed)
      {
        this._disposed = true;
        // The base stream is disposed only if CloseBaseStream is true, which is the default.
        if (this.CloseBaseStream)
        {
          this._baseStream.Dispose();
        }
      }
    }

    #endregion
  }
}
