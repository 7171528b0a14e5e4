/*
 * Orders colours by perceived brightness. Each 8-bit channel from GetRgb32 is converted to linear
 * light with the sRGB curve, weighted, and the sum is re-encoded to an integer from 0 to 255.
 * Compare then ranks colours by that integer, so colours that round to the same level compare
 * equal.
 */
using System;

namespace Cyotek.Drawing
{
  internal sealed class BrightnessComparer : ColorComparer
  {
    #region Private Fields

    private const double _blueLuminance = 0.072187;
    private const double _greenLuminance = 0.715158;
    private const double _redLuminance = 0.212655;

    #endregion Private Fields

    #region Public Methods

    public override int Compare(ColorEntry x, ColorEntry y)
    {
      int brightness1, brightness2, result;

      brightness1 = this.GetBrightness(x);
      brightness2 = this.GetBrightness(y);

      if (brightness1 < brightness2)
      {
        result = -1;
      }
      else if (brightness1 > brightness2)
      {
        result = 1;
      }
      else
      {
        result = 0;
      }

      return result;
    }

    #endregion Public Methods

    #region Private Methods

    private int GetBrightness(ColorEntry color)
    {
      // The three weights sum to 1.0. For white (255,255,255) each channel linearises to 1.0, the
      // sum is 1.0, and GetGamma returns 1.055 - 0.055 = 1, which becomes 255.
      return GetGamma(_redLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Red))
          + _greenLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Green))
          + _blueLuminance * GetInverseGamma(color.GetRgb32(RgbaChannel.Blue)));
    }

    private int GetGamma(double v)
    {
      if (v <= 0.0031308)
      {
        v *= 12.92;
      }
      else
      {
        v = 1.055 * Math.Pow(v, 1 / 2.4) - 0.055;
      }

      // Adding 0.5 before truncating rounds non-negative values to the nearest integer.
      return (int)(v * 255 + 0.5);
    }

    private double GetInverseGamma(int ic)
    {
      double result, v;

      v = ic / 255.0;

      // Small inputs lie on the linear part of the curve; at 0.04045 and below the power formula
      // is not used.
      if (v <= 0.04045)
      {
        result = v / 12.92;
      }
      else
      {
        result = Math.Pow((v + 0.055) / 1.055, 2.4);
      }

      return result;
    }

    #endregion Private Methods
  }
}
