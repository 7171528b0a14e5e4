/*
 * Defines a user-interface viewer titled "Cookies" under the key "CookieViewer", whose
 * CreateControl supplies the cookie list control for the base class to host.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.WebCopy.ApplicationServices;

namespace Cyotek.WebCopy.Extensions.CookieViewer
{
  [AutoLoad]
  public class CookiesViewer : ViewerBase
  {
    #region Constructors

    public CookiesViewer()
      : base("CookieViewer")
    {
      this.Text = "Cookies";
      this.Type = ViewerType.UserInterface;
    }

    /// <summary>
    /// Returns a new control on every call; nothing is cached here.
    /// </summary>
    protected override Control CreateControl()
    {
      return new CookiesViewerControl();
    }

    #endregion
  }
}
