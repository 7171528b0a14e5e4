/// <summary>
/// Defines a start and an end value
/// </summary>
internal struct IntRange
{
	/// <summary>
	/// Nothing here requires Start to be at most End.
	/// </summary>
	public int Start;
	public int End;
}
