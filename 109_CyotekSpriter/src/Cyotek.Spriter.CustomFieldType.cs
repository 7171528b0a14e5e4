namespace Cyotek.Spriter
{
  /// <summary>
  /// Indicates the type of value a custom field can accept
  /// </summary>
  public enum CustomFieldType
  {
    None = 0,
    Text = 1
  }
}
