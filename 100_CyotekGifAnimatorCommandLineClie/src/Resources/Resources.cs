namespace Cyotek.GifAnimator.Resources
{
  /// <summary>
  /// Console texts of the command line client.
  /// </summary>
  internal static class Help
  {
    #region Constants

    public const string Export = "Writing {0}";

    public const string OverwritePrompt = "overwrite the existing {0}";

    public const string Progress = "Wrote {0}";

    #endregion
  }

  /// <summary>
  /// Names of the embedded (non .resx) resources.
  /// </summary>
  internal static class UnmanagedResources
  {
    #region Constants

    public const string ApplicationHelp = "ApplicationHelp.txt";

    public const string ResourceMarker = "Cyotek.GifAnimator.Resources.";

    #endregion
  }
}
