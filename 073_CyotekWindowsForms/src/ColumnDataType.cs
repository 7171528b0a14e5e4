namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the possible data types of a column
  /// </summary>
  public enum ColumnDataType
  {
    /// <summary>The column is typeless, all values will be treated as string</summary>
    String,
    /// <summary>Any value that can be converted to a number will be allowed</summary>
    Number,
    /// <summary>Any value that can be converted to a date will be allowed</summary>
    Date
  }
}
