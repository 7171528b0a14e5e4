/*
 * Builds a new palette from an image. The image file name can be passed in as the single argument.
 * After the dialog succeeds and NewFile returns true, the palette is cleared, filled from the
 * dialog's palette, and its undo history is reset.
 */
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class NewPaletteFromImageCommand : PaletteCommand
  {
    #region Constructors

    public NewPaletteFromImageCommand()
      : base("New_Palette_From_Image")
    {
      this.ShortcutKeys = System.Windows.Forms.Keys.I | System.Windows.Forms.Keys.Control;
      this.Accelerator = 'i';
      this.SmallImageName = "AddImage.png";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      using var dialog = new NewPaletteFromImageDialog(this.Settings);

      // Only exactly one argument is used, and the cast throws if that argument is not a string.
      if (arguments.Length == 1)
      {
        dialog.FileName = (string)arguments[0];
      }

      if (dialog.Run())
      {
        var application = this.Application;

        if (application.NewFile())
        {
          var palette = application.Palette;

          palette.Clear();
          palette.Import(dialog.Palette.Palette, true);
          palette.UndoManager.Clear();
          // The palette is marked dirty, unlike a blank new palette, because the imported colours
          // exist only in memory until saved.
          palette.IsDirty = true;

          // If nothing is selected yet, the first swatch is selected; an empty palette keeps index
          // -1.
          if (application.SelectedColorIndex == -1 && palette.Count != 0)
          {
            application.SelectedColorIndex = 0;
          }
        }
      }
    }

    #endregion
  }
}
