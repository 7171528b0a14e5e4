/*
 * Tells the undo manager whether an undo, a redo or neither is running.
 */
namespace Cyotek.ApplicationServices.UndoRedo
{
  public enum OperationType
  {
    None,

    Undo,

    Redo
  }
}
