using System;
using System.Drawing;
using Cyotek.Win32;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Provide access to the system fonts.
  /// </summary>
  public static class Fonts
  {
    #region Static Properties

    /// <summary>
    /// Gets the font used for instruction headers, falling back to a bold dialog font if the theme font is not available.
    /// </summary>
    /// <value>The instruction header font.</value>
    public static Font InstructionHeaderFont
    {
      get
      {
        Font result = null;
        IntPtr theme = IntPtr.Zero;

        try
        {
          // Both the theme handle and the font must exist before use. A failed open returns
          // IntPtr.Zero and falls through to the bold dialog font.
          theme = NativeMethods.OpenThemeData(IntPtr.Zero, EmbeddedResourceLoader.LookupString(21931));

          if (theme != IntPtr.Zero)
          {
            NativeStructs.LogFont lf;

            // A return of 0 is S_OK. Any other HRESULT leaves result null so the fallback below
            // applies.
            if (NativeMethods.GetThemeFont(theme, IntPtr.Zero, 1, 0, 210, out lf) == 0)
            {
              result = Font.FromLogFont(lf);
            }
          }
        }
        catch
        {
          // Any exception from the native calls is swallowed, and the finally block supplies the
          // fallback font.
          result = null;
        }
        finally
        {
          if (theme != IntPtr.Zero)
          {
            NativeMethods.CloseThemeData(theme);
          }

          // The fallback runs inside finally, so the getter never returns null. Each call creates
          // a new Font, which the caller owns and should dispose.
          if (result == null)
          {
            result = FontFactory.Create(SystemFonts.DialogFont, FontStyle.Bold);
          }
        }

        return result;
      }
    }

    #endregion
  }
}
