/*
 * Decompresses a Huffman-coded stream laid out in a DEFLATE-like way. CopyStream pulls bytes
 * through an Inflater, which reads block headers and then either copies stored bytes or decodes
 * literal, length and distance symbols. A BitReader supplies bits least-significant first and
 * tracks a bit position. A SlidingWindow keeps recent output so back-references can be copied.
 * Inflater state persists between Read calls, so a match or a stored block can span several calls.
 */
using System;
using System.IO;

internal sealed class Deflate
{
  /// <summary>
  /// Decompresses all of input into output in 81920-byte chunks, stopping at the first Read that
  /// yields no bytes; neither stream is closed or flushed here.
  /// </summary>
  public static void CopyStream(Stream input, Stream output)
  {
    byte[] buffer = new byte[81920];
    Deflate.Inflater inflater = new Deflate.Inflater(input);
    while (true)
    {
      int num = inflater.Read(buffer, 0, buffer.Length);
      if (num <= 0)
        break;
      output.Write(buffer, 0, num);
    }
  }

  /// <summary>
  /// Pull-based decoder: each Read fills as much of the caller's buffer as it can, crossing block
  /// boundaries, and keeps a partly copied match in copyRemaining and copyDistance for the next
  /// call.
  /// </summary>
  public sealed class Inflater
  {
    private Deflate.BitReader input;
    private HuffmanTablePair tables;
    private bool isFinalBlock;
    private int storedRemaining;
    private long blockStartBit;
    private long lastBitPosition;
    private bool endOfStream;
    private int copyRemaining;
    private bool endOfBlock;
    private Deflate.SlidingWindow window = new Deflate.SlidingWindow(32769);
    /// <summary>
    /// -1 means no block is active, so Read must parse a new header before decoding.
    /// </summary>
    private int blockType = -1;
    private int copyDistance = -1;

    public Inflater(Stream input)
    {
      this.input = new Deflate.BitReader(input);
    }

    public int Read(byte[] buffer, int offset, int count)
    {
      if (count == 0 || this.endOfStream)
        return 0;
      int total = 0;
      while (total < count)
      {
        // A false result from ReadBlockHeader means the final block was already finished, which
        // ends the stream.
        while (this.blockType < 0 && !this.endOfStream)
          this.endOfStream = !this.ReadBlockHeader();
        if (this.endOfStream)
          break;
        int num = this.InflateBlock(buffer, offset + total, count - total);
        // Zero output means the current block is exhausted, either because the stored length is
        // used up or because the end-of-block symbol was seen, so the next pass reads a new
        // header.
        if (num <= 0)
          this.blockType = -1;
        else
          total += num;
      }
      return total;
    }

    /// <summary>
    /// Reads one bit for the final-block flag and four bits for the block type, then prepares
    /// state: type 4 is stored, 2 uses the fixed tables, and 1 reads dynamic tables from the
    /// stream.
    /// </summary>
    private bool ReadBlockHeader()
    {
      if (this.isFinalBlock)
        return false;
      this.blockStartBit = this.input.bitPosition;
      this.isFinalBlock = this.input.ReadBits(1) > 0;
      this.blockType = this.input.ReadBits(4);
      if (this.blockType == 4)
      {
        // Stored data starts on a byte boundary; the 16-bit length read next is XORed with a fixed
        // constant to get the byte count.
        this.input.AlignToByte();
        int length = this.input.ReadBits(16) ^ 24539;
        this.storedRemaining = length;
        this.tables = null;
        this.endOfBlock = true;
      }
      else if (this.blockType == 2)
      {
        this.storedRemaining = 0;
        this.tables = DeflateTables.FixedTables;
        this.endOfBlock = false;
      }
      else if (this.blockType == 1)
      {
        CodeLengthEntry[] literalCodes;
        CodeLengthEntry[] distanceCodes;
        this.ReadDynamicTables(this.input, out literalCodes, out distanceCodes);
        this.storedRemaining = 0;
        this.tables = DeflateTables.BuildTables(literalCodes, distanceCodes);
        this.endOfBlock = false;
      }
      this.lastBitPosition = this.input.bitPosition;
      return true;
    }

