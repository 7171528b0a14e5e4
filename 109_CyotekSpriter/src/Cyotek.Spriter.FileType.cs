namespace Cyotek.Spriter
{
  /// <summary>
  /// Indicates the file type options
  /// </summary>
  public enum FileType
  {
    Sprite,
    Css,
    Html
  }
}
