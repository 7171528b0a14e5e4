/*
 * Reads a header text color from the Windows theme API and falls back to a fixed blue when no
 * theme color can be read.
 */
using System;
using Cyotek.Win32;
using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines a collection of general colors.
  /// </summary>
  public static class Colors
  {
    #region Public Properties

    public static Color InstructionHeaderColor
    {
      get
      {
        Color color;
        NativeStructs.ThemeProperties themeProperties;
        int hr;
        IntPtr hTheme = IntPtr.Zero;

        // Default to the pre-theming blue
        color = Color.FromArgb(0, 51, 153);

        try
        {
          hTheme = NativeMethods.OpenThemeData(IntPtr.Zero, "Header");
          if (hTheme != IntPtr.Zero)
          {
            // find colour for "InstructionTextColor thmHeaderTextLarge"
            hr = NativeMethods.GetThemeColor(hTheme, 1 /*HP_HEADERITEM*/, 0, 3803 /* TMT_TEXTCOLOR*/, out themeProperties);
            // The theme color replaces the default only when GetThemeColor returns zero.
            if (hr == 0)
            {
              color = Color.FromArgb(themeProperties.red, themeProperties.green, themeProperties.blue);
            }
          }
        }
        finally
        {
          // Closing in finally releases the theme handle even if GetThemeColor throws, but only
          // when OpenThemeData returned a non-zero handle.
          if (hTheme != IntPtr.Zero)
          {
            NativeMethods.CloseThemeData(hTheme);
          }
        }

        return color;
      }
    }

    #endregion Public Properties
  }
}
