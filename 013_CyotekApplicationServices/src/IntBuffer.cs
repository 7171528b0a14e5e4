/*
 * Append-only list of ints: Add returns the new item's index, and ToArray returns a copy of just
 * the used items.
 */
using System;

internal class IntBuffer
{
	private int[] items;

	private int count;

	public int Count
	{
		get
		{
			return count;
		}
	}

	public int this[int index]
	{
		get
		{
			return items[index];
		}
	}

	public IntBuffer()
	{
		items = new int[16];
	}

	public int Add(int value)
	{
		// Doubles capacity when full, e.g. 16 to 32 on the seventeenth add.
		if (count == items.Length)
		{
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
