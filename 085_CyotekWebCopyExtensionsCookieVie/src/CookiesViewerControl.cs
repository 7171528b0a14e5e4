/*
 * Shows the cookies held by the application's current website copier in a docked list and keeps
 * that list current. Creating or opening a file fetches the copier again and moves the event
 * subscriptions onto it. A refresh request, or the copier's CopiedWebsite or Analyzed event,
 * rebinds the list to that copier.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Web.Crawler;
using Cyotek.WebCopy.ApplicationServices;

namespace Cyotek.WebCopy.Extensions.CookieViewer
{
  public partial class CookiesViewerControl : ViewerInterfaceBase
  {
    #region Fields

    /// <summary>
    /// Remains null until a file is created or opened, so a refresh before then binds null.
    /// </summary>
    private WebsiteCopier _siteCopier;

    #endregion

    #region Constructors

    public CookiesViewerControl()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Methods

    protected override void OnFileCreated()
    {
      base.OnFileCreated();
      this.UpdateSiteCopier();
    }

    protected override void OnFileOpened()
    {
      base.OnFileOpened();
      this.UpdateSiteCopier();
    }

    protected override void OnRefreshRequest()
    {
      base.OnRefreshRequest();
      this.RefreshView();
    }

    private void SiteCopier_EventHandler(object sender, EventArgs e)
    {
      this.RefreshView();
    }

    private void UpdateSiteCopier()
    {
      IWebCopyApplication application;

      application = (IWebCopyApplication)base.Application;

      // The handlers are detached from the old copier first, so a replaced copier stops refreshing
      // this control and a repeated copier does not get a second subscription.
      if (_siteCopier != null)
      {
        _siteCopier.CopiedWebsite -= this.SiteCopier_EventHandler;
        _siteCopier.Analyzed -= this.SiteCopier_EventHandler;
      }

      _siteCopier = application.WebsiteCopier;

      if (_siteCopier != null)
      {
        _siteCopier.CopiedWebsite += this.SiteCopier_EventHandler;
        _siteCopier.Analyzed += this.SiteCopier_EventHandler;
      }
    }

    private void RefreshView()
    {
      _cookieListView.Bind(_siteCopier);
    }

    #endregion
  }
}
