/*
 * Auto-registered command that passes the base window-activation command the frame properties name
 * and window identifier from shared constants, with accelerator 'f', shortcut Ctrl+2 and a purple
 * flag image.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoRegister()]
  public class ActivateFramePropertiesWindowCommand : ActivateWindowCommand
  {
    public ActivateFramePropertiesWindowCommand(IApplication application)
      : base(application, Constant.Names.Window.FrameProperties, AnimatorWindowNames.FramePropertiesWindow)
    {
      this.Accelerator = 'f';
      this.ShortcutKeys = Keys.Control | Keys.D2;
      this.SmallImageName = ProjectApplication.ImageFlagPurple;
    }
  }
}
