namespace Cyotek.Net
{
  /// <summary>
  /// Splits and joins remote paths, which always use '/'.
  /// </summary>
  public static class FtpPath
  {
    #region Methods

    public static string Combine(string path, string name)
    {
      return string.IsNullOrEmpty(path) ? name : path.TrimEnd('/') + "/" + name;
    }

    /// <summary>
    /// "/a/b" gives "/a", "/a" gives "/" and a bare name gives an empty string.
    /// </summary>
    public static string GetDirectoryName(string path)
    {
      int index;

      index = path?.LastIndexOf('/') ?? -1;

      return index > 0 ? path.Substring(0, index) : index == 0 ? "/" : string.Empty;
    }

    public static string GetFileName(string path)
    {
      return path?.Substring(path.LastIndexOf('/') + 1);
    }

    #endregion
  }
}
