/*
 * Reads and writes palettes stored as bare red, green and blue byte triplets with no header.
 * CanDeserializeFrom recognises a file purely by its total length of 768 bytes, which is 256
 * triplets. Deserialize turns each group of three bytes into an Rgb8Color. Serialize does the
 * reverse, converting other color types to Rgb8Color first.
 */
namespace Cyotek.Drawing.PaletteFormat
{
  #region Directives

  using System;
  using System.Collections.Generic;
  using System.IO;

  #endregion

  public class RgbTripletsPaletteSerializer : ColorContainerSerializer
  {
    #region Static Fields

    private static readonly string[] _extensions = { "pal" };

    private static readonly Type[] _primaryColorTypes = { typeof(Rgb8Color) };

    #endregion

    #region Constructors

    public RgbTripletsPaletteSerializer()
    {
      this.Name = "24-bit RGB VGA Palette";
      // Minimum and Maximum are both 256, matching the 768-byte length check in
      // CanDeserializeFrom.
      this.Minimum = 256;
      this.Maximum = 256;
      this.FormatSupport = FormatSupport.None;
      this.PersistenceOptions = PersistenceOptions.Read; // read only
    }

    #endregion

    #region Properties

    public override string[] Extensions
    {
      get
      {
        return _extensions;
      }
    }

    public override IEnumerable<Type> PrimaryColorTypes
    {
      get
      {
        return _primaryColorTypes;
      }
    }

    #endregion

    #region Methods

    public override bool CanDeserializeFrom(Stream stream)
    {
      bool result;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      // Length can throw, for example on a stream that does not support seeking; any exception
      // there is reported as an unrecognised format rather than propagated.
      try
      {
        result = stream.Length == 768L;
      }
      catch
      {
        result = false;
      }

      return result;
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      ColorCollection colors;
      byte[] buffer;
      int size;
      int count;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      colors = new ColorCollection();

      // Integer division drops trailing bytes that do not form a whole triplet, so a 770-byte
      // stream yields 256 colors and the last 2 bytes are ignored.
      count = (int)stream.Length / 3;
      size = (count * 3);
      buffer = new byte[size];

      int offset = 0;

      // A single Read call must fill the whole buffer; if it returns fewer bytes,
      // InvalidDataException is raised.
      if (stream.Read(buffer, 0, size) != size)
      {
        throw new InvalidDataException("Failed to read enough data.");
      }

      for (int i = 0; i < count; i++)
      {
        int r;
        int g;
        int b;

        r = buffer[offset++];
        g = buffer[offset++];
        b = buffer[offset++];

        colors.Add(new Rgb8Color(r, g, b));
      }

      return new ColorContainer
             {
               Colors = colors
             };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      Type rgb;
      ColorCollection colors;
      int size;
      byte[] buffer;

      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      if (container == null)
      {
        throw new ArgumentNullException(nameof(container));
      }

      rgb = typeof(Rgb8Color);
      colors = container.Colors;
      size = colors.Count * 3;
      buffer = new byte[size];

      int offset = 0;

      foreach (ColorEntry color in colors)
      {
        Rgb8Color rgb8;

        // Only an exact type match is cast directly; every other entry, subclasses included, goes
        // through ToRgb8Color.
        if (color.GetType() == rgb)
        {
          rgb8 = (Rgb8Color)color;
        }
        else
        {
          rgb8 = color.ToRgb8Color();
        }

        // Casting to byte keeps the low eight bits of each component.
        buffer[offset++] = (byte)rgb8.R;
        buffer[offset++] = (byte)rgb8.G;
        buffer[offset++] = (byte)rgb8.B;
      }

      stream.Write(buffer, 0, size);
    }

    #endregion
  }
}
