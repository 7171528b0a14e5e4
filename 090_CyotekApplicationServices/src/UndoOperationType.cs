namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Defines direction of an undo operation
  /// </summary>
  public enum UndoOperationType
  {
    /// <summary>
    /// No operation has been performed
    /// </summary>
    None,

    /// <summary>
    /// <see cref="UndoManager.Undo()"/> is currently being performed
    /// </summary>
    Undo,

    /// <summary>
    /// <see cref="UndoManager.Redo()"/> is currently being performed
    /// </summary>
    Redo
  }
}
