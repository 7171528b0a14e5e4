/*
 * Declares read-write palette editor settings: copying and its color formats, alpha editing, a
 * fixed font, grid columns and grid mode, lightness and saturation step sizes, swatch size,
 * tooltip format and undo limits.
 */
using System.Drawing;

namespace Cyotek.ColorPaletteEditor
{
  public interface IPaletteEditorSettings
  {
    #region Properties

    bool AutomaticCopy { get; set; }

    string[] CopyColorFormats { get; set; }

    bool EnableAlphaEditing { get; set; }

    Font FixedFont { get; set; }

    int GridColumns { get; set; }

    GridMode GridMode { get; set; }

    int LightnessIncrement { get; set; }

    int SaturationIncrement { get; set; }

    int SwatchHeight { get; set; }

    int SwatchWidth { get; set; }

    string ToolTipFormat { get; set; }

    bool UndoEnabled { get; set; }

    int UndoStepsLimit { get; set; }

    #endregion
  }
}
