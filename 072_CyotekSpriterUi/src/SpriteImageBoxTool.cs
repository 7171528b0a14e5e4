namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// The mouse tool of the sprite image box: select (and drag) images, or pan the view.
  /// </summary>
  public enum SpriteImageBoxTool
  {
    Select,

    Pan
  }
}
