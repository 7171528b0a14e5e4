/*
 * Decompresses a stream of Huffman-coded blocks into plain bytes; each block is either stored raw,
 * coded with fixed tables, or carries its own tables. CopyStream pulls output from a Reader in
 * 81920-byte chunks and writes it to the target stream. The Reader gets
 * least-significant-bit-first fields and raw bytes from BitReader, reads a block header whenever
 * blockType is -1, and decodes literal bytes and back-references. Every decoded byte is also
 * written to OutputWindow, a ring buffer that back-references copy from, so the window and the
 * output must stay in step.
 */
using System;
using System.IO;

internal sealed class Inflater {
  /// <summary>
  /// Runs until Read returns 0, which with a non-empty buffer happens only after the final block,
  /// so the whole input is decoded.
  /// </summary>
  public static void CopyStream(Stream input, Stream output) {
    byte[] buffer = new byte[81920];
    Inflater.Reader reader = new Inflater.Reader(input);
    int bytesRead;
    while (true) {
      bytesRead = reader.Read(buffer, 0, buffer.Length);
      if (bytesRead <= 0) {
        break;
      }

      output.Write(buffer, 0, bytesRead);
    }
  }

  public sealed class Reader {
    /// <summary>
    /// Values of the 4-bit block type field that decide how ReadBlockHeader prepares the block.
    /// </summary>
    const int StoredBlockType = 5;
    const int FixedBlockType = 9;
    const int DynamicBlockType = 4;
    /// <summary>
    /// Symbols below 256 are literal bytes, 256 ends the block, and 257 through 285 start a
    /// back-reference.
    /// </summary>
    const int EndOfBlockSymbol = 256;
    const int MaxLengthSymbol = 285;

    readonly Inflater.BitReader bitReader;
    ap tables;
    bool isFinalBlock;
    int storedBytesRemaining;
    long blockStartPosition;
    long position;
    bool isEndOfStream;
    /// <summary>
    /// Bytes still owed by a back-reference that a full caller buffer cut short; ReadBlock finishes
    /// them first on the next call.
    /// </summary>
    int copyLength;
    bool isEndOfBlock;
    readonly Inflater.OutputWindow window = new Inflater.OutputWindow(32769);
    /// <summary>
    /// -1 means a block header must be parsed before decoding; Read sets it back to -1 whenever
    /// ReadBlock returns nothing.
    /// </summary>
    int blockType = -1;
    int copyDistance = -1;

    public Reader(Stream stream) {
      this.bitReader = new Inflater.BitReader(stream);
    }

    /// <summary>
    /// Fills up to count bytes and can cross block boundaries: a block that yields nothing counts
    /// as finished, so the next pass reads a new header. Returns less than count only when the
    /// final block is exhausted, and 0 on every call after that.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count) {
      if (count == 0 || this.isEndOfStream) {
        return 0;
      }

      int bytesDecoded = 0;
      while (bytesDecoded < count) {
        while (this.blockType < 0 && !this.isEndOfStream) {
          this.isEndOfStream = !this.ReadBlockHeader();
        }

        if (this.isEndOfStream) {
          break;
        }

        int blockBytesDecoded = this.ReadBlock(buffer, offset + bytesDecoded, count - bytesDecoded);
        if (blockBytesDecoded <= 0) {
          this.blockType = -1;
        }
        else {
          bytesDecoded += blockBytesDecoded;
        }
      }

      return bytesDecoded;
    }

    /// <summary>
    /// Returns false once a final block has been consumed, and Read treats that as end of stream.
    /// For a stored block, any partly read byte is dropped before the length. The 16-bit read that
    /// follows then leaves the bit buffer empty, which ReadBytes needs because it reads the stream
    /// directly.
    /// </summary>
    bool ReadBlockHeader() {
      if (this.isFinalBlock) {
        return false;
      }

      this.blockStartPosition = this.bitReader.Position;
      this.isFinalBlock = this.bitReader.ReadBits(1) > 0;
      this.blockType = this.bitReader.ReadBits(4);
      if (this.blockType == StoredBlockType) {
        this.bitReader.AlignToByte();
        // The 16-bit length is combined with a fixed XOR mask. Setting isEndOfBlock keeps
        // ReadBlock on the stored branch only.
        this.storedBytesRemaining = this.bitReader.ReadBits(16) ^ 0xA01F;
        this.tables = null;
        this.isEndOfBlock = true;
      }
      else if (this.blockType == FixedBlockType) {
        this.storedBytesRemaining = 0;
        this.tables = aj.ro;
        this.isEndOfBlock = false;
      }
      else if (this.blockType == DynamicBlockType) {
        an[] literalLengthCodes;
        an[] distanceCodes;
        this.ReadDynamicCodes(this.bitReader, out literalLengthCodes, out distanceCodes);
        this.storedBytesRemaining = 0;
        this.tables = aj.ry(literalLengthCodes, distanceCodes);
        this.isEndOfBlock = false;
      }

      this.position = this.bitReader.Position;
      return true;
    }

