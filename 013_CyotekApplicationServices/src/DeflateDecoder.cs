/*
 * Decompresses a stream of bit-packed blocks into an output stream. Inflate pulls chunks from a
 * BlockDecoder and writes them out until a read returns zero. BlockDecoder reads each block header
 * through BitReader, then either copies raw bytes or decodes Huffman-coded literal and
 * length/distance symbols, replaying matches from OutputWindow, a ring of recent output. Each byte
 * handed to the caller is also written to that window so later matches can refer back to it. A
 * match that does not fit the caller's buffer stays pending and resumes on the next Read.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
	public static void Inflate(Stream input, Stream output)
	{
		byte[] buffer = new byte[81920];
		DeflateDecoder.BlockDecoder decoder = new DeflateDecoder.BlockDecoder(input);
		while (true)
		{
			int read = decoder.Read(buffer, 0, buffer.Length);
			if (read <= 0)
			{
				break;
			}
			output.Write(buffer, 0, read);
		}
	}

	public sealed class BlockDecoder
	{
		private const int StoredBlock = 11;

		private const int FixedBlock = 3;

		private const int DynamicBlock = 6;

		private DeflateDecoder.BitReader reader;

		private DeflateDecoder.OutputWindow window;

		private HuffmanTrees trees;

		private int blockType;

		private int distance;

		private bool isFinalBlock;

		private int storedRemaining;

		private long blockStart;

		private long blockEnd;

		private bool finished;

		private int pendingLength;

		private bool blockDone;

		public BlockDecoder(Stream input)
		{
			// -1 means no current block, so the first Read starts by reading a header.
			blockType = -1;
			distance = -1;
			window = new DeflateDecoder.OutputWindow(32769);
			reader = new DeflateDecoder.BitReader(input);
		}

		public int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0 || finished)
			{
				return 0;
			}
			int total = 0;
			while (total < count)
			{
				// A block that produced nothing has reset blockType to -1, so the next header is
				// read here; after the final block ReadBlockHeader returns false, which ends
				// decoding.
				while (blockType < 0 && !finished)
				{
					finished = !ReadBlockHeader();
				}
				if (finished)
				{
					break;
				}
				int read = DecodeBlock(buffer, offset + total, count - total);
				if (read > 0)
				{
					total += read;
				}
				else
				{
					// Zero bytes means the block is used up: stored bytes exhausted or the
					// end-of-block symbol already seen.
					blockType = -1;
				}
			}
			return total;
		}

		private bool ReadBlockHeader()
		{
			// The final flag comes with the last block's header, so the call after that block
			// reports no more blocks.
			if (isFinalBlock)
			{
				return false;
			}
			blockStart = reader.Position;
			isFinalBlock = reader.ReadBits(1) > 0;
			blockType = reader.ReadBits(4);
			if (blockType == StoredBlock)
			{
				// Stored data starts on a byte boundary; the 16-bit field is XORed with a fixed
				// constant to give the byte count.
				reader.AlignToByte();
				storedRemaining = reader.ReadBits(16) ^ 64565;
				trees = null;
				blockDone = true;
			}
			else if (blockType == FixedBlock)
			{
				storedRemaining = 0;
				trees = bi.ani;
				blockDone = false;
			}
			else if (blockType == DynamicBlock)
			{
				CodeEntry[] literals;
				CodeEntry[] distances;
				ReadDynamicTrees(reader, out literals, out distances);
				storedRemaining = 0;
				trees = bi.ans(literals, distances);
				blockDone = false;
			}
			blockEnd = reader.Position;
			return true;
		}

		private int DecodeBlock(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == StoredBlock)
			{
				if (storedRemaining > 0)
				{
					int length = Math.Min(count, storedRemaining);
					reader.ReadRaw(buffer, offset, length);
					window.WriteRange(buffer, offset, length);
					storedRemaining -= length;
					count -= length;
					offset += length;
				}
			}
			else if (!blockDone)
			{
				// Finish a match left over from the previous call before decoding new symbols.
				if (pendingLength > 0)
				{
					CopyPending(buffer, ref offset, ref count);
				}
				if (count > 0)
				{
					do
					{
						int symbol = DecodeSymbol(reader, trees.LiteralTree);
						// Symbol 256 ends the block; from then on this method returns 0 until Read
						// fetches the next header.
						blockDone = symbol == 256;
						if (blockDone)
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
							int length = DecodeLength(reader, symbol);
							int matchDistance = DecodeDistance(reader, trees.DistanceTree);
							// E.g. distance 10 after only 6 output bytes throws, since nothing
							// exists that far back.
							if (matchDistance <= 0 || matchDistance > window.Size || matchDistance > window.TotalWritten)
							{
								throw new InvalidDataException("Invalid match distance in compressed data.");
							}
							distance = matchDistance;
							// distance is kept so a match cut short by a full buffer resumes from
							// the updated window on the next call.
							pendingLength = length;
							CopyPending(buffer, ref offset, ref count);
						}
					}
					while (count > 0);
				}
			}
			blockEnd = reader.Position;
			return offset - start;
		}

		private void CopyPending(byte[] buffer, ref int offset, ref int count)
		{
			int length = Math.Min(pendingLength, count);
			// Only distance bytes exist behind the copy point, so a longer match repeats them:
			// distance 1, length 4 after a trailing 'a' gives 'aaaa'.
			byte[] history = window.CopyFromHistory(distance, Math.Min(length, distance));
			count -= length;
			pendingLength -= length;
			while (length > history.Length)
			{
				Array.Copy(history, 0, buffer, offset, history.Length);
				offset += history.Length;
				length -= history.Length;
				// Writing each chunk to the window keeps later matches and a resumed copy in step
				// with the output.
				window.WriteRange(history, 0, history.Length);
			}
			Array.Copy(history, 0, buffer, offset, length);
			offset += length;
			window.WriteRange(history, 0, length);
		}

		public bool Skip(int count)
		{
			byte[] array = new byte[1024];
			while (count > 0)
			{
				int num = Read(array, 0, Math.Min(1024, count));
				if (num <= 0)
				{
					break;
				}
				count -= num;
			}
			// True only if every requested byte was decoded; false if the data ended first.
			return count <= 0;
		}

		public void Drain()
		{
			byte[] array = new byte[1024];
			while (true)
			{
				if (Read(array, 0, 1024) <= 0)
				{
					break;
				}
			}
		}

		private static int DecodeSymbol(DeflateDecoder.BitReader reader, HuffmanNode node)
		{
			while (node != null && !node.IsLeaf)
			{
				node = (reader.ReadBits(1) > 0) ? node.One : node.Zero;
			}
			// A null child means the bits spell no code in this tree.
			if (node == null)
			{
				throw new InvalidDataException("Invalid Huffman code in compressed data.");
			}
			return node.Symbol;
		}

		private static int DecodeLength(DeflateDecoder.BitReader reader, int symbol)
		{
			int baseValue;
			int extraBits;
			bi.anv(symbol, out baseValue, out extraBits);
			if (extraBits > 0)
			{
				return baseValue + reader.ReadBits(extraBits);
			}
			return baseValue;
		}

		private static int DecodeDistance(DeflateDecoder.BitReader reader, HuffmanNode tree)
		{
			int symbol = DecodeSymbol(reader, tree);
			// Checking both tables turns a bad symbol into InvalidDataException instead of an
			// index fault.
			if (symbol < 0 || symbol >= bi.anm.Length || symbol >= bi.ann.Length)
			{
				throw new InvalidDataException("Invalid distance code in compressed data.");
			}
			int baseValue = bi.anm[symbol];
			int extraBits = bi.ann[symbol];
			if (extraBits <= 0)
			{
				return baseValue;
			}
			int extra = reader.ReadBits(extraBits);
			return baseValue + extra;
		}

		private void ReadDynamicTrees(DeflateDecoder.BitReader reader, out CodeEntry[] literals, out CodeEntry[] distances)
		{
			// Header counts: 257-288 literal/length lengths, 1-32 distance lengths, 4-19
			// code-length code lengths.
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = bi.anj;
			int[] codeLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++)
			{
				// Positions come from bi.anj; slots not read stay 0.
				codeLengths[order[i]] = reader.ReadBits(3);
			}
			HuffmanNode codeLengthTree = bi.ant(bi.anq(codeLengths));
			// Both alphabets' lengths arrive as one run, so a repeat may cross from literal into
			// distance lengths; they are split below.
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
			literals = new CodeEntry[literalCount];
			for (int i = 0; i < literalCount; i++)
			{
				literals[i].Length = lengths[i];
			}
			bi.anr(literals);
			distances = new CodeEntry[distanceCount];
			for (int i = 0; i < distanceCount; i++)
			{
				distances[i].Length = lengths[i + literalCount];
			}
			bi.anr(distances);
		}

		private static int[] ReadCodeLengths(DeflateDecoder.BitReader reader, HuffmanNode tree, int count)
		{
			int[] lengths = new int[count];
			int index = 0;
			while (index < count)
			{
				int symbol = DecodeSymbol(reader, tree);
				if (symbol < 16)
				{
					lengths[index] = symbol;
				}
				else if (symbol == 16)
				{
					// Copies the previous length 3-6 times, so it cannot come first.
					int repeat = reader.ReadBits(2) + 3;
					if (index == 0 || index + repeat > count)
					{
						throw new InvalidDataException("Invalid code length repeat in compressed data.");
					}
					for (int i = 0; i < repeat; i++)
					{
						lengths[index + i] = lengths[index - 1];
					}
					// Minus one because the index++ below also steps past the last repeated slot.
					index += repeat - 1;
				}
				else if (symbol == 17)
				{
					// 17 (3-10) and 18 (11-138) leave slots at the array's initial 0: index 5 with
					// repeat 5 leaves 5-9 at 0 and continues at 10.
					int repeat = reader.ReadBits(3) + 3;
					if (index + repeat > count)
					{
						throw new InvalidDataException("Invalid code length repeat in compressed data.");
					}
					index += repeat - 1;
				}
				else if (symbol == 18)
				{
					int repeat = reader.ReadBits(7) + 11;
					if (index + repeat > count)
					{
						throw new InvalidDataException("Invalid code length repeat in compressed data.");
					}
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

		private int bitIndex;

		private int bitCount;

		private Stream stream;

		internal long Position;

		internal BitReader(Stream input)
		{
			stream = input;
		}

		internal int ReadBits(int count)
		{
			Position += count;
			// Bits are taken least significant first; whole bytes are appended above those already
			// buffered until enough are held.
			int needed = count - (bitCount - bitIndex);
			while (true)
			{
				if (needed <= 0)
				{
					break;
				}
				// At end of stream ReadByte returns -1 and the checked cast throws
				// OverflowException.
				bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
				bitCount += 8;
				needed -= 8;
			}
			// E.g. ReadBits(3) on an empty buffer loads one byte and returns its low 3 bits; a
			// following ReadBits(5) loads nothing, returns bits 3-7, then resets the buffer.
			int result = (int)(bitBuffer >> bitIndex) & ((1 << count) - 1);
			bitIndex += count;
			if (bitCount == bitIndex)
			{
				bitCount = bitIndex = 0;
				bitBuffer = 0u;
				return result;
			}
			if (bitIndex >= 8)
			{
				// Drops consumed bits so unread ones sit at bit 0 and new bytes can be OR'ed in at
				// bitCount.
				bitBuffer >>= bitIndex;
				bitCount -= bitIndex;
				bitIndex = 0;
			}
			return result;
		}

		internal void AlignToByte()
		{
			if (bitCount != bitIndex)
			{
				// Discarded bits still count, since Position tracks bits consumed.
				Position += bitCount - bitIndex;
			}
			bitCount = bitIndex = 0;
			bitBuffer = 0u;
		}

		internal void ReadRaw(byte[] buffer, int offset, int count)
		{
			// The bit buffer is empty after AlignToByte, so reading the stream directly resumes at
			// the right byte; Position grows by 8 per byte returned.
			int num = stream.Read(buffer, offset, count);
			Position += (long)(num << 3);
		}
	}

	private sealed class OutputWindow
	{
		private byte[] buffer;

		private int position;

		internal int Size;

		internal long TotalWritten;

		internal OutputWindow(int size)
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

		internal void WriteRange(byte[] source, int offset, int count)
		{
			TotalWritten += count;
			// Only the last Size bytes can be referenced, so longer input keeps just its tail.
			if (count >= Size)
			{
				Array.Copy(source, offset + count - Size, buffer, 0, Size);
				position = 0;
				return;
			}
			// E.g. Size 10, position 8, count 5 writes 2 bytes at 8-9 and 3 at 0-2, leaving
			// position 3.
			if (position + count > Size)
			{
				int firstPart = Size - position;
				int secondPart = position + count - Size;
				Array.Copy(source, offset, buffer, position, firstPart);
				Array.Copy(source, offset + firstPart, buffer, 0, secondPart);
				position = secondPart;
				return;
			}
			Array.Copy(source, offset, buffer, position, count);
			position += count;
			if (position == Size)
			{
				position = 0;
			}
		}

		internal byte[] CopyFromHistory(int distance, int length)
		{
			byte[] array = new byte[length];
			if (position >= distance)
			{
				Array.Copy(buffer, position - distance, array, 0, length);
				return array;
			}
			// The start wraps to the end: Size 10, position 2, distance 5, length 4 copies indices
			// 7-9, then 0.
			int wrapped = distance - position;
			if (wrapped >= length)
			{
				Array.Copy(buffer, Size - wrapped, array, 0, length);
			}
			else
			{
				Array.Copy(buffer, Size - wrapped, array, 0, wrapped);
				Array.Copy(buffer, 0, array, wrapped, length - wrapped);
			}
			return array;
		}
	}
}
