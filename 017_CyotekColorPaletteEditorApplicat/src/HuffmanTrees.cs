/// <summary>
/// The literal/length and distance trees used to decode a block.
/// </summary>
internal sealed class HuffmanTrees
{
  #region Fields

  /// <summary>
  /// Stored blocks leave both trees null because their bytes are copied without decoding.
  /// </summary>
  internal HuffmanNode literalTree;
  internal HuffmanNode distanceTree;

  #endregion
}
