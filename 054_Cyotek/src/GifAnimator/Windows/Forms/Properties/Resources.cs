namespace Cyotek.GifAnimator.Windows.Forms.Properties
{
  /// <summary>
  /// Plain resources of the import helpers.
  /// </summary>
  internal static class Resources
  {
    #region Properties

    /// <summary>
    /// The default extension of the palette open dialog: none, the dialog keeps the name as typed.
    /// </summary>
    internal static string Icon_Open => string.Empty;

    #endregion
  }
}
