/*
 * Reads the desktop's horizontal and vertical DPI through GDI's GetDeviceCaps on the desktop
 * window's device context. DesktopDpi caches the result lazily, and DesktopScale derives a single
 * scale factor from it, also cached on first use.
 */
using System;
using System.Drawing;
using Cyotek.Win32;

namespace Cyotek.Drawing
{
  /// <summary>Queries for system display resolutions and scaling</summary>
  public static class DisplayInfo
  {
    #region Constants

    internal const float BaseDpi = 96f;

    #endregion Constants

    #region Static Fields

    /// <summary>Global scale level</summary>
    private static float _desktopScale = float.NaN;

    private static Point _desktopDpi;

    #endregion Static Fields

    #region Properties

    public static Point DesktopDpi
    {
      get
      {
        // An empty point means nothing is cached yet, so a query that returns (0,0) is repeated on
        // every access.
        if (_desktopDpi.IsEmpty)
        {
          _desktopDpi = GetDpiFromWindow(NativeMethods.GetDesktopWindow());
        }

        return _desktopDpi;
      }
    }

    /// <summary>Returns the desktop scaling level.</summary>
    /// <remarks>1 is a scale of 100%, 1.5 is a scale of 150%, etc</remarks>
    public static float DesktopScale
    {
      get
      {
        if (float.IsNaN(_desktopScale))
        {
          Point dpi = DesktopDpi;
          // The larger axis is used, and the int-by-float division keeps the fraction: a DPI of
          // (120,96) gives 1.25.
          _desktopScale = Math.Max(dpi.X, dpi.Y) / 96f;
        }

        return _desktopScale;
      }
    }

    #endregion Properties

    #region Methods

    public static Point GetDpi(IntPtr hDC)
    {
      int dpiX;
      int dpiY;

      dpiX = NativeMethods.GetDeviceCaps(hDC, NativeConstants.StepSize); // LOGPIXELSX
      dpiY = NativeMethods.GetDeviceCaps(hDC, NativeConstants.Margin); // LOGPIXELSY

      return new Point(dpiX, dpiY);
    }

    public static Point GetDpiFromWindow(IntPtr hWnd)
    {
      IntPtr hDC;

      hDC = NativeMethods.GetDC(hWnd);
      try
      {
        return GetDpi(hDC);
      }
      finally
      {
        // The device context is released in finally, so it is freed even if GetDpi throws.
        NativeMethods.ReleaseDC(hWnd, hDC);
      }
    }

    #endregion Methods
  }
}
