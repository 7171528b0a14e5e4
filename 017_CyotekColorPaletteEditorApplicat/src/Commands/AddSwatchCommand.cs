/*
 * Adds a black swatch to the application's current palette and moves the selection onto it. With
 * no selection, or with the last swatch selected, the swatch is appended. Otherwise it is inserted
 * directly after the selected swatch.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class AddSwatchCommand : PaletteCommand
  {
    #region Constructors

    public AddSwatchCommand()
      : base(CommandNames.AddSwatch)
    {
      this.Accelerator = 'a';
      this.ShortcutKeys = Keys.A | Keys.Shift | Keys.Control;
      this.SmallImageName = Icons.ColorAdd;
    }

    #endregion Constructors

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      IPaletteEditorApplication app;
      ColorPalette palette;

      app = this.Application;
      palette = app.Palette;

      // A negative selected index is treated as no selection, so the new swatch is appended to the
      // end.
      if (app.SelectedColorIndex < 0)
      {
        palette.Add(System.Drawing.Color.Black);
        app.SelectedColorIndex = palette.Count - 1;
      }
      else if (app.SelectedColorIndex == palette.Count - 1)
      {
        palette.Add(System.Drawing.Color.Black);
        app.SelectedColorIndex = palette.Count - 1;
      }
      else
      {
        int index;

        // For example, with swatch 2 selected in a five-entry palette, black is inserted at 3, the
        // old entries 3 and 4 shift to 4 and 5, and swatch 3 becomes selected.
        index = app.SelectedColorIndex + 1;
        palette.Insert(index, System.Drawing.Color.Black);
        app.SelectedColorIndex = index;
      }
    }

    #endregion Methods
  }
}
