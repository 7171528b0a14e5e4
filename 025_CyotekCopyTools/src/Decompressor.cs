/*
 * Inflates a Huffman-coded stream, laid out in the DEFLATE style but with its own block-type
 * values, into another stream. Decompress pulls 80 KB chunks from an InflaterReader and writes
 * them out until the reader stops. InflaterReader reads block headers bit by bit through a
 * BitReader. It then either copies stored bytes straight from the input or decodes literal and
 * length/distance symbols with HuffmanTrees. Every byte it produces also goes into a
 * SlidingWindow, so back-references can be resolved. Decoding state (block type, pending copy
 * length and distance, last-block flag) lives in fields between Read calls, so output can be
 * requested in any chunk size and one back-reference may span several calls.
 */
using System;
using System.IO;

internal sealed class Decompressor {
    /// <summary>
    /// Output is written as it is produced; neither stream is flushed or closed here, so the caller
    /// owns both.
    /// </summary>
    public static void Decompress(Stream input, Stream output) {
        byte[] buffer = new byte[81920];
        InflaterReader reader = new InflaterReader(input);
        while (true) {
            int read = reader.Read(buffer, 0, buffer.Length);
            // A non-positive count means the reader has no more data, which ends the copy.
            if (read <= 0) {
                break;
            }
            output.Write(buffer, 0, read);
        }
    }

    public sealed class InflaterReader {
        /// <summary>
        /// Values of the 4-bit block-type field that ReadBlockHeader reads.
        /// </summary>
        private const int StoredBlock = 14;
        private const int FixedBlock = 12;
        private const int DynamicBlock = 2;
        /// <summary>
        /// Mixed with XOR into the raw 16-bit stored-block length in ReadBlockHeader.
        /// </summary>
        private const int StoredLengthKey = 40463;

        private BitReader bits;
        private HuffmanTrees trees;
        /// <summary>
        /// Set from each header's first bit; once true, the next header request ends the stream.
        /// </summary>
        private bool lastBlock;
        private int storedRemaining;
        private long blockStart;
        private long position;
        /// <summary>
        /// Latched after the block marked last has run dry; every later Read returns 0.
        /// </summary>
        private bool finished;
        /// <summary>
        /// Bytes of a back-reference not yet written because the caller's buffer filled; the next
        /// ReadBlockData finishes them before decoding more symbols.
        /// </summary>
        private int copyLength;
        private bool endOfBlock;
        /// <summary>
        /// Holds the most recent 32769 output bytes, which back-references read from.
        /// </summary>
        private SlidingWindow window = new SlidingWindow(32769);
        /// <summary>
        /// -1 means no block is active, so a header must be read before any data.
        /// </summary>
        private int blockType = -1;
        private int copyDistance = -1;

        public InflaterReader(Stream input) {
            bits = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, reading further headers as each block runs dry; it returns less
        /// than count only once the last block has ended.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count) {
            if (count == 0 || finished) {
                return 0;
            }
            int total = 0;
            while (total < count) {
                // A header read that returns false (nothing after the last block) marks the whole
                // stream finished.
                while (blockType < 0 && !finished) {
                    finished = !ReadBlockHeader();
                }
                if (finished) {
                    break;
                }
                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read > 0) {
                    total += read;
                } else {
                    // Nothing came from the current block, so clearing blockType forces a new
                    // header on the next pass.
                    blockType = -1;
                }
            }
            return total;
        }

        /// <summary>
        /// Returns false without reading once the previous header carried the last-block bit;
        /// otherwise reads 1 last bit and 4 type bits, least significant first, and prepares that
        /// block's state.
        /// </summary>
        private bool ReadBlockHeader() {
            if (lastBlock) {
                return false;
            }
            blockStart = bits.Position;
            lastBlock = bits.ReadBits(1) > 0;
            blockType = bits.ReadBits(4);
            if (blockType == StoredBlock) {
                // Stored data starts on a byte boundary, so the rest of the current byte is
                // dropped before the length.
                bits.AlignToByte();
                // The byte count is the 16 raw bits XORed with StoredLengthKey, not the field as
                // read.
                int length = bits.ReadBits(16) ^ StoredLengthKey;
                storedRemaining = length;
                trees = null;
                // Setting endOfBlock keeps the Huffman branch of ReadBlockData from running; only
                // storedRemaining drives a stored block.
                endOfBlock = true;
            } else if (blockType == FixedBlock) {
                storedRemaining = 0;
                trees = af.tw;
                endOfBlock = false;
            } else if (blockType == DynamicBlock) {
                HuffmanCode[] literalCodes, distanceCodes;
                ReadDynamicCodes(bits, out literalCodes, out distanceCodes);
                storedRemaining = 0;
                trees = af.ug(literalCodes, distanceCodes);
                endOfBlock = false;
            }
            position = bits.Position;
            return true;
        }

