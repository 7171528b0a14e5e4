/*
 * Growable list of ints backed by an array that starts at 16 slots and doubles whenever it is
 * full. ToArray returns a copy trimmed to Count.
 */
using System;
using System.Runtime.CompilerServices;

internal class IntList
{
  #region Fields

  private int[] _data;

  private int _size;

  #endregion

  #region  Indexers

  [IndexerName("ValueAt")]
  public int this[int index] => _data[index];

  #endregion

  #region  Properties

  public int Count => _size;

  #endregion

  #region Methods

  /// <summary>
  /// Grows the array 16, 32, 64 and so on when full, and returns the index where the value was
  /// stored.
  /// </summary>
  public int Add(int value)
  {
    if (_size == _data.Length)
    {
      int[] temp;

      temp = new int[_size * 2];

      Array.Copy(_data, 0, temp, 0, _size);
      _data = temp;
    }

    _data[_size] = value;

    return _size++;
  }

  /// <summary>
  /// Copies only the first Count entries, so later Adds do not affect the returned array.
  /// </summary>
  public int[] ToArray()
  {
    int[] temp;

    temp = new int[_size];

    Array.Copy(_data, 0, temp, 0, _size);

    return temp;
  }

  #endregion

  public IntList()
  {
    _data = new int[16];
  }
}
