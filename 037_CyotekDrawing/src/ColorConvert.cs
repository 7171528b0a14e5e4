using System;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Converts colour values between colour spaces.
  /// </summary>
  public static class ColorConvert
  {
    #region Public Methods

    /// <summary>
    /// Converts one CMY channel with key to an 8-bit channel; for example cmy 0.5 and k 0.2 give
    /// 255 * 0.5 * 0.8 = 102.
    /// </summary>
    public static int CmykToRgb8(float cmy, float k)
    {
      // Convert.ToInt32 rounds half to even rather than truncating, so 127.5 becomes 128.
      return Convert.ToInt32(255 * (1 - cmy) * (1 - k));
    }

    /// <summary>
    /// Converts a value from the <see cref="ColorSpace.Cmyk"/> colour space to an RGB value.
    /// </summary>
    /// <param name="c">Cyan value in the range 0..1</param>
    /// <param name="m">Magenta value in the range 0..1</param>
    /// <param name="y">Yellow value in the range 0..1</param>
    /// <param name="k">Key value in the range 0..1</param>
    public static Rgb8Color CmykToRgb8(float c, float m, float y, float k)
    {
      CmykToRgb8(c, m, y, k, out int r, out int g, out int b);

      return new Rgb8Color(r, g, b);
    }

    public static void CmykToRgb8(float c, float m, float y, float k, out int r, out int g, out int b)
    {
      r = CmykToRgb8(c, k);
      g = CmykToRgb8(m, k);
      b = CmykToRgb8(y, k);
    }

    public static void CmyToRgb8(float c, float m, float y, out int r, out int g, out int b)
    {
      r = CmyToRgb8(c);
      g = CmyToRgb8(m);
      b = CmyToRgb8(y);
    }

    public static Rgb8Color CmyToRgb8(float c, float m, float y)
    {
      CmyToRgb8(c, m, y, out int r, out int g, out int b);

      return new Rgb8Color(r, g, b);
    }

    public static int CmyToRgb8(float cmy)
    {
      // Inputs outside 0..1 give results outside 0..255; nothing is clamped here.
      return Convert.ToInt32((1 - cmy) * 255F);
    }

    public static void Rgb8ToCmy(int r, int g, int b, out float c, out float m, out float y)
    {
      // The clamp keeps results in 0..1 when r, g or b fall outside 0..255.
      c = ClampZeroOne(1 - r / 255F);
      m = ClampZeroOne(1 - g / 255F);
      y = ClampZeroOne(1 - b / 255F);
    }

    public static CmyColor Rgb8ToCmy(int r, int g, int b)
    {
      Rgb8ToCmy(r, g, b, out float c, out float m, out float y);

      return new CmyColor(c, m, y);
    }

    /// <summary>
    /// Converts a value from the <see cref="ColorSpace.Rgb"/> colour space to a <see cref="ColorSpace.Cmyk"/> value.
    /// </summary>
    public static CmykColor Rgb8ToCmyk(int r, int g, int b)
    {
      Rgb8ToCmyk(r, g, b, out float c, out float m, out float y, out float k);

      return new CmykColor(c, m, y, k);
    }

    public static void Rgb8ToCmyk(int r, int g, int b, out float c, out float m, out float y, out float k)
    {
      // Pure black is handled separately because k would be 1 and the divisions by 1 - k below
      // would be by zero.
      if (r == 0 && g == 0 && b == 0)
      {
        c = 0;
        m = 0;
        y = 0;
        k = 1;
      }
      else
      {
        float r1, g1, b1;

        r1 = r / 255F;
        g1 = g / 255F;
        b1 = b / 255F;

        // Key is the distance of the brightest channel from white; for (255, 128, 0) k is 0, c 0,
        // m about 0.5 and y 1.
        k = ClampZeroOne(1 - Math.Max(Math.Max(r1, g1), b1));
        c = ClampZeroOne((1 - r1 - k) / (1 - k));
        m = ClampZeroOne((1 - g1 - k) / (1 - k));
        y = ClampZeroOne((1 - b1 - k) / (1 - k));

        // Reached only if an input still produced NaN after the clamps, such as a division by zero
        // when k is 1 from inputs not all zero.
        if (float.IsNaN(c) || float.IsNaN(m) || float.IsNaN(y) || float.IsNaN(k))
        {
          throw new ArgumentException($"RGB values {r}, {g}, {b} produced CMYK {c}, {m}, {y}, {k}.");
        }
      }
    }

    #endregion Public Methods

    #region Private Methods

    private static float ClampZeroOne(float value)
    {
      if (value < 0)
      {
        value = 0F;
      }
      else if (value > 1)
      {
        value = 1F;
      }

      return value;
    }

    #endregion Private Methods
  }
}
