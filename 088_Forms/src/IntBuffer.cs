/*
 * Growable list of ints that starts with room for 16 and doubles its backing array when full. Add
 * returns the new item's index, and ToArray copies just the first Count items.
 */
using System;

internal class IntBuffer
{
  #region Instance Fields

  private int[] _items;

  private int _size;

  #endregion

  #region Properties

  public int Count
  {
    get { return this._size; }
  }

  /// <summary>
  /// IndexerName makes the indexer appear as ListItem to languages that see indexers as named
  /// properties.
  /// </summary>
  [System.Runtime.CompilerServices.IndexerName("ListItem")]
  public int this[int index]
  {
    get { return this._items[index]; }
  }

  #endregion

  #region Constructors

  public IntBuffer()
  {
    this._items = new int[16];
  }

  #endregion

  #region Methods

  public int Add(int item)
  {
    if (_size == _items.Length)
    {
      var numArray = new int[_size * 2];

      Array.Copy(_items, 0, numArray, 0, _size);

      _items = numArray;
    }

    _items[_size] = item;

    return (_size)++;
  }

  public int[] ToArray()
  {
    var numArray = new int[_size];

    Array.Copy(_items, 0, numArray, 0, _size);

    return numArray;
  }

  #endregion
}
