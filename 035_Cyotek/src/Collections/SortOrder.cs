namespace Cyotek.Collections
{
  /// <summary>
  /// Specifies the sort order of an item.
  /// </summary>
  public enum SortOrder
  {
    /// <summary>
    /// Zero means no sort order is applied.
    /// </summary>
    None = 0,

    /// <summary>
    /// Sorts items in ascending order.
    /// </summary>
    Ascending = 1,

    /// <summary>
    /// Sorts items in descending order.
    /// </summary>
    Descending = 2
  }
}
