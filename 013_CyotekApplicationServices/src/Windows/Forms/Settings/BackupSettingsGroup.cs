/*
 * Builds the "backup" settings group: a yes/no setting seeded from the current SaveBackups value
 * and an integer setting seeded from MaximumBackups, with both captions passed through
 * TranslationProvider.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public class BackupSettingsGroup : UiSettingGroup
  {
    #region Constructors

    public BackupSettingsGroup()
    {
      AppSettings settings;

      settings = ServiceManager.Current.Settings;

      this.Name = "backup";
      this.Text = TranslationProvider.Translate("Backups");

      this.Settings.Add(new BooleanUiSetting
      {
        Name = "usebackup",
        Text = TranslationProvider.Translate("Save backups of documents before saving", 'b'),
        Value = settings.SaveBackups
      });

      // The editor limits this value to 1 through 24, but the starting value is copied from
      // MaximumBackups without being clamped here.
      this.Settings.Add(new IntegerUiSetting
      {
        Name = "maximum",
        Text = TranslationProvider.Translate("Backup files older than (x) hours", 'k'),
        Value = settings.MaximumBackups,
        Minimum = 1,
        Maximum = 24
      });
    }

    #endregion Constructors
  }
}
