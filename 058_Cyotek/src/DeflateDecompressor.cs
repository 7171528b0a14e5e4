/*
 * Decompresses a Huffman-coded stream made of stored blocks and blocks of literal and
 * back-reference symbols, copying the result from one Stream to another. CopyDecompressed pulls
 * 81920-byte chunks from an InflateState until it returns 0. InflateState reads a block header,
 * then fills caller buffers from that block, and resets blockType to -1 when a block yields
 * nothing so the next header gets read. All bit-level input goes through one BitReader, and every
 * output byte is also written to a SlidingWindow so later matches can copy earlier output.
 */
using System;
using System.IO;

internal sealed class DeflateDecompressor
{
    /// <summary>
    /// Neither stream is flushed or closed here; input is read from its current position.
    /// </summary>
    public static void CopyDecompressed(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        InflateState state = new InflateState(input);

        while (true)
        {
            int read = state.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }

            output.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// Keeps decoding state between Read calls, so a match or stored block cut short by a full
    /// buffer resumes on the next call.
    /// </summary>
    public sealed class InflateState
    {
        /// <summary>
        /// Values compared with the 3-bit type field that ReadBlockHeader reads after the
        /// final-block flag.
        /// </summary>
        private const int StoredBlockType = 5;
        private const int FixedBlockType = 6;
        private const int DynamicBlockType = 2;
        /// <summary>
        /// Literal/length symbol that ends a compressed block; symbols below it are literal bytes.
        /// </summary>
        private const int EndOfBlock = 256;

        private readonly BitReader reader;
        private readonly SlidingWindow window = new SlidingWindow(32769);
        private HuffmanTree tree;
        private bool isFinalBlock;
        /// <summary>
        /// Bytes still to copy from the current stored block.
        /// </summary>
        private int storedRemaining;
        /// <summary>
        /// Bit offsets taken from the reader: where the current header began and where decoding
        /// last stopped.
        /// </summary>
        private long blockStart;
        private long position;
        private bool isEndOfStream;
        /// <summary>
        /// Bytes of the current back-reference not yet written because the caller's buffer filled;
        /// CopyMatch resumes from matchDistance.
        /// </summary>
        private int matchRemaining;
        /// <summary>
        /// Set on EndOfBlock, and for stored blocks, which ReadBlock handles through
        /// storedRemaining instead.
        /// </summary>
        private bool isBlockDone;
        /// <summary>
        /// -1 means no block is active and a header must be read next.
        /// </summary>
        private int blockType = -1;
        private int matchDistance = -1;

        public InflateState(Stream input)
        {
            reader = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, crossing block boundaries as needed; returns fewer only when
        /// the data ends, and 0 for a count of 0 or after the end.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || isEndOfStream)
            {
                return 0;
            }

            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only once the block flagged final has been
                // consumed, so isEndOfStream stays set for good.
                while (blockType < 0 && !isEndOfStream)
                {
                    isEndOfStream = !ReadBlockHeader();
                }

                if (isEndOfStream)
                {
                    break;
                }

                int read = ReadBlock(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    // A block that produces nothing is finished, so the next pass reads a new
                    // header.
                    blockType = -1;
                }
            }

            return total;
        }

        /// <summary>
        /// Reads the final flag (1 bit) and type (3 bits), then the block's own setup; returns
        /// false without reading anything when the previous block was final.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (isFinalBlock)
            {
                return false;
            }

            blockStart = reader.position;
            isFinalBlock = reader.ReadBits(1) > 0;
            blockType = reader.ReadBits(3);

            if (blockType == StoredBlockType)
            {
                // Stored data starts on a byte boundary; its 16-bit length is XORed with a fixed
                // constant before use.
                reader.AlignToByte();
                storedRemaining = reader.ReadBits(16) ^ 0x545A;
                tree = null;
                // Setting isBlockDone keeps ReadBlock's symbol-decoding path from running for this
                // block.
                isBlockDone = true;
            }
            else if (blockType == FixedBlockType)
            {
                storedRemaining = 0;
                tree = m.dy;
                isBlockDone = false;
            }
            else if (blockType == DynamicBlockType)
            {
                HuffmanEntry[] literalCodes;
                HuffmanEntry[] distanceCodes;

                // The block's code lengths are read from the stream before its tree is set.
                ReadDynamicTables(reader, out literalCodes, out distanceCodes);
                storedRemaining = 0;
                tree = m.ei(literalCodes, distanceCodes);
                isBlockDone = false;
            }

            position = reader.position;
            return true;
        }

