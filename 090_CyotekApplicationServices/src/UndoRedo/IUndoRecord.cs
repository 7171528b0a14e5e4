/*
 * Contract for one undoable step: a description plus a replay action.
 */
namespace Cyotek.ApplicationServices.UndoRedo
{
  public interface IUndoRecord
  {
    string Description { get; }

    void Execute();
  }
}
