/*
 * Contract for an undoable step: display texts and the action to run.
 */
namespace Cyotek.ApplicationServices
{
  public interface IUndoRecord
  {
    string Description { get; }

    string RedoDescription { get; }

    void Execute();
  }
}
