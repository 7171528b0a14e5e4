/*
 * Shows the batch process dialog for the whole palette. The base Execute runs first, then the
 * dialog opens modally and the using block disposes it; its result is not used.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command to batch process palette colors.
  /// </summary>
  public class BatchProcessCommand : PaletteCommand
  {
    #region Constructors

    public BatchProcessCommand()
      : base("Batch_Process")
    {
      this.Accelerator = 'b';
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using (var dialog = new BatchProcessDialog())
      {
        dialog.Run();
      }
    }

    #endregion
  }
}
