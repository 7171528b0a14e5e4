/// <summary>
/// Holds the two roots the inflater decodes from: one for literal/length symbols and one for
/// distance symbols.
/// </summary>
internal sealed class HuffmanTree
{
  #region Instance Fields

  internal HuffmanNode Literal;

  internal HuffmanNode Distance;

  #endregion
}
