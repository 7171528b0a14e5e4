/*
 * Reads and writes palettes stored as raw red, green, blue byte triplets with no header.
 * CanDeserializeFrom accepts only a stream of exactly 64 triplets (192 bytes), while Deserialize
 * takes its color count from the stream length and Serialize writes one triplet per container
 * color.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyotek.Drawing.PaletteFormat
{
  public class NesRgbTripletsPaletteSerializer : ColorContainerSerializer
  {
    #region  Constants 

    /// <summary>
    /// Each color takes three bytes, so a full palette is 192 bytes; this count also sets both
    /// Minimum and Maximum.
    /// </summary>
    private const Int32 NES_PALETTE_LENGTH = 64;

    #endregion

    #region  Static Fields 

    private static readonly string[] _extensions = new[] { "pal" };

    private static readonly Type[] _primaryColorTypes = new[] { typeof(Rgb8Color) };

    #endregion

    #region  Constructors 

    public NesRgbTripletsPaletteSerializer()
    {
      this.Name              = "NES RGB Palette";
      this.Minimum           = NES_PALETTE_LENGTH;
      this.Maximum           = NES_PALETTE_LENGTH;
      this.FormatSupport     = FormatSupport.None;
      this.PersistenceOptions = PersistenceOptions.Read | PersistenceOptions.Write;
    }

    #endregion

    #region  Overridden methods

    public override String[] Extensions => _extensions;

    public override IEnumerable<Type> PrimaryColorTypes => _primaryColorTypes;


    public override Boolean CanDeserializeFrom(Stream stream)
    {
      Boolean result;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      try
      {
        // Reading Length can throw on a stream that cannot seek; the catch reports that as false
        // instead of an error.
        result = stream.Length == NES_PALETTE_LENGTH * 3;
      }
      catch
      {
        result = false;
      }

      return result;
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      var colors = new ColorCollection();

      // Integer division drops a partial triplet: a 193-byte stream gives 64 colors and the last
      // byte is never read.
      var length = (Int32)stream.Length / 3;
      var rawLength = length * 3;
      var buffer = new Byte[rawLength];
      var offset = 0;

      // ReSharper disable once MustUseReturnValue
      if (stream.Read(buffer, 0, rawLength) != rawLength)
      {
        // One Read call must fill the whole buffer; any shorter result is treated as truncated
        // data.
        throw new InvalidDataException("Failed to read enough data.");
      }

      for (var i = 0; i < length; i++)
      {
        var r = buffer[offset++];
        var g = buffer[offset++];
        var b = buffer[offset++];
        var color = new Rgb8Color(r, g, b);

        colors.Add(color);
      }

      return new ColorContainer
      {
        Colors = colors
      };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }


      var type = typeof(Rgb8Color);
      var colors = container.Colors;

      var rawLength = colors.Count * 3;
      var buffer = new Byte[rawLength];
      var offset = 0;

      foreach (ColorEntry color in colors)
      {
        Rgb8Color rgb;

        // Only an exact Rgb8Color type is cast directly; any other entry, including a derived
        // type, goes through ToRgb8Color.
        if (color.GetType() == type)
        {
          rgb = (Rgb8Color)color;
        }
        else
        {
          rgb = color.ToRgb8Color();
        }

        buffer[offset++] = (Byte)rgb.R;
        buffer[offset++] = (Byte)rgb.G;
        buffer[offset++] = (Byte)rgb.B;
      }

      // The output is the color count times three bytes, with no check against the 64-color size.
      stream.Write(buffer, 0, rawLength);
    }

    #endregion

  }
}
