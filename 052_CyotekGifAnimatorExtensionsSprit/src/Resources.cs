namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  /// <summary>
  /// Plain resources of the sprite sheet dialog.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string SaveFileDialogTitle = "Save Sprite Sheet";

    #endregion
  }
}
