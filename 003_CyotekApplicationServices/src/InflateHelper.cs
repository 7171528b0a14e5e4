/*
 * Decompresses a DEFLATE-style bit stream. CopyTo pulls decoded bytes from an Inflater into an
 * output stream, and the Inflater alternates between parsing a block header and decoding that
 * block's data. A BitReader supplies bits from the input least-significant first, Huffman trees
 * from HuffmanTables turn bits into literal, length and distance symbols, and a SlidingWindow
 * keeps recent output so back-references can be copied. Inflater state persists between Read
 * calls, so one match or stored block may span several caller buffers.
 */
using System;
using System.IO;

internal sealed class InflateHelper
{
    public static void CopyTo(Stream input, Stream output)
    {
        // Output is written in chunks of up to 81920 bytes; a Read result of zero or less means
        // the final block is exhausted.
        byte[] buffer = new byte[81920];
        Inflater inflater = new Inflater(input);
        while (true)
        {
            int read = inflater.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            output.Write(buffer, 0, read);
        }
    }

    public sealed class Inflater
    {
        /// <summary>
        /// Block type codes come from the 4 bits that follow the final-block bit; any other value
        /// makes ReadBlockHeader throw InvalidDataException.
        /// </summary>
        private const int StoredBlock = 9;
        private const int FixedBlock = 11;
        private const int DynamicBlock = 7;
        /// <summary>
        /// A stored block's 16-bit length is XORed with this value to get its byte count.
        /// </summary>
        private const int StoredLengthKey = 5464;

        private BitReader _reader;

        private HuffmanTables _tables;

        private bool _isFinalBlock;

        /// <summary>
        /// Bytes of the current stored block not yet copied out.
        /// </summary>
        private int _storedRemaining;

        private long _blockStart;

        private long _blockEnd;

        private bool _finished;

        /// <summary>
        /// Together with _copyDistance this holds a back-reference that did not fit in the caller's
        /// buffer, so the next Read finishes it before decoding another symbol.
        /// </summary>
        private int _copyRemaining;

        /// <summary>
        /// Set once symbol 256 ends a Huffman block; ReadBlockData then yields nothing, which makes
        /// Read reset _blockType.
        /// </summary>
        private bool _endOfBlock;

        /// <summary>
        /// Back-references reaching further than these 32769 bytes, or than the bytes produced so
        /// far, are rejected.
        /// </summary>
        private SlidingWindow _window = new SlidingWindow(32769);

        /// <summary>
        /// -1 means no block is open and a header must be read before more data.
        /// </summary>
        private int _blockType = -1;

        private int _copyDistance = -1;

        public Inflater(Stream input)
        {
            this._reader = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, crossing block boundaries as needed, and returns fewer only
        /// when the stream is finished; returns 0 for a zero count or once the final block has been
        /// drained.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || this._finished)
            {
                return 0;
            }

            int total = 0;
            while (total < count)
            {
                while (this._blockType < 0 && !this._finished)
                {
                    // ReadBlockHeader returns false only after the final block has been consumed,
                    // which ends the stream.
                    this._finished = !this.ReadBlockHeader();
                }

                if (this._finished)
                {
                    break;
                }

                int read = this.ReadBlockData(buffer, offset + total, count - total);
                // Zero bytes means the current block is drained, so the next pass through the loop
                // reads a fresh header.
                if (read <= 0)
                {
                    this._blockType = -1;
                }
                else
                {
                    total += read;
                }
            }

            return total;
        }

        private bool ReadBlockHeader()
        {
            // The final-block flag from the previous header means no block follows.
            if (this._isFinalBlock)
            {
                return false;
            }

            this._blockStart = this._reader.TotalBits;
            this._isFinalBlock = this._reader.ReadBits(1) > 0;
            this._blockType = this._reader.ReadBits(4);

            if (this._blockType == StoredBlock)
            {
                // Stored data starts on a byte boundary, so any leftover bits are dropped before
                // the length is read.
                this._reader.AlignToByte();
                int length = this._reader.ReadBits(16) ^ StoredLengthKey;
                this._storedRemaining = length;
                this._tables = null;
                // A stored block has no Huffman tables; ReadBlockData picks its branch by block
                // type and copies raw bytes until _storedRemaining is zero.
                this._endOfBlock = true;
            }
            else if (this._blockType == FixedBlock)
            {
                this._storedRemaining = 0;
                // Fixed blocks take their tables from h.fw; nothing is read from the stream for
                // them.
                this._tables = h.fw;
                this._endOfBlock = false;
            }
            else if (this._blockType == DynamicBlock)
            {
                HuffmanCode[] literalCodes;
                HuffmanCode[] distanceCodes;
                // Dynamic blocks carry their own code lengths, which are read here and passed to
                // h.gg to obtain the block's tables.
                this.ReadDynamicTables(this._reader, out literalCodes, out distanceCodes);
                this._storedRemaining = 0;
                this._tables = h.gg(literalCodes, distanceCodes);
                this._endOfBlock = false;
            }
            else
            {
                throw new InvalidDataException();
            }

            this._blockEnd = this._reader.TotalBits;
            return true;
        }

