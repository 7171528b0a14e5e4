/*
 * Defines a list-type viewer, listed at order index 20 with a menu accelerator and a Ctrl+2
 * shortcut, whose CreateControl returns a new ColorListViewInterface on every call.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  [AutoLoad]
  [Localizable(true)]
  public class ColorListView : ViewerBase
  {
    #region Constructors

    public ColorListView()
      : base(Resources.VIEW_COLORLIST_TITLE)
    {
      this.Type = ViewerType.List;
      this.OrderIndex = 20;
      this.SmallImageName = Resources.IMAGE_SMALLICONRESOURCENAME_VIEW_LIST;
      this.Accelerator = 'l';
      this.ShortcutKeys = Keys.Control | Keys.D2;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new ColorListViewInterface();
    }

    #endregion
  }
}
