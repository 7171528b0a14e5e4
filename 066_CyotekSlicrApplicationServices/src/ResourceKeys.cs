namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Image names of the Slicr views.
  /// </summary>
  internal static class ResourceKeys
  {
    #region Constants

    public const string ProjectPropertiesSmallImage = "DocumentOptions_16";

    #endregion
  }
}
