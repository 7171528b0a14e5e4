/*
 * Opens the dialog for submitting a file format, optionally preset with a file path.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  [AutoLoad]
  public sealed class SubmitFileFormatCommand : CommandBase
  {
    #region Constructors

    public SubmitFileFormatCommand()
      : base("&SubmitFileFormat")
    {
      this.Accelerator = 'f';
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string filePath;

      base.Execute(commandSource, arguments);

      // Only a call with exactly one argument supplies a path, and that argument is cast to
      // string, so any other type throws. Zero arguments, several arguments or a null array give
      // the dialog a null path.
      if (arguments != null && arguments.Length == 1)
      {
        filePath = (string)arguments[0];
      }
      else
      {
        filePath = null;
      }

      using (SubmitFileFormatDialog dialog = new SubmitFileFormatDialog(filePath))
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
