/*
 * Fixed RGB values for the silver Office 2007 look, kept as static readonly fields read without an
 * instance. The nine button pressed and selected colours equal those of the blue palette. Only the
 * workspace, caption, form, menu and tool strip entries differ between the two palettes.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// Office 2007 silver palette shared by the silver colour table.
  /// </summary>
  internal static class Office2007SilverColors
  {
    #region Fields

    public static readonly Color ApplicationWorkspace = Color.FromArgb(155, 159, 166);

    /// <summary>
    /// Equal to ButtonPressedGradientMiddle, as in the blue palette.
    /// </summary>
    public static readonly Color ButtonPressedBorder = Color.FromArgb(251, 140, 60);

    public static readonly Color ButtonPressedGradientBegin = Color.FromArgb(248, 181, 106);

    public static readonly Color ButtonPressedGradientEnd = Color.FromArgb(255, 208, 134);

    public static readonly Color ButtonPressedGradientMiddle = Color.FromArgb(251, 140, 60);

    public static readonly Color ButtonSelectedBorder = Color.FromArgb(255, 189, 105);

    public static readonly Color ButtonSelectedGradientBegin = Color.FromArgb(255, 245, 204);

    public static readonly Color ButtonSelectedGradientEnd = Color.FromArgb(255, 232, 166);

    public static readonly Color ButtonSelectedGradientMiddle = Color.FromArgb(255, 219, 117);

    public static readonly Color ButtonSelectedHighlight = Color.FromArgb(255, 231, 162);

    public static readonly Color CaptionGradientBegin = Color.FromArgb(247, 248, 250);

    /// <summary>
    /// Same value as FormBackground.
    /// </summary>
    public static readonly Color CaptionGradientEnd = Color.FromArgb(208, 212, 221);

    public static readonly Color CaptionText = Color.FromArgb(76, 83, 92);

    public static readonly Color FormBackground = Color.FromArgb(208, 212, 221);

    /// <summary>
    /// Equal to ToolStripBorder; the two are kept as separate fields.
    /// </summary>
    public static readonly Color MenuBorder = Color.FromArgb(124, 124, 148);

    public static readonly Color ToolStripBackground = Color.FromArgb(219, 222, 230);

    public static readonly Color ToolStripBorder = Color.FromArgb(124, 124, 148);

    public static readonly Color ToolStripGradientBegin = Color.FromArgb(243, 244, 250);

    /// <summary>
    /// Darker than ToolStripPanelGradientEnd, so the panel gradient lightens from Begin to End
    /// here.
    /// </summary>
    public static readonly Color ToolStripPanelGradientBegin = Color.FromArgb(215, 215, 229);

    public static readonly Color ToolStripPanelGradientEnd = Color.FromArgb(243, 243, 247);

    #endregion Fields
  }
}
