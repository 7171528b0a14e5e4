namespace Cyotek.Collections
{
  /// <summary>
  /// Base of items held by <see cref="FastPriorityQueue{T}"/>; the queue keeps its bookkeeping here.
  /// </summary>
  public class FastPriorityQueueNode
  {
    #region Properties

    public long InsertionIndex { get; internal set; }

    public int Priority { get; internal set; }

    public int QueueIndex { get; internal set; }

    #endregion
  }
}
