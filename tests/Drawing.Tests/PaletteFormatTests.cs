/*
 * Checks palette serializers in two ways. Three formats are written to memory and read back, and
 * AxialisSwatch and RGB triplet input is built by hand and parsed. Colours are compared as
 * name-and-RGB strings after conversion to Rgb8Color, so formats that keep no names, or that store
 * CMYK, are still checked on their 8-bit RGB values.
 */
using System.IO;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.Drawing.PaletteFormat;
using Xunit;

namespace Drawing.Tests
{
  public class PaletteFormatTests
  {
    #region Test Methods

    [Fact]
    public void AxialisColorPalette_WritesAndReadsBack()
    {
      // The three colours are named, and names are part of this comparison, so the serializer must
      // keep them.
      this.AssertRoundTrip(new AxialisColorPalettePaletteSerializer(), this.CreateColors(3, true), true);
    }

    [Fact]
    public void AxialisSwatch_ReadsFileWrittenInItsFormat()
    {
      byte[] data;
      ColorContainer result;

      // count 2 (big-endian), then per entry 10 bytes (R, G, B at 2/4/6), a name length with terminator, the name
      data = new byte[] { 0, 0, 0, 2, 0, 0, 10, 0, 20, 0, 30, 0, 0, 0, 4, (byte)'R', (byte)'e', (byte)'d', 0, 0, 0, 40, 0, 50, 0, 60, 0, 0, 0, 1, 0 };

      using (MemoryStream stream = new MemoryStream(data))
      {
        AxialisSwatchPaletteSerializer serializer;

        serializer = new AxialisSwatchPaletteSerializer();

        Assert.True(serializer.CanDeserializeFrom(stream));
        result = serializer.Deserialize(stream);
      }

      // The second entry carries no name, so Describe renders it with an empty name part.
      Assert.Equal(new[] { "Red:10,20,30", ":40,50,60" }, result.Colors.Select(c => this.Describe(c.ToRgb8Color(), true)));
    }

    [Fact]
    public void CorelDrawText_WritesAndReadsBack()
    {
      ColorCollection colors;

      // Both sides are converted to 8-bit RGB before comparing, so the round trip must preserve
      // the names and the converted colour, not the exact float CMYK components.
      colors = new ColorCollection { new CmykColor("Cyan", 1, 0, 0, 0), new CmykColor("Dark grey", 0, 0, 0, 0.75f) };

      this.AssertRoundTrip(new CorelDrawTextPaletteSerializer(), colors, true);
    }

    [Fact]
    public void NesRgbTriplets_WritesAndReadsBack()
    {
      // 64 unnamed colours are used, and names are left out of the comparison.
      this.AssertRoundTrip(new NesRgbTripletsPaletteSerializer(), this.CreateColors(64, false), false);
    }

    [Fact]
    public void RgbTriplets_ReadsFileWrittenInItsFormat()
    {
      byte[] data;
      ColorContainer result;
      RgbTripletsPaletteSerializer serializer;

      // 768 bytes make 256 triplets. Byte 3 is the first component of entry 1, and byte 767 is the
      // last component of entry 255, which the assertions below read back.
      data = new byte[768];
      data[3] = 255;
      data[767] = 7;
      serializer = new RgbTripletsPaletteSerializer();

      using (MemoryStream stream = new MemoryStream(data))
      {
        Assert.True(serializer.CanDeserializeFrom(stream));
        result = serializer.Deserialize(stream);
      }

      // The serializer reports only read persistence, which is why this test builds its input by
      // hand rather than calling Serialize.
      Assert.Equal(PersistenceOptions.Read, serializer.PersistenceOptions);
      Assert.Equal(256, result.Colors.Count);
      Assert.Equal(":255,0,0", this.Describe(result.Colors[1].ToRgb8Color(), false));
      Assert.Equal(":0,0,7", this.Describe(result.Colors[255].ToRgb8Color(), false));
      // A 767-byte stream, one byte short of 256 triplets, must be rejected by CanDeserializeFrom.
      Assert.False(serializer.CanDeserializeFrom(new MemoryStream(new byte[767])));
    }

    #endregion

    #region Methods

    /// <summary>
    /// Serializes into memory, probes CanDeserializeFrom on one copy of the bytes and deserializes
    /// from another, so the probe cannot shift the position Deserialize reads from. The colours are
    /// then compared in order as Describe strings.
    /// </summary>
    private void AssertRoundTrip(ColorContainerSerializer serializer, ColorCollection colors, bool names)
    {
      ColorContainer result;

      using (MemoryStream stream = new MemoryStream())
      {
        serializer.Serialize(stream, new ColorContainer { Colors = colors });

        using (MemoryStream copy = new MemoryStream(stream.ToArray()))
        {
          Assert.True(serializer.CanDeserializeFrom(copy));
        }

        result = serializer.Deserialize(new MemoryStream(stream.ToArray()));
      }

      Assert.Equal(colors.Select(c => this.Describe(c.ToRgb8Color(), names)), result.Colors.Select(c => this.Describe(c.ToRgb8Color(), names)));
    }

    private ColorCollection CreateColors(int count, bool named)
    {
      ColorCollection colors;

      colors = new ColorCollection();

      for (int i = 0; i < count; i++)
      {
        // Names run "Colour 0", "Colour 1" and so on. For i = 3 the RGB is 12, 252, 9, and i * 3 %
        // 256 keeps the last component within byte range.
        colors.Add(new Rgb8Color(named ? "Colour " + i : null, i * 4, 255 - i, i * 3 % 256));
      }

      return colors;
    }

    private string Describe(Rgb8Color color, bool names)
    {
      // With names off, every colour renders as ":r,g,b". A null name concatenates as an empty
      // string, so named and unnamed colours with the same RGB compare equal.
      return (names ? color.Name : null) + ":" + color.R + "," + color.G + "," + color.B;
    }

    #endregion
  }
}
