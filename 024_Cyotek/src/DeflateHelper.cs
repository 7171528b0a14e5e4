/*
 * Decompresses a raw DEFLATE bit stream, with no zlib or gzip header, from one stream into
 * another. CopyInflated pulls fixed-size chunks from an InflateStream. For each block,
 * InflateStream reads the header and then emits stored bytes, literals or back-reference copies
 * until the caller's buffer is full or the block ends. A BitReader supplies the compressed bits
 * least significant first and hands out raw bytes for stored blocks. A SlidingWindow keeps the
 * most recent output so back-references can be resolved. Decoding state lives in InflateStream
 * fields, so a copy cut short by a full buffer resumes on the next Read.
 */
using System;
using System.IO;

internal sealed class DeflateHelper
{
    /// <summary>
    /// Loops until Read returns zero, which happens only once the final block is finished. The
    /// whole compressed input is therefore consumed, and output receives every decoded byte in
    /// order.
    /// </summary>
    public static void CopyInflated(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        InflateStream inflater = new InflateStream(input);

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

    public sealed class InflateStream
    {
        private BitReader _reader;
        private HuffmanTrees _trees;
        /// <summary>
        /// Set from the block's first bit; once it is true, the next header read reports end of
        /// stream instead of reading further.
        /// </summary>
        private bool _finalBlock;
        /// <summary>
        /// Bytes still to be copied from the current stored block; stored data may span several
        /// Read calls.
        /// </summary>
        private int _storedRemaining;
        private long _blockStart;
        private long _blockEnd;
        private bool _endOfStream;
        /// <summary>
        /// Bytes still owed by a back-reference that did not fit in the caller's buffer. The next
        /// ReadBlockData finishes them before decoding any new symbol.
        /// </summary>
        private int _copyRemaining;
        private bool _endOfBlock;
        /// <summary>
        /// With 32769 bytes, a distance of 32768, the largest DEFLATE allows, still passes the
        /// distance &lt; size check in ReadBlockData.
        /// </summary>
        private SlidingWindow _window = new SlidingWindow(32769);

        // Block types are held one above their DEFLATE value; -1 means no block is open.
        private int _blockType = -1;
        /// <summary>
        /// Distance of the pending back-reference, kept so a copy split across calls reads from the
        /// same place.
        /// </summary>
        private int _copyDistance = -1;

        /// <summary>
        /// No header is skipped, so the first bit read from the stream's current position is the
        /// first block's final-block flag.
        /// </summary>
        public InflateStream(Stream stream)
        {
            _reader = new BitReader(stream);
        }

        /// <summary>
        /// Fills buffer from offset with up to count bytes and returns how many were written; it
        /// returns fewer than count only when the final block has ended. Each pass opens a block if
        /// none is open, then lets ReadBlockData fill the rest of the buffer. A zero from
        /// ReadBlockData means the block is exhausted, so the block is closed and the next pass
        /// reads a new header.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || _endOfStream)
            {
                return 0;
            }

            int total = 0;
            while (total < count)
            {
                while (_blockType < 0 && !_endOfStream)
                {
                    _endOfStream = !ReadBlockHeader();
                }

                if (_endOfStream)
                {
                    break;
                }

                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    _blockType = -1;
                }
                else
                {
                    total += read;
                }
            }
            return total;
        }

        /// <summary>
        /// Returns false without reading once the final block has been opened, and Read turns that
        /// into end of stream. Otherwise it reads the final-block bit and the two-bit type, then
        /// prepares the block. Stored blocks skip to a byte boundary and read a 16-bit length
        /// checked against its one's complement. Fixed blocks take shared trees from DeflateTables,
        /// and dynamic blocks read and build their own. Type 4 (DEFLATE value 3) is rejected.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (_finalBlock)
            {
                return false;
            }

            _blockStart = _reader.bitPosition;
            _finalBlock = _reader.ReadBits(1) > 0;
            _blockType = _reader.ReadBits(2) + 1;

