using System;
using System.ComponentModel.Design;
using System.Net;
using System.Net.Mail;
using System.Threading.Tasks;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Addins.Email
{
  /// <summary>
  /// Adds the e-mail page to the options and mails a notice each time a profile has run, as
  /// <see cref="EmailConfiguration" /> sets it up.
  /// </summary>
  public sealed class EmailAddin : CopyToolsAddin
  {
    #region Properties

    public override string Author => "Cyotek";

    public override string AuthorUri => "https://www.cyotek.com/copytools";

    public override string Description => "Sends an e-mail notification when a profile has run";

    public override string Title => "E-mail Notifications";

    #endregion

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      if ((startupMode & StartupMode.StandardGui) == StartupMode.StandardGui)
      {
        this.Application.OptionDialogInitializing += this.Application_OptionDialogInitializing;
        this.Application.ProfileRun += this.Application_ProfileRun;
      }
    }

    private static void SendNotification(string profileName)
    {
      try
      {
        using (SmtpClient client = new SmtpClient(EmailConfiguration.SmtpServer, EmailConfiguration.Port))
        {
          string sender;

          // as the test message of the option panel: credentials only when both are given
          if (!string.IsNullOrEmpty(EmailConfiguration.UserName) && !string.IsNullOrEmpty(EmailConfiguration.Password))
          {
            client.Credentials = new NetworkCredential(EmailConfiguration.UserName, EmailConfiguration.Password);
          }

          sender = string.IsNullOrEmpty(EmailConfiguration.SenderEmailAddress) ? EmailConfiguration.EmailAddress : EmailConfiguration.SenderEmailAddress;

          client.Send(sender, EmailConfiguration.EmailAddress, string.Format(EmailConfiguration.NotificationEmailSubject, profileName), string.Format(EmailConfiguration.NotificationEmailBody, profileName));
        }
      }
      catch (Exception ex)
      {
        SystemLog.RaiseLogEvent(ex.GetBaseException().Message);
      }
    }

    private void Application_OptionDialogInitializing(object sender, OptionDialogInitializationEventArgs e)
    {
      // the group that Tools > Options asks for
      if (e.Name == "Settings")
      {
        e.Categories.Add(typeof(EmailConfigurationOptionPanel), "Email", null);
      }
    }

    /// <summary>
    /// The message is sent on a worker thread, so a slow server holds neither the window nor the
    /// scheduler; a failure (also of a subject or body that is no format for the profile name)
    /// goes to the event log.
    /// </summary>
    private void Application_ProfileRun(object sender, ProfileEventArgs e)
    {
      if (EmailConfiguration.SendEmails && (!EmailConfiguration.OnlySendOnError || e.Profile.CompletedWithErrors))
      {
        string profileName;

        profileName = e.Profile.Name;

        Task.Run(() => SendNotification(profileName));
      }
    }

    #endregion
  }
}
