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

    internal static string AnimationResizeBelowMinimumSize => GetString(nameof(AnimationResizeBelowMinimumSize));

    internal static string AnimationResizeExceedsMaximumSize => GetString(nameof(AnimationResizeExceedsMaximumSize));

    internal static string AnimationResizeInvalid => GetString(nameof(AnimationResizeInvalid));

    internal static CultureInfo Culture { get; set; }

    internal static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager("Cyotek.Drawing.Properties.Resources", typeof(Resources).Assembly));

    #endregion

    #region Static Methods

    private static string GetString(string name)
    {
      return ResourceManager.GetString(name, Culture);
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// The GIF format strings.
    /// </summary>
    internal static class Strings
    {
      #region Static Properties

      internal static string GifFrameColorDepthInvalid => GetString(nameof(GifFrameColorDepthInvalid));

      internal static string GifHeader => GetString(nameof(GifHeader));

      internal static string GifIllegalFrameData => GetString(nameof(GifIllegalFrameData));

      internal static string GifNetscapeExtension => GetString(nameof(GifNetscapeExtension));

      internal static string GifPackedHeaderBitDepthIllegal => GetString(nameof(GifPackedHeaderBitDepthIllegal));

      internal static string GifPaletteSizeIllegal => GetString(nameof(GifPaletteSizeIllegal));

      internal static string GifVersion => GetString(nameof(GifVersion));

      #endregion
    }

    #endregion
  }
}
