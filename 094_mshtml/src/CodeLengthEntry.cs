/// <summary>
/// A Huffman code and its bit length; Length is set before AssignCodes runs.
/// </summary>
internal struct CodeLengthEntry
{
  public int Code;
  public int Length;
}