        /// <summary>
        /// Writes up to count bytes of the current block at offset and returns how many; 0 means
        /// the block has nothing more, which Read treats as its end.
        /// </summary>
        private int ReadBlock(byte[] buffer, int offset, int count)
        {
            int start = offset;

            if (blockType == StoredBlockType)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    // Stored bytes bypass the bit buffer but still enter the window, so later
                    // matches can refer to them.
                    reader.ReadRaw(buffer, offset, length);
                    window.Write(buffer, offset, length);
                    storedRemaining -= length;
                    offset += length;
                }
            }
            else if (!isBlockDone)
            {
                // A match left over from the previous call is finished before new symbols are
                // decoded.
                if (matchRemaining > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }

                while (count > 0)
                {
                    int symbol = DecodeSymbol(reader, tree.LiteralRoot);
                    // EndOfBlock stops the loop; with isBlockDone set, the next call returns 0.
                    isBlockDone = symbol == EndOfBlock;
                    if (isBlockDone)
                    {
                        break;
                    }

                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        // A length symbol is always followed by a distance symbol decoded with the
                        // distance tree.
                        int length = ReadLength(reader, symbol);
                        int distance = ReadDistance(reader, tree.DistanceRoot);
                        // The distance must fall inside both the window and the output so far;
                        // e.g. after 100 output bytes a distance of 150 throws.
                        if (distance <= 0 || distance > window.size || distance > window.totalWritten)
                        {
                            throw new InvalidDataException("Invalid match distance in compressed data.");
                        }

                        matchDistance = distance;
                        matchRemaining = length;
                        // CopyMatch may copy only part of the match when the buffer fills; the
                        // rest stays in matchRemaining.
                        CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }

            position = reader.position;
            return offset - start;
        }

        /// <summary>
        /// Copies min(matchRemaining, count) bytes from matchDistance back. When the distance is
        /// shorter than the length, source holds only distance bytes and is repeated: distance 2
        /// over "ab" with length 5 copies ab, ab, a, giving "ababa".
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(matchRemaining, count);
            // Asking for at most matchDistance bytes means ReadBack only reads bytes already in
            // the window.
            byte[] source = window.ReadBack(matchDistance, Math.Min(length, matchDistance));
            count -= length;
            matchRemaining -= length;

            while (length > source.Length)
            {
                Array.Copy(source, 0, buffer, offset, source.Length);
                offset += source.Length;
                length -= source.Length;
                // Each copied piece also enters the window, keeping it in step with the output for
                // later matches.
                window.Write(source, 0, source.Length);
            }

            Array.Copy(source, 0, buffer, offset, length);
            offset += length;
            window.Write(source, 0, length);
        }

        /// <summary>
        /// Decodes and discards count bytes through Read in 1024-byte steps; returns false if the
        /// data ends first.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] scratch = new byte[1024];
            int read;

            while (count > 0 && (read = Read(scratch, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }

            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything left, until Read returns 0.
        /// </summary>
        public void Drain()
        {
            byte[] scratch = new byte[1024];

            while (Read(scratch, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks from node one bit at a time, 1 to One and 0 to Zero, until a leaf, and returns its
        /// symbol.
        /// </summary>
        private static int DecodeSymbol(BitReader bitReader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = bitReader.ReadBits(1) > 0 ? node.One : node.Zero;
            }

            return node.Symbol;
        }

        /// <summary>
        /// Returns length plus extraBits further input bits, both given as out values for symbol;
        /// with length 13, extraBits 1 and a read bit of 1 the result is 14.
        /// </summary>
        private static int ReadLength(BitReader bitReader, int symbol)
        {
            int length;
            int extraBits;

            m.el(symbol, out length, out extraBits);
            if (extraBits > 0)
            {
                return length + bitReader.ReadBits(extraBits);
            }

            return length;
        }

        /// <summary>
        /// Decodes a distance symbol and uses it to index m.ec and m.ed; when the m.ed entry is
        /// positive, that many further bits are read and added to the m.ec entry.
        /// </summary>
        private static int ReadDistance(BitReader bitReader, HuffmanNode root)
        {
            int symbol = DecodeSymbol(bitReader, root);
            int distance = m.ec[symbol];
            int extraBits = m.ed[symbol];

            if (extraBits > 0)
            {
                return distance + bitReader.ReadBits(extraBits);
            }

            return distance;
        }

        /// <summary>
        /// The header gives 257-288 literal lengths, 1-32 distance lengths and 4-19 code-length
        /// lengths.
        /// </summary>
        private void ReadDynamicTables(BitReader bitReader, out HuffmanEntry[] literalCodes, out HuffmanEntry[] distanceCodes)
        {
            int literalCount = bitReader.ReadBits(5) + 257;
            int distanceCount = bitReader.ReadBits(5) + 1;
            int codeLengthCount = bitReader.ReadBits(4) + 4;
            int[] order = m.dz;
            int[] codeLengthLengths = new int[19];

            for (int i = 0; i < codeLengthCount; i++)
            {
                // Each 3-bit length goes to slot order[i]; slots not reached keep length 0.
                codeLengthLengths[order[i]] = bitReader.ReadBits(3);
            }

            HuffmanNode codeLengthTree = m.ej(m.eg(codeLengthLengths));
            // Literal and distance lengths are read as one sequence, so a repeat may run from the
            // last literal lengths into the first distance lengths; e.g. literalCount 260 and
            // distanceCount 3 read 263 values, split 260 and 3 below.
            int[] lengths = ReadCodeLengths(bitReader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new HuffmanEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].Length = lengths[i];
            }
            m.eh(literalCodes);

            distanceCodes = new HuffmanEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            m.eh(distanceCodes);
        }

        /// <summary>
        /// Symbols 0-15 are lengths themselves, 16 repeats the previous length 3-6 times, and 17
        /// and 18 leave 3-10 and 11-138 entries at 0, the array's initial value. A repeat that
        /// would run past count throws InvalidDataException.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader bitReader, HuffmanNode root, int count)
        {
            int[] lengths = new int[count];

            for (int i = 0; i < count; i++)
            {
                int symbol = DecodeSymbol(bitReader, root);

                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = bitReader.ReadBits(2) + 3;
                    // Symbol 16 needs an earlier length to copy, so it is rejected at i 0.
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }

                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // The loop's own increment covers the last entry: at i 5 with repeat 5,
                    // entries 5-9 are filled, i becomes 9, then 10.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int repeat = bitReader.ReadBits(3) + 3;
                    if (i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }

                    i += repeat - 1;
                }
                else if (symbol == 18)
                {
                    int repeat = bitReader.ReadBits(7) + 11;
                    if (i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat in compressed data.");
                    }

                    i += repeat - 1;
                }
            }

            return lengths;
        }
    }

    /// <summary>
    /// Serves bits least significant first from a 32-bit buffer filled one stream byte at a time;
    /// position counts bits consumed, including those AlignToByte drops.
    /// </summary>
    private sealed class BitReader
    {
        private uint buffer;
        private int bitIndex;
        private int bitCount;
        private Stream stream;
        internal long position;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        internal int ReadBits(int count)
        {
            position += count;

            // Pulls whole bytes until count bits are buffered past bitIndex, each byte placed
            // above the bits already held.
            for (int needed = count - (bitCount - bitIndex); needed > 0; needed -= 8)
            {
                // At end of stream ReadByte returns -1, and the checked cast then throws
                // OverflowException.
                buffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
            }

            // E.g. bitIndex 3, bitCount 8, count 7: one byte is added (bitCount 16), bits 3-9 are
            // returned, and the shift below leaves bitCount 6, bitIndex 0.
            int result = (int)(buffer >> bitIndex) & ((1 << count) - 1);
            bitIndex += count;

            if (bitCount == bitIndex)
            {
                bitCount = bitIndex = 0;
                buffer = 0u;
                return result;
            }

            // Consumed whole bytes are shifted out so bitIndex stays below 8 and spent bits do not
            // build up in the buffer.
            if (bitIndex >= 8)
            {
                buffer >>= bitIndex;
                bitCount -= bitIndex;
                bitIndex = 0;
            }

            return result;
        }

        /// <summary>
        /// Discards every buffered bit, counting them in position, so the next read starts at a
        /// fresh stream byte.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitIndex)
            {
                position += bitCount - bitIndex;
            }

            bitCount = bitIndex = 0;
            buffer = 0u;
        }

        /// <summary>
        /// Reads bytes straight from the stream, bypassing the bit buffer; position grows by 8 per
        /// byte actually read, which Stream.Read may make fewer than count.
        /// </summary>
        internal void ReadRaw(byte[] data, int offset, int count)
        {
            int read = stream.Read(data, offset, count);
            position += read << 3;
        }
    }

    /// <summary>
    /// Circular buffer of the last size bytes written; index is the next write slot and
    /// totalWritten counts every byte ever written.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] buffer;
        private int index;
        internal int size;
        internal long totalWritten;

        internal SlidingWindow(int size)
        {
            this.size = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[index++] = value;
            if (index >= size)
            {
                index = 0;
            }

            totalWritten++;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            totalWritten += count;

            // A write at least as large as the window keeps only its last size bytes, starting at
            // slot 0.
            if (count >= size)
            {
                Array.Copy(data, offset + count - size, buffer, 0, size);
                index = 0;
                return;
            }

            // E.g. size 10, index 8, count 5 puts 2 bytes at slots 8-9 and 3 at 0-2, leaving index
            // 3.
            if (index + count > size)
            {
                int firstPart = size - index;
                int secondPart = index + count - size;
                Array.Copy(data, offset, buffer, index, firstPart);
                Array.Copy(data, offset + firstPart, buffer, 0, secondPart);
                index = secondPart;
                return;
            }

            Array.Copy(data, offset, buffer, index, count);
            index += count;
            if (index == size)
            {
                index = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes behind index; CopyMatch keeps length at
        /// most distance, and ReadBlock keeps distance at most size.
        /// </summary>
        internal byte[] ReadBack(int distance, int length)
        {
            byte[] result = new byte[length];

            if (index >= distance)
            {
                Array.Copy(buffer, index - distance, result, 0, length);
                return result;
            }

            // The start lies before slot 0 and is taken from the array's end: size 10, index 3,
            // distance 5, length 4 reads slots 8-9, then 0-1.
            int tail = distance - index;
            if (tail >= length)
            {
                Array.Copy(buffer, size - tail, result, 0, length);
            }
            else
            {
                Array.Copy(buffer, size - tail, result, 0, tail);
                Array.Copy(buffer, 0, result, tail, length - tail);
            }

            return result;
        }
    }
}
