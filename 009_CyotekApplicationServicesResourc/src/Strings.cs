/*
 * Holds the preset bar's tooltips, captions and prompts as constants; the two Format entries take
 * the preset name as {0}.
 */
namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Texts of the preset bar.
  /// </summary>
  internal static class Strings
  {
    #region Constants

    public const string AddTooltip = "Manage presets";

    public const string InvalidPresetDirectoryMessage = "No folder has been set for saving presets.";

    public const string MakeSafeFileNameErrorFormat = "\"{0}\" cannot be used as a preset name.";

    public const string PresetCaption = "Save Preset";

    public const string PresetDefaultText = "Preset:";

    /// <summary>
    /// {0} takes the name of the preset that already exists.
    /// </summary>
    public const string PresetOverWritePromptFormat = "A preset named \"{0}\" already exists. Do you want to replace it?";

    public const string PresetPrompt = "Preset name:";

    public const string ResetTooltip = "Reset to default";

    public const string SaveTooltip = "Save preset";

    public const string SettingsTooltip = "Preset:";

    #endregion
  }
}
