/*
 * Decompresses a compressed byte stream into another stream. CopyStream drives an Inflater, which
 * pulls bits from the input through BitReader, reads each block header and then decodes either raw
 * bytes or Huffman-coded literals and back-references. Every produced byte is also appended to
 * OutputWindow so later back-references can be copied from it. Between Read calls the Inflater
 * keeps its state in fields: a negative blockType means a header must be read next, and copyLength
 * with copyDistance hold a match that did not fit in the caller's buffer and resumes on the next
 * call.
 */
using System;
using System.IO;

internal sealed class InflateHelper
{
  #region Static Methods

  /// <summary>
  /// Decodes all of input into output through an 81920-byte buffer and stops when Read returns 0,
  /// which only happens once the final block is used up.
  /// </summary>
  public static void CopyStream(Stream input, Stream output)
  {
    byte[] buffer = new byte[81920];
    Inflater inflater = new Inflater(input);
    for (int read; (read = inflater.Read(buffer, 0, buffer.Length)) > 0; )
    {
      output.Write(buffer, 0, read);
    }
  }

  #endregion

  #region Type Inflater

  public sealed class Inflater
  {
    #region Fields

    /// <summary>
    /// Reads the bits of the compressed stream.
    /// </summary>
    private readonly BitReader reader;

    /// <summary>
    /// Window of the most recently decompressed bytes.
    /// </summary>
    private readonly OutputWindow window = new OutputWindow(32769);

    /// <summary>
    /// decoding trees of the current block
    /// </summary>
    private HuffmanTrees trees;

    /// <summary>
    /// type of the current block; negative when a new block header must be read
    /// </summary>
    private int blockType = -1;

    /// <summary>
    /// distance of the pending copy
    /// </summary>
    private int copyDistance = -1;

    /// <summary>
    /// Set from the first header bit; once true, the next ReadBlockHeader call returns false
    /// instead of reading another header.
    /// </summary>
    private bool isFinalBlock;

    /// <summary>
    /// bytes left in the current stored block
    /// </summary>
    private int storedLength;

    /// <summary>
    /// bit position at which the current block header started
    /// </summary>
    private long blockStart;

    /// <summary>
    /// bit position reached after the last read
    /// </summary>
    private long lastPosition;

    /// <summary>
    /// Set when ReadBlockHeader returns false; after that every Read returns 0 at once.
    /// </summary>
    private bool finished;

    /// <summary>
    /// The copy length; what we have left to copy.
    /// </summary>
    private int copyLength;

    /// <summary>
    /// True after symbol 256 is decoded, and always for raw blocks, so ReadBlockData skips the
    /// Huffman branch and returns 0, which Read treats as the end of the block.
    /// </summary>
    private bool endOfBlock;

    #endregion

    #region Constructors

