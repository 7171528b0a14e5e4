/*
 * Growable list of ints that starts with room for 16 and doubles its array when full; Add returns
 * the new value's index, and ToArray copies out only the Count values in use.
 */
using System;

internal class IntList
{
    private int[] items;
    private int count;

    public IntList()
    {
        items = new int[16];
    }

    public int Count
    {
        get { return count; }
    }

    public int this[int index]
    {
        get { return items[index]; }
    }

    public int Add(int value)
    {
        if (count == items.Length)
        {
            // E.g. the 17th Add copies 16 items into a 32-slot array.
            int[] grown = new int[count * 2];
            Array.Copy(items, 0, grown, 0, count);
            items = grown;
        }

        items[count] = value;
        return count++;
    }

    public int[] ToArray()
    {
        int[] result = new int[count];
        Array.Copy(items, 0, result, 0, count);
        return result;
    }
}
