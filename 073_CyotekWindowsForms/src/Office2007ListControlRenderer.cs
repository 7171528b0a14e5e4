/*
 * List-control renderer that builds an Office 2007 color table from a theme (Blue by default),
 * applies its colors to the parent when bound, always reports hot tracking as allowed, and makes
 * each item taller than the base measurement.
 */
namespace Cyotek.Windows.Forms
{
  #region Using Directives

  using System.Diagnostics.CodeAnalysis;
  using System.Drawing;

  #endregion

  public class Office2007ListControlRenderer : ListControlRenderer
  {
    #region Fields

    private Office2007ColorTable _colorTable;

    #endregion Fields

    #region Constructors

    public Office2007ListControlRenderer()
      : this(Office2007Theme.Blue)
    {
    }

    public Office2007ListControlRenderer(Office2007Theme theme)
    {
      this.ColorTable = Office2007ColorTable.Create(theme);
    }

    #endregion Constructors

    #region Properties

    protected Office2007ColorTable ColorTable
    {
      get { return _colorTable; }
      set { _colorTable = value; }
    }

    public override bool AllowHotTrack
    {
      get { return true; }
    }

    #endregion Properties

    #region Methods

    public override void Bind(IListControl parent)
    {
      // The base binding runs first and the table's colors are assigned after it, so these four
      // colors are the ones left on the parent.
      base.Bind(parent);

      parent.HighlightBackColor = this.ColorTable.ButtonPressedHighlight;
      parent.HighlightForeColor = this.ColorTable.GripDark;
      parent.HotTrackColor = this.ColorTable.ButtonCheckedHighlight;
      parent.ForeColor = this.ColorTable.GripDark;
    }

    public override SizeF MeasureItem(IListControl parent, Graphics g, ImageComboItem item)
    {
      SizeF result;

      result = base.MeasureItem(parent, g, item);

      // Only the height grows: a base size of 120×16 becomes 120×25.
      return new SizeF(result.Width, result.Height + 9F);
    }

    #endregion Methods
  }
}
