/// <summary>
/// Holds the literal/length and distance decoding trees for one coded block.
/// </summary>
internal sealed class HuffmanTables
{
  internal HuffmanNode LiteralTree;

  internal HuffmanNode DistanceTree;
}
