/*
 * Removes duplicate swatches from the whole palette after asking the user. If the palette has no
 * duplicates, it only shows an information message. Otherwise it asks a Yes/No question and
 * removes the duplicates only when the user answers Yes.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  /// <summary>
  /// Removes duplicated Swatches from the Palette.
  /// </summary>
  public class RemoveDuplicateColorsCommand : PaletteCommand
  {
    #region Constructors

    public RemoveDuplicateColorsCommand()
      : base("Remove_Duplicate_Swatches")
    {
      this.Accelerator = 'd';
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      string title;
      
      // The title is translated once and shared by both message boxes.
      title = TranslationProvider.Translate("Remove_Duplicate_Swatches_Title");

      base.Execute(commandSource, arguments);

      if (this.Application.Palette.DuplicateCount == 0)
      {
        MessageWindow.Show(TranslationProvider.Translate("Remove_Duplicate_Swatches_Description2"),
                         title,
                         System.Windows.Forms.MessageBoxButtons.OK,
                         System.Windows.Forms.MessageBoxIcon.Information);
      }
      else
      {
        // Button2 makes No the default, so pressing Enter keeps the duplicates.
        if (MessageWindow.Show(TranslationProvider.Translate("Remove_Duplicate_Swatches_Description"),
                             title,
                             System.Windows.Forms.MessageBoxButtons.YesNo,
                             System.Windows.Forms.MessageBoxIcon.Question,
                             System.Windows.Forms.MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
        {
          this.Application.Palette.RemoveDuplicates();
        }
      }
    }

    #endregion
  }
}
