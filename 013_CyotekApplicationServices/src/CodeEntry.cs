/// <summary>
/// Holds a code and its bit length; ReadDynamicTrees fills only Length.
/// </summary>
internal struct CodeEntry
{
	public int Code;

	public int Length;
}
