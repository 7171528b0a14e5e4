/*
 * Reads and writes a plain-text CMYK palette in which each line holds a quoted name followed by
 * four percentages for cyan, magenta, yellow and black. Serialize flattens the container and
 * converts any non-CMYK entry through RGB to CMYK. It then pads each quoted name to a shared width
 * and writes the four channels as fixed-width whole percentages. Deserialize reads ASCII lines
 * through ParseLine and NextNumber, which scale the percentages back to fractions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyotek.Drawing.PaletteFormat
{
  public class CorelDrawTextPaletteSerializer : ColorContainerSerializer
  {
    #region Constructors

    public CorelDrawTextPaletteSerializer()
    {
      base.Name = "CorelDRAW! 3.0 Palette";
      base.Minimum = 1;
      base.Maximum = int.MaxValue;
      base.FormatSupport = FormatSupport.SwatchNames;
      base.PersistenceOptions = PersistenceOptions.Write; // export only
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

    #region Public Methods

    /// <summary>
    /// Only the first line is checked. An empty stream or a blank first line makes ParseLine return
    /// null, so the result is false, and any parse exception is also reported as false.
    /// </summary>
    public override bool CanDeserializeFrom(Stream stream)
    {
      bool result;

      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      try
      {
        using (TextReader reader = new StreamReader(stream))
        {
          string line;

          line = reader.ReadLine();

          result = ParseLine(line) != null;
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
      ColorCollection colors;

      if (stream == null)
      {
        throw new ArgumentNullException("stream");
      }

      colors = new ColorCollection();

      using (TextReader reader = new StreamReader(stream, Encoding.ASCII))
      {
        string line;

        // Blank lines reach ParseLine, which returns null for them, so they are skipped rather
        // than ending the read.
        while ((line = reader.ReadLine()) != null && (line.Length == 0 || line[0] != 26)) // 26 signals possible BIND data
        {
          CmykColor c;

          c = ParseLine(line);

          if (c != null)
          {
            colors.Add(c);
          }
        }
      }

      return new ColorContainer { Colors = colors };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      ColorCollection colors;
      int longestName;
      StringBuilder sb;

      colors = container.Flatten();
      // The width is the longest name but never less than 32. The extra 20 capacity covers the two
      // quotes and four 4-character number fields.
      longestName = this.GetLongestName(colors);
      sb = new StringBuilder(longestName + 20);

      using (TextWriter writer = new StreamWriter(stream, Encoding.ASCII))
      {
        for (int i = 0; i < colors.Count; i++)
        {
          ColorEntry entry;
          CmykColor color;

          entry = colors[i];
          color = entry as CmykColor;

          if (color == null)
          {
            // An entry that is already an Rgb8Color is used directly, and any other entry is
            // converted to RGB before the CMYK color is built from it.
            color = new CmykColor(entry as Rgb8Color ?? entry.ToRgb8Color());
          }

          {
            string name;
            byte c, m, y, k;

            name = color.Name;
            // Channel fractions become whole percentages, and Convert.ToByte rounds to the nearest
            // value, so 0.456 becomes 46.
            c = Convert.ToByte(color.C * 100f);
            m = Convert.ToByte(color.M * 100f);
            y = Convert.ToByte(color.Y * 100f);
            k = Convert.ToByte(color.K * 100f);

            sb.Append('"');
            sb.Append(name);
            sb.Append('"');

            // A null name counts as length zero. A 5-character name with width 32 gets 27 spaces,
            // which lines up the number columns.
            for (int j = (name ?? string.Empty).Length; j < longestName; j++)
            {
              sb.Append(' ');
            }

            WriteNumber(sb, c);
            WriteNumber(sb, m);
            WriteNumber(sb, y);
            WriteNumber(sb, k);

            writer.WriteLine(sb.ToString());

            // Clearing the builder lets it be reused for the next line.
            sb.Length = 0;
          }
        }
      }
    }

    #endregion

    #region Private Methods

    private int GetLongestName(ColorCollection colors)
    {
      int result;

      result = 32; // the name field is limited to 32

      for (int i = 0; i < colors.Count; i++)
      {
        string name;

        name = colors[i].Name;

        if (!string.IsNullOrEmpty(name) && name.Length > result)
        {
          result = name.Length;
        }
      }

      return result;
    }

    /// <summary>
    /// Skips leading whitespace, reads up to three digits, parses them and moves start past them.
    /// For example, " 45 100" from 0 yields 45 and leaves start at 3. If no digit follows, the
    /// empty substring makes byte.Parse throw.
    /// </summary>
    private byte NextNumber(string line, ref int start)
    {
      int length;
      int count;

      while (char.IsWhiteSpace(line[start]))
      {
        start++;
      }

      length = line.Length;
      count = Math.Min(3, length - start); // three chars max

      {
        int end;

        for (end = 0; end < count; end++)
        {
          if (!char.IsDigit(line[start + end]))
          {
            break;
          }
        }

        {
          byte result;

          result = byte.Parse(line.Substring(start, end));

          start += end;

          return result;
        }
      }
    }

    private CmykColor ParseLine(string line)
    {
      CmykColor result;

      if (!string.IsNullOrEmpty(line))
      {
        int endQuote;

        // The last quote ends the name, so a name may itself contain quotes.
        endQuote = line.LastIndexOf('"');

        if (endQuote == -1 || line[0] != '"')
        {
          throw new InvalidDataException("Unable to parse line.");
        }
        else
        {
          string name;

          name = line.Substring(1, endQuote - 1);

          {
            int start;
            float c, m, y, k;

            start = endQuote + 1;
            // Each percentage is scaled back by 0.01, so 45 becomes 0.45.
            c = this.NextNumber(line, ref start) * 0.01f;
            m = this.NextNumber(line, ref start) * 0.01f;
            y = this.NextNumber(line, ref start) * 0.01f;
            k = this.NextNumber(line, ref start) * 0.01f;

            result = new CmykColor(name, c, m, y, k);
          }
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// Each value from 0 to 100 takes four characters: its digits padded with spaces to three, then
    /// one separator. For example, 7 becomes "7   " and 100 becomes "100 ".
    /// </summary>
    private void WriteNumber(StringBuilder sb, byte value)
    {
      if (value == 100)
      {
        sb.Append("100");
      }
      else if (value > 9)
      {
        sb.Append(value);
        sb.Append(' ');
      }
      else
      {
        sb.Append(value);
        sb.Append(' ');
        sb.Append(' ');
      }

      sb.Append(' ');
    }

    #endregion

    #region Data

    private static readonly string[] _extensions = new[] { "pal" };

    private static readonly Type[] _primaryColorTypes = new[] { typeof(CmykColor) };

    #endregion
  }
}
