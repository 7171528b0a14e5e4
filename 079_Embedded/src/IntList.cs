/*
 * Growable list of ints that starts with room for 16 and doubles its array whenever Add finds it
 * full; only the first Count slots hold added values.
 */
using System;

internal class IntList
{
  #region Private Fields

  private int[] _items;

  private int _count;

  #endregion

  #region Constructors

  public IntList()
  {
    _items = new int[16];
  }

  #endregion

  #region Properties

  public int Count
  {
    get { return _count; }
  }

  public int this[int index]
  {
    get { return _items[index]; }
  }

  #endregion

  #region Methods

  /// <summary>
  /// Returns the index the value was stored at, for example 0 for the first Add.
  /// </summary>
  public int Add(int value)
  {
    if (_count == _items.Length)
    {
      int[] items;

      items = new int[_count * 2];
      Array.Copy(_items, 0, items, 0, _count);
      _items = items;
    }

    _items[_count] = value;

    return _count++;
  }

  /// <summary>
  /// Copies just the first Count items into a new array.
  /// </summary>
  public int[] ToArray()
  {
    int[] result;

    result = new int[_count];
    Array.Copy(_items, 0, result, 0, _count);

    return result;
  }

  #endregion
}
