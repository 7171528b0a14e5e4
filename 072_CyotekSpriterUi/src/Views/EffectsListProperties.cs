/*
 * Registers an automatically loaded tool viewer captioned "Effects" that hosts an
 * EffectsListPropertiesView. The base gets the viewer's identifier, and the constructor sets its
 * caption, image name, order index and viewer type.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class EffectsListProperties : ViewerBase
  {
    #region Constructors

    public EffectsListProperties()
      : base("Cyotek.Spriter.ViewFile.EffectsList")
    {
      this.Text = "Effects";
      this.SmallImageName = "EffectsListImage";
      this.OrderIndex = 40;
      this.Type = ViewerType.Tool;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each call returns a new EffectsListPropertiesView.
    /// </summary>
    protected override System.Windows.Forms.Control CreateControl()
    {
      return new EffectsListPropertiesView();
    }

    #endregion
  }
}
