/// <summary>
/// Pairs the literal/length and distance decoding trees built from one set of code tables.
/// </summary>
internal sealed class HuffmanTrees
{
  #region Fields

  internal HuffmanNode DistanceTree;

  internal HuffmanNode LiteralTree;

  #endregion
}
