namespace Cyotek.Spriter
{
  /// <summary>
  /// Indicates the overwrite mode used when writing text emmissions
  /// </summary>
  public enum OverwriteMode
  {
    /// <summary>
    /// Any existing text will be overwritted by the new content
    /// </summary>
    Overwrite = 0,
    /// <summary>
    /// Only replacement tags will be substituted with the processed content
    /// </summary>
    Replace = 1,
    /// <summary>
    /// Content will be appended to the end of the old text
    /// </summary>
    Append = 2
  }
}
