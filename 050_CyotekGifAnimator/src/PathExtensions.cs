namespace Cyotek.GifAnimator
{
  /// <summary>
  /// File name helpers of the command line: the placeholder an extract file pattern holds for the frame number.
  /// </summary>
  internal static class PathExtensions
  {
    #region Constants

    public const string FileNamePlaceholder = "#";

    #endregion
  }
}
