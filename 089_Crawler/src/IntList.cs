using System;

/// <summary>
/// Provides a very light wrapper around an array to simulate a strong-typed collection.
/// </summary>
internal class IntList 
{
  #region Private Instance Fields

  /// <summary>
  /// The count.
  /// </summary>
  private int _count;

  /// <summary>
  /// The items.
  /// </summary>
  private int[] _items;

  #endregion

  #region Public Instance Constructors

  /// <summary>
  /// Initializes a new instance of the <see cref="IntList"/> class.
  /// </summary>
  public IntList()
  {
    // Starts at 16 slots so doubling in Add always grows the array; a zero length would stay zero.
    _items = new int[16];
  }

  #endregion

  #region Public Instance Properties

  /// <summary>
  /// Gets the number of item in this collection.
  /// </summary>
  /// <value>The number of item in this collection.</value>
  public int Count
  {
    get { return _count; }
  }

  #endregion

  #region Public Instance Indexers

  /// <summary>
  /// Gets the item at the specified index.
  /// </summary>
  /// <value>The item at the specified index.</value>
  public int this[int index]
  {
    get { return _items[index]; }
  }

  #endregion

  #region Public Instance Methods

  /// <summary>
  /// Adds the specified item to the end of this collection.
  /// </summary>
  /// <param name="item">The item to add.</param>
  /// <returns>The index of the added item.</returns>
  public int Add(int item)
  {
    if (_count == _items.Length)
    {
      // Full capacity doubles, e.g. the 17th item grows 16 slots to 32.
      int[] arr = new int[_count * 2];
      Array.Copy(_items, 0, arr, 0, _count);
      _items = arr;
    }

    _items[_count] = item;

    // Returns the slot just written before advancing; the first item returns 0.
    return _count++;
  }

  /// <summary>
  /// Converts this object to a native array.
  /// </summary>
  /// <returns>A copy of the internal array, sized to the elements in this collection.</returns>
  public int[] ToArray()
  {
    int[] items = new int[_count];

    // Copies only used slots, so an empty list yields an empty array.
    Array.Copy(_items, 0, items, 0, _count);

    return items;
  }

  #endregion
}
