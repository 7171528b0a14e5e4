namespace Cyotek.Slicr.Resources
{
  /// <summary>
  /// Names of the Slicr command images (embedded under these names).
  /// </summary>
  internal static class SlicrResources
  {
    #region Constants

    public const string DocumentOptions_16 = "DocumentOptions_16";

    public const string Index_16 = "Index_16";

    public const string PhotoScape_16 = "PhotoScape_16";

    public const string Slices_16 = "Slices_16";

    #endregion
  }
}
