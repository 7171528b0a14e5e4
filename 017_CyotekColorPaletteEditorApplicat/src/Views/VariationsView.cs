/*
 * Defines a document-type viewer, listed at order index 30 with a menu accelerator and a Ctrl+5
 * shortcut, whose CreateControl returns a new VariationsViewInterface on every call.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Views
{
  [AutoLoad]
  [Localizable(true)]
  public class VariationsView : ViewerBase
  {
    #region Constructors

    public VariationsView()
      : base(Resources.VIEW_VARIATIONS_TITLE)
    {
      this.Type = ViewerType.Document;
      this.OrderIndex = 30;
      this.SmallImageName = Resources.IMAGE_SMALLICONRESOURCENAME_VIEW_VARIATIONS;
      this.Accelerator = 'v';
      this.ShortcutKeys = Keys.Control | Keys.D5;
    }

    #endregion

    #region Methods

    protected override Control CreateControl()
    {
      return new VariationsViewInterface();
    }

    #endregion
  }
}
