/// <summary>
/// The literal/length tree and the distance tree that decode one block.
/// </summary>
internal sealed class HuffmanTablePair
{
  internal HuffmanNode LiteralTree;
  internal HuffmanNode DistanceTree;
}
