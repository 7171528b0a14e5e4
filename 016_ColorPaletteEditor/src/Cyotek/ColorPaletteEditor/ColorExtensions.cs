/*
 * Extension methods that format System.Drawing colours and palette entries with the same template
 * syntax, both passing through ColorConverter.Convert.
 */
using System.Drawing;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor
{
  public static class ColorExtensions
  {
    #region Public Methods

    public static string ToString(this Color color, string format)
    {
      return ToString(new Rgba8Color(color), format);
    }

    public static string ToString(this ColorEntry color, string format)
    {
      return ColorConverter.Convert(color, format);
    }

    #endregion
  }
}
