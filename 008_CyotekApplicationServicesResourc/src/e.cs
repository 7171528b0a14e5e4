namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Hidden string table: each entry returns its key as text.
  /// </summary>
  internal static class e
  {
    #region Properties

    public static string bh => nameof(bh);

    #endregion
  }
}
