namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  /// <summary>
  /// Names of the host's command bars this package extends.
  /// </summary>
  internal static class SR
  {
    #region Constants

    /// <summary>
    /// GifAnimator has no menu of its own for frames; its Project menu holds the frame commands.
    /// </summary>
    public const string Menu_Frames = "Menu.Project";

    #endregion
  }
}
