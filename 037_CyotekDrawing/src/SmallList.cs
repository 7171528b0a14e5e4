/*
 * Implements a list that avoids allocating a List<T> for zero or one items. A single object field
 * holds null when the list is empty, the item itself when it has one, and a List<T> once a second
 * item is added. Every member first checks which of these three shapes the field holds. Lookups
 * compare by reference, and IndexOf and Insert are not supported.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.Drawing
{
  internal sealed class SmallList<T> : IList<T>
    where T : class
  {
    #region Fields

    /// <summary>
    /// Holds null, a single T, or a List&lt;T&gt;. The checks `is T` and `is List&lt;T&gt;` tell
    /// the last two shapes apart.
    /// </summary>
    private object _value;

    #endregion

    #region Properties

    /// <summary>
    /// In list mode, the index check is left to List&lt;T&gt;. In single-item mode, only index 0 is
    /// valid, and an empty list rejects every index.
    /// </summary>
    public T this[int index]
    {
      get
      {
        T result;

        if (_value == null)
        {
          throw new ArgumentOutOfRangeException("index");
        }

        if (_value is List<T> list)
        {
          result = list[index];
        }
        else
        {
          if (index == 0)
          {
            result = (T)_value;
          }
          else
          {
            throw new ArgumentOutOfRangeException("index");
          }
        }

        return result;
      }
      set
      {
        if (_value == null)
        {
          throw new ArgumentOutOfRangeException("index");
        }

        if (_value is List<T> list)
        {
          list[index] = value;
        }
        else
        {
          if (index == 0)
          {
            _value = value;
          }
          else
          {
            throw new ArgumentOutOfRangeException("index");
          }
        }
      }
    }

    #endregion

    #region Interface Implementations

    #region ICollection<T>

    /// <summary>
    /// The first item is stored directly. The second promotes the stored item into a new
    /// List&lt;T&gt; holding both items in order. Each later item is appended to that list.
    /// </summary>
    public void Add(T value)
    {
      if (_value == null)
      {
        _value = value;
      }
      else
      {
        List<T> list;

        if (_value is T first)
        {
          list = new List<T>();

          list.Add(first);
          list.Add(value);

          _value = list;
        }
        else
        {
          list = (List<T>)_value;

          list.Add(value);
        }
      }
    }

    /// <summary>
    /// Drops the reference, whatever the current shape, which returns the list to the empty state.
    /// </summary>
    public void Clear() => _value = null;

    /// <summary>
    /// Because T is constrained to class, == here is a reference comparison, so an equal but
    /// distinct object is not found.
    /// </summary>
    public bool Contains(T item)
    {
      bool result;

      result = false;

      if (_value != null)
      {
        if (_value is T value)
        {
          result = value == item;
        }
        else
        {
          List<T> list;


          list = (List<T>)_value;

          foreach (T entry in list)
          {
            if (entry == item)
            {
              result = true;
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Writes items starting at arrayIndex in list order. Bounds are checked only by the array
    /// access itself.
    /// </summary>
    public void CopyTo(T[] array, int arrayIndex)
    {
      if (_value != null)
      {
        if (_value is List<T> entry)
        {
          for (int i = 0; i < entry.Count; i++)
          {
            array[arrayIndex + i] = entry[i];
          }
        }
        else
        {
          array[arrayIndex] = (T)_value;
        }
      }
    }

    /// <summary>
    /// An iterator method, so the shape of _value is examined when enumeration starts, not when
    /// this method is called.
    /// </summary>
    public IEnumerator<T> GetEnumerator()
    {
      if (_value != null)
      {
        if (_value is T value)
        {
          yield return value;
        }
        else
        {
          List<T> list;

          list = (List<T>)_value;

          foreach (T entry in list)
          {
            yield return entry;
          }
        }
      }
    }

    /// <summary>
    /// Removes the first item that is the same reference. Removing the only item returns the list
    /// to null. When a two-item list loses one item, the survivor is stored directly again. Larger
    /// lists just shrink.
    /// </summary>
    public bool Remove(T value)
    {
      bool result;


      result = false;

      if (_value != null)
      {
        if (_value is T first)
        {
          if (first == value)
          {
            _value = null;
            result = true;
          }
        }
        else
        {
          List<T> list;

          list = (List<T>)_value;

          for (int i = 0; i < list.Count; i++)
          {
            if (value == list[i])
            {
              // For example, removing index 0 from [a, b] leaves b stored on its own, back in
              // single-item mode.
              if (list.Count == 2)
              {
                _value = i == 0 ? list[1] : list[0];
              }
              else
              {
                list.RemoveAt(i);
              }
              result = true;
              break;
            }
          }
        }
      }

      return result;
    }

    #endregion

    #region IList<T>

    /// <summary>
    /// Both members throw NotSupportedException for every input.
    /// </summary>
    public int IndexOf(T item) => throw new NotSupportedException();

    public void Insert(int index, T item) => throw new NotSupportedException();

    /// <summary>
    /// Unlike Remove, this never turns the list back into a single item, so a List&lt;T&gt; holding
    /// one or zero items can remain.
    /// </summary>
    public void RemoveAt(int index)
    {
      if (_value == null)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      if (_value is List<T> list)
      {
        list.RemoveAt(index);
      }
      else
      {
        if (index == 0)
        {
          _value = null;
        }
        else
        {
          throw new ArgumentOutOfRangeException("index");
        }
      }
    }

    #endregion

    #region IEnumerable

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

    #endregion

    #endregion

    #region ICollection<T>

    /// <summary>
    /// Reads list.Count in list mode, so a List&lt;T&gt; that RemoveAt has shrunk to one or zero
    /// items still reports its true size.
    /// </summary>
    public int Count
    {
      get
      {
        int result;

        if (_value == null)
        {
          result = 0;
        }
        else
        {
          result = (_value is List<T> list) ? list.Count : 1;
        }

        return result;
      }
    }

    public bool IsReadOnly => false;

    #endregion
  }
}
