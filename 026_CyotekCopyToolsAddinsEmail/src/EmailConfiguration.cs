/*
 * Exposes the e-mail notification settings as static properties that go straight to the settings
 * store: each get asks the Email sub-key again and falls back to a default, and each set saves at
 * once. The defaults leave notices off (SendEmails false), limit them to failed runs
 * (OnlySendOnError true) and use port 25 with an empty server, address, sender and credentials, so
 * nothing can be sent until a server and address are set.
 */
namespace Cyotek.CopyTools.Addins.Email
{
  /// <summary>
  /// The e-mail notification settings, kept in the "Email" key of the application settings.
  /// </summary>
  public static class EmailConfiguration
  {
    #region Properties

    public static string EmailAddress
    {
      get => Settings.GetString(nameof(EmailAddress), string.Empty);
      set => Settings.SaveSetting(nameof(EmailAddress), value);
    }

    public static string NotificationEmailBody
    {
      // The {0} placeholder takes the profile name through string.Format, so a brace meant
      // literally must be doubled.
      get => Settings.GetString(nameof(NotificationEmailBody), "The profile {0} has run.");
      set => Settings.SaveSetting(nameof(NotificationEmailBody), value);
    }

    public static string NotificationEmailSubject
    {
      get => Settings.GetString(nameof(NotificationEmailSubject), "CopyTools: {0}");
      set => Settings.SaveSetting(nameof(NotificationEmailSubject), value);
    }

    public static bool OnlySendOnError
    {
      get => Settings.GetBoolean(nameof(OnlySendOnError), true);
      set => Settings.SaveSetting(nameof(OnlySendOnError), value);
    }

    public static string Password
    {
      get => Settings.GetString(nameof(Password), string.Empty);
      set => Settings.SaveSetting(nameof(Password), value);
    }

    public static int Port
    {
      get => Settings.GetInt32(nameof(Port), 25);
      set => Settings.SaveSetting(nameof(Port), value);
    }

    public static string SenderEmailAddress
    {
      get => Settings.GetString(nameof(SenderEmailAddress), string.Empty);
      set => Settings.SaveSetting(nameof(SenderEmailAddress), value);
    }

    public static bool SendEmails
    {
      get => Settings.GetBoolean(nameof(SendEmails), false);
      set => Settings.SaveSetting(nameof(SendEmails), value);
    }

    public static string SmtpServer
    {
      get => Settings.GetString(nameof(SmtpServer), string.Empty);
      set => Settings.SaveSetting(nameof(SmtpServer), value);
    }

    public static string UserName
    {
      get => Settings.GetString(nameof(UserName), string.Empty);
      set => Settings.SaveSetting(nameof(UserName), value);
    }

    /// <summary>
    /// Fetched anew on every access, so each property works on the Email sub-key of whatever
    /// DefaultSettings returns at that moment.
    /// </summary>
    private static SettingsKey Settings => SettingsKey.DefaultSettings.GetSubKey("Email");

    #endregion
  }
}