    public Inflater(Stream input)
    {
      this.reader = new BitReader(input);
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Fills up to count bytes, crossing block boundaries as needed; it returns fewer than count
    /// only when the final block runs out.
    /// </summary>
    public int Read(byte[] buffer, int offset, int count)
    {
      if ((count == 0) || (this.finished == true))
      {
        return 0;
      }

      int total = 0;

      while (total < count)
      {
        while ((this.blockType < 0) && (!this.finished))
        {
          this.finished = !this.ReadBlockHeader();
        }

        if (this.finished)
        {
          break;
        }

        int read = this.ReadBlockData(buffer, offset + total, count - total);
        if (read > 0)
        {
          total += read;
        }
        else
        {
          // A block that yields nothing is used up, so the negative type makes the loop above read
          // the next header.
          this.blockType = -1;
        }
      }
      return total;
    }

    private bool ReadBlockHeader()
    {
      if (this.isFinalBlock)
      {
        return false;
      }

      this.blockStart = this.reader.bitPosition;
      // Header bits are taken least significant first: one final-block flag, then three bits of
      // block type.
      this.isFinalBlock = this.reader.ReadBits(1) > 0;
      this.blockType = this.reader.ReadBits(3);

      if (this.blockType == 1)
      {
        // Raw block
        // Skip remaining bits in current byte and read the length
        this.reader.AlignToByte();
        // The 16-bit length is XORed with a fixed value; the byte alignment above matters because
        // ReadBytes takes whole bytes straight from the stream, not from the bit buffer.
        this.storedLength = this.reader.ReadBits(16) ^ 16632;
        this.trees = null;
        this.endOfBlock = true;
      }
      else if (this.blockType == 2)
      {
        // Fixed Huffman codes
        this.storedLength = 0;
        this.trees = s.ji;
        this.endOfBlock = false;
      }
      else if (this.blockType == 5)
      {
        // Dynamic Huffman codes
        TableEntry[] literalLengths, distances;
        this.ReadDynamicTrees(this.reader, out literalLengths, out distances);
        this.storedLength = 0;
        this.trees = s.js(literalLengths, distances);
        this.endOfBlock = false;
      }

      this.lastPosition = this.reader.bitPosition;
      return true;
    }

    /// <summary>
    /// Writes decoded bytes at offset and returns how many were written; 0 tells Read that the
    /// block has nothing left.
    /// </summary>
    private int ReadBlockData(byte[] buffer, int offset, int count)
    {
      int start = offset;
      if (this.blockType == 1)
      {
        // Handle uncompressed block
        if (this.storedLength > 0)
        {
          int length = Math.Min(count, this.storedLength);
          this.reader.ReadBytes(buffer, offset, length);
          this.window.WriteRange(buffer, offset, length);
          this.storedLength -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!this.endOfBlock)
      {
        // Finishes a match that the previous call had to stop part way through because the
        // caller's buffer was full.
        if (this.copyLength > 0)
        {
          this.CopyMatch(buffer, ref offset, ref count);
        }

        if (count > 0)
        {
          do
          {
            int symbol = DecodeSymbol(this.reader, this.trees.literalTree);
            this.endOfBlock = symbol == 256;
            if (this.endOfBlock)
            {
              // generate an end-of-block signal
              break;
            }

            if (symbol < 256)
            {
              // Each literal goes to the caller's buffer and to the window, so later matches can
              // copy it.
              buffer[offset++] = unchecked((byte)symbol);
              this.window.WriteByte(unchecked((byte)symbol));
              count -= 1;
              continue;
            }

            if (symbol <= 285)
            {
              int length = DecodeLength(this.reader, symbol);
              this.copyDistance = DecodeDistance(this.reader, this.trees.distanceTree);
              // The distance must be 1 to 32768 (window size 32769 minus one) and must not reach
              // back past the first byte produced so far.
              if ((this.copyDistance < 1) || (this.copyDistance > this.window.windowSize - 1) || (this.copyDistance > this.window.totalWritten))
              {
                throw new InvalidDataException("Invalid match distance in compressed data.");
              }
              this.copyLength = length;
              // If count runs out first, the rest of copyLength stays pending and the check at the
              // top of this branch picks it up on the next call.
              this.CopyMatch(buffer, ref offset, ref count);
            }
          } while (count > 0);
        }
      }

      this.lastPosition = this.reader.bitPosition;

      return offset - start;
    }

    private void CopyMatch(byte[] buffer, ref int offset, ref int count)
    {
      int length = Math.Min(this.copyLength, count);

      // The chunk is capped at copyDistance bytes because a match shorter-distanced than its
      // length overlaps its own output; repeating the chunk rebuilds that pattern. Example:
      // distance 3, length 7 gives a 3-byte chunk, the loop writes 3 then 3, and the last copy
      // writes 1.
      byte[] chunk = this.window.CopyFromWindow(this.copyDistance, Math.Min(length, this.copyDistance));
      count -= length;
      this.copyLength -= length;

      while (length > chunk.Length)
      {
        Array.Copy(chunk, 0, buffer, offset, chunk.Length);
        offset += chunk.Length;
        length -= chunk.Length;
        // Each piece goes into the window as well, so a copy resumed later, measured from the new
        // window position, continues the same repeating pattern.
        this.window.WriteRange(chunk, 0, chunk.Length);
      }

      Array.Copy(chunk, 0, buffer, offset, length);
      offset += length;
      this.window.WriteRange(chunk, 0, length);
    }

    /// <summary>
    /// Reads and discards the given number of decompressed bytes.
    /// </summary>
    public bool Skip(int count)
    {
      byte[] buffer = new byte[1024];
      int read;

      // Stops early when Read returns 0, and the method then returns false because bytes were left
      // unread; a count of zero or less returns true at once.
      while ((count > 0) && ((read = this.Read(buffer, 0, Math.Min(1024, count))) > 0))
      {
        count -= read;
      }
      return count <= 0;
    }

    /// <summary>
    /// Reads and discards output until Read returns 0, consuming the rest of the compressed data.
    /// </summary>
    public void Drain()
    {
      byte[] buffer = new byte[1024];
      while (this.Read(buffer, 0, 1024) > 0)
      {
      }
    }

    /// <summary>
    /// Decode the next Huffman code, using the specified tree.
    /// </summary>
    private static int DecodeSymbol(BitReader reader, HuffmanNode node)
    {
      // Walks down one bit at a time, 1 to the right child and 0 to the left, until it reaches a
      // leaf; a missing child or a null tree means the bits match no code, so it throws.
      while ((node != null) && (node.isLeaf == false))
      {
        node = ((reader.ReadBits(1) > 0) ? node.right : node.left);
      }
      if (node == null)
      {
        throw new InvalidDataException("Invalid Huffman code in compressed data.");
      }
      return node.symbol;
    }

    /// <summary>
    /// Decode the next length, using the length symbol.
    /// </summary>
    private static int DecodeLength(BitReader reader, int symbol)
    {
      int lengthBase, extraBits;
      // The length is the base that s.jv gives for the symbol plus an extra-bits value read here,
      // if s.jv gives any extra bits.
      s.jv(symbol, out lengthBase, out extraBits);

      if (extraBits > 0)
      {
        return lengthBase + reader.ReadBits(extraBits);
      }
      return lengthBase;
    }

    /// <summary>
    /// Decode the next distance, using the distance tree.
    /// </summary>
    private static int DecodeDistance(BitReader reader, HuffmanNode tree)
    {
      int symbol = DecodeSymbol(reader, tree);
      // The distance is the s.jm entry for the decoded symbol plus as many extra bits as the s.jn
      // entry for that symbol names.
      int distance = s.jm[symbol];
      int extraBits = s.jn[symbol];

      if (extraBits > 0)
      {
        distance += reader.ReadBits(extraBits);
      }

      return distance;
    }

    private void ReadDynamicTrees(BitReader reader, out TableEntry[] literalLengths, out TableEntry[] distances)
    {
      // Header counts: 5 bits plus 257 literal/length codes, 5 bits plus 1 distance code, 4 bits
      // plus 4 code-length code lengths of 3 bits each.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = s.jj;
      int[] codeLengthLengths = new int[19];

      // Positions come from the s.jj order; entries the header does not list stay 0.
      for (int i = 0; i < codeLengthCount; i++)
      {
        codeLengthLengths[order[i]] = reader.ReadBits(3);
      }

      HuffmanNode codeLengthTree = s.jt(s.jq(codeLengthLengths));
      // Literal and distance lengths are decoded as one sequence, so a repeat code may run from
      // one set into the other; the loops below split them.
      int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

      literalLengths = new TableEntry[literalCount];
      for (int i = 0; i < literalCount; i++)
      {
        literalLengths[i].codeLength = lengths[i];
      }

      s.jr(literalLengths);

      distances = new TableEntry[distanceCount];
      for (int i = 0; i < distanceCount; i++)
      {
        distances[i].codeLength = lengths[i + literalCount];
      }

      s.jr(distances);
    }

    private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int count)
    {
      int[] lengths = new int[count];
      for (int i = 0; i < count; i++)
      {
        int symbol = DecodeSymbol(reader, tree);
        if (symbol < 16)
        {
          lengths[i] = symbol;
        }
        else
        {
          switch (symbol)
          {
            case 16:
              int repeat = reader.ReadBits(2) + 3;
              // Code 16 repeats the previous length 3 to 6 times, so it cannot come first, and no
              // repeat may run past count.
              if ((i == 0) || (i + repeat > count))
              {
                throw new InvalidDataException("Invalid code length repeat in compressed data.");
              }
              for (int j = 0; j < repeat; j++)
              {
                lengths[i + j] = lengths[i - 1];
              }
              // Minus one because the for loop adds one more.
              i += repeat - 1;
              break;
            case 17:
              int shortZeros = reader.ReadBits(3) + 3;
              if (i + shortZeros > count)
              {
                throw new InvalidDataException("Invalid code length repeat in compressed data.");
              }
              // The array starts at zero, so zero runs only move the index. Example: at i = 10,
              // symbol 17 with extra bits 2 gives 5 zeros at 10 to 14, and the next length goes at
              // 15.
              i += shortZeros - 1;
              break;
            case 18:
              int longZeros = reader.ReadBits(7) + 11;
              if (i + longZeros > count)
              {
                throw new InvalidDataException("Invalid code length repeat in compressed data.");
              }
              i += longZeros - 1;
              break;
          }
        }
      }
      return lengths;
    }

    #endregion
  }

