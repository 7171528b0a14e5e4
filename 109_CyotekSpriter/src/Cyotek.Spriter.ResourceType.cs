namespace Cyotek.Spriter
{
  /// <summary>
  /// Defines options for exporting resources
  /// </summary>
  [System.Flags]
  public enum ResourceType
  {
    None = 0,
    Template = 1,
    SpriteSheet = 2,
    Effect = 4,
    All = Template | SpriteSheet | Effect
  }
}
