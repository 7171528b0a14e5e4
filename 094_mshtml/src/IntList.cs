/*
 * Growable list of ints: it starts with 16 slots, doubles its capacity when full, and ToArray
 * copies out only the Count used entries.
 */
using System;

internal class IntList
{
  private int[] items;
  private int count;

  public int Count
  {
    get
    {
      return this.count;
    }
  }

  public int this[int index]
  {
    get
    {
      return this.items[index];
    }
  }

  public IntList()
  {
    this.items = new int[16];
  }

  public int Add(int value)
  {
    if (this.count == this.items.Length)
    {
      int[] numArray = new int[this.count * 2];
      Array.Copy(this.items, 0, numArray, 0, this.count);
      this.items = numArray;
    }
    this.items[this.count] = value;
    // Returns the index at which the value was stored.
    return this.count++;
  }

  public int[] ToArray()
  {
    int[] destinationArray = new int[this.count];
    Array.Copy(this.items, 0, destinationArray, 0, this.count);
    return destinationArray;
  }
}
