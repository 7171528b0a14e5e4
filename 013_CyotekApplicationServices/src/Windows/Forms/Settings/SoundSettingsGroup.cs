/*
 * Builds the sounds group: a single check box named PlaySounds, captioned with accelerator 's' and
 * seeded from the current PlaySounds setting.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class SoundSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public SoundSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      this.Settings.Add(new BooleanUiSetting
      {
        Name = GeneralSettingNames.PlaySounds,
        Text = TranslationProvider.Translate(TranslationIds.SoundsEnableSounds, 's'),
        Value = settings.PlaySounds
      });

      this.Name = GeneralSettingNames.SoundsGroup;
      this.Text = TranslationProvider.Translate(TranslationIds.SoundsText);
    }

    #endregion
  }
}
