/// <summary>
/// Pairs the literal/length tree with the distance tree for one block.
/// </summary>
internal sealed class HuffmanTrees
{
	internal HuffmanNode LiteralTree;

	internal HuffmanNode DistanceTree;
}
