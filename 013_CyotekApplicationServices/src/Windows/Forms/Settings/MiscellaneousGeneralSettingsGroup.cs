/*
 * Builds the miscellaneous group on the general page, holding one integer setting for
 * MaximumMruEntries seeded from the current application settings.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class MiscellaneousGeneralSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public MiscellaneousGeneralSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      // Minimum and Maximum bound the value at 10 and 64; the stored value is passed in unchanged.
      this.Settings.Add(new IntegerUiSetting
      {
        Name = GeneralSettingNames.MaximumMruEntries,
        Text = TranslationProvider.Translate(TranslationIds.MiscellaneousMaximumMruEntries, 'r'),
        Value = settings.MaximumMruEntries,
        Minimum = 10,
        Maximum = 64
      });

      this.Name = GeneralSettingNames.MiscellaneousGroup;
      this.Text = TranslationProvider.Translate(TranslationIds.MiscellaneousText);
    }

    #endregion
  }
}
