namespace Cyotek
{
  /// <summary>
  /// Indicates the byte format to use when converting a byte value to a string.
  /// </summary>
  public enum ByteFormat
  {
    /// <summary>
    /// Zero means no byte format was chosen.
    /// </summary>
    None = 0,

    Binary = 1,

    Decimal = 2
  }
}
