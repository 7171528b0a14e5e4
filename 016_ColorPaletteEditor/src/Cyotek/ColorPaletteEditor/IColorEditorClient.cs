/*
 * Exposes a palette and its current selection, as single entry or index and as arrays, plus a
 * SelectionChanged event.
 */
using System;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor
{
  public interface IColorEditorClient
  {
    #region Events

    event EventHandler SelectionChanged;

    #endregion

    #region Properties

    ColorPalette Palette { get; }

    ColorEntry SelectedColor { get; }

    ColorEntry[] SelectedColors { get; }

    int SelectedIndex { get; set; }

    int[] SelectedIndexes { get; set; }

    #endregion
  }
}
