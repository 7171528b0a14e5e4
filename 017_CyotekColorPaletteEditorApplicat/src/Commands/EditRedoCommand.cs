/*
 * Redo command: it passes UndoOperationType.Redo to the shared undo/redo base and only sets
 * Ctrl+Y, an accelerator and an icon.
 */
using Cyotek.ApplicationServices;
using Keys = System.Windows.Forms.Keys;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class EditRedoCommand : EditUndoRedoCommand
  {
    #region Constructors

    public EditRedoCommand()
      : base("Edit_Redo", UndoOperationType.Redo)
    {
      this.ShortcutKeys = Keys.Y | Keys.Control;
      this.Accelerator = 'r';
      this.SmallImageName = "Redo16.png";
    }

    #endregion
  }
}
