/*
 * Decodes a compressed bit stream, made of raw blocks and Huffman-coded blocks, back into bytes.
 * CopyStream wraps the input in an InflateReader and pumps its output to another stream in chunks.
 * InflateReader pulls bits least-significant first through BitReader, reads each block header,
 * then turns symbols into literal bytes or back-references. Every output byte is also written to a
 * SlidingWindow, so later back-references can copy earlier output. Block type, leftover match
 * length and distance, and leftover raw bytes persist between Read calls, so callers may pass
 * buffers of any size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Cyotek.Collections;
using Cyotek.IO;

/// <summary>
/// Growable int list whose capacity starts at 16 and doubles when full, so the 17th Add moves the
/// items into a 32-slot array.
/// </summary>
internal class IntList
{
    private int[] items;

    private int count;

    public int Count => count;

    public int this[int index] => items[index];

    public IntList()
    {
        items = new int[16];
    }

    /// <summary>
    /// Returns the index the value was stored at, which equals the count before the add.
    /// </summary>
    public int Add(int value)
    {
        if (count == items.Length)
        {
            int[] newItems = new int[count * 2];

            Array.Copy(items, 0, newItems, 0, count);

            items = newItems;
        }

        items[count] = value;

        return count++;
    }

    /// <summary>
    /// Returns a new array trimmed to Count, so later adds do not change it.
    /// </summary>
    public int[] ToArray()
    {
        int[] result = new int[count];

        Array.Copy(items, 0, result, 0, count);

        return result;
    }
}

/// <summary>
/// A node with IsLeaf false is walked through Zero or One by the next input bit; a leaf ends the
/// walk and supplies Symbol.
/// </summary>
internal sealed class HuffmanNode
{
    internal bool IsLeaf;

    internal ushort Symbol;

    internal HuffmanNode Zero;

    internal HuffmanNode One;

    public HuffmanNode()
    {
    }
}

/// <summary>
/// Holds the literal/length tree and the distance tree used while decoding one Huffman-coded block.
/// </summary>
internal sealed class DeflateTables
{
    internal HuffmanNode LiteralTree;

    internal HuffmanNode DistanceTree;

    public DeflateTables()
    {
    }
}

internal sealed class Inflater
{
    /// <summary>
    /// Reads decoded data in 81920-byte chunks and writes each chunk to output, stopping at the
    /// first Read that returns zero or less.
    /// </summary>
    public static void CopyStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];

        InflateReader reader = new InflateReader(input);

        while (true)
        {
            int read = reader.Read(buffer, 0, buffer.Length);

            if (read <= 0)
            {
                break;
            }

            output.Write(buffer, 0, read);
        }
    }

    public Inflater()
    {
    }

    /// <summary>
    /// Decoding state lives in fields rather than locals, so a block or a back-reference can span
    /// several Read calls.
    /// </summary>
    public sealed class InflateReader
    {
        private BitReader bitReader;

        private DeflateTables tables;

        /// <summary>
        /// Once a header with this bit set has been read, the next header request reports the end
        /// of the stream.
        /// </summary>
        private bool isFinalBlock;

        private int storedRemaining;

        private long blockStartPosition;

        private long blockEndPosition;

        private bool endOfStream;

        /// <summary>
        /// Bytes of the current back-reference not yet copied because the caller's buffer filled
        /// up; CopyMatch resumes them at the next ReadBlockData.
        /// </summary>
        private int matchLength;

        private bool blockDone;

        private SlidingWindow window;

        /// <summary>
        /// A value of -1 means no block is open and the next Read must read a header first.
        /// </summary>
        private int blockType = -1;

        private int matchDistance = -1;

        public InflateReader(Stream stream)
        {
            bitReader = new BitReader(stream);

            window = new SlidingWindow(32768 + 1);
        }

        /// <summary>
        /// Fills buffer until count bytes are written or the stream ends, opening new blocks as
        /// needed, and returns how many bytes were written.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || endOfStream)
            {
                return 0;
            }

            int total = 0;

            while (total < count)
            {
                while (blockType < 0 && !endOfStream)
                {
                    endOfStream = !ReadBlockHeader();
                }

                if (endOfStream)
                {
                    break;
                }

                int read = ReadBlockData(buffer, offset + total, count - total);

                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    // A block that yields no more bytes is closed, so the next loop pass reads a
                    // fresh header.
                    blockType = -1;
                }
            }

            return total;
        }

        /// <summary>
        /// Returns false only when the previous block was final; otherwise it reads the final flag
        /// and a 3-bit type and prepares that block's state.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (isFinalBlock)
            {
                return false;
            }

            blockStartPosition = bitReader.BitPosition;

            isFinalBlock = bitReader.ReadBits(1) > 0;
            blockType = bitReader.ReadBits(3);

            // Type 5 holds raw bytes: leftover bits are dropped, and a 16-bit length, XORed with a
            // constant, gives the number of bytes to copy as is.
            if (blockType == 5)
            {
                bitReader.AlignToByte();

                int length = bitReader.ReadBits(16) ^ 18797;

                storedRemaining = length;
                tables = null;
                blockDone = true;
            }
            else if (blockType == 4)
            {
                storedRemaining = 0;
                tables = j.dp;
                blockDone = false;
            }
            else if (blockType == 1)
            {
                CodeEntry[] literals;
                CodeEntry[] distances;

                ReadDynamicTables(bitReader, out literals, out distances);

                storedRemaining = 0;
                tables = j.dz(literals, distances);
                blockDone = false;
            }

            blockEndPosition = bitReader.BitPosition;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes added to buffer; a return of zero tells Read the block is
        /// exhausted.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;

            if (blockType == 5)
            {
                if (storedRemaining > 0)
                {
                    int chunk = Math.Min(count, storedRemaining);

                    bitReader.ReadBytes(buffer, offset, chunk);
                    window.Write(buffer, offset, chunk);
                    storedRemaining -= chunk;
                    count -= chunk;
                    offset += chunk;
                }
            }
            else if (!blockDone)
            {
                // Finish a back-reference left over from the previous call before decoding new
                // symbols.
                if (matchLength > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }

                if (count > 0)
                {
                    do
                    {
                        int symbol = DecodeSymbol(bitReader, tables.LiteralTree);
                        // Symbol 256 ends the block; blockDone makes later calls return zero so
                        // Read moves on to the next header.
                        blockDone = symbol == 256;

                        if (blockDone)
                        {
                            break;
                        }

                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count -= 1;
                            continue;
                        }

                        // Symbols 257 to 285 start a back-reference: a length from extra bits,
                        // then a distance decoded from the distance tree.
                        if (symbol <= 285)
                        {
                            int length = DecodeLength(bitReader, symbol);
                            int distance = DecodeDistance(bitReader, tables.DistanceTree);

                            matchDistance = distance;
                            matchLength = length;

                            CopyMatch(buffer, ref offset, ref count);
                        }
                    }
                    while (count > 0);
                }
            }

            blockEndPosition = bitReader.BitPosition;
            return offset - start;
        }

        /// <summary>
        /// When the length exceeds the distance, the copied history repeats as a pattern. Example:
        /// the window ends with "ab", distance 2, length 5, so history is "ab", the loop writes
        /// "ab" twice, and the tail writes "a", giving "ababa". Only as many bytes as the buffer
        /// can hold are copied; matchLength keeps the remainder.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(matchLength, count);
            byte[] history = window.CopyBack(matchDistance, Math.Min(length, matchDistance));

            count = count - length;
            matchLength -= length;

            while (length > history.Length)
            {
                Array.Copy(history, 0, buffer, offset, history.Length);
                offset = offset + history.Length;
                length -= history.Length;
                window.Write(history, 0, history.Length);
            }

            Array.Copy(history, 0, buffer, offset, length);
            offset = offset + length;
            window.Write(history, 0, length);
        }

        /// <summary>
        /// Discards up to count decoded bytes in 1024-byte steps and returns true only if all of
        /// them were available.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];

            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }

            return count <= 0;
        }

        /// <summary>
        /// Reads and discards everything up to the end of the stream.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];

            do
            {
            }
            while (Read(buffer, 0, 1024) > 0);
        }

        /// <summary>
        /// Walks from the root, taking One for a 1 bit and Zero for a 0 bit, until a leaf is
        /// reached.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
            }

            return node.Symbol;
        }

        /// <summary>
        /// The result is baseLength plus extraBits more bits read as an unsigned number; with no
        /// extra bits the base stands alone.
        /// </summary>
        private static int DecodeLength(BitReader reader, int symbol)
        {
            int baseLength, extraBits;
            j.ec(symbol, out baseLength, out extraBits);

            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }

            return baseLength;
        }

        /// <summary>
        /// Both arrays are indexed by the decoded distance symbol, giving a base value and the
        /// number of extra bits to add to it.
        /// </summary>
        private static int DecodeDistance(BitReader reader, HuffmanNode tree)
        {
            int symbol = DecodeSymbol(reader, tree);
            int baseDistance = j.dt[symbol];
            int extraBits = j.du[symbol];

            if (extraBits <= 0)
            {
                return baseDistance;
            }

            return baseDistance + reader.ReadBits(extraBits);
        }

        /// <summary>
        /// Counts come first: 5 bits plus 257 literal/length codes, 5 bits plus 1 distance codes,
        /// and 4 bits plus 4 code-length codes.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out CodeEntry[] literals, out CodeEntry[] distances)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = j.dq;
            int[] codeLengths = new int[19];

            // Each 3-bit length is stored at the index given by order; slots that are not read
            // stay zero.
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }

            HuffmanNode codeLengthTree = j.ea(j.dx(codeLengths));
            // Literal and distance lengths are decoded as one run, then split at literalCount.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literals = new CodeEntry[literalCount];

            for (int i = 0; i < literalCount; i++)
            {
                literals[i].Value = lengths[i];
            }

            j.dy(literals);

            distances = new CodeEntry[distanceCount];

            for (int i = 0; i < distanceCount; i++)
            {
                distances[i].Value = lengths[i + literalCount];
            }

            j.dy(distances);
        }

        /// <summary>
        /// Symbols 0 to 15 are lengths themselves; 16, 17 and 18 repeat a value, and the i +=
        /// repeat - 1 plus the loop's i++ advances past the whole run.
        /// </summary>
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
                else if (symbol == 16)
                {
                    // Symbol 16 copies the previous length 3 to 6 times.
                    int repeat = reader.ReadBits(2) + 3;

                    for (int k = 0; k < repeat; k++)
                    {
                        lengths[i + k] = lengths[i - 1];
                    }

                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    // Symbols 17 and 18 skip 3 to 10 or 11 to 138 entries, which stay zero because
                    // a new int array starts zeroed.
                    int repeat = reader.ReadBits(3) + 3;
                    i += repeat - 1;
                }
                else if (symbol == 18)
                {
                    int repeat = reader.ReadBits(7) + 11;
                    i += repeat - 1;
                }
            }

            return lengths;
        }
    }

    /// <summary>
    /// Holds read-ahead bits in a uint; bits are taken from the low end first.
    /// </summary>
    private sealed class BitReader
    {
        private uint buffer;

        private int bitOffset;

        private int bitCount;

        private Stream stream;

        internal long BitPosition;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Reads just enough whole bytes to cover count bits, so at most 7 unread bits remain
        /// afterwards. Example: 3 bits left and ReadBits(6) loads one byte; bitOffset becomes 11,
        /// and the buffer shifts down, leaving 5 bits at offset 0.
        /// </summary>
        internal int ReadBits(int count)
        {
            BitPosition += count;

            for (int needed = count - (bitCount - bitOffset); needed > 0; needed -= 8)
            {
                // ReadByte returns -1 at end of stream, and the checked cast then throws
                // OverflowException.
                buffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
            }

            int result = (int)(buffer >> bitOffset) & ((1 << count) - 1);
            bitOffset += count;

            // When every buffered bit is used, the state resets so the next read starts on a byte
            // boundary.
            if (bitCount == bitOffset)
            {
                bitCount = (bitOffset = 0);
                buffer = 0u;
                return result;
            }

            if (bitOffset >= 8)
            {
                buffer >>= bitOffset;
                bitCount -= bitOffset;
                bitOffset = 0;
            }

            return result;
        }

        /// <summary>
        /// Drops the unread bits of the current byte so that ReadBytes can read whole bytes
        /// straight from the stream.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitOffset)
            {
                BitPosition += bitCount - bitOffset;
            }

            bitCount = (bitOffset = 0);
            buffer = 0u;
        }

        /// <summary>
        /// BitPosition advances by eight per byte actually returned by the stream.
        /// </summary>
        internal void ReadBytes(byte[] data, int offset, int count)
        {
            int read = stream.Read(data, offset, count);
            BitPosition += read << 3;
        }
    }

    /// <summary>
    /// Circular buffer of recent output, where position is the next slot to write.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] buffer;

        private int position;

        internal int Size;

        internal long TotalWritten;

        internal SlidingWindow(int size)
        {
            Size = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[position++] = value;

            if (position >= Size)
            {
                position = 0;
            }

            TotalWritten++;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            TotalWritten += count;

            // A write at least as long as the window keeps only its last Size bytes and restarts
            // at slot 0.
            if (count >= Size)
            {
                Array.Copy(data, offset + count - Size, buffer, 0, Size);
                position = 0;
                return;
            }

            // Split across the end. Example: Size 10, position 8, count 5 writes 2 bytes at slots
            // 8 and 9 and 3 bytes at slots 0 to 2, leaving position 3.
            if (position + count > Size)
            {
                int first = Size - position;
                int rest = position + count - Size;

                Array.Copy(data, offset, buffer, position, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }

            Array.Copy(data, offset, buffer, position, count);
            position += count;

            if (position == Size)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes before position. Example: Size 10, position
        /// 3, distance 5 gives wrapped 2, so a length of 4 takes slots 8 and 9, then slots 0 and 1.
        /// </summary>
        internal byte[] CopyBack(int distance, int length)
        {
            byte[] result = new byte[length];

            if (position >= distance)
            {
                Array.Copy(buffer, position - distance, result, 0, length);
                return result;
            }

            int wrapped = distance - position;

            if (wrapped >= length)
            {
                Array.Copy(buffer, Size - wrapped, result, 0, length);
                return result;
            }

            Array.Copy(buffer, Size - wrapped, result, 0, wrapped);
            Array.Copy(buffer, 0, result, wrapped, length - wrapped);

            return result;
        }
    }
}

/// <summary>
/// ReadDynamicTables fills Value with each symbol's code length before passing the array on.
/// </summary>
internal struct CodeEntry
{
    public int Code;

    public int Value;
}
