/*
 * Registers a viewer of type View with a translated caption and order index 30, and supplies its
 * body as a new BlendViewInterface control.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.Extensions.Experiments
{
  public class BlendView : ViewerBase
  {
    #region  Constructors 

    public BlendView()
      : base("ta3Ji6xY+IBpmwWv4QCgVQ==")
    {
      this.Type = ViewerType.View;
      this.Text = TranslationProvider.Translate("Fg/jryIULkCegHzDHO4dHg==");
      this.OrderIndex = 30;
    }

    #endregion Constructors

    #region  Methods 

    /// <summary>
    /// Each call builds a fresh control instance.
    /// </summary>
    protected override Control CreateControl()
    {
      return new BlendViewInterface();
    }

    #endregion Methods
  }
}