    /// <summary>
    /// Writes up to count bytes at offset and returns how many were written; every output byte is
    /// also pushed into the window so later distances can refer to it.
    /// </summary>
    private int InflateBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;
      if (this.blockType == 4)
      {
        if (this.storedRemaining > 0)
        {
          int length = Math.Min(count, this.storedRemaining);
          this.input.ReadRaw(buffer, offset, length);
          this.window.Write(buffer, offset, length);
          this.storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!this.endOfBlock)
      {
        // A match cut short by a full buffer on the previous call is finished before any new
        // symbol is decoded.
        if (this.copyRemaining > 0)
          this.CopyMatch(buffer, ref offset, ref count);
        while (count > 0)
        {
          int symbol = Inflater.DecodeSymbol(this.input, this.tables.LiteralTree);
          // Symbol 256 closes the block; the next call then returns 0 from here, which makes Read
          // fetch the next header.
          this.endOfBlock = symbol == 256;
          if (this.endOfBlock)
            break;
          if (symbol < 256)
          {
            buffer[offset++] = (byte) symbol;
            this.window.WriteByte((byte) symbol);
            --count;
          }
          else if (symbol <= 285)
          {
            // Symbols 257–285 are lengths, each followed by a distance code; CopyMatch may copy
            // only part of the match if the buffer fills, leaving the rest in copyRemaining.
            int length = Inflater.ReadLength(this.input, symbol);
            int distance = Inflater.ReadDistance(this.input, this.tables.DistanceTree);
            this.copyDistance = distance;
            this.copyRemaining = length;
            this.CopyMatch(buffer, ref offset, ref count);
          }
        }
      }
      this.lastBitPosition = this.input.bitPosition;
      return offset - start;
    }

    /// <summary>
    /// Copies min(copyRemaining, count) bytes from copyDistance back. When the distance is shorter
    /// than the length, the match overlaps itself, so only distance bytes are fetched and then
    /// repeated: distance 3 and length 7 over history ending in abc yields abcabca. Each chunk is
    /// also written to the window.
    /// </summary>
    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(this.copyRemaining, count);
      byte[] data = this.window.CopyFromHistory(this.copyDistance, Math.Min(length, this.copyDistance));
      count -= length;
      this.copyRemaining -= length;
      while (length > data.Length)
      {
        Array.Copy(data, 0, buffer, offset, data.Length);
        offset += data.Length;
        length -= data.Length;
        this.window.Write(data, 0, data.Length);
      }
      Array.Copy(data, 0, buffer, offset, length);
      offset += length;
      this.window.Write(data, 0, length);
    }

    /// <summary>
    /// Discards up to count output bytes in 1024-byte steps; returns false if the stream ends
    /// first.
    /// </summary>
    public bool Skip(int count)
    {
      byte[] buffer = new byte[1024];
      int read;
      while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
        count -= read;
      return count <= 0;
    }

    public void Drain()
    {
      byte[] buffer = new byte[1024];
      do
        ;
      while (this.Read(buffer, 0, 1024) > 0);
    }

    /// <summary>
    /// Walks from the root one bit at a time, 1 to Right and 0 to Left, until it reaches a leaf.
    /// </summary>
    private static int DecodeSymbol(Deflate.BitReader reader, HuffmanNode node)
    {
      while (node != null && !node.IsLeaf)
        node = reader.ReadBits(1) > 0 ? node.Right : node.Left;
      return node.Value;
    }

    /// <summary>
    /// Length is the table base for the symbol plus that many extra bits, read as an unsigned
    /// value.
    /// </summary>
    private static int ReadLength(Deflate.BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;
      DeflateTables.GetLengthBase(symbol, out baseLength, out extraBits);
      if (extraBits > 0)
        return baseLength + reader.ReadBits(extraBits);
      return baseLength;
    }

