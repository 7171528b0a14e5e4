/*
 * Auto-registered command that configures the base window-activation command with the
 * "AnimationProperties" name, a fixed window identifier, accelerator 'a', shortcut Ctrl+1 and the
 * orange flag image.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoRegister()]
  public class ActivateAnimationPropertiesWindowCommand : ActivateWindowCommand
  {
    public ActivateAnimationPropertiesWindowCommand(IApplication application)
      : base(application, "AnimationProperties", "c907389c-ece3-425f-a409-8445e9036d25")
    {
      this.Accelerator = 'a';
      this.ShortcutKeys = Keys.Control | Keys.D1;
      this.SmallImageName = ProjectApplication.ImageFlagOrange;
    }
  }
}
