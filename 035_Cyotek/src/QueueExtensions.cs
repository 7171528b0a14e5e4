/*
 * Adds two Queue helpers: EnqueueRange enqueues values one at a time in enumeration order, and
 * IsEmpty reports whether Count is zero.
 */
using System.Collections.Generic;

namespace Cyotek
{
  public static class QueueExtensions
  {
    #region Public Class Methods

    public static void EnqueueRange<T>(this Queue<T> queue, IEnumerable<T> values)
    {
      foreach (T item in values)
      {
        queue.Enqueue(item);
      }
    }

    public static bool IsEmpty<T>(this Queue<T> queue)
    {
      return queue.Count == 0;
    }

    #endregion
  }
}
