/*
 * Keeps nodes in a 1-based array heap, where slot i has children at 2i and 2i+1 and parent at i/2.
 * Each node records its own slot in QueueIndex, so Remove and UpdatePriority reach it without
 * searching. Enqueue appends a node and cascades it up. Dequeue takes slot 1 and passes it to
 * Remove, which moves the last node into the gap and lets OnNodeUpdated cascade that node up or
 * down. An insertion counter breaks ties so that equal priorities leave in arrival order.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Collections
{
  /// <summary>
  /// Binary min-heap of nodes: the lowest priority value comes out first, and equal priorities
  /// come out in the order they were added. Not thread-safe; the size is fixed until Resize.
  /// </summary>
  public sealed class FastPriorityQueue<T> : IEnumerable<T>
    where T : FastPriorityQueueNode
  {
    #region Fields

    private int _count;

    /// <summary>
    /// Slot 0 is never used, which keeps the parent and child arithmetic simple.
    /// </summary>
    private T[] _nodes;

    /// <summary>
    /// Each Enqueue takes the next value, and a long makes wrapping over the queue's lifetime
    /// practically impossible.
    /// </summary>
    private long _insertionCount;

    #endregion

    #region Constructors

    public FastPriorityQueue(int maxNodes)
    {
      if (maxNodes <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(maxNodes));
      }

      // One extra element for the unused slot 0, so MaxSize equals maxNodes.
      _nodes = new T[maxNodes + 1];
    }

    #endregion

    #region Properties

    public int Count
    {
      get { return _count; }
    }

    public T First
    {
      // Returns null on an empty queue, whereas Dequeue throws.
      get { return _count > 0 ? _nodes[1] : null; }
    }

    public int MaxSize
    {
      get { return _nodes.Length - 1; }
    }

    #endregion

    #region Methods

    public void Clear()
    {
      // Nulls only the occupied slots 1.._count, which releases the references to the removed
      // nodes.
      Array.Clear(_nodes, 1, _count);
      _count = 0;
    }

    public T Dequeue()
    {
      T result;

      if (_count <= 0)
      {
        throw new InvalidOperationException("Queue is empty");
      }

      result = _nodes[1];
      this.Remove(result);

      return result;
    }

    public void Enqueue(T node, int priority)
    {
      if (_count >= this.MaxSize)
      {
        throw new InvalidOperationException("Queue is full");
      }

      node.Priority = priority;
      _count++;
      _nodes[_count] = node;
      node.QueueIndex = _count;
      // Taken after the node is placed, so a re-enqueued node ranks behind the nodes already
      // waiting at its priority.
      node.InsertionIndex = _insertionCount++;
      this.CascadeUp(node);
    }

    public IEnumerator<T> GetEnumerator()
    {
      for (int i = 1; i <= _count; i++)
      {
        yield return _nodes[i];
      }
    }

    /// <summary>
    /// Checks that every node is placed after its parent in the heap.
    /// </summary>
    public bool IsValidQueue()
    {
      // Empty slots are skipped; Remove nulls every slot it vacates, so only the occupied slots
      // are compared.
      for (int i = 1; i < _nodes.Length; i++)
      {
        if (_nodes[i] != null)
        {
          int child;

          child = 2 * i;
          if (child < _nodes.Length && _nodes[child] != null && this.HasHigherPriority(_nodes[child], _nodes[i]))
          {
            return false;
          }

          child++;
          if (child < _nodes.Length && _nodes[child] != null && this.HasHigherPriority(_nodes[child], _nodes[i]))
          {
            return false;
          }
        }
      }

      return true;
    }

    public void Remove(T node)
    {
      int index;
      T last;

      index = node.QueueIndex;

      // ReferenceEquals rejects a node whose QueueIndex is stale or points at a slot that now
      // holds another node.
      if (index < 1 || index > _count || !ReferenceEquals(_nodes[index], node))
      {
        throw new InvalidOperationException("Node is not in the queue");
      }

      last = _nodes[_count];
      _nodes[_count] = null;
      _count--;

      // When the removed node was the last one, nothing needs refilling. For example, with 3
      // nodes, removing slot 3 leaves count 2 and 3 > 2.
      if (index <= _count)
      {
        _nodes[index] = last;
        last.QueueIndex = index;
        // The moved node came from the bottom of another branch, so it may belong above its new
        // parent or below its new children.
        this.OnNodeUpdated(last);
      }
    }

    public void Resize(int maxNodes)
    {
      T[] nodes;

      if (maxNodes < _count)
      {
        throw new InvalidOperationException("Queue holds more than " + maxNodes + " nodes");
      }

      nodes = new T[maxNodes + 1];
      // Copies _count + 1 elements, because the count starts at index 0 and the used slots run
      // from 1 to _count.
      Array.Copy(_nodes, nodes, _count + 1);
      _nodes = nodes;
    }

    public void UpdatePriority(T node, int priority)
    {
      node.Priority = priority;
      this.OnNodeUpdated(node);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private void CascadeDown(T node)
    {
      int index;

      index = node.QueueIndex;

      while (true)
      {
        int child;
        T best;

        child = 2 * index;
        best = node;

        // Picks the smaller of up to two children. The loop stops once neither child beats the
        // node.
        if (child <= _count && this.HasHigherPriority(_nodes[child], best))
        {
          best = _nodes[child];
        }

        if (child + 1 <= _count && this.HasHigherPriority(_nodes[child + 1], best))
        {
          best = _nodes[child + 1];
        }

        if (ReferenceEquals(best, node))
        {
          break;
        }

        this.Swap(node, best);
        index = node.QueueIndex;
      }
    }

    private void CascadeUp(T node)
    {
      while (node.QueueIndex > 1)
      {
        T parent;

        // Integer division gives the parent; for example, slots 4 and 5 both have parent 2.
        parent = _nodes[node.QueueIndex / 2];

        if (!this.HasHigherPriority(node, parent))
        {
          break;
        }

        this.Swap(node, parent);
      }
    }

    private bool HasHigherPriority(T higher, T lower)
    {
      // Priority 3 beats priority 5. When both have priority 3, insertion index 7 beats 9.
      return higher.Priority < lower.Priority || (higher.Priority == lower.Priority && higher.InsertionIndex < lower.InsertionIndex);
    }

    private void OnNodeUpdated(T node)
    {
      if (node.QueueIndex > 1 && this.HasHigherPriority(node, _nodes[node.QueueIndex / 2]))
      {
        this.CascadeUp(node);
      }
      else
      {
        this.CascadeDown(node);
      }
    }

    private void Swap(T a, T b)
    {
      int index;

      index = a.QueueIndex;
      // Reads a's old slot before overwriting, so both array cells and both QueueIndex values end
      // up consistent.
      _nodes[b.QueueIndex] = a;
      a.QueueIndex = b.QueueIndex;
      _nodes[index] = b;
      b.QueueIndex = index;
    }

    #endregion
  }
}
