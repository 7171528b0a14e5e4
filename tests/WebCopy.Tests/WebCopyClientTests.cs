using System;
using System.IO;
using System.Net;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.WebCopy;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.WebCopy.Client;
using Xunit;

namespace WebCopy.Tests
{
  /// <summary>
  /// The WebCopy GUI (080): the main form as the program registers it, created without being shown.
  /// </summary>
  public class WebCopyClientTests
  {
    #region Tests

    [Fact]
    public void CopyWebsiteCommand_CopiesTheOpenProjectAndRaisesCopiedWebsite()
    {
      HttpListener listener;
      MainForm form;
      WebCopyProject project;
      CopyWebsiteCommand command;
      string root;
      string folder;
      bool copied;

      root = "http://127.0.0.1:" + CrawlerUiTests.GetFreePort() + "/";
      folder = Path.Combine(Path.GetTempPath(), "webcopy-client-" + Guid.NewGuid().ToString("N"));
      listener = new HttpListener();
      listener.Prefixes.Add(root);
      listener.Start();
      listener.BeginGetContext(CrawlerUiTests.Serve, listener);
      copied = false;

      SettingsKey.DefaultSettings = new IniSettingsKey(folder + ".ini");
      new ServiceManager(StartupMode.Silent).AddService<AppSettings>(new CrawlerAppSettings());
      ServiceManager.Current.AddService<IViewerManager>(new ViewerManager());
      form = new MainForm();
      ServiceManager.Current.AddService<IApplication>(form);
      command = new CopyWebsiteCommand();
      command.Initialize(StartupMode.Silent, ServiceManager.Current.Container);

      try
      {
        // the wizard hands its project to the application like this
        project = new WebCopyProject { Uri = root, SaveFolder = folder, CreateFolderForDomain = false };
        ((IWebCopyApplication)form).OpenFile(project);
        ((IWebCopyApplication)form).CopiedWebsite += (sender, e) => copied = true;

        command.Execute(CommandSource.Code);

        Assert.Same(project, ServiceManager.Current.GetService<WebCrawlerProject>());
        Assert.True(copied);
        Assert.True(File.Exists(Path.Combine(folder, "a,b.html")), string.Join(", ", Directory.GetFiles(folder)));
      }
      finally
      {
        listener.Close();
        form.Dispose();
        Directory.Delete(folder, true);
        File.Delete(folder + ".ini");
      }
    }

    #endregion
  }
}
