/*
 * Defines a Ctrl+R palette command that runs the base execution first, then opens a resize dialog
 * built from the current palette and settings.
 */
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class ResizePaletteCommand : PaletteCommand
  {
    public ResizePaletteCommand()
      : base("Options_Resize")
    {
      this.Accelerator = 'r';
      this.ShortcutKeys = Keys.Control | Keys.R;
      this.SmallImageName = "Options.Resize.svg";
    }

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // The using block disposes the dialog as soon as Run returns, so no dialog outlives one
      // execution.
      using (ResizePaletteDialog dialog = new ResizePaletteDialog(this.Application.Palette, this.Settings))
      {
        dialog.Run();
      }
    }
  }
}
