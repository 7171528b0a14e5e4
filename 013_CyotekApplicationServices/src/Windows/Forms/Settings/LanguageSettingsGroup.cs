/*
 * Builds the language settings group: one drop-down setting whose items are a translated
 * system-default entry followed by each language from the default definition collection, sorted by
 * local name. The current language setting is passed as the initial value, and the group's Name
 * reuses the same Language key as its one setting.
 */
using System.Linq;
using Cyotek.Collections;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  #region Classes

  public class LanguageSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public LanguageSettingsGroup()
    {
      // Appended to the display name of machine-translated languages, so a LocalName of Deutsch is
      // listed as Deutsch*.
      const string machineIndicator = "*";

      AppSettings settings;
      LanguageDefinitionCollection languages;
      Cyotek.Collections.Collection<StringItemEntry> entries;

      settings = ServiceManager.Current.Settings;
      languages = LanguageDefinitionCollection.LoadDefault();

      entries = new Cyotek.Collections.Collection<StringItemEntry>();
      // This entry has a null value and is added before the sorted range, so it always heads the
      // list.
      entries.Add(new StringItemEntry(TranslationProvider.Translate(TranslationIds.SystemDefault), null));
      entries.AddRange(languages.OrderBy(e => e.LocalName).Select(e => new StringItemEntry(e.MachineTranslated ? e.LocalName + machineIndicator : e.LocalName, e.Language)));

      this.Settings.Add(new StringItemUiSetting
      {
        Name = GeneralSettingNames.Language,
        Text = TranslationProvider.Translate(TranslationIds.LanguageText, 'l'),
        Value = settings.Language,
        Items = entries,
        HintText = TranslationProvider.Translate(TranslationIds.LanguageHintText)
      });

      this.Name = GeneralSettingNames.Language;
      this.Text = TranslationProvider.Translate(TranslationIds.LanguageGroupText);
    }

    #endregion
  }

  #endregion
}