    private static int ReadDistance(Deflate.BitReader reader, HuffmanNode tree)
    {
      int code = Inflater.DecodeSymbol(reader, tree);
      int baseDistance = DeflateTables.DistanceBase[code];
      int extraBits = DeflateTables.DistanceExtraBits[code];
      if (extraBits <= 0)
        return baseDistance;
      int extra = reader.ReadBits(extraBits);
      return baseDistance + extra;
    }

    /// <summary>
    /// Dynamic header: 5 bits give the literal count (257–288), 5 bits the distance count (1–32),
    /// and 4 bits the number of code-length lengths (4–19). Those lengths are 3 bits each and are
    /// placed in CodeLengthOrder's permuted order; entries that are not sent stay 0.
    /// </summary>
    private void ReadDynamicTables(Deflate.BitReader reader, out CodeLengthEntry[] literalCodes, out CodeLengthEntry[] distanceCodes)
    {
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.CodeLengthOrder;
      int[] codeLengths = new int[19];
      for (int index = 0; index < codeLengthCount; index++)
        codeLengths[order[index]] = reader.ReadBits(3);
      HuffmanNode codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateCodes(codeLengths));
      // Literal and distance lengths are decoded as one sequence, so a repeat run may cross from
      // the literal part into the distance part before the split below.
      int[] lengths = Inflater.ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
      literalCodes = new CodeLengthEntry[literalCount];
      for (int index = 0; index < literalCount; index++)
        literalCodes[index].Length = lengths[index];
      DeflateTables.AssignCodes(literalCodes);
      distanceCodes = new CodeLengthEntry[distanceCount];
      for (int index = 0; index < distanceCount; index++)
        distanceCodes[index].Length = lengths[index + literalCount];
      DeflateTables.AssignCodes(distanceCodes);
    }

    /// <summary>
    /// Values 0–15 are lengths; 16 repeats the previous length 3–6 times; 17 and 18 skip 3–10 and
    /// 11–138 entries, which stay 0 from array initialisation. The index moves by run-1 because the
    /// loop adds one, so 18 with extra bits 5 covers 16 entries.
    /// </summary>
    private static int[] ReadCodeLengths(Deflate.BitReader reader, HuffmanNode tree, int total)
    {
      int[] lengths = new int[total];
      for (int index = 0; index < total; index++)
      {
        int symbol = Inflater.DecodeSymbol(reader, tree);
        if (symbol < 16)
        {
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          int repeat = reader.ReadBits(2) + 3;
          for (int offset = 0; offset < repeat; offset++)
            lengths[index + offset] = lengths[index - 1];
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          int zeros = reader.ReadBits(3) + 3;
          index += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros = reader.ReadBits(7) + 11;
          index += zeros - 1;
        }
      }
      return lengths;
    }
  }

  /// <summary>
  /// Reads bits least-significant first; bitBuffer holds loaded bytes, bitCount counts the bits
  /// loaded and bitOffset the bits already consumed.
  /// </summary>
  private sealed class BitReader
  {
    private uint bitBuffer;
    private int bitOffset;
    private int bitCount;
    private Stream stream;
    internal long bitPosition;

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    internal int ReadBits(int count)
    {
      this.bitPosition += (long) count;
      // Loads whole bytes above the unread bits until count bits are available; at end of stream
      // ReadByte returns -1 and the checked cast throws OverflowException.
      for (int needed = count - (this.bitCount - this.bitOffset); needed > 0; needed -= 8)
      {
        this.bitBuffer |= checked ((uint) this.stream.ReadByte()) << this.bitCount;
        this.bitCount += 8;
      }
      // Example: bitCount 8, bitOffset 3 and count 7 load one byte (bitCount 16) and return bits
      // 3–9; bitOffset 10 then triggers the shift below, leaving bitCount 6 and bitOffset 0.
      int num = (int) (this.bitBuffer >> this.bitOffset) & (1 << count) - 1;
      this.bitOffset += count;
      if (this.bitCount == this.bitOffset)
      {
        this.bitCount = this.bitOffset = 0;
        this.bitBuffer = 0U;
        return num;
      }
      // Consumed whole bytes are shifted out so new bytes can be ORed in at bitCount without
      // overflowing the 32-bit buffer.
      if (this.bitOffset >= 8)
      {
        this.bitBuffer >>= this.bitOffset;
        this.bitCount -= this.bitOffset;
        this.bitOffset = 0;
      }
      return num;
    }

    /// <summary>
    /// Discards the unread bits of the current byte and counts them in bitPosition. A read never
    /// leaves a whole unread byte buffered, so the next ReadRaw starts at the stream's own
    /// position.
    /// </summary>
    internal void AlignToByte()
    {
      if (this.bitCount != this.bitOffset)
        this.bitPosition += (long) (this.bitCount - this.bitOffset);
      this.bitCount = this.bitOffset = 0;
      this.bitBuffer = 0U;
    }

    /// <summary>
    /// Reads straight from the stream, bypassing bitBuffer; Stream.Read may return fewer bytes than
    /// count, and only the bytes it returns are counted.
    /// </summary>
    internal void ReadRaw(byte[] buffer, int offset, int count)
    {
      int num = this.stream.Read(buffer, offset, count);
      this.bitPosition += (long) (num << 3);
    }
  }

  /// <summary>
  /// Ring buffer of the last windowSize output bytes; position is the next write slot, and
  /// totalWritten counts every byte written.
  /// </summary>
  private sealed class SlidingWindow
  {
    private byte[] buffer;
    private int position;
    internal int windowSize;
    internal long totalWritten;

    internal SlidingWindow(int size)
    {
      this.windowSize = size;
      this.buffer = new byte[size];
    }

    internal void WriteByte(byte value)
    {
      this.buffer[this.position++] = value;
      if (this.position >= this.windowSize)
        this.position = 0;
      ++this.totalWritten;
    }

    internal void Write(byte[] data, int offset, int count)
    {
      this.totalWritten += (long) count;
      // Only the last windowSize bytes of an oversized write can be referenced, so just those are
      // copied, starting at slot 0.
      if (count >= this.windowSize)
      {
        Array.Copy(data, offset + count - this.windowSize, this.buffer, 0, this.windowSize);
        this.position = 0;
        return;
      }
      // Wrap example: with size 32769, position 32760 and count 20, 9 bytes go at the end and 11
      // at the start, leaving position 11.
      if (this.position + count > this.windowSize)
      {
        int first = this.windowSize - this.position;
        int wrapped = this.position + count - this.windowSize;
        Array.Copy(data, offset, this.buffer, this.position, first);
        Array.Copy(data, offset + first, this.buffer, 0, wrapped);
        this.position = wrapped;
        return;
      }
      Array.Copy(data, offset, this.buffer, this.position, count);
      this.position += count;
      if (this.position == this.windowSize)
        this.position = 0;
    }

    /// <summary>
    /// Returns length bytes starting distance back from position. If that start falls before slot 0
    /// it wraps: position 5, distance 10 and length 8 take the last 5 slots, then slots 0–2.
    /// </summary>
    internal byte[] CopyFromHistory(int distance, int length)
    {
      byte[] destinationArray = new byte[length];
      if (this.position >= distance)
      {
        Array.Copy(this.buffer, this.position - distance, destinationArray, 0, length);
        return destinationArray;
      }
      int tail = distance - this.position;
      if (tail >= length)
      {
        Array.Copy(this.buffer, this.windowSize - tail, destinationArray, 0, length);
        return destinationArray;
      }
      Array.Copy(this.buffer, this.windowSize - tail, destinationArray, 0, tail);
      Array.Copy(this.buffer, 0, destinationArray, tail, length - tail);
      return destinationArray;
    }
  }
}