        /// <summary>
        /// Returns how many bytes it wrote into buffer from offset; 0 means the block has nothing
        /// left. Stored blocks copy raw input, while Huffman blocks first finish any pending match,
        /// then decode symbols until count is used up or the end-of-block symbol appears.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;

            if (this._blockType == StoredBlock)
            {
                if (this._storedRemaining > 0)
                {
                    int length = Math.Min(count, this._storedRemaining);
                    this._reader.ReadBytes(buffer, offset, length);
                    // Every output byte also goes into the window so later blocks can reference
                    // it.
                    this._window.Write(buffer, offset, length);
                    this._storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!this._endOfBlock)
            {
                if (this._copyRemaining > 0)
                {
                    this.CopyMatch(buffer, ref offset, ref count);
                }

                if (count > 0)
                {
                    do
                    {
                        int symbol = DecodeSymbol(this._reader, this._tables.Literals);
                        // Symbol 256 ends the block, values below 256 are literal bytes, and 257
                        // to 285 start a length/distance back-reference.
                        this._endOfBlock = symbol == 256;
                        if (this._endOfBlock)
                        {
                            break;
                        }

                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            this._window.WriteByte((byte)symbol);
                            count--;
                            continue;
                        }

                        if (symbol <= 285)
                        {
                            int length = DecodeLength(this._reader, symbol);
                            int distance = DecodeDistance(this._reader, this._tables.Distances);
                            // A distance must be at least 1 and reach no further back than the
                            // window size or the number of bytes decoded so far; otherwise the
                            // data is invalid.
                            if (distance <= 0 || distance > this._window.Size || distance > this._window.Total)
                            {
                                throw new InvalidDataException();
                            }
                            this._copyDistance = distance;
                            this._copyRemaining = length;
                            // The match may be copied only partly if the buffer fills; the rest
                            // stays in _copyRemaining for the next call.
                            this.CopyMatch(buffer, ref offset, ref count);
                        }
                    } while (count > 0);
                }
            }

            this._blockEnd = this._reader.TotalBits;
            return offset - start;
        }

        /// <summary>
        /// Copies the smaller of _copyRemaining and count bytes of the current back-reference into
        /// buffer and the window, advancing offset and reducing count. When the distance is shorter
        /// than the length, the fetched slice repeats: with distance 2 and length 5 the two bytes
        /// are written twice, then the first once more, giving the overlapping run.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(this._copyRemaining, count);
            // Only distance bytes lie behind the current position, so the fetch is capped there.
            byte[] data = this._window.GetBytes(this._copyDistance, Math.Min(length, this._copyDistance));
            count -= length;
            this._copyRemaining -= length;

            while (length > data.Length)
            {
                Array.Copy(data, 0, buffer, offset, data.Length);
                offset += data.Length;
                length -= data.Length;
                this._window.Write(data, 0, data.Length);
            }

