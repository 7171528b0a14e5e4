/*
 * Shows a start page in an embedded browser and turns clicks on its links into application
 * actions. Attach loads the page from resources, and OnNavigating catches "sys" links and links
 * with a fragment, cancels their navigation and passes them to the AboutHandler built in the
 * constructor.
 */
using System;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  #region Classes

  [AutoRegister]
  [DocumentType("c90738c8-9b94-4d28-821d-0d81974974fe", false)]
  [MetaData(MetaDataType.Title, "StartPage.Title")]
  [MetaData(MetaDataType.Icon, "start-page.ico")]
  public sealed class StartPageDocument : WebBrowserDocument
  {
    #region Fields

    private readonly AboutHandler _handler;

    #endregion

    #region Constructors

    public StartPageDocument(IApplication application)
      : base(application)
    {
      this.Name = "{64e12cc8-883a-4f01-a2a3-75938a1c43e9}";
      this.AutoUpdateTitle = false;
      _handler = new AboutHandler(application);
      ShowNavigationBar = false;
      ShowContextMenu = false;
    }

    #endregion

    #region Protected Methods

    protected override void Attach()
    {
      base.Attach();
      this.Navigate(new Uri("res://startpage.html"));
    }

    protected override void OnNavigating(UriNavigationCancelEventArgs e)
    {
      // sys:blank is left out here so it still loads as an ordinary page and is not sent to the
      // handler.
      if (e.Uri.Scheme.Matches("sys") && !e.Uri.AbsolutePath.Matches("blank"))
      {
        e.Cancel = true;
        _handler.Handle(this.WebBrowser, e.Uri);
      }
      else
      {
        if (!string.IsNullOrEmpty(e.Uri.Fragment))
        {
          _handler.ProcessCommand(e.Uri.Fragment);
          e.Cancel = true;
        }
      }
      base.OnNavigating(e);
    }
    #endregion
  }

  #endregion
}
