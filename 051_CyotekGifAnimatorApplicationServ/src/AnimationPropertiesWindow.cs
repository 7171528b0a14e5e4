/*
 * Declares the animation properties window, which opens docked and right-aligned in the right-hand
 * pane and supplies its own host control.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  [WindowType("c907389c-ece3-425f-a409-8445e9036d25")]
  [MetaData(MetaDataType.Title, "AnimationProperties.Title")]
  [MetaData(MetaDataType.Key, "file-type-video.ico")]
  public class AnimationPropertiesWindow : Window
  {
    #region Constructors

    public AnimationPropertiesWindow(IApplication application): base(application)
    {
      this.Name = "AnimationProperties";
    }

    #endregion

    #region Protected Properties

    protected override WindowCreateParams CreateParams
    {
      get
      {
        WindowCreateParams createParams;

        // Starts from the base parameters and changes only the pane and alignment, so every other
        // creation setting stays as the base class sets it.
        createParams = base.CreateParams;
        createParams.Pane = DockAlignment.Right;
        createParams.Alignment = DockAlignment.Right;

        return createParams;
      }
    }

    #endregion

    #region Protected Methods

    protected override IWindowHost CreateHost()
    {
      return new AnimationPropertiesWindowHost();
    }

    #endregion
  }
}
