/*
 * Reads and writes GIMP text palettes. Reading checks the first line, then keeps every later line
 * that starts with three integers and takes any remaining text as the swatch name. Writing puts
 * out the header, a "#" comment line and one aligned line per colour, so its output reads back
 * with the same colours and names.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Cyotek.Drawing.PaletteFormat
{
  /// <summary>
  /// GIMP palette (.gpl): a "GIMP Palette" header line, then one "red green blue name" line per colour.
  /// </summary>
  public class GimpPaletteSerializer : ColorContainerSerializer
  {
    #region Static Fields

    private static readonly string[] _extensions = { "gpl" };

    private static readonly Type[] _primaryColorTypes = { typeof(Rgb8Color) };

    #endregion

    #region Constructors

    public GimpPaletteSerializer()
    {
      this.Name = "GIMP Palette";
      this.Minimum = 1;
      this.Maximum = int.MaxValue;
      this.FormatSupport = FormatSupport.SwatchNames;
      this.PersistenceOptions = PersistenceOptions.Read | PersistenceOptions.Write;
    }

    #endregion

    #region Properties

    public override string[] Extensions => _extensions;

    public override IEnumerable<Type> PrimaryColorTypes => _primaryColorTypes;

    #endregion

    #region Methods

    public override bool CanDeserializeFrom(Stream stream)
    {
      // The reader leaves the stream open, but its buffer may read past the first line, so the
      // caller must rewind before deserializing.
      using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
      {
        return reader.ReadLine() == "GIMP Palette";
      }
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      ColorCollection colors;
      string line;

      colors = new ColorCollection();

      using (StreamReader reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
      {
        if (reader.ReadLine() != "GIMP Palette")
        {
          throw new InvalidDataException("Not a GIMP palette.");
        }

        while ((line = reader.ReadLine()) != null)
        {
          string[] parts;

          // Splitting into at most four parts keeps the spaces inside the name: "255 0 0 Bright
          // Red" gives 255, 0, 0 and "Bright Red".
          parts = line.Trim().Split(new[] { ' ', '\t' }, 4, StringSplitOptions.RemoveEmptyEntries);

          // header lines ("Name:", "Columns:") and comments have no leading number
          if (parts.Length >= 3 && int.TryParse(parts[0], out int r) && int.TryParse(parts[1], out int g) && int.TryParse(parts[2], out int b))
          {
            colors.Add(new Rgb8Color(parts.Length > 3 ? parts[3] : null, r, g, b));
          }
        }
      }

      return new ColorContainer { Colors = colors };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      // Writes with no byte order mark and leaves the stream open for the caller; disposing the
      // writer flushes it.
      using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false), 1024, true))
      {
        writer.WriteLine("GIMP Palette");
        writer.WriteLine("#");

        foreach (ColorEntry color in container.Colors)
        {
          Rgb8Color rgb;

          rgb = color.ToRgb8Color();
          // {0,3} pads to three columns, so 7 is written as "  7". A null name leaves nothing
          // after the tab, and such a line reads back with no name.
          writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0,3} {1,3} {2,3}\t{3}", rgb.R, rgb.G, rgb.B, rgb.Name));
        }
      }
    }

    #endregion
  }
}
