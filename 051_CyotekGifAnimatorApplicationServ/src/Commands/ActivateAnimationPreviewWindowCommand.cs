/*
 * Auto-registered command that configures the base window-activation command with a name formed by
 * appending ".AnimationPreview" to the application namespace, the preview window's identifier,
 * accelerator 'v', Ctrl+3 and a blue flag.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  [AutoRegister()]
  public class ActivateAnimationPreviewWindowCommand : ActivateWindowCommand
  {
    public ActivateAnimationPreviewWindowCommand(IApplication application)
      : base(application, AnimatorApplication.Namespace + ".AnimationPreview", AnimatorWindowNames.AnimationPreviewWindow)
    {
      this.Accelerator = 'v';
      this.ShortcutKeys = Keys.Control | Keys.D3;
      this.SmallImageName = ProjectApplication.ImageFlagBlue;
    }
  }
}
