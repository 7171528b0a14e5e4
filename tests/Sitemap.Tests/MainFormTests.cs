/*
 * Builds the sitemap creator's main form with its services, then checks that the form registers
 * its project and creator and that the project properties dialog can enable a provider.
 * SitemapTests also calls CreateMainForm. Both classes sit in the same xUnit collection, so their
 * tests do not run in parallel while they reuse ServiceManager.Current.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.SitemapCreator;
using Cyotek.SitemapCreator.ApplicationServices.Design;
using Cyotek.SitemapCreator.Client;
using Cyotek.SitemapCreator.Providers.Xml;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui.Design;
using Xunit;

namespace Sitemap.Tests
{
  [Collection("ServiceManager")]
  public class MainFormTests
  {
    #region Methods

    /// <summary>
    /// The main window with the services the program starts with (one ServiceManager per process).
    /// </summary>
    internal static MainForm CreateMainForm()
    {
      ServiceManager services;
      MainForm form;

      // An existing ServiceManager is reused, and settings and commands are added only when no
      // settings are registered yet. This lets several tests call the method in one process.
      services = ServiceManager.Current ?? new ServiceManager(StartupMode.NoGui);

      if (services.Settings == null)
      {
        SettingsKey.DefaultSettings = new MemorySettingsKey();
        services.AddService(new AppSettings());
        services.AddService<ICommandManager>(new CommandManager());
      }

      // the test host runs from the SDK folder, so the providers' folder is probed as the exe folder would be
      SitemapProviderCollection.All.Load(AppDomain.CurrentDomain.BaseDirectory);

      form = new MainForm();
      services.AddService<IApplication>(form);

      return form;
    }

    [Fact]
    public void MainForm_RegistersProjectAndCreatorWithProvidersLoaded()
    {
      using (MainForm form = CreateMainForm())
      {
        Assert.Same(form.Project, ServiceManager.Current.GetService<WebCrawlerProject>());
        Assert.Same(form.SitemapCreator, ServiceManager.Current.GetService<SitemapCreator>());
        Assert.Same(form.Project, form.SitemapCreator.Settings);
        Assert.Contains(SitemapProviderCollection.All, p => p is XmlSitemap);
      }
    }

    [Fact]
    public void ProjectProperties_OfferTheCrawlerPagesAndTurnProvidersOn()
    {
      OptionDialogInitializationEventArgs args;
      SettingsCategory providers;

      using (MainForm form = CreateMainForm())
      {
        // the group of 077's Project Properties command
        args = new OptionDialogInitializationEventArgs("ProjectOptionsCommand.CategoryOverride");
        ((IApplication)form).NotifyOptionDialogInitializing(args);
        // The provider category is the last one added to the dialog. The first is the website
        // page.
        providers = args.Categories.Last();

        Assert.Equal(typeof(WebsiteSettingsEditor), args.Categories[0].EditorType);
        Assert.Contains(args.Categories[0].Children, category => category.EditorType == typeof(AdditionalUrlsEditor));
        Assert.Contains(providers.Children, category => category.EditorType == typeof(XmlProviderSettings));

        // The providers page is driven the way the dialog drives it: it is given the project,
        // reads it, has one box checked and writes back.
        using (SettingsEditorBase page = (SettingsEditorBase)Activator.CreateInstance(providers.EditorType))
        {
          CheckedListBox list;

          page.SettingsObject = form.Project;
          page.ReadSettings();
          list = page.Controls.OfType<CheckedListBox>().Single();
          // Checking the XML sitemap's title and writing back leaves that provider as the only
          // enabled one, which the final assertion checks by full type name.
          list.SetItemChecked(list.Items.IndexOf(new XmlSitemap().Title), true);
          page.WriteSettings();
        }

        Assert.True(form.Project.Providers[typeof(XmlSitemap)].Enabled);
        Assert.Equal(new[] { typeof(XmlSitemap).FullName }, form.Project.Providers.Where(settings => settings.Enabled).Select(settings => settings.Name));
      }
    }

    #endregion
  }
}