  #endregion

  #region Nested type: BitReader

  /// <summary>
  /// Reads bits least significant first: bitBuffer holds loaded bytes, bitsLoaded counts its bits,
  /// bitsUsed counts those consumed, and bitPosition counts every bit handed out or skipped.
  /// </summary>
  private sealed class BitReader
  {
    #region Fields

    private uint bitBuffer;
    private int bitsUsed;
    private int bitsLoaded;
    private Stream stream;
    internal long bitPosition;

    #endregion

    #region Constructors

    internal BitReader(Stream stream)
    {
      this.stream = stream;
    }

    #endregion

    #region Instance Methods

    internal int ReadBits(int count)
    {
      this.bitPosition += count;
      // Only whole bytes are loaded; at end of stream ReadByte returns -1 and the checked cast to
      // uint throws OverflowException.
      for (int needed = count - (this.bitsLoaded - this.bitsUsed); needed > 0; needed -= 8)
      {
        this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitsLoaded;
        this.bitsLoaded += 8;
      }

      // Example: with 8 bits loaded and 5 used, ReadBits(7) loads one more byte at shift 8,
      // returns bits 5 to 11, and then compacts to 4 loaded and 0 used.
      int value = (int)((this.bitBuffer >> this.bitsUsed) & ((1 << count) - 1));
      this.bitsUsed += count;
      if (this.bitsLoaded == this.bitsUsed)
      { // We consumed all of the bits
        this.bitsLoaded = this.bitsUsed = 0;
        this.bitBuffer = 0;
        return value;
      }

      // Dropping consumed bits here keeps bitsUsed below 8 between calls, so fewer than 8 bits are
      // ever left over.
      if (this.bitsUsed >= 8)
      { // clean out complete bytes
        this.bitBuffer = this.bitBuffer >> this.bitsUsed;
        this.bitsLoaded -= this.bitsUsed;
        this.bitsUsed = 0;
      }

      return value;
    }

