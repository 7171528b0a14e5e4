/*
 * Converts colours to and from text. FromString tries, in order, an integer ARGB value, a
 * hash-prefixed hex form, a comma-separated list of components and finally a known colour name.
 * ToColorString writes names, HTML hex for opaque colours, or eight hex digits otherwise.
 */
using System;
using System.Drawing;

namespace Cyotek
{
  public static class ColorHelpers
  {
    #region Private Member Declarations
    private static readonly char[] _separator = new[] { ',' };
    #endregion

    #region Public Methods

    public static Color FromString(string value)
    {
      Color result;
      int i;

      if (int.TryParse(value, out i))
        result = Color.FromArgb(i);
      else if (value.StartsWith("#"))
      {
        // Nine characters are read as #RRGGBBAA with alpha last, matching what ToColorString
        // writes: "#FF000080" gives A=0x80, R=0xFF, G=0, B=0.
        if (value.Length == 9)
          result = Color.FromArgb(Convert.ToInt32(value.Substring(7, 2), 16), Convert.ToInt32(value.Substring(1, 2), 16), Convert.ToInt32(value.Substring(3, 2), 16), Convert.ToInt32(value.Substring(5, 2), 16));
        else if (value.Length == 5)
        {
          string a = value[1].ToString();
          string r = value[2].ToString();
          string g = value[3].ToString();
          string b = value[4].ToString();
          // Five characters are a short #RGBA form with each digit doubled and the last digit used
          // as alpha: "#F008" gives A=0x88, R=0xFF, G=0, B=0.
          result = Color.FromArgb(Convert.ToInt32(b + b, 16), Convert.ToInt32(a + a, 16), Convert.ToInt32(r + r, 16), Convert.ToInt32(g + g, 16));
        }
        else
          result = ColorTranslator.FromHtml(value);
      }
      else if (value.Contains(","))
      {
        int offset;
        string[] parts;

        // Square brackets are stripped so text in the form "Color [A=255, R=1, G=2, B=3]" parses
        // through the name=value branch.
        offset = value.IndexOf('[');
        if (offset != -1)
          value = value.Substring(offset + 1);
        offset = value.IndexOf(']');
        if (offset != -1)
          value = value.Substring(0, offset);

        parts = value.Split(_separator);

        if (parts[0].Contains("="))
          result = Color.FromArgb(
            Convert.ToInt32(parts[0].Substring(parts[0].IndexOf("=") + 1)),
            Convert.ToInt32(parts[1].Substring(parts[1].IndexOf("=") + 1)),
            Convert.ToInt32(parts[2].Substring(parts[2].IndexOf("=") + 1)),
            Convert.ToInt32(parts[3].Substring(parts[3].IndexOf("=") + 1)));
        else
        {
          // Bare lists are A,R,G,B when four values are given, otherwise R,G,B at full opacity:
          // "10,20,30" gives an opaque colour.
          if (parts.Length == 4)
            result = Color.FromArgb(Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]), Convert.ToInt32(parts[3]));
          else
            result = Color.FromArgb(255, Convert.ToInt32(parts[0]), Convert.ToInt32(parts[1]), Convert.ToInt32(parts[2]));
        }
      }
      else
        result = Color.FromName(value);

      return result;
    }

    public static string ToColorString(this Color color)
    {
      string result;

      if (color.IsNamedColor)
        result = color.Name;
      else
      {
        // Non-opaque colours are written as #RRGGBBAA, the nine-character form FromString reads
        // back.
        if (color.A == 255)
          result = ColorTranslator.ToHtml(color);
        else
          result = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", color.R, color.G, color.B, color.A);
      }

      return result;
    }
    #endregion
  }
}
