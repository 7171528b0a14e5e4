/// <summary>
/// One entry of a code table, holding a Code and its Length.
/// </summary>
internal struct HuffmanCode
{
    public int Code;
    public int Length;
}
