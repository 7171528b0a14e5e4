/*
 * Growable list of ints that only appends; its array starts at 16 slots and doubles when full, and
 * ToArray returns just the filled part.
 */
using System;

internal class IntList : System.Object
{
  #region Constructors

  public IntList()
  {
    this.items = new int[16];
  }

  #endregion

  #region Instance Methods

  public int Add(int value)
  {
    if (this.count == items.Length)
    {
      // Doubling from 16 gives 32, 64 and so on, so appends take constant time on average.
      var grown = new int[this.count * 2];
      Array.Copy(this.items, 0, grown, 0, this.count);
      this.items = grown;
    }
    this.items[this.count] = value;
    // Returns the index the value was stored at, then counts it.
    return this.count++;
  }

  public int[] ToArray()
  {
    var result = new int[this.count];
    Array.Copy(this.items, 0, result, 0, this.count);
    return result;
  }

  #endregion

  #region Instance Properties

  public int Count
  {
    get { return this.count; }
  }

  public int this[int index]
  {
    get { return this.items[index]; }
  }

  #endregion

  #region Instance Fields

  private int[] items;

  #endregion

  private int count;
}
