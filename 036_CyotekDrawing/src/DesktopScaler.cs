/*
 * Scales sizes for high-DPI displays by multiplying them by the ratio of the desktop DPI to 96 and
 * rounding. Both factors are computed once, in the static constructor, from
 * DisplayInfo.DesktopDpi, and later DPI changes are not picked up.
 */
using System;
using System.Drawing;
using Cyotek.Win32;

namespace Cyotek.Drawing
{
  /// <summary>Utility component to handle High DPI scaling</summary>
  public static class DesktopScaler
  {
    #region Static Fields

    private static float _scaleWidth;

    private static float _scaleHeight;

    #endregion Static Fields

    #region Constructors

    static DesktopScaler()
    {
      ConfigureDesktopScaler(DisplayInfo.DesktopDpi);
    }

    #endregion Constructors

    #region Public Methods

    public static float ScaleHeight(float height)
    {
      // At 144 DPI the factor is 1.5, so a height of 10 becomes 15.
      return (float)Math.Round(height * _scaleHeight);
    }

    public static float ScaleWidth(float width)
    {
      return (float)Math.Round(width * _scaleWidth);
    }

    #endregion Public Methods

    #region Private Methods

    private static void ConfigureDesktopScaler(Point desktopDpi)
    {
      // A zero or negative DPI on either axis sets both factors to 1, so sizes pass through
      // unchanged.
      if (desktopDpi.X > 0 && desktopDpi.Y > 0)
      {
        _scaleWidth = desktopDpi.X / DisplayInfo.BaseDpi;
        _scaleHeight = desktopDpi.Y / DisplayInfo.BaseDpi;
      }
      else
      {
        _scaleWidth = 1f;
        _scaleHeight = 1f;
      }
    }

    #endregion Private Methods
  }
}
