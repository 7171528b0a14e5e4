/*
 * Opens the view formats dialog and disposes it after Run returns.
 */
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  public class ViewFormatsCommand : ApplicationCommand<IPaletteEditorApplication>
  {
    #region Constructors

    public ViewFormatsCommand()
      : base("&ViewAllFormats")
    {
      this.Accelerator = 'f';
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The command passes nothing to the dialog and reads no application state.
      using (ViewFormatsDialog dialog = new ViewFormatsDialog())
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
