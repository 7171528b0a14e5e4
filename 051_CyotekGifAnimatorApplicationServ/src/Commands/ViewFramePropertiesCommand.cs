/*
 * Activates the docked Image Properties window for a frame. The frame comes from the first
 * argument, or else from the document's selected frame, and a message is shown instead when
 * neither gives a frame.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class ViewFramePropertiesCommand : AnimatorFrameCommand
  {
    #region Constructors

    public ViewFramePropertiesCommand(IApplication application)
  : base(application, "ImageProperties")
    {
      this.Accelerator = 'i';
      // Adds the default flag to the existing state without clearing other flags, and binds
      // Alt+Enter as the shortcut.
      this.State |= VisualComponentState.IsDefault;
      this.ShortcutKeys = Keys.Alt | Keys.Enter;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The chosen frame is only checked for null; the window is activated by name and is not
      // handed the frame.
      if ((arguments.Length == 0 ? this.Document.SelectedFrame : (IAnimationFrame)arguments[0]) == null)
        MessageWindow.Show("No frames selected", "Image Properties", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      else
        this.Application.ActivateWindow("Image Properties", ImageProperties.DockPosition);
    }

    #endregion Methods
  }
}
