/*
 * Builds the "fonts" settings group: two font settings seeded from the current WindowFont and
 * FixedFont values, with translated captions and the second one flagged as Fixed.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class FontSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public FontSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      this.Name = "fonts";
      this.Text = TranslationProvider.Translate("Fonts");

      this.Settings.Add(new FontUiSetting
      {
        Name = "window",
        Text = TranslationProvider.Translate("Standard font:", 'w'),
        Value = settings.WindowFont
      });
      this.Settings.Add(new FontUiSetting
      {
        Name = "fixed",
        Text = TranslationProvider.Translate("Fixed font:", 'f'),
        Value = settings.FixedFont,
        Fixed = true
      });
    }

    #endregion Constructors
  }
}
