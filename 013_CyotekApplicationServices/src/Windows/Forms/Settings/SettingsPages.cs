/*
 * Static factories that each build a new settings page with a page name, translated caption and
 * image key, then add its groups in order. Each call constructs fresh group objects, so the groups
 * built from ServiceManager settings pick up the values current when the page is created. The
 * general page holds five groups, from language first to miscellaneous last; every other page
 * holds a single group.
 */
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms.Settings
{
  public static class SettingsPages
  {
    #region Methods

    public static UiSettingGroupPage CreateAppearancePage()
    {
      UiSettingGroupPage page;

      page = new UiSettingGroupPage(SettingsPageNames.AppearancePage, TranslationProvider.Translate(TranslationIds.AppearanceSettingsPage), ImageKeys.SettingsPageAppearance);
      page.Groups.Add(new FontSettingsGroup());

      return page;
    }

    public static UiSettingGroupPage CreateGeneralPage()
    {
      UiSettingGroupPage page;

      // The order of the adds below is the order the groups appear in page.Groups.
      page = new UiSettingGroupPage(SettingsPageNames.GeneralPage, TranslationProvider.Translate(TranslationIds.GeneralSettingsPage), ImageKeys.SettingsPageGeneral);
      page.Groups.Add(new LanguageSettingsGroup());
      page.Groups.Add(new StartupSettingsGroup());
      page.Groups.Add(new BackupSettingsGroup());
      page.Groups.Add(new UpdateCheckSettingsGroup());
      page.Groups.Add(new MiscellaneousGeneralSettingsGroup());

      return page;
    }

    public static UiSettingGroupPage CreateNotificationPage()
    {
      UiSettingGroupPage page;

      page = new UiSettingGroupPage(SettingsPageNames.NotificationsPage, TranslationProvider.Translate(TranslationIds.NotificationSettingsPage), ImageKeys.SettingsPageNotification);
      page.Groups.Add(new SoundSettingsGroup());

      return page;
    }

    public static UiSettingGroupPage CreateProductFeedbackPage()
    {
      UiSettingGroupPage page;

      page = new UiSettingGroupPage(SettingsPageNames.ProductFeedbackPage, TranslationProvider.Translate(TranslationIds.ProductFeedbackPage), ImageKeys.SettingsPageProductFeedback);
      page.Groups.Add(new ProductFeedbackSettingsGroup());

      return page;
    }

    #endregion
  }
}
