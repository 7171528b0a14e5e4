/*
 * Builds fonts from a family or name, a size in points and a style, routing every overload into
 * the name-based one, which falls back to the dialog font's family when construction fails.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Resources;

#endregion

namespace Cyotek
{
  public static class FontFactory
  {
    #region  Public Static Methods

    public static Font Create(FontFamily family, float size)
    {
      return Create(family, size, FontStyle.Regular);
    }

    public static Font Create(FontFamily family, float size, FontStyle fontStyle)
    {
      return Create(family.Name, size, fontStyle);
    }

    public static Font Create(string familyName, float size)
    {
      return Create(familyName, size, FontStyle.Regular);
    }

    public static Font Create(string familyName, float size, FontStyle fontStyle)
    {
      Font returnValue;

      try
      {
        // Any exception from the constructor, not only an unknown family, sends control to the
        // fallback, which keeps the requested size and style.
        returnValue = new Font(familyName, size, fontStyle);
      }
      catch (Exception)
      {
        // if the font cannot be created, fall back to the default dialog font family
        returnValue = new Font(SystemFonts.DialogFont.FontFamily, size, fontStyle, GraphicsUnit.Point);
      }

      return returnValue;
    }

    public static Font Create(Font defaultFont, FontStyle fontStyle)
    {
      // SizeInPoints is passed because the name-based overload treats size as points.
      return Create(defaultFont.Name, defaultFont.SizeInPoints, fontStyle);
    }

    #endregion
  }
}
