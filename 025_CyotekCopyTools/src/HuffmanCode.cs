/// <summary>
/// Code value and bit length for one Huffman symbol; ReadDynamicCodes fills Length.
/// </summary>
internal struct HuffmanCode {
    public int Code;
    public int Length;
}