    /// <summary>
    /// Returns the number of bytes written, and 0 means the block is done. In a coded block, symbol
    /// 256 sets isEndOfBlock. A call that reaches it after producing bytes returns those bytes, and
    /// the next call returns 0.
    /// </summary>
    int ReadBlock(byte[] buffer, int offset, int count) {
      int start = offset;
      if (this.blockType == StoredBlockType) {
        if (this.storedBytesRemaining > 0) {
          int n = Math.Min(count, this.storedBytesRemaining);
          this.bitReader.ReadBytes(buffer, offset, n);
          this.window.Write(buffer, offset, n);
          this.storedBytesRemaining -= n;
          count -= n;
          offset += n;
        }
      }
      else if (!this.isEndOfBlock) {
        // Finish a copy left over from the previous call before decoding new symbols.
        if (this.copyLength > 0) {
          this.CopyFromWindow(buffer, ref offset, ref count);
        }

        while (count > 0) {
          int symbol = DecodeSymbol(this.bitReader, this.tables.sz);
          this.isEndOfBlock = symbol == EndOfBlockSymbol;
          if (this.isEndOfBlock) {
            break;
          }

          if (symbol < EndOfBlockSymbol) {
            buffer[offset] = (byte)symbol;
            offset++;
            this.window.WriteByte((byte)symbol);
            count--;
            continue;
          }

          // The length comes first, then a distance code decoded from the separate tables.ta tree.
          if (symbol <= MaxLengthSymbol) {
            int length = DecodeLength(this.bitReader, symbol);
            this.copyDistance = DecodeDistance(this.bitReader, this.tables.ta);
            this.copyLength = length;
            this.CopyFromWindow(buffer, ref offset, ref count);
          }
        }
      }

      this.position = this.bitReader.Position;
      return offset - start;
    }

    /// <summary>
    /// Copies min(copyLength, count) bytes from copyDistance back. If the length is greater than
    /// the distance, the source overlaps the output, so the fetched chunk of distance bytes is
    /// repeated. For example, with distance 2 holding "ab" and length 7, it writes ab, ab, ab, then
    /// a, giving abababa. Each piece is also written to the window, and any unfinished part stays
    /// in copyLength.
    /// </summary>
    void CopyFromWindow(byte[] buffer, ref int offset, ref int count) {
      int length = Math.Min(this.copyLength, count);
      byte[] bytes = this.window.GetBytes(this.copyDistance, Math.Min(length, this.copyDistance));
      count -= length;
      this.copyLength -= length;
      while (length > bytes.Length) {
        Array.Copy(bytes, 0, buffer, offset, bytes.Length);
        offset += bytes.Length;
        length -= bytes.Length;
        this.window.Write(bytes, 0, bytes.Length);
      }

      Array.Copy(bytes, 0, buffer, offset, length);
      offset += length;
      this.window.Write(bytes, 0, length);
    }

    /// <summary>
    /// Discards count decoded bytes and returns false if the stream ended first.
    /// </summary>
    public bool Skip(int count) {
      byte[] buffer = new byte[1024];
      while (count > 0) {
        int bytesRead = this.Read(buffer, 0, Math.Min(1024, count));
        if (bytesRead <= 0) {
          break;
        }

        count -= bytesRead;
      }

      return count <= 0;
    }

    public void SkipToEnd() {
      byte[] buffer = new byte[1024];
      while (this.Read(buffer, 0, 1024) > 0) {
      }
    }

    /// <summary>
    /// Walks from node one bit at a time, following sy on a 1 and sx on a 0, until sv is true, then
    /// returns that node's sw.
    /// </summary>
    static int DecodeSymbol(Inflater.BitReader reader, ao node) {
      while (node != null && !node.sv) {
        node = reader.ReadBits(1) > 0 ? node.sy : node.sx;
      }

      return node.sw;
    }

