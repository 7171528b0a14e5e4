/*
 * Holds the fixed messages the sprite sheet dialog shows for validation failures, errors and a
 * successful export.
 */
namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  /// <summary>
  /// Messages of the sprite sheet dialog.
  /// </summary>
  internal static class SpriteSheetResources
  {
    #region Constants

    public const string InvalidOutputSpecified = "Please enter a fully qualified file name for the sprite sheet, or save the animation first.";

    public const string NoFileNameProvided = "Please enter the file name of the sprite sheet.";

    public const string NoFramesSelected = "Please select at least one frame.";

    public const string NoSpriteSheetToExport = "There is no sprite sheet to export.";

    /// <summary>
    /// The message takes one format argument through string.Format.
    /// </summary>
    public const string SpriteSheetExported = "Sprite sheet exported to {0}.";

    public const string UnexpectedError = "An unexpected error occurred while creating the sprite sheet.";

    public const string UnexpectedErrorWhileExportingSpriteSheet = "An unexpected error occurred while exporting the sprite sheet.";

    #endregion
  }
}
