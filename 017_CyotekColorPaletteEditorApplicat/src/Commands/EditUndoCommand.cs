/*
 * Undo command: it passes UndoOperationType.Undo to the shared undo/redo base and only sets
 * Ctrl+Z, an accelerator and an icon.
 */
using Cyotek.ApplicationServices;
using Keys = System.Windows.Forms.Keys;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class EditUndoCommand : EditUndoRedoCommand
  {
    #region Constructors

    public EditUndoCommand()
      : base("Edit_Undo", UndoOperationType.Undo)
    {
      this.ShortcutKeys = Keys.Z | Keys.Control;
      this.Accelerator = 'u';
      this.SmallImageName = "Undo16.png";
    }

    #endregion
  }
}
