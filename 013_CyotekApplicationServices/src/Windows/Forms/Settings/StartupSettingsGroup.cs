/*
 * Builds the startup group with two check boxes, one for reopening the last file and one for
 * showing the splash screen, each seeded from its current value in the application settings.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class StartupSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public StartupSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      this.Settings.Add(new BooleanUiSetting
      {
        Name = GeneralSettingNames.AutoOpenLastFile,
        Text = TranslationProvider.Translate(TranslationIds.StartupAutoOpenLastFile, 'r'),
        Value = settings.AutoOpenLastFile
      });
      // Uses accelerator 's', distinct from the 'r' of the setting above within the same group.
      this.Settings.Add(new BooleanUiSetting
      {
        Name = GeneralSettingNames.ShowSplashScreen,
        Text = TranslationProvider.Translate(TranslationIds.StartupShowSplashScreen, 's'),
        Value = settings.ShowSplashScreen
      });

      this.Name = GeneralSettingNames.StartupGroup;
      this.Text = TranslationProvider.Translate(TranslationIds.StartupText);
    }

    #endregion
  }
}
