/*
 * Adds a color to the application's palette. A System.Drawing.Color is wrapped in an Rgba8Color
 * and handed to the ColorEntry overload, which does the actual adding.
 */
using System.Drawing;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  public static class PaletteEditorExtensions
  {
    #region Public Methods

    public static void AddOrInsertColor(this IPaletteEditorApplication application, System.Drawing.Color color)
    {
      application.AddOrInsertColor(new Rgba8Color(color));
    }

    public static void AddOrInsertColor(this IPaletteEditorApplication application, ColorEntry color)
    {
      // A null entry only shows a warning, and the palette is left unchanged.
      if (color == null)
      {
        MessageWindow.Warn("Color is null.");
      }
      else
      {
        // With no selection (-1) a clone is appended; otherwise it goes right after the selection,
        // e.g. selected 3 inserts at 4.
        if (application.SelectedColorIndex == -1)
          application.Palette.Add(color.Clone());
        else
          application.Palette.Insert(application.SelectedColorIndex + 1, color.Clone());
      }
    }

    #endregion
  }
}
