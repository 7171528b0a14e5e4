/*
 * Compares two color collections entry by entry and grades them as AreIdentical, AreEqual or
 * AreDifferent, where AreEqual means matching ARGB values held in entries of different runtime
 * types.
 */
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  internal static class PaletteComparer
  {
    #region Public Methods

    public static bool AreEqual(ColorCollection sourceColors, ColorCollection targetColors)
    {
      // AreEqual counts as a match here, so only AreDifferent returns false.
      return ComparePalettes(sourceColors, targetColors) != PaletteView.AreDifferent;
    }

    public static PaletteView ComparePalettes(ColorCollection sourceColors, ColorCollection targetColors)
    {
      PaletteView result;
      int expected;
      int actual;

      expected = sourceColors.Count;
      actual = targetColors.Count;
      // A count mismatch is AreDifferent without inspecting any entries.
      if (actual != expected)
      {
        result = PaletteView.AreDifferent;
      }
      else
      {
        result = PaletteView.AreIdentical;

        for (int i = 0; i < sourceColors.Count; i++)
        {
          ColorEntry sourceColor;
          ColorEntry targetColor;

          sourceColor = sourceColors[i];
          targetColor = targetColors[i];

          // The first ARGB mismatch at any index ends the scan as AreDifferent.
          if (sourceColor.ToArgb() != targetColor.ToArgb())
          {
            result = PaletteView.AreDifferent;
            break;
          }

          // Same colour but a different entry type lowers the result to AreEqual, and the loop
          // continues so a later ARGB mismatch still makes it AreDifferent.
          if (sourceColor.GetType() != targetColor.GetType())
          {
            result = PaletteView.AreEqual;
          }
        }
      }

      return result;
    }

    public static PaletteView ComparePaletteObjects(ColorPalette sourcePalette, ColorPalette targetPalette)
    {
      return ComparePalettes(sourcePalette?.Palette, targetPalette?.Palette);
    }

    #endregion
  }
}
