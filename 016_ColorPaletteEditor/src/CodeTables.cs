/// <summary>
/// Pairs the decoding trees for literal/length symbols and distance symbols.
/// </summary>
internal sealed class CodeTables
{
  #region Fields

  internal HuffmanNode LengthCodes;

  internal HuffmanNode DistanceCodes;

  #endregion
}
