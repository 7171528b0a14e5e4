// An action offered after a copy (e.g. open the written sitemap).
using System;
using System.Drawing;

namespace Cyotek.WebCopy.ApplicationServices
{
  public class PostCopyAction
  {
    #region Properties

    public Action Action { get; set; }

    public string Description { get; set; }

    public Image Image { get; set; }

    public string Title { get; set; }

    #endregion
  }
}
