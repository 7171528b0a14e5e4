namespace Cyotek.Slicr.ApplicationServices.Settings
{
  /// <summary>
  /// Names of the <see cref="SlicrAppSettings"/> properties the toggle commands read and save.
  /// </summary>
  internal static class AppSettingNames
  {
    #region Constants

    public const string HighlightSlices = nameof(SlicrAppSettings.HighlightSlices);

    public const string ShowPixelGrid = nameof(SlicrAppSettings.ShowPixelGrid);

    public const string ShowSliceNames = nameof(SlicrAppSettings.ShowSliceNames);

    #endregion
  }
}
