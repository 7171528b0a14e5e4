/*
 * Opens the application's frame editor for one frame. That frame is either the first argument
 * passed to Execute or, when no arguments are given, the document's selected frame.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class EditImageCommand : AnimatorFrameCommand
  {
    #region Constructors

    public EditImageCommand(Cyotek.ApplicationServices.IApplication application)
      : base(application, "Edit Image")
    {
      this.Accelerator = 'e';
      this.SmallImageName = "Apps-preferences-desktop-theme-icon";
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.E;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      Drawing.IAnimationFrame frame;

      base.Execute(commandSource, arguments);

      // An explicit argument takes priority over the selection. It is cast directly, so anything
      // other than an IAnimationFrame throws InvalidCastException.
      if (arguments.Length == 0)
      {
        frame = this.Document.SelectedFrame;
      }
      else
      {
        frame = (Drawing.IAnimationFrame)arguments[0];
      }

      // A null frame comes from an empty selection or a null argument, and it produces a message
      // instead of an edit.
      if (frame != null)
      {
        this.Application.EditFrame(frame);
      }
      else
      {
        MessageWindow.Show("Could not edit image because no frame is selected.", "Edit Frame", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
    }

    #endregion Methods
  }
}
