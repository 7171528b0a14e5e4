/*
 * Shows the global palette dialog for the current animation and settings, bound to Alt+Shift+G.
 * Unlike the canvas size command it ignores the dialog's Run result, so any change to the
 * animation happens inside the dialog itself.
 */
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices.Commands
{
  public class CreateGlobalPaletteCommand : AnimatorCommand
  {
    #region  Constructors

    public CreateGlobalPaletteCommand(IApplication application) : base(application, "Create Global &Palette...")
    {
      this.Accelerator = 'g';
      this.ShortcutKeys = Keys.Alt | Keys.Shift | Keys.G;
      this.SmallImageName = "Images/CreateGlobalPalette16.png";
    }

    #endregion

    #region  Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (CreateGlobalPaletteDialog dialog = new CreateGlobalPaletteDialog(this.Animation, this.Settings))
      {
        dialog.Run();
      }
    }
    #endregion
  }
}