    /// <summary>
    /// Any leftover bits are the rest of a partly read byte, so dropping them puts the next read on
    /// a byte boundary.
    /// </summary>
    internal void AlignToByte()
    {
      if ((this.bitsLoaded != this.bitsUsed))
      {
        this.bitPosition += (this.bitsLoaded - this.bitsUsed);
      }

      this.bitsLoaded = this.bitsUsed = 0;
      this.bitBuffer = 0;
    }

    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      int read = this.stream.Read(buffer, offset, count);
      // Adds eight bits for each byte the stream actually returned, which may be fewer than count.
      this.bitPosition += read << 3;
    }

    #endregion
  }

  #endregion

  #region Nested type: OutputWindow

  /// <summary>
  /// Circular buffer of recent output; position is where the next byte goes and wraps to 0 at
  /// windowSize.
  /// </summary>
  private sealed class OutputWindow
  {
    #region Fields

    private readonly byte[] buffer;
    private int position;

    #endregion
    #region Constructors

    internal OutputWindow(int size)
    {
      this.windowSize = size;
      this.buffer = new byte[size];
    }

    #endregion

    #region Instance Methods

    internal void WriteByte(byte value)
    {
      this.buffer[position++] = value;
      if (position >= windowSize)
      {
        position = 0;
      }

      this.totalWritten++;
    }

    internal void WriteRange(byte[] data, int offset, int count)
    {
      int tail;
      this.totalWritten += count;

      // A write as large as the window keeps only its last windowSize bytes, starting at position
      // 0.
      if ((count >= this.windowSize))
      {
        Array.Copy(data, offset + count - this.windowSize, this.buffer, 0, this.windowSize);
        this.position = 0;
        return;
      }

      // Example: windowSize 32769, position 32760 and count 20 give head 9 and tail 11, so
      // position becomes 11.
      if (this.position + count > this.windowSize)
      {
        int head = this.windowSize - this.position; // how many do we fill in current buf?
        tail = this.position + count - this.windowSize;
        Array.Copy(data, offset, this.buffer, this.position, head);
        System.Array.Copy(data, offset + head, this.buffer, 0, tail); // rest
        this.position = tail;
      }
      else
      {
        System.Array.Copy(data, offset, this.buffer, this.position, count);
        this.position += count;
        if (this.position == this.windowSize)
        {
          this.position = 0;
        }
      }
    }

    /// <summary>
    /// Returns length bytes starting distance bytes behind position, taking them across the wrap
    /// when needed. Example: position 5, distance 8, length 6 gives fromEnd 3, so 3 bytes come from
    /// the end of the buffer and 3 from its start.
    /// </summary>
    internal byte[] CopyFromWindow(int distance, int length)
    {
      byte[] result = new byte[length];
      if (this.position >= distance)
      {
        Array.Copy(this.buffer, this.position - distance, result, 0, length);
      }
      else
      {
        int fromEnd = distance - this.position;
        if (fromEnd >= length)
        {
          Array.Copy(this.buffer, this.windowSize - fromEnd, result, 0, length);
        }
        else
        {
          Array.Copy(this.buffer, this.windowSize - fromEnd, result, 0, fromEnd);
          Array.Copy(this.buffer, 0, result, fromEnd, length - fromEnd);
        }
      }
      return result;
    }

    #endregion

    internal readonly int windowSize;
    /// <summary>
    /// Counts every byte written, including any that have been overwritten; the Inflater uses it to
    /// reject distances reaching back before the first byte of output.
    /// </summary>
    internal long totalWritten;
  }

  #endregion
}