            Array.Copy(data, 0, buffer, offset, length);
            offset += length;
            this._window.Write(data, 0, length);
        }

        /// <summary>
        /// Decodes and discards up to count bytes in chunks of 1024; returns true when all were
        /// skipped and false if the stream ended first.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything left until Read returns 0.
        /// </summary>
        public void SkipToEnd()
        {
            byte[] buffer = new byte[1024];
            while (this.Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the tree one bit at a time, 1 to One and 0 to Zero, until it reaches a leaf; a
        /// missing child or a null tree means the bits match no code, and InvalidDataException is
        /// thrown.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.One : node.Zero;
            }
            if (node == null)
            {
                throw new InvalidDataException();
            }
            return node.Symbol;
        }

        /// <summary>
        /// h.gj gives a base length and an extra-bit count for the symbol; the extra bits read next
        /// are added to the base.
        /// </summary>
        private static int DecodeLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            h.gj(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        /// <summary>
        /// Decodes a distance code from the tree, then adds the number of extra bits given by h.gb
        /// for that code to the base in h.ga.
        /// </summary>
        private static int DecodeDistance(BitReader reader, HuffmanNode tree)
        {
            int code = DecodeSymbol(reader, tree);
            int baseDistance = h.ga[code];
            int extraBits = h.gb[code];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            int extra = reader.ReadBits(extraBits);
            return baseDistance + extra;
        }

        /// <summary>
        /// Reads a dynamic block's header: counts of literal/length codes (257 to 288), distance
        /// codes (1 to 32) and code-length codes (4 to 19), then the code-length code lengths in
        /// the order given by h.fx. Those lengths decode one combined run, which is split into the
        /// literal and distance arrays and passed to h.gf.
        /// </summary>
        private void ReadDynamicTables(BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = h.fx;
            // Code-length codes the header does not list keep length 0.
            int[] codeLengthLengths = new int[19];

            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[order[i]] = reader.ReadBits(3);
            }

            HuffmanNode codeLengthTree = h.gh(h.ge(codeLengthLengths));
            // Literal and distance lengths are decoded as one sequence, so a repeat may run from
            // the literal part into the distance part.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new HuffmanCode[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].Length = lengths[i];
            }
            h.gf(literalCodes);

            distanceCodes = new HuffmanCode[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            h.gf(distanceCodes);
        }

        /// <summary>
        /// Symbols 0 to 15 are lengths as they stand, 16 repeats the previous length 3 to 6 times,
        /// and 17 and 18 leave 3 to 10 or 11 to 138 entries at zero. For example, 18 with extra
        /// bits 5 gives repeat 16: i advances by 15 plus the loop increment, and the new array
        /// already holds zeros there.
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
                    int repeat = reader.ReadBits(2) + 3;
                    // A repeat needs a previous length and must fit within count.
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException();
                    }
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // The loop's own increment covers the last repeated entry.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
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
    /// Bytes are appended above the bits already buffered, and _bitPosition marks how many of them
    /// have been consumed; TotalBits counts every bit handed out or skipped.
    /// </summary>
    private sealed class BitReader
    {
        private uint _bits;
        private int _bitPosition;
        private int _bitCount;
        private Stream _stream;
        internal long TotalBits;

        internal BitReader(Stream stream)
        {
            this._stream = stream;
        }

        /// <summary>
        /// Example from an empty buffer: ReadBits(3) loads one byte, returns its low 3 bits and
        /// leaves position 3 of 8. ReadBits(7) then needs 2 more bits, loads a second byte above
        /// the first and returns bits 3 to 9; because position 10 passes 8, the buffer shifts down
        /// to 6 unread bits at position 0.
        /// </summary>
        internal int ReadBits(int count)
        {
            this.TotalBits += count;
            for (int needed = count - (this._bitCount - this._bitPosition); needed > 0; needed -= 8)
            {
                // At end of input ReadByte gives -1, and the checked cast to uint throws
                // OverflowException.
                this._bits |= checked((uint)this._stream.ReadByte()) << this._bitCount;
                this._bitCount += 8;
            }

            int result = (int)(this._bits >> this._bitPosition) & ((1 << count) - 1);
            this._bitPosition += count;

            // A fully consumed buffer is reset so the next read starts from a fresh byte.
            if (this._bitCount == this._bitPosition)
            {
                this._bitCount = this._bitPosition = 0;
                this._bits = 0;
                return result;
            }

            if (this._bitPosition >= 8)
            {
                this._bits >>= this._bitPosition;
                this._bitCount -= this._bitPosition;
                this._bitPosition = 0;
            }

            return result;
        }

        /// <summary>
        /// Drops any unread buffered bits and counts them in TotalBits, so the next read starts on
        /// a new input byte.
        /// </summary>
        internal void AlignToByte()
        {
            if (this._bitCount != this._bitPosition)
            {
                this.TotalBits += this._bitCount - this._bitPosition;
            }
            this._bitCount = this._bitPosition = 0;
            this._bits = 0;
        }

        /// <summary>
        /// Reads straight from the stream and ignores buffered bits, so it comes after AlignToByte.
        /// </summary>
        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int read = this._stream.Read(buffer, offset, count);
            this.TotalBits += read << 3;
        }
    }

    /// <summary>
    /// Circular buffer of the most recent Size output bytes: _position is where the next byte goes,
    /// and Total counts every byte ever written, which the distance check uses.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] _buffer;
        private int _position;
        internal int Size;
        internal long Total;

        internal SlidingWindow(int size)
        {
            this.Size = size;
            this._buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            this._buffer[this._position++] = value;
            if (this._position >= this.Size)
            {
                this._position = 0;
            }
            this.Total++;
        }

        internal void Write(byte[] data, int offset, int count)
        {
            this.Total += count;

            if (count >= this.Size)
            {
                Array.Copy(data, offset, this._buffer, 0, this.Size);
                this._position = 0;
                return;
            }

            // Example with Size 32769 and _position 32760: writing 20 bytes puts 9 at the end and
            // 11 at the start, leaving _position at 11.
            if (this._position + count > this.Size)
            {
                int firstPart = this.Size - this._position;
                int secondPart = this._position + count - this.Size;
                Array.Copy(data, offset, this._buffer, this._position, firstPart);
                Array.Copy(data, offset + firstPart, this._buffer, 0, secondPart);
                this._position = secondPart;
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
        /// Returns length bytes starting distance bytes before _position, wrapping to the end of
        /// the buffer when needed. With _position 5, distance 10 and length 8, tail is 5, so 5
        /// bytes come from the last 5 slots and 3 from the start.
        /// </summary>
        internal byte[] GetBytes(int distance, int length)
        {
            byte[] result = new byte[length];

            if (this._position >= distance)
            {
                Array.Copy(this._buffer, this._position - distance, result, 0, length);
            }
            else
            {
                int tail = distance - this._position;
                if (tail < length)
                {
                    Array.Copy(this._buffer, this.Size - tail, result, 0, tail);
                    Array.Copy(this._buffer, 0, result, tail, length - tail);
                }
                else
                {
                    Array.Copy(this._buffer, this.Size - tail, result, 0, length);
                }
            }

            return result;
        }
    }
}
