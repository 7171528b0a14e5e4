/*
 * Carries a palette on a cancelable event, so a handler can supply or swap the ColorCollection, or
 * cancel.
 */
using System.ComponentModel;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class ImportPaletteEventArgs : CancelEventArgs
  {
    #region Fields

    private ColorCollection _palette;

    #endregion

    #region Public Properties

    public ColorCollection Palette
    {
      get => _palette;
      set => _palette = value;
    }

    #endregion
  }
}