        /// <summary>
        /// Writes up to count bytes at offset and returns how many; 0 means the block has nothing
        /// left. Each byte is mirrored into the window because later back-references, in this or
        /// later blocks, read from it.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count) {
            int start = offset;
            if (blockType == StoredBlock) {
                if (storedRemaining > 0) {
                    int length = Math.Min(count, storedRemaining);
                    // The aligned 16-bit length read leaves the bit buffer empty, so stored bytes
                    // can be read straight from the stream.
                    bits.ReadBytes(buffer, offset, length);
                    window.Write(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            } else if (!endOfBlock) {
                // A back-reference cut short by the previous call is finished first, keeping
                // output order.
                if (copyLength > 0) {
                    CopyFromWindow(buffer, ref offset, ref count);
                }
                if (count > 0) {
                    do {
                        int symbol = DecodeSymbol(bits, trees.Literals);
                        // Symbol 256 ends the block; endOfBlock then stays true, so the next call
                        // returns 0 and Read moves on to a new header.
                        endOfBlock = symbol == 256;
                        if (endOfBlock) {
                            break;
                        }
                        if (symbol < 256) {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count--;
                            continue;
                        }
                        // Symbols 257 to 285 start a back-reference: a length from the symbol plus
                        // extra bits, then a distance decoded from the distance tree.
                        if (symbol <= 285) {
                            int length = ReadLength(bits, symbol);
                            copyDistance = ReadDistance(bits, trees.Distances);
                            copyLength = length;
                            CopyFromWindow(buffer, ref offset, ref count);
                        }
                    } while (count > 0);
                }
            }
            position = bits.Position;
            return offset - start;
        }

        /// <summary>
        /// Copies min(copyLength, count) bytes from copyDistance back. When the distance is shorter
        /// than the length, the source overlaps the output, so a chunk of distance bytes is fetched
        /// once and repeated. For example, with last bytes 'ab', distance 2 and length 5, the loop
        /// writes 'ab' twice (5 to 3 to 1) and the final copy adds 'a', giving 'ababa'. Each piece
        /// also goes to the window, so a resumed copy sees the same history.
        /// </summary>
        private void CopyFromWindow(byte[] buffer, ref int offset, ref int count) {
            int length = Math.Min(copyLength, count);
            byte[] chunk = window.GetBytes(copyDistance, Math.Min(length, copyDistance));
            count -= length;
            copyLength -= length;
            while (length > chunk.Length) {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset += chunk.Length;
                length -= chunk.Length;
                window.Write(chunk, 0, chunk.Length);
            }
            Array.Copy(chunk, 0, buffer, offset, length);
            offset += length;
            window.Write(chunk, 0, length);
        }

        /// <summary>
        /// Discards up to count output bytes in 1 KB steps; returns true when all were skipped,
        /// false when the stream ended first, and true at once for zero or less.
        /// </summary>
        public bool Skip(int count) {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0) {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards the rest of the stream until Read reports no more data.
        /// </summary>
        public void ReadToEnd() {
            byte[] buffer = new byte[1024];
            do {
            } while (Read(buffer, 0, 1024) > 0);
        }

        /// <summary>
        /// Walks the tree from the root one input bit per level (0 takes Zero, 1 takes One) until a
        /// leaf gives the symbol.
        /// </summary>
        private static int DecodeSymbol(BitReader bits, HuffmanNode node) {
            while (node != null && !node.IsLeaf) {
                node = bits.ReadBits(1) > 0 ? node.One : node.Zero;
            }
            return node.Symbol;
        }

        /// <summary>
        /// af.uj supplies a base length and an extra-bit count for the symbol; the extra bits, read
        /// as a number, are added to the base.
        /// </summary>
        private static int ReadLength(BitReader bits, int symbol) {
            int baseLength, extraBits;
            af.uj(symbol, out baseLength, out extraBits);
            if (extraBits > 0) {
                return baseLength + bits.ReadBits(extraBits);
            }
            return baseLength;
        }

        /// <summary>
        /// The decoded distance code indexes af.ua for the base and af.ub for the count of extra
        /// bits added to it.
        /// </summary>
        private static int ReadDistance(BitReader bits, HuffmanNode tree) {
            int code = DecodeSymbol(bits, tree);
            int distance = af.ua[code];
            int extraBits = af.ub[code];
            if (extraBits > 0) {
                return distance + bits.ReadBits(extraBits);
            }
            return distance;
        }

        /// <summary>
        /// Reads the block's code tables. 5 bits give 257 to 288 literal/length codes, 5 bits give
        /// 1 to 32 distance codes, and 4 bits give 4 to 19 code-length codes.
        /// </summary>
        private void ReadDynamicCodes(BitReader bits, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes) {
            int literalCount = bits.ReadBits(5) + 257;
            int distanceCount = bits.ReadBits(5) + 1;
            int codeLengthCount = bits.ReadBits(4) + 4;
            int[] order = af.tx;
            int[] codeLengthLengths = new int[19];
            // Code-length code lengths are 3 bits each and are stored at the positions given by
            // af.tx; entries not sent stay 0.
            for (int i = 0; i < codeLengthCount; i++) {
                codeLengthLengths[order[i]] = bits.ReadBits(3);
            }
            HuffmanNode codeLengthTree = af.uh(af.ue(codeLengthLengths));
            // Literal and distance lengths are read as one run, so a repeat code can carry over
            // from the literal lengths into the distance lengths; the run is then split at
            // literalCount.
            int[] lengths = ReadCodeLengths(bits, codeLengthTree, literalCount + distanceCount);
            literalCodes = new HuffmanCode[literalCount];
            for (int i = 0; i < literalCount; i++) {
                literalCodes[i].Length = lengths[i];
            }
            af.uf(literalCodes);
            distanceCodes = new HuffmanCode[distanceCount];
            for (int i = 0; i < distanceCount; i++) {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            af.uf(distanceCodes);
        }

        /// <summary>
        /// Symbols 0 to 15 are lengths. 16 repeats the previous length 3 to 6 times. 17 and 18 skip
        /// 3 to 10 and 11 to 138 entries, which stay 0 in the new array. For example, 18 with extra
        /// bits 5 leaves 16 zeros and advances i by 15 before the loop's own increment.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader bits, HuffmanNode tree, int count) {
            int[] lengths = new int[count];
            for (int i = 0; i < count; i++) {
                int symbol = DecodeSymbol(bits, tree);
                if (symbol < 16) {
                    lengths[i] = symbol;
                } else if (symbol == 16) {
                    int repeat = bits.ReadBits(2) + 3;
                    for (int j = 0; j < repeat; j++) {
                        lengths[i + j] = lengths[i - 1];
                    }
                    i += repeat - 1;
                } else if (symbol == 17) {
                    int zeros = bits.ReadBits(3) + 3;
                    i += zeros - 1;
                } else if (symbol == 18) {
                    int zeros = bits.ReadBits(7) + 11;
                    i += zeros - 1;
                }
            }
            return lengths;
        }
    }

    /// <summary>
    /// Reads bits least significant first: buffer holds bitCount loaded bits of which bitOffset are
    /// consumed, and Position counts the bits consumed so far.
    /// </summary>
    private sealed class BitReader {
        private uint buffer;
        private int bitOffset;
        private int bitCount;
        private Stream stream;
        internal long Position;

        internal BitReader(Stream stream) {
            this.stream = stream;
        }

        /// <summary>
        /// Loads whole bytes above the buffered bits until count are available, masks the low count
        /// bits, then compacts. Example: from empty, ReadBits(3) loads one byte and returns its low
        /// 3 bits. A following ReadBits(6) loads a second byte at bit 8, returns bits 3 to 8, and
        /// with bitOffset 9 shifts down, leaving 7 bits.
        /// </summary>
        internal int ReadBits(int count) {
            Position += count;
            for (int needed = count - (bitCount - bitOffset); needed > 0; needed -= 8) {
                // The checked cast makes end of stream (ReadByte returning -1) throw
                // OverflowException rather than insert bits.
                buffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
            }
            int result = (int)(buffer >> bitOffset) & ((1 << count) - 1);
            bitOffset += count;
            // Fully consumed: the reset leaves the buffer empty, which ReadBytes depends on.
            if (bitCount == bitOffset) {
                bitCount = bitOffset = 0;
                buffer = 0u;
                return result;
            }
            // Dropping consumed bytes keeps fewer than 8 unread bits between calls, so the 32-bit
            // buffer has room for the next load.
            if (bitOffset >= 8) {
                buffer >>= bitOffset;
                bitCount -= bitOffset;
                bitOffset = 0;
            }
            return result;
        }

        /// <summary>
        /// Drops the unread bits of the current byte, always fewer than 8, so the next read starts
        /// on a stream byte boundary; Position moves past them.
        /// </summary>
        internal void AlignToByte() {
            if (bitCount != bitOffset) {
                Position += bitCount - bitOffset;
            }
            bitCount = bitOffset = 0;
            buffer = 0u;
        }

        /// <summary>
        /// Bypasses the bit buffer, so it must only follow a read that left the buffer empty;
        /// Position grows by 8 per byte actually read.
        /// </summary>
        internal void ReadBytes(byte[] data, int offset, int count) {
            int read = stream.Read(data, offset, count);
            Position += read << 3;
        }
    }

    /// <summary>
    /// Ring buffer of the last Size output bytes; writePosition is where the next byte goes and
    /// TotalWritten counts every byte ever written.
    /// </summary>
    private sealed class SlidingWindow {
        private byte[] buffer;
        private int writePosition;
        internal int Size;
        internal long TotalWritten;

        internal SlidingWindow(int size) {
            Size = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value) {
            buffer[writePosition++] = value;
            if (writePosition >= Size) {
                writePosition = 0;
            }
            TotalWritten++;
        }

        /// <summary>
        /// A count of at least Size keeps only the last Size bytes and restarts at 0. Otherwise the
        /// data wraps at most once: with Size 10, writePosition 8 and count 5, 2 bytes land at 8-9
        /// and 3 at 0-2, leaving writePosition 3.
        /// </summary>
        internal void Write(byte[] data, int offset, int count) {
            TotalWritten += count;
            if (count >= Size) {
                Array.Copy(data, offset + count - Size, buffer, 0, Size);
                writePosition = 0;
                return;
            }
            if (writePosition + count > Size) {
                int firstPart = Size - writePosition;
                int secondPart = writePosition + count - Size;
                Array.Copy(data, offset, buffer, writePosition, firstPart);
                Array.Copy(data, offset + firstPart, buffer, 0, secondPart);
                writePosition = secondPart;
                return;
            }
            Array.Copy(data, offset, buffer, writePosition, count);
            writePosition += count;
            if (writePosition == Size) {
                writePosition = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes behind writePosition, wrapping past index 0
        /// to the end. With Size 10, writePosition 3, distance 5 and length 4, tail is 2, so bytes
        /// 8-9 then 0-1 are returned. CopyFromWindow keeps length at most distance.
        /// </summary>
        internal byte[] GetBytes(int distance, int length) {
            byte[] result = new byte[length];
            if (writePosition >= distance) {
                Array.Copy(buffer, writePosition - distance, result, 0, length);
            } else {
                int tail = distance - writePosition;
                if (tail >= length) {
                    Array.Copy(buffer, Size - tail, result, 0, length);
                } else {
                    Array.Copy(buffer, Size - tail, result, 0, tail);
                    Array.Copy(buffer, 0, result, tail, length - tail);
                }
            }
            return result;
        }
    }
}
