namespace Cyotek.Slicr
{
  /// <summary>
  /// Names of the $(...) tokens of output file names; ProjectFile and ImageFile prefix the file fields of TokenHelpers.
  /// </summary>
  internal static class TokenConstants
  {
    #region Constants

    public const string ImageFile = "Image";

    public const string ProjectFile = "Project";

    public const string SliceExt = "SliceExt";

    public const string SliceIndex = "SliceIndex";

    public const string SliceName = "SliceName";

    #endregion
  }
}
