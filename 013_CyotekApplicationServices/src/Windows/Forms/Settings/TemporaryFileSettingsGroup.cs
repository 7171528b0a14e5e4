/*
 * Builds the temporary files group with one folder-name setting seeded from TempPath.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class TemporaryFileSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public TemporaryFileSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      this.Settings.Add(new FolderNameUiSetting
      {
        Name = GeneralSettingNames.TemporaryFilesFolder,
        Text = TranslationProvider.Translate(TranslationIds.TemporaryFilesStoreTempFilesInCustomFolder, 'p'),
        Value = settings.TempPath
      });

      // The group's Name reuses the TemporaryFilesFolder key already given to its one setting.
      this.Name = GeneralSettingNames.TemporaryFilesFolder;
      this.Text = TranslationProvider.Translate(TranslationIds.TemporaryFilesText);
    }

    #endregion
  }
}
