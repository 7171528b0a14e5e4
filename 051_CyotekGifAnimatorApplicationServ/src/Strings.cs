/*
 * Holds fixed user-facing texts and exception messages as constants, across two namespaces. Both
 * namespaces declare a class named Resources without a clash.
 */
namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// Plain texts of the GifAnimator shell.
  /// </summary>
  internal static class Strings
  {
    public const string AllSupportedFiles = "All Supported Images";

    /// <summary>
    /// {0} is filled through string.Format, so literal braces would need doubling.
    /// </summary>
    public const string Document_ImageReloadFailure = "The edited image could not be loaded: {0}";

    public const string Document_PaletteReloadFailure = "The edited palette could not be loaded: {0}";

    public const string GraphicsInterchangeFormatFiles = "Graphics Interchange Format";

    public const string PortableNetworkGraphicsFiles = "Portable Network Graphics";

    public const string WindowsImageFiles = "Windows Bitmaps";
  }

  internal static class Resources
  {
    public const string GifOptimizationLevelPropertyEditor_PropertyNotSet = "The property has not been set.";

    /// <summary>
    /// This has the same text as the optimization-level message above. Each is kept as its own
    /// constant.
    /// </summary>
    public const string PaletteEditorProperty_PropertyNotSet = "The property has not been set.";

    public const string System_Type_NotSupported = "The type is not supported.";
  }

  internal static class ExceptionMessages
  {
    public const string MatrixPropertyExpected = "A grid scheme property was expected.";
  }
}

namespace Cyotek.Windows.Forms.Editors
{
  /// <summary>
  /// This Resources class lives in the editors namespace, separate from the one above.
  /// </summary>
  internal static class Resources
  {
    public const string Button_Browse = "Browse...";
  }
}
