/*
 * Reads and writes XML palettes whose root is AxialisPalette, with each colour stored as a Swatch
 * element holding an optional Name and a hex Color. CanDeserializeFrom parses the stream and then
 * restores its position, so a caller can test a stream and then pass the same stream to
 * Deserialize. Deserialize builds an Rgb8Color for each swatch, and Serialize writes the reverse
 * after converting any other entry type to Rgb8Color. Both directions use six-digit RGB hex.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Cyotek.Drawing.PaletteFormat
{
  public class AxialisColorPalettePaletteSerializer : ColorContainerSerializer
  {
    #region Constructors

    public AxialisColorPalettePaletteSerializer()
    {
      this.Name = "Axialis Color Palette";
      this.Minimum = 1;
      this.Maximum = int.MaxValue;
      this.FormatSupport = FormatSupport.SwatchNames;
      this.PersistenceOptions = PersistenceOptions.Read | PersistenceOptions.Write;
    }

    #endregion

    #region Properties

    public override string[] Extensions
    {
      get { return _extensions; }
    }

    public override IEnumerable<Type> PrimaryColorTypes
    {
      get { return _primaryColorTypes; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Any failure, such as malformed XML or a non-seekable stream whose Position throws, is caught
    /// and reported as false. Only a null stream throws.
    /// </summary>
    public override bool CanDeserializeFrom(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      bool result;

      try
      {
        long position;

        position = stream.Position;

        try
        {
          XDocument xmlFile;

          xmlFile = XDocument.Load(stream);

          result = xmlFile.Root != null && xmlFile.Root.Name.LocalName == "AxialisPalette";
        }
        finally
        {
          // Rewinding in finally runs even when parsing fails, so a later Deserialize starts where
          // this check started.
          stream.Seek(position, SeekOrigin.Begin);
        }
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

      ColorCollection colors;
      XDocument xmlFile;
      XElement root;

      colors = new ColorCollection();

      xmlFile = XDocument.Load(stream);

      root = xmlFile.Root;

      if (root == null)
      {
        throw new InvalidDataException("Invalid XML: missing root element.");
      }

      if (root.Name.LocalName != "AxialisPalette")
      {
        throw new InvalidDataException("Invalid XML: root element must be 'AxialisPalette'.");
      }

      // Only direct Swatch children of the root are read, and the palette-level Name element is
      // ignored.
      foreach (XElement swatch in root.Elements("Swatch"))
      {
        string name = swatch.Element("Name")?.Value;
        string hex = swatch.Element("Color")?.Value;
        if (hex == null)
        {
          throw new InvalidDataException("Missing <Color> element in swatch.");
        }

        // The leading '#' is optional here, and it must be removed because Convert.ToInt32 rejects
        // it.
        if (hex.Length > 0 && hex[0] == '#')
        {
          hex = hex.Substring(1);
        }

        int colorValue = Convert.ToInt32(hex, 16);

        // For example, #FF8000 gives 0xFF8000, so r=255, g=128 and b=0. The masks discard any bits
        // above the low 24.
        int r = (colorValue >> 16) & 0xFF;
        int g = (colorValue >> 8) & 0xFF;
        int b = (colorValue) & 0xFF;

        // An empty or missing name gives an unnamed colour, which matches the empty Name that
        // Serialize writes for a null name.
        colors.Add(string.IsNullOrEmpty(name)
          ? new Rgb8Color(r, g, b)
          : new Rgb8Color(name, r, g, b));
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

      XElement xmlRoot = new XElement("AxialisPalette",
        new XElement("Name", string.Empty));

      Type rgb8ColorType;

      rgb8ColorType = typeof(Rgb8Color);

      ColorCollection colors = container.Colors;

      // Colors are really just hex numbers; the conversion to Rgb8Color was mainly to make this much
      // easier to work with

      foreach (ColorEntry entry in colors)
      {
        Rgb8Color rgb8Entry;

        // The type must match exactly, so subclasses of Rgb8Color are also passed through
        // ToRgb8Color.
        if (entry.GetType() == rgb8ColorType)
        {
          rgb8Entry = (Rgb8Color)entry;
        }
        else
        {
          rgb8Entry = entry.ToRgb8Color();
        }

        // Each channel is written as two lowercase digits, so R=255, G=128, B=0 becomes #ff8000.
        // Deserialize reads this back because base-16 parsing ignores case.
        string colorHexString = $"#{rgb8Entry.R:x2}{rgb8Entry.G:x2}{rgb8Entry.B:x2}";

        xmlRoot.Add(new XElement("Swatch",
          new XElement("Name", rgb8Entry.Name ?? string.Empty),
          new XElement("Color", colorHexString)));
      }

      XDocument xmlFile = new XDocument(new XDeclaration("1.0", "UTF-8", null), xmlRoot);

      xmlFile.Save(stream);
    }

    #endregion

    #region Fields

    private static readonly string[] _extensions = ["axpal"];

    private static readonly Type[] _primaryColorTypes = [typeof(Rgb8Color)];

    #endregion
  }
}
