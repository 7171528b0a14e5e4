namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents a method that will handle the Undo and Redo actions
  /// </summary>
  /// <param name="data">An object containing state information that is required to perform the operation.</param>
  public delegate void UndoOperation<in T>(T data);
}