            if (_blockType == 1)
            {
                // After this alignment and the two 16-bit reads, the bit buffer is empty, so
                // ReadRaw can take stored bytes straight from the stream.
                _reader.AlignToByte();
                int length = _reader.ReadBits(16);
                int complement = _reader.ReadBits(16);
                // Example: a length of 0x0005 must be followed by 0xFFFA; any other pair fails.
                if ((length ^ 0xFFFF) != complement)
                {
                    throw new InvalidDataException("Stored block length does not match its complement.");
                }
                _storedRemaining = length;
                _trees = null;
                // Only the Huffman branch of ReadBlockData checks this flag; a stored block ends
                // when _storedRemaining reaches zero.
                _endOfBlock = true;
            }
            else if (_blockType == 2)
            {
                _endOfBlock = false;
                _trees = DeflateTables.FixedTrees;
                _storedRemaining = 0;
            }
            else if (_blockType == 3)
            {
                HuffmanEntry[] literalCodes;
                HuffmanEntry[] distanceCodes;
                ReadDynamicCodes(_reader, out literalCodes, out distanceCodes);
                _storedRemaining = 0;
                _trees = DeflateTables.BuildTrees(literalCodes, distanceCodes);
                _endOfBlock = false;
            }
            else
            {
                throw new InvalidDataException("Invalid block type.");
            }

