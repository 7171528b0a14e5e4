/// <summary>
/// Code and bit length for one symbol of a Huffman table.
/// </summary>
internal struct HuffmanEntry
{
    public int Code;
    public int Length;
}
