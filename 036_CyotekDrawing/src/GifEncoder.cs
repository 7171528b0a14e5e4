/*
 * Writes an IAnimation as a GIF byte stream in a fixed order: header, logical screen descriptor,
 * optional global colour table, optional looping extension, each frame, an optional comment, then
 * the trailer. Encode(string) only creates the file and hands off to Encode(Stream), which drives
 * the private writers. Multi-byte numbers go through WriteShort and text through
 * WriteSubBlockValue. An exception part way through leaves the bytes already written in the
 * stream.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;

namespace Cyotek.Drawing
{
  public class GifEncoder
  {
    #region Public Methods

    public void Encode(string fileName, IAnimation animation)
    {
      if (animation == null)
      {
        throw new ArgumentNullException(nameof(animation));
      }

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // File.Create overwrites an existing file; the using block closes it even when encoding
      // throws.
      using (FileStream stream = File.Create(fileName))
      {
        this.Encode(stream, animation);
      }
    }

    public void Encode(Stream stream, IAnimation animation)
    {
      bool isGlobal;
      int size;
      GifAnimation gifAnimation;
      byte pixelAspectRatio;

      if (animation == null)
      {
        throw new ArgumentNullException(nameof(animation));
      }

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      // A global table is written only when some frame sets UseGlobalPalette; its size is the
      // palette count rounded up to a power of two, or 0 when none is written.
      isGlobal = this.IsGlobalPaletteCompatible(animation);
      size = isGlobal ? this.NextSize(animation.Palette) : 0;

      this.WriteHeader(stream);

      gifAnimation = animation as GifAnimation;
      pixelAspectRatio = 0;

      if (gifAnimation != null)
      {
        pixelAspectRatio = gifAnimation.PixelAspectRatio;
      }

      // The background index is forced to 0 without a global table; a palette above 256 entries
      // makes BuildPackedHeader throw here, after the header bytes are already out.
      this.WriteLogicalScreenDescriptor(stream, animation.Size, isGlobal, size, Convert.ToByte(isGlobal ? animation.BackgroundColorIndex : 0), pixelAspectRatio);

      if (isGlobal)
      {
        this.WriteColorPalette(stream, animation.Palette, this.NextSize(animation.Palette));
      }

      // Infinite looping writes a loop count of 0; any other mode except None writes LoopCount.
      if (animation.RepeatMode != AnimationRepeatMode.None)
      {
        this.WriteNetscapeExtension(stream, animation.RepeatMode == AnimationRepeatMode.Infinite, animation.LoopCount);
      }

      foreach (IAnimationFrame frame in animation.Frames)
      {
        this.WriteFrame(stream, frame);
      }

      // The animation comment goes after all frames, just before the trailer; each frame's own
      // comment precedes that frame instead.
      if (!string.IsNullOrEmpty(animation.Comment))
      {
        this.WriteCommentExtension(stream, animation.Comment);
      }

      this.WriteTrailer(stream);
    }

    #endregion

    #region Private Instance Properties

    /// <summary>
    /// Returns the palette count rounded up to the next power of two, which is the entry count
    /// actually written; a GIF colour table has at least two entries.
    /// </summary>
    private int NextSize(ArgbColorPalette palette)
    {
      int size;
      int colors;

      colors = palette.Count;
      // Example: 5 colours round up to 8, and an empty or single-entry palette yields 2.
      size = Math.Max(2, colors);

      if (!CyotekMath.IsPowerOfTwo(size))
      {
        size = CyotekMath.NextPowerOfTwo(size);
      }

      return size;
    }

    /// <summary>
    /// Returns true as soon as any frame has UseGlobalPalette set, and false for an animation with
    /// no frames.
    /// </summary>
    private bool IsGlobalPaletteCompatible(IAnimation animation)
    {
      IAnimationFrameCollection frames;
      int curent;
      bool result;

      frames = animation.Frames;
      curent = 0;
      result = false;

      while (curent < frames.Count)
      {
        if (frames[curent].UseGlobalPalette)
        {
          result = true;

          if (result)
          {
            break;
          }
        }

        curent++;
      }

      return result;
    }

    #endregion

    #region Private Instance Methods

    /// <summary>
    /// Sets bit 7 (colour table present) and puts N in bits 0 to 2, where the entry count is 2 to
    /// the power N+1: 2 gives 0, 8 gives 2, 256 gives 7. Without a table the byte is returned
    /// unchanged; with one, any other size throws ArgumentException.
    /// </summary>
    private byte BuildPackedHeader(byte value, bool hasGlobalPalette, int bitDepth)
    {
      if (hasGlobalPalette)
      {
        value = value.SetBit(7, true);

        switch (bitDepth)
        {
          case 2:
            break;

          case 4:
            value = value.SetBit(0, true);
            break;

          case 8:
            value = value.SetBit(1, true);
            break;

          case 16:
            value = value.SetBit(0, true).SetBit(1, true);
            break;

          case 32:
            value = value.SetBit(2, true);
            break;

          case 64:
            value = value.SetBit(0, true).SetBit(2, true);
            break;

          case 128:
            value = value.SetBit(1, true).SetBit(2, true);
            break;

          case 256:
            value = value.SetBit(0, true).SetBit(1, true).SetBit(2, true);
            break;

          default:
            throw new ArgumentException(Resources.Strings.GifPackedHeaderBitDepthIllegal, nameof(bitDepth));
        }
      }

      return value;
    }

    private void BuildPackedHeader(Stream stream)
    {
      this.WriteByte(stream, (byte)GifControlCode.ApplicationExtension);
    }

    private void WriteByte(Stream stream, byte value)
    {
      stream.WriteByte(value);
    }

    /// <summary>
    /// Writes red, green and blue bytes per colour, dropping alpha, then pads with black entries up
    /// to paletteSize: 5 colours in a size-8 table give 15 colour bytes plus 9 zero bytes.
    /// </summary>
    private void WriteColorPalette(Stream stream, ArgbColorPalette palette, int paletteSize)
    {
      int index;

      if (palette == null)
      {
        throw new ArgumentNullException(nameof(palette));
      }

      // Sizes outside 2 to 256 are rejected before any table byte is written.
      if (!NumericExtensions.Between(paletteSize, 2, 256))
      {
        throw new ArgumentOutOfRangeException(nameof(paletteSize), palette.Count, Resources.Strings.GifPaletteSizeIllegal);
      }

      foreach (ArgbColor color in palette)
      {
        this.WriteByte(stream, color.R);
        this.WriteByte(stream, color.G);
        this.WriteByte(stream, color.B);
      }

      index = palette.Count;

      while (index < paletteSize)
      {
        this.WriteByte(stream, 0);
        this.WriteByte(stream, 0);
        this.WriteByte(stream, 0);

        index++;
      }
    }

    private void WriteCommentExtension(Stream stream, string value)
    {
      this.WriteStartExtensionIntroducer(stream);

      this.WriteControlCode(stream, GifControlCode.CommentExtension);

      this.WriteSubBlockValue(stream, value, true);
    }

    private void WriteControlCode(Stream stream, GifControlCode code)
    {
      this.WriteByte(stream, Convert.ToByte(code));
    }

    private void WriteEndOfSubBlock(Stream stream)
    {
      this.WriteControlCode(stream, GifControlCode.BlockTerminator);
    }

    /// <summary>
    /// Checks validity and colour depth before writing anything for the frame, then writes an
    /// optional comment, the graphic control extension, the image descriptor, an optional local
    /// table and the compressed indices, in that order.
    /// </summary>
    private void WriteFrame(Stream stream, IAnimationFrame frame)
    {
      bool hasFrameTransparentColor;
      int colorIndex;
      bool subPaletteIsDefined;
      int subPaletteSize;
      byte transparentColorIndex;

      if (!frame.IsValid())
      {
        throw new ArgumentException(Resources.Strings.GifIllegalFrameData, nameof(stream));
      }

      if (frame.ColorDepth > ColorDepth.Depth8Bit)
      {
        throw new ArgumentException(Resources.Strings.GifFrameColorDepthInvalid, nameof(stream));
      }

      if (!string.IsNullOrEmpty(frame.Comment))
      {
        this.WriteCommentExtension(stream, frame.Comment);
      }

      hasFrameTransparentColor = false;
      transparentColorIndex = 0;

      if (frame.IsTransparent)
      {
        // A result of -1 means no transparent entry exists, so the transparency flag stays off
        // even for a transparent frame.
        colorIndex = frame.GetTransparentColorIndex();

        if (colorIndex != -1)
        {
          hasFrameTransparentColor = true;
          transparentColorIndex = (byte)colorIndex;
        }
      }

      // A frame with its own Palette gets a local table, rounded up to a power of two just like
      // the global one.
      subPaletteIsDefined = frame.Palette != null;
      subPaletteSize = subPaletteIsDefined ? this.NextSize(frame.Palette) : 0;

      this.WriteFrameGraphicsControlExtension(stream, frame.DisposalMethod, hasFrameTransparentColor, frame.Duration, transparentColorIndex);
      this.WriteFrameImageDescriptor(stream, frame.Location, frame.Size, subPaletteIsDefined, subPaletteSize);

      if (subPaletteIsDefined)
      {
        this.WriteColorPalette(stream, frame.Palette, subPaletteSize);
      }

      this.WriteFrameTableBasedImage(stream, frame.Size, frame.IndexedPixelData);
    }

    private void WriteFrameGraphicsControlExtension(Stream stream, GifDisposalMethod disposalMethod, bool hasTransparentColour, int duration, byte transparentColourIndex)
    {
      int disposal;

      // Disposal values below Undefined write 0; others are masked to three bits and shifted into
      // bits 2 to 4, so an underlying value of 2 becomes 0x08, or 0x09 with the transparency flag
      // in bit 0.
      disposal = disposalMethod >= GifDisposalMethod.Undefined ? ((byte)disposalMethod & 0x07) << 2 : 0;
      this.WriteStartExtensionIntroducer(stream);
      this.WriteControlCode(stream, GifControlCode.GraphicControlExtension);
      // The four bytes counted are the packed flags, the two delay bytes and the transparent
      // index.
      this.WriteByte(stream, 0x04); // block size, hard coded for now
      this.WriteByte(stream, Convert.ToByte(0 | disposal | 0 | (hasTransparentColour ? 1 : 0)));
      // The GIF delay counts hundredths of a second; integer division truncates, so 155 becomes
      // 15.
      this.WriteShort(stream, duration / 10);
      this.WriteByte(stream, transparentColourIndex);
      this.WriteEndOfSubBlock(stream);
    }

    private void WriteFrameImageDescriptor(Stream stream, Point location, Size size, bool hasColorTable, int sizeOfLctTable)
    {
      byte packed;

      packed = 0;

      packed = this.BuildPackedHeader(packed, hasColorTable, sizeOfLctTable);

      this.WriteControlCode(stream, GifControlCode.ImageDescriptor);
      this.WriteShort(stream, location.X);
      this.WriteShort(stream, location.Y);
      this.WriteShort(stream, size.Width);
      this.WriteShort(stream, size.Height);
      this.WriteByte(stream, packed);
    }

    private void WriteFrameTableBasedImage(Stream stream, Size size, byte[] indices)
    {
      LzwImageDataWriter encoder;

      encoder = new LzwImageDataWriter(size.Width, size.Height, indices, 8);

      encoder.Encode(stream);
    }

    private void WriteHeader(Stream stream)
    {
      this.WriteAsciiCharacters(stream, Resources.Strings.GifHeader);
    }

    private void WriteLogicalScreenDescriptor(Stream stream, Size size, bool hasGlobalPalette, int sizeOfGlobalPalette, byte backgroundColourIndex, byte pixelAspectRatio)
    {
      byte packed;

      packed = 0;

      // Bit 7 of the packed byte tells a decoder that a global colour table follows this
      // descriptor.
      packed = this.BuildPackedHeader(packed, hasGlobalPalette, sizeOfGlobalPalette);

      this.WriteShort(stream, size.Width);
      this.WriteShort(stream, size.Height);
      this.WriteByte(stream, packed);
      this.WriteByte(stream, backgroundColourIndex);
      this.WriteByte(stream, pixelAspectRatio);
    }

    private void WriteNetscapeExtension(Stream stream, bool loopUntilCancelled, int loopCount)
    {
      this.WriteStartExtensionIntroducer(stream);

      this.WriteControlCode(stream, GifControlCode.ApplicationExtension);

      // The identifier sub-block gets no terminator because the loop sub-block (size 3, id 1,
      // 16-bit count) continues the same extension and is closed by the final terminator.
      this.WriteSubBlockValue(stream, Resources.Strings.GifNetscapeExtension, false);
      this.WriteByte(stream, 0x03); // size
      this.WriteByte(stream, 0x01); // id
      this.WriteShort(stream, loopUntilCancelled ? 0 : loopCount);
      this.WriteEndOfSubBlock(stream);
    }

    /// <summary>
    /// Writes the low 16 bits little-endian: 300 gives 0x2C then 0x01, and 70000 keeps only 4464.
    /// </summary>
    private void WriteShort(Stream stream, int value)
    {
      this.WriteByte(stream, Convert.ToByte(value & 0xff));
      this.WriteByte(stream, Convert.ToByte((value >> 8) & 0xff));
    }

    private void WriteAsciiCharacters(Stream stream, string value)
    {
      byte[] bytes;

      bytes = Encoding.ASCII.GetBytes(value);
      stream.Write(bytes, 0, bytes.Length);
    }

    private void WriteSubBlockValue(Stream stream, string value, bool useEndOfSubBlock)
    {
      int maxBlockSize;
      int blockSize;
      int offset;

      // Each sub-block holds at most 255 bytes after its length byte, so 300 characters become a
      // 255 block then a 45 block; an empty value writes no blocks.
      maxBlockSize = 0xff;
      blockSize = value.Length;
      offset = 0;

      while (blockSize > 0)
      {
        int size;

        size = Math.Min(blockSize, maxBlockSize);

        this.WriteByte(stream, Convert.ToByte(size));
        this.WriteAsciiCharacters(stream, value.Substring(offset, size));

        blockSize -= size;
        offset += size;
      }

      if (useEndOfSubBlock)
      {
        this.WriteEndOfSubBlock(stream);
      }
    }

    private void WriteStartExtensionIntroducer(Stream stream)
    {
      this.WriteControlCode(stream, GifControlCode.ExtensionIntroducer);
    }

    private void WriteTrailer(Stream stream)
    {
      this.WriteControlCode(stream, GifControlCode.Trailer);
    }

    #endregion
  }
}