            _blockEnd = _reader.bitPosition;
            return true;
        }

        /// <summary>
        /// Writes decoded bytes at offset and returns how many, at most count. A return of zero
        /// means the open block has nothing left: either a stored block with no bytes remaining, or
        /// a Huffman block that has reached its end-of-block symbol. Every byte written also goes
        /// into the window so later back-references can reach it.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;

            if (_blockType == 1)
            {
                if (_storedRemaining > 0)
                {
                    int length = Math.Min(count, _storedRemaining);
                    _reader.ReadRaw(buffer, offset, length);
                    _window.AppendBytes(buffer, offset, length);
                    _storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!_endOfBlock)
            {
                // A back-reference left over from the previous call is finished first, so output
                // order is kept.
                if (_copyRemaining > 0)
                {
                    CopyFromWindow(buffer, ref offset, ref count);
                }

                if (count > 0)
                {
                    do
                    {
                        int symbol = DecodeSymbol(_reader, _trees.LiteralRoot);
                        // Symbol 256 ends the block. Bytes already written in this call are still
                        // returned, and the next call returns zero so Read closes the block.
                        _endOfBlock = symbol == 256;
                        if (_endOfBlock)
                        {
                            break;
                        }

                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            _window.AppendByte((byte)symbol);
                            count -= 1;
                            continue;
                        }

                        // Symbols 257 to 285 are lengths, each followed by a distance code.
                        if (symbol <= 285)
                        {
                            int length = GetLength(_reader, symbol);
                            int distance = DecodeDistance(_reader, _trees.DistanceRoot);
                            // A distance may reach back no further than the bytes decoded so far,
                            // and must be smaller than the window.
                            if (distance <= 0 || distance > _window.totalWritten || distance >= _window.size)
                            {
                                throw new InvalidDataException("Back-reference distance is outside the available history.");
                            }
                            // The copy is recorded in fields first because CopyFromWindow may stop
                            // when count runs out, leaving the rest for the next call.
                            _copyDistance = distance;
                            _copyRemaining = length;
                            CopyFromWindow(buffer, ref offset, ref count);
                        }
                        else
                        {
                            throw new InvalidDataException("Invalid literal/length symbol.");
                        }
                    } while (count > 0);
                }
            }

            _blockEnd = _reader.bitPosition;
            return offset - start;
        }

        /// <summary>
        /// Writes min(_copyRemaining, count) bytes of the pending back-reference and reduces both
        /// counters. When the distance is shorter than the length, the source overlaps the bytes
        /// being produced, so only the last distance bytes are fetched and then repeated. Example:
        /// distance 3 and length 7 over history "abc" writes "abc", "abc", then "a". Each chunk is
        /// appended to the window as it is written, so a copy resumed in a later call reads the
        /// right bytes.
        /// </summary>
        private void CopyFromWindow(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(_copyRemaining, count);
            byte[] bytes = _window.GetLastBytes(_copyDistance, Math.Min(length, _copyDistance));
            count = count - length;
            _copyRemaining -= length;

            while (length > bytes.Length)
            {
                Array.Copy(bytes, 0, buffer, offset, bytes.Length);
                offset = offset + bytes.Length;
                length -= bytes.Length;
                _window.AppendBytes(bytes, 0, bytes.Length);
            }

            Array.Copy(bytes, 0, buffer, offset, length);
            offset = offset + length;
            _window.AppendBytes(bytes, 0, length);
        }

        /// <summary>
        /// Decodes and discards up to count bytes through Read, 1024 at a time. Returns true if all
        /// were available and false if the stream ended first; a count of zero or less returns true
        /// at once.
        /// </summary>
        public bool SkipBytes(int count)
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
        /// Decodes and discards everything up to the end of the final block.
        /// </summary>
        public void Drain()
        {
            byte[] buffer = new byte[1024];
            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks from the root one bit at a time, taking Right for 1 and Left for 0, until it
        /// reaches a leaf. A missing child means the bits form no code in this tree. Bit-at-a-time
        /// reading fits DEFLATE, where Huffman codes are packed most significant bit first.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                node = reader.ReadBits(1) > 0 ? node.Right : node.Left;
            }
            if (node == null)
            {
                throw new InvalidDataException("Invalid Huffman code.");
            }
            return node.Symbol;
        }

        /// <summary>
        /// DeflateTables.GetLengthBase gives the base length and the number of extra bits; those
        /// bits are read and added to the base.
        /// </summary>
        private static int GetLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            DeflateTables.GetLengthBase(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
            {
                return baseLength + reader.ReadBits(extraBits);
            }
            return baseLength;
        }

        /// <summary>
        /// Symbols 30 and 31 are rejected before the tables are indexed; any other symbol gives the
        /// table base plus its extra bits.
        /// </summary>
        private static int DecodeDistance(BitReader reader, HuffmanNode root)
        {
            int code = DecodeSymbol(reader, root);
            if (code >= 30)
            {
                throw new InvalidDataException("Invalid distance symbol.");
            }
            int baseDistance = DeflateTables.DistanceBase[code];
            int extraBits = DeflateTables.DistanceExtraBits[code];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            int extra = reader.ReadBits(extraBits);
            return baseDistance + extra;
        }

        /// <summary>
        /// Reads a dynamic block's tree description. The header counts allow 257 to 288
        /// literal/length codes, 1 to 32 distance codes and 4 to 19 code-length codes. Example:
        /// field values 29, 29 and 14 give 286, 30 and 18.
        /// </summary>
        private void ReadDynamicCodes(BitReader reader, out HuffmanEntry[] literalCodes, out HuffmanEntry[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = DeflateTables.CodeLengthOrder;
            int[] codeLengths = new int[19];

            // Code-length code lengths arrive three bits each in the permuted order of
            // DeflateTables.CodeLengthOrder; any entries not sent stay zero.
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengths[order[i]] = reader.ReadBits(3);
            }

            HuffmanNode codeLengthTree = DeflateTables.BuildTree(DeflateTables.CreateCodes(codeLengths));
            // Literal and distance lengths are decoded as one sequence, so a repeat may run across
            // the boundary. The first literalCount entries go to the literal tree and the rest to
            // the distance tree, for example 286 then 30 out of 316.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new HuffmanEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].Length = lengths[i];
            }
            DeflateTables.AssignCodes(literalCodes);

            distanceCodes = new HuffmanEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            DeflateTables.AssignCodes(distanceCodes);
        }

        /// <summary>
        /// Expands run-length coded lengths. Symbols 0 to 15 are lengths, 16 repeats the previous
        /// length 3 to 6 times, 17 gives 3 to 10 zeros and 18 gives 11 to 138 zeros. A new int
        /// array is already zero, so 17 and 18 only advance i. Example: symbol 18 with extra bits 5
        /// skips 16 entries.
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
                    // A 16 in the first position has no previous length to copy, and no run may
                    // pass count.
                    if (i == 0 || i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    // One less than the run, because the for loop adds the last step.
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int repeat = reader.ReadBits(3) + 3;
                    if (i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    i += repeat - 1;
                }
                else if (symbol == 18)
                {
                    int repeat = reader.ReadBits(7) + 11;
                    if (i + repeat > count)
                    {
                        throw new InvalidDataException("Invalid code length repeat.");
                    }
                    i += repeat - 1;
                }
            }
            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least significant first from whole bytes loaded into a 32-bit buffer. The unread
    /// bits lie from _bitIndex up to _bitCount. bitPosition counts every bit consumed, including
    /// bits dropped by AlignToByte and bytes read raw.
    /// </summary>
    private sealed class BitReader
    {
        private uint _bitBuffer;
        private int _bitIndex;
        private int _bitCount;
        private Stream _stream;
        internal long bitPosition;

        internal BitReader(Stream stream)
        {
            _stream = stream;
        }

        /// <summary>
        /// Loads only as many whole bytes as needed to cover count, so fewer than eight unread bits
        /// remain afterwards, all from the last byte loaded. Example: with 5 bits left at index 3
        /// and count 16, two bytes are loaded and the value is bits 3 to 18. The buffer then shifts
        /// so 5 bits remain at index 0. At end of input ReadByte returns -1 and the checked
        /// conversion throws OverflowException.
        /// </summary>
        internal int ReadBits(int count)
        {
            bitPosition += count;
            for (int needed = count - (_bitCount - _bitIndex); needed > 0; needed -= 8)
            {
                _bitBuffer |= checked((uint)_stream.ReadByte()) << _bitCount;
                _bitCount += 8;
            }

            int value = (int)(_bitBuffer >> _bitIndex) & ((1 << count) - 1);
            _bitIndex += count;

            // When every buffered bit is used, the buffer is reset, so the next read starts from a
            // fresh byte; AlignToByte and ReadRaw depend on this.
            if (_bitCount == _bitIndex)
            {
                _bitCount = _bitIndex = 0;
                _bitBuffer = 0u;
                return value;
            }

            // Consumed whole bytes are shifted out so the next load still fits in 32 bits.
            if (_bitIndex >= 8)
            {
                _bitBuffer >>= _bitIndex;
                _bitCount -= _bitIndex;
                _bitIndex = 0;
            }
            return value;
        }

        /// <summary>
        /// Fewer than eight bits are ever left unread, so discarding them lands on the next byte
        /// boundary of the stream.
        /// </summary>
        internal void AlignToByte()
        {
            if (_bitCount != _bitIndex)
            {
                bitPosition += _bitCount - _bitIndex;
            }
            _bitCount = _bitIndex = 0;
            _bitBuffer = 0u;
        }

        /// <summary>
        /// Reads count bytes straight from the stream, looping because Stream.Read may return fewer
        /// than asked. This requires an empty bit buffer, as it is after a stored block's header.
        /// </summary>
        internal void ReadRaw(byte[] buffer, int offset, int count)
        {
            int total = 0;
            while (total < count)
            {
                int read = _stream.Read(buffer, offset + total, count - total);
                if (read <= 0)
                {
                    throw new EndOfStreamException("Unexpected end of stored block data.");
                }
                total += read;
            }
            bitPosition += (long)total << 3;
        }
    }

    /// <summary>
    /// Ring buffer holding the most recent size bytes of output. _position is the next write index,
    /// so the newest byte sits just before it. totalWritten counts every byte ever appended, so
    /// distances longer than the output so far can be rejected.
    /// </summary>
    private sealed class SlidingWindow
    {
        private byte[] _buffer;
        private int _position;
        internal int size;
        internal long totalWritten;

        internal SlidingWindow(int size)
        {
            this.size = size;
            _buffer = new byte[size];
        }

        internal void AppendByte(byte value)
        {
            _buffer[_position++] = value;
            if (_position >= size)
            {
                _position = 0;
            }
            totalWritten++;
        }

        internal void AppendBytes(byte[] bytes, int offset, int count)
        {
            totalWritten += count;

            // A run at least as long as the window replaces it with its last size bytes; the
            // oldest byte then sits at index 0, which is also the next write index.
            if (count >= size)
            {
                Array.Copy(bytes, offset + count - size, _buffer, 0, size);
                _position = 0;
                return;
            }

            // Example: with size 10, _position 8 and 5 bytes, two bytes go to indexes 8 and 9,
            // three go to 0 to 2, and _position becomes 3.
            if (_position + count > size)
            {
                int first = size - _position;
                int second = _position + count - size;
                Array.Copy(bytes, offset, _buffer, _position, first);
                Array.Copy(bytes, offset + first, _buffer, 0, second);
                _position = second;
                return;
            }

            Array.Copy(bytes, offset, _buffer, _position, count);
            _position += count;
            if (_position == size)
            {
                _position = 0;
            }
        }

        /// <summary>
        /// Returns count bytes starting distance bytes before the write position; CopyFromWindow
        /// keeps count no larger than distance. Example: size 10, _position 2, distance 5 and count
        /// 4 give tail 3, which copies indexes 7 to 9 and then index 0.
        /// </summary>
        internal byte[] GetLastBytes(int distance, int count)
        {
            byte[] result = new byte[count];

            if (_position >= distance)
            {
                Array.Copy(_buffer, _position - distance, result, 0, count);
                return result;
            }

            int tail = distance - _position;
            if (tail >= count)
            {
                Array.Copy(_buffer, size - tail, result, 0, count);
                return result;
            }

            Array.Copy(_buffer, size - tail, result, 0, tail);
            Array.Copy(_buffer, 0, result, tail, count - tail);
            return result;
        }
    }
}
