using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using JetBrains.Annotations;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provides functionality to convert colors from one color system to another, with a focus on utility instead
  /// of perfect accuracy.
  /// </summary>
  [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
  [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
  [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
  public static class ColorConvert
  {
    #region Public Methods

    /// <summary>
    /// Converts a single CMYK (cyan - magenta - yellow - key) channel value into an instensity suitable for
    /// an RGB channel value.
    /// </summary>
    /// <param name="cmy">A value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="k">The k (key / black) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <returns>An integer ranging from 0 (no color) and 255 (full color).</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int CmykToRgb8(float cmy, float k)
    {
      // Combines one ink channel with black; e.g. cmy 0.5 and k 0.2 give 255 * 0.5 * 0.8 = 102.
      // Inputs outside 0 to 1 are not clamped and can give values outside 0 to 255.
      return Convert.ToInt32(255 * (1 - cmy) * (1 - k));
    }

    /// <summary>
    /// Converts a CMYK color to RGB
    /// </summary>
    /// <param name="c">The C (cyan) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="m">The M (magenta) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="y">The Y (yellow) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="k">The k (key / black) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <returns>A <see cref="Rgb8Color"/> instance.</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rgb8Color CmykToRgb8(float c, float m, float y, float k)
    {
      int r;
      int g;
      int b;

      CmykToRgb8(c, m, y, k, out r, out g, out b);

      return new Rgb8Color(r, g, b);
    }

    /// <summary>
    /// Converts a CMYK color to RGB
    /// </summary>
    /// <param name="c">The C (cyan) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="m">The M (magenta) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="y">The Y (yellow) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="k">The k (key / black) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="r">When this method returns, contains the red component for this RGB color. The returned value ranges from 0 to 255.</param>
    /// <param name="g">When this method returns, contains the green component for this RGB color. The returned value ranges from 0 to 255.</param>
    /// <param name="b">When this method returns, contains the blue component for this RGB color. The returned value ranges from 0 to 255.</param>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CmykToRgb8(float c, float m, float y, float k, [Out] out int r, [Out] out int g, [Out] out int b)
    {
      r = CmykToRgb8(c, k);
      g = CmykToRgb8(m, k);
      b = CmykToRgb8(y, k);
    }

    /// <summary>
    /// Converts a CMY color to RGB
    /// </summary>
    /// <param name="c">The C (cyan) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="m">The M (magenta) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="y">The Y (yellow) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="r">When this method returns, contains the red component for this RGB color. The returned value ranges from 0 to 255.</param>
    /// <param name="g">When this method returns, contains the green component for this RGB color. The returned value ranges from 0 to 255.</param>
    /// <param name="b">When this method returns, contains the blue component for this RGB color. The returned value ranges from 0 to 255.</param>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void CmyToRgb8(float c, float m, float y, [Out] out int r, [Out] out int g, [Out] out int b)
    {
      r = CmyToRgb8(c);
      g = CmyToRgb8(m);
      b = CmyToRgb8(y);
    }

    /// <summary>
    /// Converts a CMY color to RGB
    /// </summary>
    /// <param name="c">The C (cyan) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="m">The M (magenta) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <param name="y">The Y (yellow) channel value ranging from 0 (no color) and 1 (full color).</param>
    /// <returns>A <see cref="Rgb8Color"/> instance.</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static Rgb8Color CmyToRgb8(float c, float m, float y)
    {
      int r;
      int g;
      int b;

      CmyToRgb8(c, m, y, out r, out g, out b);

      return new Rgb8Color(r, g, b);
    }

    /// <summary>
    /// Converts a single CMY (cyan - magenta - yellow) channel value into an instensity suitable for
    /// an RGB channel value.
    /// </summary>
    /// <param name="cmy">A value ranging from 0 (no color) and 1 (full color).</param>
    /// <returns>An integer ranging from 0 (no color) and 255 (full color).</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static int CmyToRgb8(float cmy)
    {
      // Convert.ToInt32 rounds half to even, so 0.5 gives 127.5 and rounds to 128.
      return Convert.ToInt32((1 - cmy) * 255);
    }

    /// <summary>
    /// Converts a RGB color into its CMY equivalent.
    /// </summary>
    /// <param name="r">The red component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="g">The green component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="b">The blue component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="c">When this method returns, contains the cyan component for this CMY color. The returned value ranges from 0 to 1.</param>
    /// <param name="m">When this method returns, contains the magenta component for this CMY color. The returned value ranges from 0 to 1.</param>
    /// <param name="y">When this method returns, contains the yellow component for this CMY color. The returned value ranges from 0 to 1.</param>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static void Rgb8ToCmy(int r, int g, int b, [Out] out float c, [Out] out float m, [Out] out float y)
    {
      // Clamped so channel values outside 0 to 255 still produce ink levels in 0 to 1.
      c = ClampZeroOne(1.0f - r / 255.0f);
      m = ClampZeroOne(1.0f - g / 255.0f);
      y = ClampZeroOne(1.0f - b / 255.0f);
    }

    /// <summary>
    /// Converts a RGB color into its CMY equivalent.
    /// </summary>
    /// <param name="r">The red component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="g">The green component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="b">The blue component of the color as an integer ranging from 0 to 255.</param>
    /// <returns>A <see cref="CmyColor"/> instance.</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CmyColor Rgb8ToCmy(int r, int g, int b)
    {
      float c;
      float m;
      float y;

      Rgb8ToCmy(r, g, b, out c, out m, out y);

      return new CmyColor(c, m, y);
    }

    /// <summary>
    /// Converts a RGB color into its CMYK equivalent.
    /// </summary>
    /// <param name="r">The red component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="g">The green component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="b">The blue component of the color as an integer ranging from 0 to 255.</param>
    /// <returns>A <see cref="CmykColor"/> instance.</returns>
    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static CmykColor Rgb8ToCmyk(int r, int g, int b)
    {
      CmykColor result;
      float c;
      float m;
      float y;
      float k;

      Rgb8ToCmyk(r, g, b, out c, out m, out y, out k);
      result = new CmykColor(c, m, y, k);

      return result;
    }

    /// <summary>
    /// Converts a RGB color into its CMYK equivalent.
    /// </summary>
    /// <param name="r">The red component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="g">The green component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="b">The blue component of the color as an integer ranging from 0 to 255.</param>
    /// <param name="c">When this method returns, contains the cyan component for this CMYK color. The returned value ranges from 0 to 1.</param>
    /// <param name="m">When this method returns, contains the magenta component for this CMYK color. The returned value ranges from 0 to 1.</param>
    /// <param name="y">When this method returns, contains the yellow component for this CMYK color. The returned value ranges from 0 to 1.</param>
    /// <param name="k">When this method returns, contains the key / black component for this CMYK color. The returned value ranges from 0 to 1.</param>
    [Pure]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults")]
    public static void Rgb8ToCmyk(int r, int g, int b, [Out] out float c, [Out] out float m, [Out] out float y, [Out] out float k)
    {
      // Pure black would make 1 - k zero and divide by zero below, so it is mapped straight to
      // full key with no ink.
      if (r == 0 && g == 0 && b == 0)
      {
        c = 0;
        m = 0;
        y = 0;
        k = 1;
      }
      else
      {
        float rc;
        float gc;
        float bc;

        rc = r / 255F;
        gc = g / 255F;
        bc = b / 255F;

        // Key is the complement of the strongest channel, e.g. RGB (255, 128, 0) gives k 0, c 0, m
        // about 0.498, y 1.
        k = ClampZeroOne(1 - Math.Max(Math.Max(rc, gc), bc));
        c = ClampZeroOne((1 - rc - k) / (1 - k));
        m = ClampZeroOne((1 - gc - k) / (1 - k));
        y = ClampZeroOne((1 - bc - k) / (1 - k));

        // Guards against a NaN slipping through; ClampZeroOne passes NaN unchanged because every
        // comparison with it is false.
        if (float.IsNaN(c) || float.IsNaN(m) || float.IsNaN(y) || float.IsNaN(k))
        {
          throw new ArgumentException(string.Format($"RGB values {r}, {g}, {b} produced CMYK {c}, {m}, {y}, {k}."));
        }
      }
    }
    #endregion

    #region Private Static Methods

    [Pure]
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static float ClampZeroOne(float value)
    {
      if (value < 0)
      {
        value = 0;
      }
      else if (value > 1)
      {
        value = 1;
      }

      return value;
    }

    #endregion
  }
}
