/*
 * Builds the updates group with two check boxes, one for checking for updates and one for
 * including pre-release versions. Both captions have the product title inserted through
 * TranslateFormat.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class UpdateCheckSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public UpdateCheckSettingsGroup()
    {
      #region Local Variables

      string productTitle;
      AppSettings settings;

      #endregion

      // Fetched once and shared by both captions below.
      productTitle = AssemblyHelpers.GetProductTitle();

      settings = ServiceManager.Current.Settings;

      this.Settings.Add(new BooleanUiSetting
      {
        Name = GeneralSettingNames.CheckForUpdates,
        Text = TranslationProvider.TranslateFormat(TranslationIds.StartupCheckForUpdatesStart, 'c', productTitle),
        Value = settings.CheckForUpdates
      });

      this.Settings.Add(new BooleanUiSetting
      {
        Name = GeneralSettingNames.CheckForPreReleaseVersions,
        Text = TranslationProvider.TranslateFormat(TranslationIds.StartupCheckForPreReleaseVersions, 'p', productTitle),
        Value = settings.CheckForPreReleaseVersions
      });

      // The group's Name reuses the CheckForUpdates key of its first setting.
      this.Name = GeneralSettingNames.CheckForUpdates;
      this.Text = TranslationProvider.Translate(TranslationIds.UpdatesText);
    }

    #endregion
  }
}
