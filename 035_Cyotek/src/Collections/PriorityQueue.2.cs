using System.Collections.Generic;

namespace Cyotek.Collections
{
  /// <summary>
  /// Defines a queue with priority support.
  /// </summary>
  /// <typeparam name="T">The value type to store.</typeparam>
  public interface IPriorityQueue<T> : IEnumerable<T>
  {
    /// <summary>
    /// Gets the count of items in the queue.
    /// </summary>
    int Count { get; }

    /// <summary>
    /// Gets the next item to be dequeued.
    /// </summary>
    T First { get; }

    /// <summary>
    /// Clears the entire queue.
    /// </summary>
    void Clear();

    /// <summary>
    /// Checks if an item is in the queue.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns></returns>
    bool Contains(T node);

    /// <summary>
    /// Dequeues the next item based on prioritization.
    /// </summary>
    /// <returns></returns>
    T Dequeue();

    /// <summary>
    /// Adds a new item with a specific priority.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="priority">The priority.</param>
    void Enqueue(T node, int priority);

    /// <summary>
    /// Removes a specific item.
    /// </summary>
    /// <param name="node">The node.</param>
    void Remove(T node);

    /// <summary>
    /// Updates the priority of a specific item.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="priority">The new priority.</param>
    void UpdatePriority(T node, int priority);
  }

  /// <summary>
  /// Members are derived from Lowest. With Lowest at 90: Highest is 10, High is 30, Normal is 50
  /// and Low is 70. Lower numbers mean higher priority, so changing Lowest shifts them all.
  /// </summary>
  public enum Priority
  {
    Highest = Lowest / 9,

    High = (Highest * 9) / 3,

    Normal = (Highest + Lowest) / 2,

    Low = (Lowest * 7) / 9,

    Lowest = 90
  }
}