    /// <summary>
    /// aj.sb maps the symbol to a base value and an extra-bit count, and any extra bits read are
    /// added to the base.
    /// </summary>
    static int DecodeLength(Inflater.BitReader reader, int symbol) {
      int baseVal;
      int numExtraBits;
      aj.sb(symbol, out baseVal, out numExtraBits);
      if (numExtraBits > 0) {
        return baseVal + reader.ReadBits(numExtraBits);
      }

      return baseVal;
    }

    /// <summary>
    /// Works like DecodeLength, but the base and extra-bit count come from aj.rs and aj.rt, indexed
    /// by the decoded distance code.
    /// </summary>
    static int DecodeDistance(Inflater.BitReader reader, ao distanceTree) {
      int code = DecodeSymbol(reader, distanceTree);
      int baseVal = aj.rs[code];
      int numExtraBits = aj.rt[code];
      if (numExtraBits <= 0) {
        return baseVal;
      }

      int additionalValue = reader.ReadBits(numExtraBits);
      return baseVal + additionalValue;
    }

    /// <summary>
    /// The header gives 257 to 288 literal/length code lengths, 1 to 32 distance code lengths, and
    /// 4 to 19 code-length-code lengths of 3 bits each, placed in the order given by aj.rp; entries
    /// not listed stay 0. Both real tables are read as one run, so a repeat can span them, and the
    /// run is then split at hlit.
    /// </summary>
    void ReadDynamicCodes(Inflater.BitReader reader, out an[] litLenTable, out an[] distTable) {
      int hlit = reader.ReadBits(5) + 257;
      int hdist = reader.ReadBits(5) + 1;
      int hclen = reader.ReadBits(4) + 4;
      int[] alphabetIndex = aj.rp;
      int[] codeLengths = new int[19];
      for (int index = 0; index < hclen; index++) {
        codeLengths[alphabetIndex[index]] = reader.ReadBits(3);
      }

      ao codeLengthTree = aj.rz(aj.rw(codeLengths));
      int[] codeLengthSymbols = ReadCodeLengths(reader, codeLengthTree, hlit + hdist);
      litLenTable = new an[hlit];
      for (int index = 0; index < hlit; index++) {
        litLenTable[index].su = codeLengthSymbols[index];
      }

      aj.rx(litLenTable);
      distTable = new an[hdist];
      for (int index = 0; index < hdist; index++) {
        distTable[index].su = codeLengthSymbols[index + hlit];
      }

      aj.rx(distTable);
    }

