/*
 * Hooks the sitemap feature into the windowed application. It registers the command, adds a
 * Sitemap page to the crawler options, and after each copy writes a sitemap file when the
 * project's settings ask for one. The settings are read under the key "Sitemap", the same key the
 * settings editor writes, so the two must stay in step.
 */
using System;
using System.ComponentModel.Design;
using System.IO;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.WebCopy.Extensions.Sitemap.Properties;

namespace Cyotek.WebCopy.Extensions.Sitemap
{
  public class SitemapExtension : AddinBase
  {
    #region Properties

    public override string Author => Strings.SitemapExtensionAuthor;

    public override string AuthorUri => Strings.SitemapExtensionAuthorUri;

    public override string Description => Strings.SitemapExtensionDescription;

    public override string Title => Strings.SitemapExtensionTitle;

    #endregion
    #region Methods

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // Nothing is hooked up unless the Windowed flag is set, so in any other start mode no
      // sitemap is created after copying.
      if ((startupMode & StartupMode.Windowed) != 0)
      {
        IWebCopyApplication webCopyApplication;

        webCopyApplication = (IWebCopyApplication)this.Application;
        webCopyApplication.CopiedWebsite += this.ApplicationOnCopiedWebsite;
        webCopyApplication.OptionDialogInitializing += this.Application_OptionDialogInitializing;

        // Registering the assembly comes before the lookup below, which fetches the
        // CreateSitemapCommand instance by its type.
        ServiceManager.Current.CommandManager.RegisterAssembly(this.GetType().Assembly);

        webCopyApplication.MainMenu.MenuItems["Plugins"].AddMenuItem(ServiceManager.Current.CommandManager[typeof(CreateSitemapCommand)]);
      }
    }

    private void Application_OptionDialogInitializing(object sender, OptionDialogInitializationEventArgs e)
    {
      // Only the crawler options dialog gets the extra page, and it is nested under that dialog's
      // existing Tasks category.
      if (e.Name == "Web Crawler")
      {
        e.Categories["Tasks"].Children.Add(new SettingsCategory()
        {
          EditorType = typeof(SitemapSettingsEditor),
          Text = "Sitemap",
          HelpTopic = "ui_option_tasks_sitemap_dialog"
        });
      }
    }

    private void ApplicationOnCopiedWebsite(object sender, CopiedWebsiteEventArgs e)
    {
      IWebCopyApplication webCopyApplication;
      WebCopyProject project;

      webCopyApplication = (IWebCopyApplication)this.Application;
      project = webCopyApplication.Project;

      if (project != null)
      {
        SitemapSettings settings;

        settings = project.GetCustomSetting<SitemapSettings>("Sitemap");
        // A missing settings object, an unticked Create box or an empty file name each skip the
        // sitemap entirely.
        if (settings != null && settings.Create && !string.IsNullOrEmpty(settings.FileName))
        {
          try
          {
            string file;

            // A relative name such as the default sitemap.txt ends up in the project's base
            // folder, while an absolute FileName replaces the folder, as Path.Combine does.
            file = Path.Combine(project.GetBaseFolder(), settings.FileName);

            webCopyApplication.StatusText = Strings.CreatingSitemapStatusMessage;
            // The action that opens the file is queued before the file is written.
            e.Actions.Add(new PostCopyAction
            {
              Title = Strings.CreatingSitemapPostCopyActionTitle,
              Description = Strings.CreatingSitemapPostCopyActionDescription,
              Action = () => ProcessHelpers.StartProcess(file),
              Image = Resources.SitemapImage
            });

            this.CreateSitemap(file, project);
          }
          catch (Exception ex)
          {
            webCopyApplication.ShowExceptionDialog(ex, Strings.ExceptionDialogGenericTitle, Strings.CreatingSitemapErrorMessage);
          }
          finally
          {
            // Runs whether or not writing failed, so the status line never keeps the creating
            // message.
            webCopyApplication.StatusText = string.Empty;
          }
        }
      }
    }

    private void CreateSitemap(string path, WebCrawlerProject project)
    {
      using (Stream fileStream = File.Create(path))
      {
        new SitemapWriter().SaveToStream(project, fileStream);
      }
    }

    #endregion
  }
}
