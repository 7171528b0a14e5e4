using System.Globalization;
using System.Resources;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Strongly typed access to the strings of Properties/Resources.resx.
  /// </summary>
  internal static class Resources
  {
    #region Static Fields

    private static ResourceManager _resourceManager;

    #endregion

    #region Static Properties

    internal static CultureInfo Culture { get; set; }

    internal static string FileNotSupported => GetString(nameof(FileNotSupported));

    internal static string LoadFileFileNotFound => GetString(nameof(LoadFileFileNotFound));

    internal static string LoadImageFailedMessage => GetString(nameof(LoadImageFailedMessage));

    internal static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager("Cyotek.Drawing.FreeImage.Properties.Resources", typeof(Resources).Assembly));

    internal static string SaveFailedMessage => GetString(nameof(SaveFailedMessage));

    #endregion

    #region Static Methods

    private static string GetString(string name)
    {
      return ResourceManager.GetString(name, Culture);
    }

    #endregion
  }
}