    /// <summary>
    /// Values 0 to 15 are lengths. 16 repeats the previous length 3 to 6 times; for example, an
    /// extra value of 2 gives 5 repeats. 17 gives 3 to 10 zeros and 18 gives 11 to 138 zeros; these
    /// are only skipped because the array starts zeroed. index moves by repCount - 1 because the
    /// for loop adds the last 1.
    /// </summary>
    static int[] ReadCodeLengths(Inflater.BitReader reader, ao codeLengthTree, int numCodeLengths) {
      int[] codeLengths = new int[numCodeLengths];
      for (int index = 0; index < numCodeLengths; index++) {
        int value = DecodeSymbol(reader, codeLengthTree);
        if (value < 16) {
          codeLengths[index] = value;
        }
        else if (value == 16) {
          int repCount = reader.ReadBits(2) + 3;
          for (int i = 0; i < repCount; i++) {
            codeLengths[index + i] = codeLengths[index - 1];
          }

          index += repCount - 1;
        }
        else if (value == 17) {
          int repCount = reader.ReadBits(3) + 3;
          index += repCount - 1;
        }
        else if (value == 18) {
          int repCount = reader.ReadBits(7) + 11;
          index += repCount - 1;
        }
      }

      return codeLengths;
    }
  }

  /// <summary>
  /// Position counts bits consumed, including bits dropped by AlignToByte and 8 for each raw byte.
  /// </summary>
  sealed class BitReader {
    uint bitBuffer;
    int bitOffset;
    int bitsAvailable;
    readonly Stream stream;
    internal long Position;

    internal BitReader(Stream inStream) {
      this.stream = inStream;
    }

    /// <summary>
    /// Loads whole bytes into bitBuffer above the unread bits until numBits are available, then
    /// masks those bits out. At most 7 unread bits remain between calls, so reads of up to 16 bits
    /// fit in the 32-bit buffer. For example, with 8 bits available and offset 5, ReadBits(4) loads
    /// one byte, returns bits 5 to 8, and compaction leaves offset 0 with 7 bits. If ReadByte
    /// returns -1 at end of stream, the checked cast throws OverflowException.
    /// </summary>
    internal int ReadBits(int numBits) {
      this.Position += numBits;
      for (int numBitsLeft = numBits - (this.bitsAvailable - this.bitOffset); numBitsLeft > 0; numBitsLeft -= 8) {
        this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitsAvailable;
        this.bitsAvailable += 8;
      }

      int mask = (1 << numBits) - 1;
      int bits = (int)(this.bitBuffer >> this.bitOffset) & mask;
      this.bitOffset += numBits;
      if (this.bitsAvailable == this.bitOffset) {
        this.bitsAvailable = this.bitOffset = 0;
        this.bitBuffer = 0;
        return bits;
      }

      // Shift out the consumed bits so that bitOffset goes back to 0.
      if (this.bitOffset >= 8) {
        this.bitBuffer >>= this.bitOffset;
        this.bitsAvailable -= this.bitOffset;
        this.bitOffset = 0;
      }

      return bits;
    }

    /// <summary>
    /// Discards the unread bits of the current byte, so the next read starts on a fresh stream
    /// byte.
    /// </summary>
    internal void AlignToByte() {
      if (this.bitsAvailable != this.bitOffset) {
        this.Position += this.bitsAvailable - this.bitOffset;
      }

      this.bitsAvailable = this.bitOffset = 0;
      this.bitBuffer = 0;
    }

    /// <summary>
    /// Reads straight from the stream and bypasses bitBuffer, so it is consistent only when that
    /// buffer is empty.
    /// </summary>
    internal void ReadBytes(byte[] buffer, int offset, int length) {
      int read = this.stream.Read(buffer, offset, length);
      this.Position += read << 3;
    }
  }

  /// <summary>
  /// A ring buffer of the last Size bytes written; position is where the next byte goes.
  /// </summary>
  sealed class OutputWindow {
    byte[] bytes;
    int position;
    internal int Size;
    internal long TotalWritten;

    internal OutputWindow(int size) {
      this.Size = size;
      this.bytes = new byte[size];
    }

    internal void WriteByte(byte value) {
      this.bytes[this.position++] = value;
      if (this.position >= this.Size) {
        this.position = 0;
      }

      this.TotalWritten++;
    }

    /// <summary>
    /// Example with Size 10, position 8 and length 5: 2 bytes go to the end, 3 wrap to the start,
    /// and position becomes 3. A write of Size bytes or more keeps only its last Size bytes.
    /// </summary>
    internal void Write(byte[] buffer, int offset, int length) {
      this.TotalWritten += length;
      if (length >= this.Size) {
        Array.Copy(buffer, offset + length - this.Size, this.bytes, 0, this.Size);
        this.position = 0;
        return;
      }

      if (this.position + length > this.Size) {
        int firstLength = this.Size - this.position;
        int secondLength = this.position + length - this.Size;
        Array.Copy(buffer, offset, this.bytes, this.position, firstLength);
        Array.Copy(buffer, offset + firstLength, this.bytes, 0, secondLength);
        this.position = secondLength;
        return;
      }

      Array.Copy(buffer, offset, this.bytes, this.position, length);
      this.position += length;
      if (this.position == this.Size) {
        this.position = 0;
      }
    }

    /// <summary>
    /// Returns length bytes starting distance bytes before position, wrapping past the end.
    /// CopyFromWindow passes a length no greater than distance. Example with Size 10, position 2,
    /// distance 5 and length 4: 3 bytes come from indexes 7 to 9, then 1 from index 0.
    /// </summary>
    internal byte[] GetBytes(int distance, int length) {
      byte[] result = new byte[length];
      if (this.position >= distance) {
        Array.Copy(this.bytes, this.position - distance, result, 0, length);
        return result;
      }

      int tailLength = distance - this.position;
      if (tailLength >= length) {
        Array.Copy(this.bytes, this.Size - tailLength, result, 0, length);
        return result;
      }

      Array.Copy(this.bytes, this.Size - tailLength, result, 0, tailLength);
      Array.Copy(this.bytes, 0, result, tailLength, length - tailLength);
      return result;
    }
  }
}
