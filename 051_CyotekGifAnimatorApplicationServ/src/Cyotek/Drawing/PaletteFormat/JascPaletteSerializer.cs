/*
 * Reads and writes JASC palettes as ASCII lines. Reading checks the "JASC-PAL" line, skips the
 * version line, parses the colour count and then reads exactly that many colour lines. Writing
 * puts out the same header with version "0100" and Colors.Count, so files it writes read back with
 * the same colours. Swatch names are not stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Cyotek.Drawing.PaletteFormat
{
  /// <summary>
  /// JASC (Paint Shop Pro) palette (.pal): "JASC-PAL", "0100", the colour count, then one
  /// "red green blue" line per colour.
  /// </summary>
  public class JascPaletteSerializer : ColorContainerSerializer
  {
    #region Static Fields

    private static readonly string[] _extensions = { "pal", "psppalette" };

    private static readonly Type[] _primaryColorTypes = { typeof(Rgb8Color) };

    #endregion

    #region Constructors

    public JascPaletteSerializer()
    {
      this.Name = "JASC Palette";
      this.Minimum = 1;
      this.Maximum = int.MaxValue;
      this.FormatSupport = FormatSupport.None;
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
      using (StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true))
      {
        return reader.ReadLine() == "JASC-PAL";
      }
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      ColorCollection colors;
      int count;

      colors = new ColorCollection();

      using (StreamReader reader = new StreamReader(stream, Encoding.ASCII, false, 1024, true))
      {
        // Each ReadLine takes the next line, so the order of the tests matters, and the version
        // line only needs to exist. A count of zero or less yields an empty palette.
        if (reader.ReadLine() != "JASC-PAL" || reader.ReadLine() == null || !int.TryParse(reader.ReadLine(), out count))
        {
          throw new InvalidDataException("Not a JASC palette.");
        }

        for (int i = 0; i < count; i++)
        {
          string[] parts;

          // Lines after the counted ones are ignored, and a missing line throws. Parts are split
          // on spaces only, and int.Parse throws on anything that is not a number.
          parts = (reader.ReadLine() ?? throw new InvalidDataException("Palette ends early.")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
          colors.Add(new Rgb8Color(int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2])));
        }
      }

      return new ColorContainer { Colors = colors };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII, 1024, true))
      {
        // Uses CRLF line ends whatever the platform default is.
        writer.NewLine = "\r\n";
        writer.WriteLine("JASC-PAL");
        writer.WriteLine("0100");
        // The count comes from the collection, so the reader's loop matches the number of colour
        // lines written.
        writer.WriteLine(container.Colors.Count.ToString(CultureInfo.InvariantCulture));

        foreach (ColorEntry color in container.Colors)
        {
          Rgb8Color rgb;

          rgb = color.ToRgb8Color();
          writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", rgb.R, rgb.G, rgb.B));
        }
      }
    }

    #endregion
  }
}
