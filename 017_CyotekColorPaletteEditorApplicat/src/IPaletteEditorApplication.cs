using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices
{
  /// <summary>
  /// Palette editing surface that the application exposes, with selection, dirty tracking and undo.
  /// </summary>
  public interface IPaletteEditorApplication : IApplication, IDirty
  {
    #region Events

    /// <summary>
    /// Raised when the selected entry changes, which may happen without the index changing.
    /// </summary>
    event EventHandler SelectedColorChanged;

    event EventHandler SelectedColorIndexChanged;

    #endregion
    #region Properties

    /// <summary>
    /// Gets or sets the <see cref="Palette"/> being edited
    /// </summary>
    ColorPalette Palette { get; set; }

    /// <summary>
    /// Gets or sets the SelectedColor
    /// </summary>
    ColorEntry SelectedColor { get; set; }

    /// <summary>
    /// Gets or sets the SelectedColorIndex
    /// </summary>
    int SelectedColorIndex { get; set; }

    /// <summary>
    /// Gets the UndoManager
    /// </summary>
    UndoManager UndoManager { get; }

    #endregion
  }
}
