/*
 * Adds FTP upload to the sitemap application. Initialize puts an FtpSettingsCommand at the top of
 * the Tools menu, adds an FTP page when the options dialog initializes, and subscribes to
 * BuildingComplete. The setting names declared here are shared with FtpSettingsEditor, which
 * writes them. After each build, BuildingCompleteHandler reads them and uploads the files of
 * successful results, unless no host is set.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;
using OpenFTP;

namespace Cyotek.SitemapCreator.Addins.Ftp
{
  /// <summary>
  /// Uploads the files of every sitemap a build creates to the FTP server of the add-in's settings
  /// (Tools > FTP Settings); nothing is uploaded while no server is set.
  /// </summary>
  public sealed class FtpAddin : SitemapAddin
  {
    #region Constants

    internal const string FolderSettingName = "FtpFolder";

    internal const string HostSettingName = "FtpHost";

    internal const string PasswordSettingName = "FtpPassword";

    internal const string PortSettingName = "FtpPort";

    internal const string UserNameSettingName = "FtpUserName";

    // the group of Tools > Options (ToolsOptionsCommand); FtpSettingsCommand asks without a group
    private const string ApplicationOptionsGroupName = "Settings";

    #endregion

    #region Properties

    public override string Author => "Cyotek Ltd";

    public override string AuthorUri => "https://www.cyotek.example/";

    public override string Description => "Uploads the created sitemaps to an FTP server.";

    public override string Title => "FTP Upload";

    #endregion

    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      FtpSettingsCommand command;

      base.Initialize(serviceContainer, startupMode);

      command = new FtpSettingsCommand();
      ServiceManager.Current.CommandManager.Add(command);
      this.Application.MainMenu.MenuItems["Tools"].InsertMenuItem(0, command);

      this.Application.OptionDialogInitializing += this.OptionDialogInitializingHandler;
      this.Application.SitemapCreator.BuildingComplete += this.BuildingCompleteHandler;
    }

    private void BuildingCompleteHandler(object sender, EventArgs e)
    {
      AppSettings settings;
      string host;

      settings = this.Application.Settings;
      host = settings.GetString(HostSettingName);

      if (!string.IsNullOrEmpty(host))
      {
        FtpSession session;

        session = new FtpSession();

        try
        {
          this.Application.StatusText = "Uploading sitemaps to " + host + "...";

          // Missing settings fall back to port 21, user "anonymous" and an empty password;
          // FtpSettingsEditor shows the same port and user by default.
          session.OpenSession(host, settings.GetInt(PortSettingName, 21), settings.GetString(UserNameSettingName, "anonymous"), settings.GetString(PasswordSettingName, string.Empty));

          // Without a folder setting, files go to the directory the session starts in.
          if (!string.IsNullOrEmpty(settings.GetString(FolderSettingName)))
          {
            session.ChangeDirectory(settings.GetString(FolderSettingName));
          }

          // Only results with Success set are uploaded. Each file keeps just its name on the
          // server, so same-named files from different local folders get the same remote name.
          foreach (string fileName in this.Application.SitemapCreator.Results.Where(result => result.Success).SelectMany(result => result.Files))
          {
            session.Transfers.UploadFileAs(Path.GetFileName(fileName), fileName);

            // Polls until the current transfer reports completion, so the uploads run one after
            // another on this handler's thread.
            while (!session.Transfers.UploadComplete)
            {
            }
          }
        }
        catch (Exception ex) when (!this.Application.Silent)
        {
          // Reached only when the application is not silent. When it is silent, the filter fails,
          // and the exception passes on to whatever raised BuildingComplete after the finally
          // block disconnects.
          MessageWindow.Warn("Failed to upload the sitemaps: " + ex.GetBaseException().Message);
        }
        finally
        {
          session.Disconnect();
        }
      }
    }

    private void OptionDialogInitializingHandler(object sender, OptionDialogInitializationEventArgs e)
    {
      // A null dialog name and the options group both get the FTP page, which is backed by
      // FtpSettingsEditor.
      if (e.Name == null || e.Name == ApplicationOptionsGroupName)
      {
        e.Categories.Add(typeof(FtpSettingsEditor), "FTP", null);
      }
    }

    #endregion
  }
}
