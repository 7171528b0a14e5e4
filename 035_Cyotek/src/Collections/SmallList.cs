/*
 * Stores a list of reference-type items in one object field, so no List is allocated for zero or
 * one item. The field is null when empty, holds the item itself when there is one, and holds a
 * List<T> once a second item is added. Each member first works out which of these shapes is
 * present and branches on it. Membership and removal compare by reference rather than by Equals.
 * IndexOf and Insert are not supported.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Collections
{
  public class SmallList<T> : IList<T> where T : class
  {
    #region Fields

    /// <summary>
    /// Null, a single T, or a List&lt;T&gt;; Count shows how each shape maps to a count.
    /// </summary>
    private object _value;

    #endregion

    #region Instance Properties

    #region ICollection<T> Interface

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
          List<T> list;

          list = _value as List<T>;
          // A non-list value counts as one item. After one Add, Count is 1; after a second Add the
          // field becomes a two-item list and Count reads list.Count.
          result = list == null ? 1 : list.Count;
        }

        return result;
      }
    }

    bool ICollection<T>.IsReadOnly
    {
      get { return false; }
    }

    #endregion

    public T this[int index]
    {
      get
      {
        T result;

        if (_value == null)
        {
          throw new ArgumentOutOfRangeException("index");
        }

        // In list shape the List<T> indexer does its own range checking; in single shape only
        // index 0 is valid.
        List<T> list = _value as List<T>;
        if (list != null)
        {
          result = list[index];
        }
        else
        {
          if (index == 0)
          {
            result = (T) _value;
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

        List<T> list = _value as List<T>;
        if (list != null)
        {
          list[index] = value;
        }
        else
        {
          if (index == 0)
          {
            // Replacing the only item keeps the single shape.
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

    #region Instance Methods

    #region ICollection<T> Interface

    public void Add(T value)
    {
      // The first item is stored directly; adding null to an empty list leaves the field null, so
      // Count stays 0.
      if (_value == null)
      {
        _value = value;
      }
      else
      {
        List<T> list = _value as List<T>;
        // On the second item the field is promoted to a List holding the old single item followed
        // by the new one, so order is kept.
        if (list == null)
        {
          list = new List<T>();
          list.Add(_value as T);
          list.Add(value);

          _value = list;
        }
        else
        {
          list.Add(value);
        }
      }
    }

    public void Clear()
    {
      _value = null;
    }

    public bool Contains(T item)
    {
      bool result;

      result = false;

      if (_value != null)
      {
        T v;

        v = _value as T;

        if (v != null)
        {
          // Reference comparison, not Equals, so an equal but distinct instance is not found.
          result = ReferenceEquals(v, item);
        }
        else
        {
          List<T> list;

          list = (List<T>)_value;

          foreach (T obj in list)
          {
            // Casting both sides to object forces reference equality, matching the single-item
            // branch.
            if ((object) obj == (object) item)
            {
              result = true;
              break;
            }
          }
        }
      }

      return result;
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
      if (_value != null)
      {
        List<T> list;

        list = _value as List<T>;

        if (list == null)
        {
          // No bounds checks of its own; an array that is too short throws from the array indexer.
          array[arrayIndex] = (T)_value;
        }
        else
        {
          for (int i = 0; i < list.Count; i++)
          {
            array[arrayIndex + i] = list[i];
          }
        }
      }
    }

    public IEnumerator<T> GetEnumerator()
    {
      if (_value != null)
      {
        T v;

        v = _value as T;

        if (v != null)
        {
          yield return v;
        }
        else
        {
          List<T> list;

          list = (List<T>)_value;
          foreach (T t in list)
          {
            yield return t;
          }
        }
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    public bool Remove(T value)
    {
      bool result;

      result = false;

      if (_value != null)
      {
        T v;

        v = _value as T;

        if (v != null)
        {
          if (ReferenceEquals(v, value))
          {
            _value = null;
            result = true;
          }
        }
        else
        {
          List<T> list;

          // ReSharper disable once PossibleNullReferenceException
          list = (List<T>)_value;

          for (int i = 0; i < list.Count; i++)
          {
            // Because T is constrained to class, == here is reference equality.
            if (value == list[i])
            {
              // Removing from a two-item list collapses back to the single shape holding the item
              // that remains: removing a from [a, b] stores b directly. Longer lists only shrink,
              // so a list that drops to two items collapses on a later removal.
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

    public void RemoveAt(int index)
    {
      if (_value == null)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      List<T> list = _value as List<T>;
      if (list != null)
      {
        // RemoveAt never changes shape, so a list can drop to one or zero items while still stored
        // as a List; Count and the indexer still read through it.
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

    #region IList<T> Interface

    /// <summary>
    /// Neither IndexOf nor Insert is implemented; both throw NotSupportedException.
    /// </summary>
    public int IndexOf(T item)
    {
      throw new NotSupportedException();
    }

    public void Insert(int index, T item)
    {
      throw new NotSupportedException();
    }

    #endregion

    #endregion
  }
}
