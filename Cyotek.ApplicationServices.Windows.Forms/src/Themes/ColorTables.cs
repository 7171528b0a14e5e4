// Tool strip colour tables of the Visual Studio themes (the classes are missing from the parts): the main
// background, menu and selection colours of each Visual Studio look.
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  /// <summary>
  /// Professional tool strip colours from three values. The background feeds the menu and tool
  /// strip gradients, the menu colour the drop-downs and image margins, and the selected colour the
  /// highlighted menu item and its border.
  /// </summary>
  internal class VisualStudioColorTable : ProfessionalColorTable
  {
    #region Fields

    private readonly Color _background;

    private readonly Color _menu;

    private readonly Color _selected;

    #endregion

    #region Constructors

    /// <summary>
    /// Protected, so only the theme subclasses build one, each passing background, menu and
    /// selected colours in that order.
    /// </summary>
    protected VisualStudioColorTable(Color background, Color menu, Color selected)
    {
      _background = background;
      _menu = menu;
      _selected = selected;
    }

    #endregion

    #region Properties

    /// <summary>
    /// All three margin stops take one colour, so the margin draws flat and matches the drop-down
    /// background.
    /// </summary>
    public override Color ImageMarginGradientBegin => _menu;

    public override Color ImageMarginGradientEnd => _menu;

    public override Color ImageMarginGradientMiddle => _menu;

    /// <summary>
    /// Border and fill share a colour, so the highlight shows no separate outline.
    /// </summary>
    public override Color MenuItemBorder => _selected;

    public override Color MenuItemSelected => _selected;

    /// <summary>
    /// Begin and end are equal, so the strips draw without a gradient.
    /// </summary>
    public override Color MenuStripGradientBegin => _background;

    public override Color MenuStripGradientEnd => _background;

    public override Color ToolStripDropDownBackground => _menu;

    public override Color ToolStripGradientBegin => _background;

    public override Color ToolStripGradientEnd => _background;

    public override Color ToolStripGradientMiddle => _background;

    #endregion
  }

  internal class Vs2010ToolStripProfessionalColorTable : VisualStudioColorTable
  {
    public Vs2010ToolStripProfessionalColorTable()
      : base(Color.FromArgb(188, 199, 216), Color.FromArgb(233, 236, 238), Color.FromArgb(255, 236, 181))
    {
    }
  }

  internal class Vs2012ColorTable : VisualStudioColorTable
  {
    public Vs2012ColorTable()
      : base(Color.FromArgb(45, 45, 48), Color.FromArgb(27, 27, 28), Color.FromArgb(62, 62, 64))
    {
    }
  }

  internal class Vs2012LightColorTable : VisualStudioColorTable
  {
    public Vs2012LightColorTable()
      : base(Color.FromArgb(239, 239, 242), Color.FromArgb(231, 232, 236), Color.FromArgb(201, 222, 245))
    {
    }
  }
}
