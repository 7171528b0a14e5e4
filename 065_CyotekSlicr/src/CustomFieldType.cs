namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies the possible data types that can be held in a <see cref="SlicerField"/>.
  /// </summary>
  public enum CustomFieldType
  {
    /// <summary>Text data</summary>
    Text,
  }
}
