using System;
using Cyotek.ApplicationServices;
using Cyotek.SitemapCreator;
using Cyotek.SitemapCreator.Client;
using Cyotek.SitemapCreator.Providers.Xml;
using Cyotek.Web.Crawler;
using Xunit;

namespace Sitemap.Tests
{
  public class MainFormTests
  {
    #region Methods

    [Fact]
    public void MainForm_RegistersProjectAndCreatorWithProvidersLoaded()
    {
      if (ServiceManager.Current == null)
      {
        new ServiceManager(StartupMode.NoGui);
      }

      SitemapProviderCollection.All.Load(AppDomain.CurrentDomain.BaseDirectory);

      using (MainForm form = new MainForm())
      {
        Assert.Same(form.Project, ServiceManager.Current.GetService<WebCrawlerProject>());
        Assert.Same(form.SitemapCreator, ServiceManager.Current.GetService<SitemapCreator>());
        Assert.Same(form.Project, form.SitemapCreator.Settings);
        Assert.Contains(SitemapProviderCollection.All, p => p is XmlSitemap);
      }
    }

    #endregion
  }
}
