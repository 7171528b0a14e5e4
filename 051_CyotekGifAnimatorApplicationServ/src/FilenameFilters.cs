namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// File dialog filter strings. Each one is a description and a pattern separated by '|'.
  /// </summary>
  public static class FilenameFilters
  {
    #region Fields

    /// <summary>
    /// Contains the default program extension.
    /// This field is read-only.
    /// </summary>
    public static readonly string ProgramDefaultExtension = ".cgf";

    /// <summary>
    /// Contains the program filter.
    /// This field is read-only.
    /// </summary>
    public static readonly string ProgramsFilter = "EvraLin (*" + ProgramDefaultExtension + ")|*" + ProgramDefaultExtension;

    #endregion
  }
}
