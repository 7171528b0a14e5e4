/*
 * Exercises GifEncoder against GifDecoder and GDI+. A three-frame animation with 256-entry
 * per-frame palettes must decode to the same indices, palettes and delays, and GDI+ must show the
 * expected first-frame colour. A palette with a single colour must still give a file GDI+ can
 * read. Reduce must turn a full-colour 8x8 frame into 8-bit indexed data whose palette reproduces
 * its four colours.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Cyotek.Drawing;
using Xunit;

namespace Drawing.Tests
{
  public class GifTests
  {
    #region Test Methods

    [Fact]
    public void Encode_WritesFramesThatGifDecoderAndGdiPlusReadBack()
    {
      GifAnimation animation;
      GifAnimation result;
      byte[] gif;
      int[] durations;

      // Each frame has a different delay, so a decoder that reordered frames or reused one delay
      // would fail the sequence comparison.
      durations = new[] { 100, 250, 40 };
      animation = new GifAnimation { Size = new Size(100, 60), RepeatMode = AnimationRepeatMode.Infinite };

      for (int i = 0; i < durations.Length; i++)
      {
        IAnimationFrame frame;

        frame = animation.CreateFrame();
        animation.Frames.Add(frame);
        frame.Size = animation.Size;
        // The middle component depends on i, so the three palettes differ from one another. c runs
        // from 0 to 255, filling all 256 entries a byte index can address.
        frame.Palette = new ArgbColorPalette(Enumerable.Range(0, 256).Select(c => ArgbColor.FromArgb(c, (c * 7 + i) % 256, 255 - c)).ToArray());
        // random indices (more than one LZW table) in frame 0, runs in the others
        frame.IndexedPixelData = this.CreatePixels(100 * 60, i);
        frame.Duration = durations[i];
        frame.UseGlobalPalette = false;
      }

      using (MemoryStream stream = new MemoryStream())
      {
        new GifEncoder().Encode(stream, animation);
        gif = stream.ToArray();
      }

      Assert.True(GifDecoder.IsGifFile(new MemoryStream(gif)));
      result = GifDecoder.LoadGif(new MemoryStream(gif));

      Assert.Equal(animation.Size, result.Size);
      Assert.Equal(AnimationRepeatMode.Infinite, result.RepeatMode);
      Assert.Equal(durations, result.Frames.Select(f => f.Duration));

      for (int i = 0; i < durations.Length; i++)
      {
        Assert.Equal(animation.Frames[i].IndexedPixelData, result.Frames[i].IndexedPixelData);
        Assert.Equal(animation.Frames[i].Palette.ToArray(), result.Frames[i].Palette.ToArray());
      }

      using (Image image = Image.FromStream(new MemoryStream(gif)))
      using (Bitmap bitmap = new Bitmap(image))
      {
        ArgbColor expected;

        // Index 5 * 100 + 7 is row 5, column 7 of the 100-pixel-wide first frame, which matches
        // GetPixel(7, 5) on the bitmap GDI+ builds from the file.
        expected = animation.Frames[0].Palette[animation.Frames[0].IndexedPixelData[5 * 100 + 7]];

        Assert.Equal(3, image.GetFrameCount(FrameDimension.Time));
        Assert.Equal(expected.ToArgb(), bitmap.GetPixel(7, 5).ToArgb());
      }
    }

    [Fact]
    public void Encode_WritesAOneColourFrameWithATwoEntryColourTable()
    {
      GifAnimation animation;
      IAnimationFrame frame;

      animation = new GifAnimation { Size = new Size(4, 3) };
      frame = animation.CreateFrame();
      animation.Frames.Add(frame);
      frame.Size = animation.Size;
      frame.Palette = new ArgbColorPalette(new[] { ArgbColor.FromArgb(255, 90, 90, 90) });
      // A new array is all zeros, so all 12 pixels refer to the palette's only entry. GDI+ reading
      // pixel (3, 2) as that grey shows the file is readable despite so small a palette.
      frame.IndexedPixelData = new byte[12];
      frame.UseGlobalPalette = false;

      using (MemoryStream stream = new MemoryStream())
      {
        new GifEncoder().Encode(stream, animation);
        stream.Position = 0;

        using (Bitmap bitmap = new Bitmap(stream))
        {
          Assert.Equal(Color.FromArgb(90, 90, 90).ToArgb(), bitmap.GetPixel(3, 2).ToArgb());
        }
      }
    }

    [Fact]
    public void Quantize_ReducesAFullColourFrameToAPaletteOfItsColours()
    {
      Animation animation;
      IAnimationFrame frame;
      Color[] colors;

      colors = new[] { Color.Red, Color.Lime, Color.Blue, Color.White };
      animation = new Animation { Size = new Size(8, 8) };
      frame = animation.CreateFrame();
      animation.Frames.Add(frame);

      using (Bitmap bitmap = new Bitmap(8, 8, PixelFormat.Format32bppArgb))
      {
        for (int i = 0; i < 64; i++)
        {
          // i / 16 picks one colour per block of 16 pixels, which is two rows of 8: rows 0–1 are
          // red, 2–3 lime, 4–5 blue and 6–7 white.
          bitmap.SetPixel(i % 8, i / 8, colors[i / 16]);
        }

        frame.LoadImage(bitmap);
      }

      frame.Reduce(ReductionMethod.NearestColor);

      Assert.Equal(ColorDepth.Depth8Bit, frame.ColorDepth);
      // Taking indices 0, 16, 32 and 48 samples one pixel from each colour band. Mapping each
      // through the reduced palette must give back the four original colours in order.
      Assert.Equal(colors.Select(c => c.ToArgb()), frame.IndexedPixelData.Where((b, i) => i % 16 == 0).Select(b => frame.Palette[b].ToArgb()));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Seed 0 draws from a Random seeded with 0, so the data repeat from run to run. Other seeds
    /// give runs of equal values that wrap at 256: seed 1 changes value every 7 pixels, and seed 2
    /// every 14.
    /// </summary>
    private byte[] CreatePixels(int count, int seed)
    {
      Random random;
      byte[] result;

      random = new Random(seed);
      result = new byte[count];

      for (int i = 0; i < count; i++)
      {
        result[i] = seed == 0 ? (byte)random.Next(256) : (byte)(i / (7 * seed) % 256);
      }

      return result;
    }

    #endregion
  }
}
