/*
 * Stores integers in an array that starts with 16 slots and doubles when full; Add returns each
 * value's position, the indexer reads by position, and ToArray copies out only the used part.
 */
using System;

/// <summary>
/// Internal growable list of integers.
/// </summary>
internal class IntList
{
	private Int32[] buffer;
	private int bufferLength;

	//-----------------------------------------------------------------
	public int Count
	{
		get { return bufferLength; }
	}
	//-----------------------------------------------------------------
	[System.Runtime.CompilerServices.IndexerName("Path")]
	public int this[int index]
	{
		get { return buffer[index]; }
	}
	//-----------------------------------------------------------------
	public IntList()
	{
		buffer = new Int32[16];
	}
	//-----------------------------------------------------------------
	public int Add(Int32 val)
	{
		if (bufferLength == buffer.Length)
		{
			// Capacity grows 16, 32, 64, and so on.
			Int32[] newBuffer = new Int32[bufferLength * 2];

			System.Array.Copy(buffer, 0, newBuffer, 0, bufferLength);
			buffer = newBuffer;
		}

		buffer[bufferLength] = val;
		// The post-increment returns the index just written, so the first Add returns 0.
		return bufferLength++;
	}
	//-----------------------------------------------------------------
	public Int32[] ToArray()
	{
		Int32[] retVal = new Int32[bufferLength];

		System.Array.Copy(this.buffer, 0, retVal, 0, bufferLength);

		return retVal;
	}
}
