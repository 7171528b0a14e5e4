/*
 * Formats a palette colour as text by filling a template whose placeholders sit in braces. Convert
 * scans the template's letters to decide which colour spaces to compute, and the private helpers
 * add their values to one case-insensitive dictionary that MailMerge then applies. Each helper
 * uses the entry directly when it already has the needed type, and otherwise goes through an 8-bit
 * RGB conversion. Finished strings are kept in a static cache keyed on the colour and the template
 * together.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Cyotek.Caching;
using Cyotek.Collections;
using Cyotek.Drawing;
using StringExtensions = Cyotek.StringExtensions;

namespace Cyotek.ColorPaletteEditor
{
  public static class ColorConverter
  {
    #region Constants

    private const string MERGE_KEY_NAME = "name";

    #endregion

    #region Static Fields

    /// <summary>
    /// The check is per single character anywhere in the template, so even "{name}" triggers the
    /// RGB and hex values through its 'a'.
    /// </summary>
    private static readonly char[] _ahsvChars;

    private static readonly char[] _cmykChars;

    private static readonly char[] _hslChars;

    /// <summary>
    /// Stores rendered strings by colour plus template; 1024 is passed as the capacity.
    /// </summary>
    private static readonly FixedKeyCache<PairedKey<ColorEntry, string>, string> _resultCache;

    #endregion

    #region Static Constructors

    static ColorConverter()
    {
      _cmykChars = new[] { 'c', 'm', 'y', 'k' };
      _hslChars = new[] { 'h', 's', 'l' };
      _ahsvChars = new[] { 'a', 'r', 'g', 'b', 'h', 'e', 'x', '8' };
      _resultCache = new FixedKeyCache<PairedKey<ColorEntry, string>, string>(1024);
    }

    #endregion

    #region Public Methods

    public static string Convert(ColorEntry color, string format)
    {
      string result;

      // A null or empty template falls back to the resource description template.
      if (string.IsNullOrEmpty(format))
      {
        format = Resources.ColorEntry_Description;
      }

      // Without a '{' there are no placeholders, so the template comes back unchanged and is never
      // cached.
      if (format.IndexOf('{') != -1)
      {
        PairedKey<ColorEntry, string> cacheKey;
        Dictionary<string, string> values;

        cacheKey = PairedKey.Create(color, format);
        if (_resultCache.TryGetValue(cacheKey, out result))
        {
          return result;
        }

        // Each helper adds distinct keys, so calling several of them never collides in Add.
        values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        if (format.IndexOfAny(_ahsvChars) != -1)
        {
          ConvertCoreColorSpace(color, values);
        }

        // The name is added only when the template mentions "name" in any letter case.
        if (format.Contains(MERGE_KEY_NAME, StringComparison.InvariantCultureIgnoreCase))
        {
          values.Add(MERGE_KEY_NAME, color.Name);
        }

        if (format.IndexOfAny(_cmykChars) != -1)
        {
          ConvertCmykColorSpace(color, values);
        }

        if (format.IndexOfAny(_hslChars) != -1)
        {
          ConvertHslColorSpace(color, values);
        }

        result = StringExtensions.MailMerge(format, values, '{', '}').Trim();

        // The check guards against an existing entry for this key making Add fail.
        if (!_resultCache.Contains(cacheKey))
        {
          _resultCache.Add(cacheKey, result);
        }
      }
      else
      {
        result = format;
      }

      return result;
    }

    #endregion

    #region Private Methods

    private static void ConvertCmykColorSpace(ColorEntry color, Dictionary<string, string> values)
    {
      CmykColor cmyk;

      // Values are printed with two decimals and invariant culture, so the decimal separator is
      // always a dot.
      cmyk = color as CmykColor ?? new CmykColor(color.ToRgb8Color());

      values.Add("cmykc", cmyk.C.ToString("F2", CultureInfo.InvariantCulture));
      values.Add("cmykm", cmyk.M.ToString("F2", CultureInfo.InvariantCulture));
      values.Add("cmyky", cmyk.Y.ToString("F2", CultureInfo.InvariantCulture));
      values.Add("cmykk", cmyk.K.ToString("F2", CultureInfo.InvariantCulture));
    }

    private static void ConvertCoreColorSpace(ColorEntry color, Dictionary<string, string> values)
    {
      // With an alpha channel, "hex" appends alpha last: R=255, G=128, B=0, A=128 gives
      // "FF800080".
      if (color is Rgba8Color rgba8)
      {
        values.Add("a", rgba8.A.ToString(CultureInfo.InvariantCulture));
        values.Add("r", rgba8.R.ToString(CultureInfo.InvariantCulture));
        values.Add("g", rgba8.G.ToString(CultureInfo.InvariantCulture));
        values.Add("b", rgba8.B.ToString(CultureInfo.InvariantCulture));
        values.Add("hexa", rgba8.A.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexr", rgba8.R.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexg", rgba8.G.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexb", rgba8.B.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexrgb", string.Format("{0:X2}{1:X2}{2:X2}", rgba8.R, rgba8.G, rgba8.B));
        values.Add("hex", string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", rgba8.R, rgba8.G, rgba8.B, rgba8.A));
      }
      else
      {
        Rgb8Color rgb;

        // Colours without alpha are reported as fully opaque: R=255, G=128, B=0 gives hexrgb
        // "FF8000" and hex "FF8000FF".
        rgb = color as Rgb8Color ?? color.ToRgb8Color();

        values.Add("a", "255");
        values.Add("r", rgb.R.ToString(CultureInfo.InvariantCulture));
        values.Add("g", rgb.G.ToString(CultureInfo.InvariantCulture));
        values.Add("b", rgb.B.ToString(CultureInfo.InvariantCulture));
        values.Add("hexa", "FF");
        values.Add("hexr", rgb.R.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexg", rgb.G.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexb", rgb.B.ToString("X2", CultureInfo.InvariantCulture));
        values.Add("hexrgb", string.Format("{0:X2}{1:X2}{2:X2}", rgb.R, rgb.G, rgb.B));
        values.Add("hex", string.Format("{0:X2}{1:X2}{2:X2}FF", rgb.R, rgb.G, rgb.B));
      }
    }

    private static void ConvertHslColorSpace(ColorEntry color, Dictionary<string, string> values)
    {
      Hsl360Color hsl;

      // Hue uses the default numeric format, while saturation and lightness use two decimals.
      hsl = color as Hsl360Color ?? new Hsl360Color(color.ToRgb8Color());

      values.Add("hslh", hsl.H.ToString(CultureInfo.InvariantCulture));
      values.Add("hsls", hsl.S.ToString("F2", CultureInfo.InvariantCulture));
      values.Add("hsll", hsl.L.ToString("F2", CultureInfo.InvariantCulture));
    }

    #endregion
  }
}
