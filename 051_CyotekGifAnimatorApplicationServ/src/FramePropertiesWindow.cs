/*
 * Declares the auto-registered frame properties tool window. It is identified by a fixed GUID,
 * docked at the bottom, and gets its content from FramePropertiesWindowHost.
 */
using Cyotek.ApplicationServices;


namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  [WindowType("c9073813-cd56-42c9-a161-294ff8f9ca6e")]
  [MetaData(MetaDataType.Description, "FrameProperties.Title")]
  [MetaData(MetaDataType.Image, "film-edit.ico")]
  public class FramePropertiesWindow : Window
  {
    public FramePropertiesWindow(IApplication application)
      : base(application)
    {
      this.Name = Constant.Names.Window.FrameProperties;
    }

    protected override WindowCreateParams CreateParams
    {
      get
      {
        WindowCreateParams createParams;

        // Keeps the base parameters and overrides only the pane and the alignment, both set to
        // bottom.
        createParams = base.CreateParams;
        createParams.Pane = DockAlignment.Bottom;
        createParams.Alignment = DockAlignment.Bottom;

        return createParams;
      }
    }

    protected override IWindowHost CreateHost()
    {
      return new FramePropertiesWindowHost();
    }
  }
}
