/*
 * Defines a list-type viewer, listed at order index 10 with a menu accelerator and a Ctrl+1
 * shortcut, whose CreateControl returns a new ColorGridViewInterface on every call.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  [AutoLoad]
  [Localizable(true)]
  public class ColorGridView : ViewerBase
  {
    #region Constructors

    public ColorGridView()
      : base(Resources.VIEW_COLORGRID_TITLE)
    {
      this.Type = ViewerType.List;
      this.OrderIndex = 10;
      this.SmallImageName = Resources.IMAGE_SMALLICONRESOURCENAME_VIEW_GRID;
      this.Accelerator = 'p';
      this.ShortcutKeys = Keys.Control | Keys.D1;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ColorGridViewInterface();
    }

    #endregion
  }
}
