/*
 * Round-trips an in-memory animation through EvraLinEncoder and EvraLinDecoder. It checks that the
 * animation's size, repeat mode, loop count and comment come back unchanged, along with each
 * frame's delay. A full-size raw ARGB frame and a palette-indexed sub-rectangle frame with a
 * transparent index must also survive. A second test checks that the decoder's format probe
 * refuses input it did not write.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging;
using Xunit;

namespace Drawing.Tests
{
  public class EvraLinTests
  {
    #region Test Methods

    [Fact]
    public void SaveThenLoad_RoundTripsFramesDelaysAndPixels()
    {
      Animation animation;
      IAnimation result;
      IAnimationFrame raw;
      IAnimationFrame indexed;
      MemoryStream stream;

      animation = new Animation { Size = new Size(4, 3), RepeatMode = AnimationRepeatMode.Counter, LoopCount = 3, Comment = "made in a test" };

      // Frame 0 is a raw frame covering the whole 4x3 canvas, so Range(0, 12) gives every pixel a
      // distinct colour; for example, i = 2 gives the components 253, 40, 100, 7.
      raw = animation.CreateFrame();
      animation.Frames.Add(raw);
      raw.Size = animation.Size;
      raw.RawPixelData = Enumerable.Range(0, 12).Select(i => ArgbColor.FromArgb(255 - i, i * 20, 100, 7)).ToArray();
      raw.Duration = 100;

      indexed = animation.CreateFrame();
      animation.Frames.Add(indexed);
      // Frame 1 covers only the 2x2 area at (1, 1), so its four indices must come back together
      // with those bounds, the two-entry palette and transparent index 1.
      indexed.Bounds = new Rectangle(1, 1, 2, 2);
      indexed.Palette = new ArgbColorPalette(new[] { ArgbColor.FromArgb(255, 0, 0), ArgbColor.FromArgb(0, 0, 255) });
      indexed.IndexedPixelData = new byte[] { 0, 1, 1, 0 };
      indexed.Duration = 250;
      indexed.IsTransparent = true;
      indexed.TransparentColorIndex = 1;

      stream = new MemoryStream();
      new EvraLinEncoder().Save(stream, animation);

      // Each read uses a fresh stream over the saved bytes, so whatever CanLoad consumes cannot
      // move the position that Load starts from.
      Assert.True(EvraLinDecoder.Default.CanLoad(new MemoryStream(stream.ToArray())));
      result = EvraLinDecoder.Default.Load(new MemoryStream(stream.ToArray()));

      Assert.Equal(animation.Size, result.Size);
      Assert.Equal(AnimationRepeatMode.Counter, result.RepeatMode);
      Assert.Equal(3, result.LoopCount);
      Assert.Equal("made in a test", result.Comment);
      Assert.Equal(new[] { 100, 250 }, result.Frames.Select(f => f.Duration));
      Assert.Equal(raw.RawPixelData, result.Frames[0].RawPixelData);
      Assert.Equal(animation.Size, result.Frames[0].Size);
      Assert.Equal(indexed.Bounds, result.Frames[1].Bounds);
      Assert.Equal(indexed.IndexedPixelData, result.Frames[1].IndexedPixelData);
      Assert.Equal(indexed.Palette.ToArray(), result.Frames[1].Palette.ToArray());
      Assert.True(result.Frames[1].IsTransparent);
      Assert.Equal(1, result.Frames[1].TransparentColorIndex);
    }

    [Fact]
    public void CanLoad_RejectsNonJson()
    {
      // CanLoad must return false for these four bytes, which are not output of the encoder.
      Assert.False(EvraLinDecoder.Default.CanLoad(new MemoryStream(new byte[] { 0x47, 0x49, 0x46, 0x38 })));
    }

    #endregion
  }
}
