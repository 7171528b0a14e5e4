using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Collections.Generic
{
  /// <summary>
  /// Fixed-capacity buffer: Put adds at the end and, when full, drops the oldest item (or throws
  /// when overflow is not allowed). PeekLast/GetLast read the newest item, so it also serves as a
  /// bounded stack.
  /// </summary>
  public class CircularBuffer<T> : IEnumerable<T>
  {
    #region Fields

    private readonly bool _allowOverflow;

    private T[] _buffer;

    private int _head;

    private int _size;

    #endregion

    #region Constructors

    public CircularBuffer(int capacity)
      : this(capacity, true)
    {
    }

    public CircularBuffer(int capacity, bool allowOverflow)
    {
      if (capacity < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(capacity));
      }

      _buffer = new T[capacity];
      _allowOverflow = allowOverflow;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Changing the capacity keeps the newest items that fit.
    /// </summary>
    public int Capacity
    {
      get { return _buffer.Length; }
      set
      {
        T[] buffer;
        int count;

        if (value < 0)
        {
          throw new ArgumentOutOfRangeException(nameof(value));
        }

        count = Math.Min(_size, value);
        buffer = new T[value];

        for (int i = 0; i < count; i++)
        {
          buffer[i] = this.ItemAt(_size - count + i);
        }

        _buffer = buffer;
        _head = 0;
        _size = count;
      }
    }

    public int Size
    {
      get { return _size; }
    }

    #endregion

    #region Methods

    public void Clear()
    {
      Array.Clear(_buffer, 0, _buffer.Length);
      _head = 0;
      _size = 0;
    }

    public IEnumerator<T> GetEnumerator()
    {
      for (int i = 0; i < _size; i++)
      {
        yield return this.ItemAt(i);
      }
    }

    /// <summary>
    /// Removes and returns the newest item.
    /// </summary>
    public T GetLast()
    {
      T result;

      result = this.PeekLast();
      _buffer[(_head + _size - 1) % _buffer.Length] = default(T);
      _size--;

      return result;
    }

    public T PeekLast()
    {
      if (_size == 0)
      {
        throw new InvalidOperationException("Buffer is empty");
      }

      return this.ItemAt(_size - 1);
    }

    public void Put(T item)
    {
      if (_buffer.Length == 0)
      {
        return;
      }

      if (_size == _buffer.Length)
      {
        if (!_allowOverflow)
        {
          throw new InvalidOperationException("Buffer is full");
        }

        _buffer[_head] = item;
        _head = (_head + 1) % _buffer.Length;
      }
      else
      {
        _buffer[(_head + _size) % _buffer.Length] = item;
        _size++;
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private T ItemAt(int index)
    {
      return _buffer[(_head + index) % _buffer.Length];
    }

    #endregion
  }
}
