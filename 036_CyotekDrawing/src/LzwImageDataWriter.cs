/*
 * Encodes palette indices with GIF's LZW variant. A dictionary maps each (prefix code, next pixel)
 * pair to a new code. Codes are packed least significant bit first into a bit buffer, whole bytes
 * go into a 255-byte block, and a full block is written out behind its length byte. Encode drives
 * the work, while the bit buffer, bit count, block and current code size live in fields that
 * WriteCode, WriteBlockByte and FlushBlock share.
 */
using System.Collections.Generic;
using System.IO;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Writes the table-based image data of a GIF frame: the LZW minimum code size, the variable-length
  /// LZW codes (least significant bit first) in sub-blocks of up to 255 bytes, and the block terminator.
  /// </summary>
  internal class LzwImageDataWriter
  {
    #region Constants

    /// <summary>
    /// GIF codes are at most 12 bits wide, so there are 4096 of them.
    /// </summary>
    private const int MaximumCode = 4096;

    #endregion

    #region Instance Fields

    private readonly byte[] _block;

    private readonly int _colorDepth;

    private readonly byte[] _pixels;

    private int _bitBuffer;

    private int _bitCount;

    private int _blockLength;

    private int _codeSize;

    #endregion

    #region Constructors

    public LzwImageDataWriter(int width, int height, byte[] pixels, int colorDepth)
    {
      _pixels = pixels;
      // GIF's minimum code size is at least 2, so 1-bit data is written as if it were 2-bit.
      _colorDepth = colorDepth < 2 ? 2 : colorDepth;
      _block = new byte[255];
    }

    #endregion

    #region Methods

    public void Encode(Stream stream)
    {
      Dictionary<int, int> table;
      int clearCode;
      int nextCode;
      int prefix;

      // For depth 8 the clear code is 256 and the end code 257, so the first free code is 258.
      clearCode = 1 << _colorDepth;
      table = new Dictionary<int, int>();

      stream.WriteByte((byte)_colorDepth);

      // Codes start one bit wider than the colour depth so the clear and end codes fit.
      _codeSize = _colorDepth + 1;
      nextCode = clearCode + 2;
      this.WriteCode(stream, clearCode);

      prefix = _pixels.Length > 0 ? _pixels[0] : 0;

      for (int i = 1; i < _pixels.Length; i++)
      {
        int key;
        int code;

        // The prefix code (at most 12 bits) is shifted above the 8-bit pixel, so each pair gets
        // its own key.
        key = prefix << 8 | _pixels[i];

        if (table.TryGetValue(key, out code))
        {
          prefix = code;
        }
        else
        {
          this.WriteCode(stream, prefix);

          // The width grows before a code is added that no longer fits: with 9-bit codes, it
          // becomes 10 once nextCode reaches 512.
          if (nextCode > (1 << _codeSize) - 1 && _codeSize < 12)
          {
            _codeSize++;
          }

          // Once all 4096 codes are used, no more entries are added.
          if (nextCode < MaximumCode)
          {
            table.Add(key, nextCode++);
          }

          if (nextCode == MaximumCode)
          {
            // the table is full: start again with a clear code written at the full code size
            this.WriteCode(stream, clearCode);
            table.Clear();
            _codeSize = _colorDepth + 1;
            nextCode = clearCode + 2;
          }

          // The unmatched pixel starts the next string; a one-pixel string's code is the pixel
          // index itself.
          prefix = _pixels[i];
        }
      }

      // Emits the code for the string still pending when the pixels run out.
      this.WriteCode(stream, prefix);

      if (nextCode > (1 << _codeSize) - 1 && _codeSize < 12)
      {
        _codeSize++;
      }

      this.WriteCode(stream, clearCode + 1);

      // Leftover bits fewer than 8 are padded into one last byte.
      if (_bitCount > 0)
      {
        this.WriteBlockByte(stream, (byte)_bitBuffer);
      }

      if (_blockLength > 0)
      {
        this.FlushBlock(stream);
      }

      // A zero-length sub-block ends the image data.
      stream.WriteByte(0);
    }

    private void FlushBlock(Stream stream)
    {
      stream.WriteByte((byte)_blockLength);
      stream.Write(_block, 0, _blockLength);
      _blockLength = 0;
    }

    private void WriteBlockByte(Stream stream, byte value)
    {
      _block[_blockLength++] = value;

      if (_blockLength == _block.Length)
      {
        this.FlushBlock(stream);
      }
    }

    private void WriteCode(Stream stream, int code)
    {
      // The new code is placed above the bits already waiting in the buffer.
      _bitBuffer |= code << _bitCount;
      _bitCount += _codeSize;

      while (_bitCount >= 8)
      {
        this.WriteBlockByte(stream, (byte)_bitBuffer);
        // Drops the byte just written so the next pending bits sit at the bottom.
        _bitBuffer >>= 8;
        _bitCount -= 8;
      }
    }

    #endregion
  }
}
