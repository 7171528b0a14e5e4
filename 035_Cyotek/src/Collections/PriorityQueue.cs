/*
 * Wraps a FastPriorityQueue of private QueueItem nodes so callers can queue plain values of T with
 * an integer or Priority weight, and then find, reprioritize or remove them by value. Every public
 * member locks on the inner queue before touching it, so calls from different threads run one at a
 * time. FindNode is the one helper that takes no lock, and it relies on its callers to hold it.
 * Capacity starts at ten nodes and grows on demand inside Enqueue.
 */
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Collections
{
  public sealed class PriorityQueue<T> : IPriorityQueue<T>
  {
    #region Fields

    /// <summary>
    /// The only state, and also the lock object for every member.
    /// </summary>
    private readonly FastPriorityQueue<QueueItem> _queue;

    /// <summary>
    /// Starting node capacity; Enqueue grows it from here to 21, then 43, and so on.
    /// </summary>
    private const int _initialQueueSize = 10;

    #endregion

    #region Constructors

    public PriorityQueue()
    {
      _queue = new FastPriorityQueue<QueueItem>(_initialQueueSize);
    }

    #endregion

    #region Instance Methods

    public void Enqueue(T item, Priority priority)
    {
      // The enum is cast to its integer value, so a Priority and the matching int give the same
      // ordering.
      this.Enqueue(item, (int)priority);
    }

    public bool IsValidQueue()
    {
      lock (_queue)
      {
        return _queue.IsValidQueue();
      }
    }

    /// <summary>
    /// Linear scan that returns the first node whose value equals d under the default equality
    /// comparer; with duplicate values only that first match is found. Callers must already hold
    /// the lock on _queue.
    /// </summary>
    private QueueItem FindNode(T d)
    {
      EqualityComparer<T> comparer;

      comparer = EqualityComparer<T>.Default;

      foreach (QueueItem node in _queue)
      {
        if (comparer.Equals(node.Value, d))
        {
          return node;
        }
      }

      throw new System.InvalidOperationException("Item not present in queue: " + d);
    }

    #endregion

    #region IPriorityQueue<T> Interface

    public void Clear()
    {
      lock (_queue)
      {
        _queue.Clear();
      }
    }

    public bool Contains(T item)
    {
      bool result;

      lock (_queue)
      {
        EqualityComparer<T> comparer = EqualityComparer<T>.Default;
        result = false;

        foreach (QueueItem node in _queue)
        {
          if (comparer.Equals(node.Value, item))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    public bool Contains(System.Predicate<T> predicate)
    {
      bool result;

      lock (_queue)
      {
        result = false;

        foreach (QueueItem node in _queue)
        {
          if (predicate(node.Value))
          {
            result = true;
            break;
          }
        }
      }

      return result;
    }

    public T Dequeue()
    {
      lock (_queue)
      {
        // Checked here so an empty queue throws before the inner Dequeue is called.
        if (_queue.Count <= 0)
        {
          throw new System.InvalidOperationException();
        }

        return _queue.Dequeue().Value;
      }
    }

    public void Enqueue(T item, int priority)
    {
      lock (_queue)
      {
        QueueItem node;

        // A fresh node is made for each call, so the same value enqueued twice becomes two
        // separate entries.
        node = new QueueItem(item);

        // When full, capacity grows to twice plus one: with MaxSize 10 and Count 10, the queue is
        // resized to 21 before the node is added.
        if (_queue.Count == _queue.MaxSize)
        {
          _queue.Resize(_queue.MaxSize * 2 + 1);
        }

        _queue.Enqueue(node, priority);
      }
    }

    public IEnumerator<T> GetEnumerator()
    {
      IList<T> list;

      list = new List<T>();

      // Values are copied into a list under the lock and the enumerator of that snapshot is
      // returned, so callers iterate without holding the lock and later queue changes do not
      // affect it.
      lock (_queue)
      {
        foreach (QueueItem node in _queue)
        {
          list.Add(node.Value);
        }
      }

      return list.GetEnumerator();
    }

    public void Remove(T item)
    {
      lock (_queue)
      {
        try
        {
          // An InvalidOperationException from the lookup or the inner Remove is rethrown with the
          // item in the message and the original as inner exception.
          _queue.Remove(this.FindNode(item));
        }
        catch (System.InvalidOperationException ex)
        {
          throw new System.InvalidOperationException("Item not present in queue: " + item, ex);
        }
      }
    }

    public void UpdatePriority(T item, int priority)
    {
      lock (_queue)
      {
        try
        {
          QueueItem node;

          // Same lookup-and-rethrow pattern as Remove; only the first node matching item has its
          // priority changed.
          node = this.FindNode(item);

          _queue.UpdatePriority(node, priority);
        }
        catch (System.InvalidOperationException ex)
        {
          throw new System.InvalidOperationException("Item not present in queue: " + item, ex);
        }
      }
    }

    #endregion

    #region Properties

    public int Count
    {
      get
      {
        lock (_queue)
        {
          return _queue.Count;
        }
      }
    }

    public T First
    {
      get
      {
        T result;
        QueueItem node;

        lock (_queue)
        {
          // An empty queue throws; otherwise the inner First node is read without being removed.
          if (_queue.Count <= 0)
          {
            throw new System.InvalidOperationException("Queue is empty");
          }

          node = _queue.First;
          result = node == null ? default(T) : node.Value;
        }

        return result;
      }
    }
    #endregion
    /// <summary>
    /// Node type that carries the caller's value; inheriting from FastPriorityQueueNode lets the
    /// inner queue store it.
    /// </summary>
    private class QueueItem : FastPriorityQueueNode
    {
      #region Fields

      private T _data;

      #endregion

      #region Constructors

      public QueueItem(T data)
      {
        this.Value = data;
      }

      #endregion

      #region Properties

      public T Value
      {
        get { return _data; }
        private set { _data = value; }
      }

      #endregion
    }
    #region IEnumerable<T> Interface

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
