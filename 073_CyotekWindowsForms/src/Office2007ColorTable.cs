/*
 * Supplies ProfessionalColorTable colours for tool strips and menus from two values: a base colour
 * and a text colour, both chosen per theme in Create. Most surfaces are either the base colour or
 * a linear blend of it towards white (lighter) or black (darker). Button highlights and status
 * strip highlights are fixed warm colours whatever the theme. Every property is computed on each
 * read, so nothing is cached.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Tool strip colours of an Office 2007 scheme, derived from the scheme's base colour.
  /// </summary>
  public class Office2007ColorTable : ProfessionalColorTable
  {
    #region Constructors

    /// <summary>
    /// The constructor is protected, so instances come from Create or a subclass. UseSystemColors
    /// is turned off so that these overrides are used instead of system colours.
    /// </summary>
    protected Office2007ColorTable(Color baseColor, Color textColor)
    {
      this.BaseColor = baseColor;
      this.TextColor = textColor;
      this.UseSystemColors = false;
    }

    #endregion Constructors

    #region Properties

    public Color BaseColor { get; }

    public override Color ButtonCheckedHighlight => Color.FromArgb(255, 219, 117);

    public override Color ButtonPressedHighlight => Color.FromArgb(251, 140, 60);

    public override Color ButtonSelectedHighlight => Color.FromArgb(255, 231, 162);

    /// <summary>
    /// Grips are drawn in the text colour with a white highlight, so themes with white text get
    /// light grips.
    /// </summary>
    public override Color GripDark => this.TextColor;

    public override Color GripLight => Color.White;

    public override Color ImageMarginGradientBegin => Blend(this.BaseColor, Color.White, 0.6);

    public override Color ImageMarginGradientEnd => this.BaseColor;

    public override Color ImageMarginGradientMiddle => Blend(this.BaseColor, Color.White, 0.3);

    public override Color MenuBorder => Blend(this.BaseColor, Color.Black, 0.4);

    public override Color MenuStripGradientBegin => this.BaseColor;

    public override Color MenuStripGradientEnd => this.BaseColor;

    public override Color SeparatorDark => Blend(this.BaseColor, Color.Black, 0.3);

    public override Color SeparatorLight => Color.White;

    /// <summary>
    /// These status strip colours are not overrides; only code that reads them from this type uses
    /// them.
    /// </summary>
    public Color StatusStripBackgroundGradientBegin => Blend(this.BaseColor, Color.White, 0.4);

    public Color StatusStripBackgroundGradientEnd => this.BaseColor;

    public Color StatusStripBorder => Blend(this.BaseColor, Color.Black, 0.3);

    public Color StatusStripHighlightGradientBegin => Color.FromArgb(255, 245, 204);

    public Color StatusStripHighlightGradientEnd => Color.FromArgb(255, 219, 117);

    public Color TextColor { get; }

    public override Color ToolStripBorder => Blend(this.BaseColor, Color.Black, 0.3);

    public override Color ToolStripDropDownBackground => Blend(this.BaseColor, Color.White, 0.8);

    public override Color ToolStripGradientBegin => Blend(this.BaseColor, Color.White, 0.6);

    public override Color ToolStripGradientEnd => this.BaseColor;

    public override Color ToolStripGradientMiddle => Blend(this.BaseColor, Color.White, 0.3);

    public override Color ToolStripPanelGradientBegin => this.BaseColor;

    public override Color ToolStripPanelGradientEnd => Blend(this.BaseColor, Color.Black, 0.15);

    #endregion Properties

    #region Methods

    /// <summary>
    /// Any theme value not listed, including the enum's default, falls to the last case.
    /// </summary>
    public static Office2007ColorTable Create(Office2007Theme theme)
    {
      switch (theme)
      {
        case Office2007Theme.Black:
          return new Office2007ColorTable(Color.FromArgb(83, 83, 83), Color.White);
        case Office2007Theme.Silver:
          return new Office2007ColorTable(Color.FromArgb(208, 212, 221), Color.FromArgb(76, 83, 92));
        case Office2007Theme.Access:
          return new Office2007ColorTable(Color.FromArgb(214, 173, 181), Color.FromArgb(105, 33, 49));
        case Office2007Theme.Outlook:
          return new Office2007ColorTable(Color.FromArgb(101, 147, 207), Color.White);
        default:
          return new Office2007ColorTable(Color.FromArgb(191, 219, 255), Color.FromArgb(21, 66, 139));
      }
    }

    private static Color Blend(Color color, Color target, double amount)
    {
      // Each channel moves the given fraction of the way to the target and is truncated, and alpha
      // is 255. For example, (191, 219, 255) blended 0.6 towards white gives R = 191 + 64 × 0.6 =
      // 229.4 → 229, G = 219 + 36 × 0.6 = 240.6 → 240, and B stays 255. The amounts used here
      // (0.15 to 0.8) keep every channel within 0–255.
      return Color.FromArgb((int)(color.R + (target.R - color.R) * amount), (int)(color.G + (target.G - color.G) * amount), (int)(color.B + (target.B - color.B) * amount));
    }

    #endregion Methods
  }
}
