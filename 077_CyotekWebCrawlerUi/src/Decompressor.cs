/*
 * Decodes a compressed bit stream into bytes, using a scheme of stored blocks and Huffman-coded
 * blocks with back-references. Inflater.Decompress drives InflateCore, which reads each block
 * header through BitReader and then fills the caller's buffer from the block. Every byte produced
 * is also written to OutputWindow, so later back-references can copy from recent output.
 * InflateCore keeps its block state between Inflate calls, so a match or stored block cut short by
 * a full buffer resumes on the next call. GrowableIntList is a separate int list whose backing
 * array doubles when full.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

internal class GrowableIntList
{
  private int[] items;
  private int count;

  public int Count
  {
    get
    {
      return this.count;
    }
  }

  [IndexerName("Code")]
  public int this[int index]
  {
    get
    {
      return this.items[index];
    }
  }

  public GrowableIntList()
  {
    this.items = new int[16];
  }

  public int Add(int value)
  {
    // When the array is full, a copy of twice the size is made, so capacity grows 16, 32, 64 and
    // so on. Add returns the index where the value was stored.
    if (this.count == this.items.Length)
    {
      int[] numArray = new int[this.count * 2];
      Array.Copy((Array) this.items, 0, (Array) numArray, 0, this.count);
      this.items = numArray;
    }
    this.items[this.count] = value;
    return this.count++;
  }

  public int[] ToArray()
  {
    int[] objArray = new int[this.count];
    Array.Copy((Array) this.items, 0, (Array) objArray, 0, this.count);
    return objArray;
  }
}

internal struct HuffmanCode
{
  public int code;
  public int length;
}

internal sealed class HuffmanNode
{
  /// <summary>
  /// In an internal node DecodeSymbol takes left on a 0 bit and right on a 1 bit. symbol is read
  /// only at a leaf.
  /// </summary>
  internal bool isLeaf;
  internal ushort symbol;
  internal HuffmanNode left;
  internal HuffmanNode right;
}

internal sealed class HuffmanTree
{
  internal HuffmanNode literalRoot;
  internal HuffmanNode distanceRoot;
}

internal sealed class Inflater
{
  public static void Decompress(Stream input, Stream output)
  {
    byte[] buffer = new byte[81920];
    Inflater.InflateCore inflater = new Inflater.InflateCore(input);
    int read;
    // Inflate returns 0 only after the final block is used up, so this loop writes the whole
    // decoded stream.
    while ((read = inflater.Inflate(buffer, 0, buffer.Length)) > 0)
      output.Write(buffer, 0, read);
  }

  public sealed class InflateCore
  {
    private Inflater.BitReader reader;
    private HuffmanTree tree;
    private bool isFinalBlock;
    private int storedRemaining;
    private long blockStart;
    private long blockEnd;
    private bool finished;
    private int copyLength;
    private bool blockDone;
    /// <summary>
    /// History ring for back-references; a copy distance is measured back from the newest byte in
    /// it.
    /// </summary>
    private Inflater.OutputWindow window = new Inflater.OutputWindow(32769);
    /// <summary>
    /// -1 means no block is active, and the next Inflate call reads a new header first.
    /// </summary>
    private int blockType = -1;
    private int copyDistance = -1;

    public InflateCore(Stream input)
    {
      this.reader = new Inflater.BitReader(input);
    }

    public int Inflate(byte[] buffer, int offset, int count)
    {
      if (count == 0 || this.finished)
        return 0;
      int total = 0;
      while (total < count)
      {
        // A block that yields nothing resets blockType to -1, so headers are read until data is
        // produced or the final block has been consumed.
        while (this.blockType < 0 && !this.finished)
          this.finished = !this.ReadBlockHeader();
        if (this.finished)
          break;
        int read = this.InflateBlock(buffer, offset + total, count - total);
        if (read > 0)
          total += read;
        else
          this.blockType = -1;
      }
      return total;
    }

    private bool ReadBlockHeader()
    {
      // Once the final-block flag has been seen, no more headers are read and Inflate reports the
      // end.
      if (this.isFinalBlock)
        return false;
      this.blockStart = this.reader.position;
      this.isFinalBlock = this.reader.ReadBits(1) > 0;
      this.blockType = this.reader.ReadBits(3);
      if (this.blockType == 4)
      {
        // Dropping the leftover bits puts the stream on a byte boundary. The 16-bit read then uses
        // exactly two whole bytes, so ReadInput can read raw bytes straight from the stream.
        this.reader.AlignToByte();
        int length = this.reader.ReadBits(16) ^ 43321;
        this.storedRemaining = length;
        this.tree = (HuffmanTree) null;
        // Setting blockDone means the Huffman path in InflateBlock is skipped, and only
        // storedRemaining controls this block.
        this.blockDone = true;
      }
      else if (this.blockType == 5)
      {
        this.storedRemaining = 0;
        this.tree = cp.bri;
        this.blockDone = false;
      }
      else if (this.blockType == 2)
      {
        HuffmanCode[] literalCodes;
        HuffmanCode[] distanceCodes;
        this.ReadDynamicCodes(this.reader, out literalCodes, out distanceCodes);
        this.storedRemaining = 0;
        this.tree = cp.brs(literalCodes, distanceCodes);
        this.blockDone = false;
      }
      this.blockEnd = this.reader.position;
      return true;
    }

    private int InflateBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;
      // Stored block: bytes are copied as they are, at most count per call, and any remainder
      // waits for the next call.
      if (this.blockType == 4)
      {
        if (this.storedRemaining > 0)
        {
          int length = Math.Min(count, this.storedRemaining);
          this.reader.ReadInput(buffer, offset, length);
          this.window.WriteRange(buffer, offset, length);
          this.storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!this.blockDone)
      {
        // Finishes a match that an earlier call cut short because the caller's buffer was full.
        if (this.copyLength > 0)
          this.CopyMatch(buffer, ref offset, ref count);
        if (count > 0)
        {
          do
          {
            int symbol = InflateCore.DecodeSymbol(this.reader, this.tree.literalRoot);
            // Symbol 256 ends the block. The next call then returns 0 and Inflate moves to a new
            // header.
            this.blockDone = symbol == 256;
            if (this.blockDone)
              break;
            if (symbol < 256)
            {
              buffer[offset++] = (byte) symbol;
              this.window.WriteByte((byte) symbol);
              count--;
            }
            else if (symbol <= 285)
            {
              // Symbols 257 to 285 give a match: a length from the symbol plus extra bits, then a
              // distance from the distance tree.
              int length = InflateCore.ReadLength(this.reader, symbol);
              int distance = InflateCore.ReadDistance(this.reader, this.tree.distanceRoot);
              this.copyDistance = distance;
              this.copyLength = length;
              this.CopyMatch(buffer, ref offset, ref count);
            }
          }
          while (count > 0);
        }
      }
      this.blockEnd = this.reader.position;
      return offset - start;
    }

    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      // When distance is smaller than length, the match overlaps its own output. Example: distance
      // 1, length 4 gives a 1-byte history, and the loop writes that byte three times before the
      // final copy writes the fourth. Each piece is also added to the window.
      int length = Math.Min(this.copyLength, count);
      byte[] history = this.window.GetHistory(this.copyDistance, Math.Min(length, this.copyDistance));
      count -= length;
      this.copyLength -= length;
      while (length > history.Length)
      {
        Array.Copy((Array) history, 0, (Array) buffer, offset, history.Length);
        offset += history.Length;
        length -= history.Length;
        this.window.WriteRange(history, 0, history.Length);
      }
      Array.Copy((Array) history, 0, (Array) buffer, offset, length);
      offset += length;
      this.window.WriteRange(history, 0, length);
    }

    public bool Skip(int count)
    {
      byte[] numArray = new byte[1024];
      int num;
      // Decodes into a scratch buffer and discards it. Returns false if the stream ends before
      // count bytes are produced.
      while (count > 0 && (num = this.Inflate(numArray, 0, Math.Min(1024, count))) > 0)
        count -= num;
      return count <= 0;
    }

    public void Drain()
    {
      byte[] buffer = new byte[1024];
      do
        ;
      while (this.Inflate(buffer, 0, 1024) > 0);
    }

    private static int DecodeSymbol(Inflater.BitReader reader, HuffmanNode node)
    {
      // Walks from the root one bit per level until it reaches a leaf.
      while (node != null && !node.isLeaf)
        node = reader.ReadBits(1) > 0 ? node.right : node.left;
      return (int) node.symbol;
    }

    private static int ReadLength(Inflater.BitReader reader, int symbol)
    {
      int baseLength;
      int extraBits;
      // cp.brv gives the base length and the count of extra bits for the symbol. The extra bits
      // are added to the base.
      cp.brv(symbol, out baseLength, out extraBits);
      if (extraBits > 0)
        return baseLength + reader.ReadBits(extraBits);
      return baseLength;
    }

    private static int ReadDistance(Inflater.BitReader reader, HuffmanNode root)
    {
      int symbol = InflateCore.DecodeSymbol(reader, root);
      // The distance symbol indexes two parallel tables: cp.brm holds the base and cp.brn the
      // count of extra bits.
      int baseDistance = cp.brm[symbol];
      int extraBits = cp.brn[symbol];
      if (extraBits <= 0)
        return baseDistance;
      int extra = reader.ReadBits(extraBits);
      return baseDistance + extra;
    }

    private void ReadDynamicCodes(Inflater.BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
    {
      // The header gives the three counts as small fields plus offsets: 257 to 288 literal/length
      // codes, 1 to 32 distance codes, and 4 to 19 code-length codes.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = cp.brj;
      int[] codeLengths = new int[19];
      // The 3-bit lengths arrive in the order given by cp.brj. Entries not sent stay 0.
      for (int i = 0; i < codeLengthCount; i++)
        codeLengths[order[i]] = reader.ReadBits(3);
      HuffmanNode codeTree = cp.brt(cp.brq(codeLengths));
      // Literal and distance lengths are read as one run, so a repeat may cross from one set into
      // the other. The run is then split at literalCount.
      int[] lengths = InflateCore.ReadCodeLengths(reader, codeTree, literalCount + distanceCount);
      literalCodes = new HuffmanCode[literalCount];
      for (int i = 0; i < literalCount; i++)
        literalCodes[i].length = lengths[i];
      cp.brr(literalCodes);
      distanceCodes = new HuffmanCode[distanceCount];
      for (int i = 0; i < distanceCount; i++)
        distanceCodes[i].length = lengths[i + literalCount];
      cp.brr(distanceCodes);
    }

    private static int[] ReadCodeLengths(Inflater.BitReader reader, HuffmanNode root, int count)
    {
      int[] lengths = new int[count];
      int index = 0;
      while (index < count)
      {
        int symbol = InflateCore.DecodeSymbol(reader, root);
        if (symbol < 16)
        {
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          // Symbol 16 repeats the previous length 3 to 6 times. index is moved by repeat - 1
          // because the index++ below adds the last step.
          int repeat = reader.ReadBits(2) + 3;
          for (int i = 0; i < repeat; i++)
            lengths[index + i] = lengths[index - 1];
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          // Symbols 17 and 18 skip 3 to 10 and 11 to 138 entries, which keep the array's default
          // 0. Example: 17 with extra bits 2 leaves 5 zeros.
          int repeat = reader.ReadBits(3) + 3;
          index += repeat - 1;
        }
        else if (symbol == 18)
        {
          int repeat = reader.ReadBits(7) + 11;
          index += repeat - 1;
        }
        index++;
      }
      return lengths;
    }
  }

  private sealed class BitReader
  {
    private uint bitBuffer;
    private int bitOffset;
    private int bitCount;
    private Stream stream;
    /// <summary>
    /// Counts bits consumed, including bits dropped by AlignToByte and whole bytes read by
    /// ReadInput.
    /// </summary>
    internal long position;

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    internal int ReadBits(int count)
    {
      this.position += (long) count;
      // Bits are taken least significant first. Example: from empty, ReadBits(3) loads one byte
      // and returns its low 3 bits. A following ReadBits(7) loads a second byte above the first,
      // returns bits 3 to 9, and then shifts the buffer down so the offset returns to 0.
      for (int missing = count - (this.bitCount - this.bitOffset); missing > 0; missing -= 8)
      {
        // At end of stream ReadByte returns -1, and the checked cast then throws
        // OverflowException.
        this.bitBuffer |= checked ((uint) this.stream.ReadByte()) << this.bitCount;
        this.bitCount += 8;
      }
      int num = (int) (this.bitBuffer >> this.bitOffset) & (1 << count) - 1;
      this.bitOffset += count;
      if (this.bitCount == this.bitOffset)
      {
        this.bitCount = this.bitOffset = 0;
        this.bitBuffer = 0U;
        return num;
      }
      if (this.bitOffset >= 8)
      {
        this.bitBuffer >>= this.bitOffset;
        this.bitCount -= this.bitOffset;
        this.bitOffset = 0;
      }
      return num;
    }

    internal void AlignToByte()
    {
      if (this.bitCount != this.bitOffset)
        this.position += (long) (this.bitCount - this.bitOffset);
      this.bitCount = this.bitOffset = 0;
      this.bitBuffer = 0U;
    }

    internal void ReadInput(byte[] buffer, int offset, int count)
    {
      int read = this.stream.Read(buffer, offset, count);
      // Converts bytes read into bits, so position stays in bit units.
      this.position += (long) (read << 3);
    }
  }

  private sealed class OutputWindow
  {
    private byte[] buffer;
    private int index;
    internal int size;
    internal long totalWritten;

    internal OutputWindow(int size)
    {
      this.size = size;
      this.buffer = new byte[size];
    }

    internal void WriteByte(byte value)
    {
      this.buffer[this.index++] = value;
      if (this.index >= this.size)
        this.index = 0;
      this.totalWritten++;
    }

    internal void WriteRange(byte[] data, int offset, int count)
    {
      this.totalWritten += (long) count;
      // A range at least as large as the window fills the whole window from the start of data and
      // sets index back to 0.
      if (count >= this.size)
      {
        Array.Copy((Array) data, offset, (Array) this.buffer, 0, this.size);
        this.index = 0;
        return;
      }
      // A write that passes the end of the ring is split into a tail piece and a piece that wraps
      // to index 0.
      if (this.index + count > this.size)
      {
        int first = this.size - this.index;
        int second = this.index + count - this.size;
        Array.Copy((Array) data, offset, (Array) this.buffer, this.index, first);
        Array.Copy((Array) data, offset + first, (Array) this.buffer, 0, second);
        this.index = second;
        return;
      }
      Array.Copy((Array) data, offset, (Array) this.buffer, this.index, count);
      this.index += count;
      if (this.index == this.size)
        this.index = 0;
    }

    internal byte[] GetHistory(int distance, int length)
    {
      byte[] numArray = new byte[length];
      // Three cases. Either the bytes lie wholly before index, or wholly at the end of the ring,
      // or they straddle the wrap. Example: size 10, index 3, distance 5, length 4 gives back 2,
      // so buffer[8..9] is copied, then buffer[0..1].
      if (this.index >= distance)
      {
        Array.Copy((Array) this.buffer, this.index - distance, (Array) numArray, 0, length);
        return numArray;
      }
      int back = distance - this.index;
      if (back >= length)
      {
        Array.Copy((Array) this.buffer, this.size - back, (Array) numArray, 0, length);
        return numArray;
      }
      Array.Copy((Array) this.buffer, this.size - back, (Array) numArray, 0, back);
      Array.Copy((Array) this.buffer, 0, (Array) numArray, back, length - back);
      return numArray;
    }
  }
}
