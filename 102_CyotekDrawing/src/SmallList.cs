/*
 * Keeps a list of reference-type items with the first held in a field and any others in a List<T>
 * created only when a second item is added, so a list of zero or one items allocates no inner
 * list. A null _first marks the list as empty. Removing the head promotes _rest[0] into _first to
 * keep order, and _rest is dropped once it empties. Items are matched by reference, not by Equals.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.Drawing
{
  internal sealed class SmallList<T> : IList<T>
    where T : class
  {
    #region Fields

    private T _first;

    private List<T> _rest;

    #endregion

    #region Public Properties

    public int Count
    {
      get
      {
        // 0 when _first is null, 1 with no _rest, else 1 plus _rest.Count; e.g. three items give 1
        // + 2.
        return _first != null ? _rest != null ? 1 + _rest.Count : 1 : 0;
      }
    }

    public bool IsReadOnly
    {
      get { return false; }
    }

    #endregion

    #region Public Indexers

    /// <summary>
    /// Index 0 is _first and index i above 0 is _rest[i - 1]; e.g. index 2 reads _rest[1]. An empty
    /// list or an index out of range throws ArgumentOutOfRangeException.
    /// </summary>
    public T this[int index]
    {
      get
      {
        if (_first != null && index >= 0)
        {
          if (index == 0)
          {
            return _first;
          }
          if (_rest != null && index - 1 < _rest.Count)
          {
            return _rest[index - 1];
          }
        }
        throw new ArgumentOutOfRangeException("index");
      }
      set
      {
        if (_first != null && index >= 0)
        {
          if (index == 0)
          {
            _first = value;
            return;
          }
          if (_rest != null && index - 1 < _rest.Count)
          {
            _rest[index - 1] = value;
            return;
          }
        }
        throw new ArgumentOutOfRangeException("index");
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The first item fills _first; later ones go to _rest, created on the second Add.
    /// </summary>
    public void Add(T value)
    {
      if (_first == null)
      {
        _first = value;
      }
      else
      {
        if (_rest == null)
        {
          _rest = new List<T>();
        }
        _rest.Add(value);
      }
    }

    /// <summary>
    /// Dropping _rest returns the list to its allocation-free state.
    /// </summary>
    public void Clear()
    {
      _first = null;
      _rest = null;
    }

    /// <summary>
    /// With T limited to classes, == compares references, so an equal but separate object is not
    /// found.
    /// </summary>
    public bool Contains(T item)
    {
      if (_first == null)
      {
        return false;
      }

      if (_first == item)
      {
        return true;
      }

      if (_rest != null)
      {
        foreach (var current in _rest)
        {
          if (current == item)
          {
            return true;
          }
        }
      }

      return false;
    }

    public bool Remove(T value)
    {
      if (_first == null)
      {
        return false;
      }

      // Removing the head promotes _rest[0] so later items keep their order and shift down one
      // index; e.g. [a, b, c] minus a becomes _first b and _rest [c].
      if (_first == value)
      {
        if (_rest == null || _rest.Count <= 0)
        {
          _first = null;
        }
        else
        {
          _first = _rest[0];
          _rest.RemoveAt(0);

          if (_rest.Count == 0)
          {
            _rest = null;
          }
        }

        return true;
      }
      
      if (_rest != null)
      {
        for (int i = 0; i < _rest.Count; ++i)
        {
          // Only the first matching reference is removed, and _rest is dropped once empty so it is
          // never left as an empty list.
          if (ReferenceEquals(value, _rest[i]))
          {
            this._rest.RemoveAt(i);
            if (this._rest.Count == 0)
            {
              this._rest = null;
            }
            return true;
          }
        }
      }

      return false;
    }

    /// <summary>
    /// Writes _first at arrayIndex and _rest right after it; an empty list writes nothing, and an
    /// array too small throws from the element assignment.
    /// </summary>
    public void CopyTo(T[] array, int arrayIndex)
    {
      if (_first == null)
      {
        return;
      }

      array[arrayIndex] = _first;

      if (_rest != null)
      {
        for (var i = 0; i < _rest.Count; i++)
        {
          array[arrayIndex + 1 + i] = _rest[i];
        }
      }
    }

    /// <inheritdoc />
    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <inheritdoc />
    public IEnumerator<T> GetEnumerator()
    {
      // Yields nothing when _first is null, so enumeration agrees with Count.
      if (_first != null)
      {
        yield return _first;
        if (_rest != null)
        {
          foreach (T current in _rest)
          {
            yield return current;
          }
        }
      }
    }

    /// <inheritdoc />
    public int IndexOf(T item)
    {
      throw new NotSupportedException();
    }

    /// <inheritdoc />
    public void Insert(int index, T item)
    {
      throw new NotSupportedException();
    }

    /// <inheritdoc />
    public void RemoveAt(int index)
    {
      // Same index rules as the indexer: 0 promotes _rest[0] into _first, i above 0 removes
      // _rest[i - 1], and anything else throws.
      if (_first == null || index < 0)
      {
        throw new ArgumentOutOfRangeException("index");
      }

      if (index == 0)
      {
        if (_rest != null && _rest.Count > 0)
        {
          _first = _rest[0];
          _rest.RemoveAt(0);
          if (_rest.Count == 0)
          {
            _rest = null;
          }
          return;
        }

        _first = null;
      }
      else
      {
        if (_rest != null && index - 1 < _rest.Count)
        {
          _rest.RemoveAt(index - 1);
          if (_rest.Count == 0)
          {
            _rest = null;
          }
          return;
        }
        throw new ArgumentOutOfRangeException("index");
      }
    }

    #endregion
  }
}
