// The WebCopy host contract (new): members from its users, the wizard (080) and the add-ins 085 and 091.
using System;

namespace Cyotek.WebCopy.ApplicationServices
{
  public interface IWebCopyApplication : Cyotek.ApplicationServices.IApplication
  {
    #region Events

    event EventHandler<CopiedWebsiteEventArgs> CopiedWebsite;

    #endregion

    #region Properties

    WebCopyProject Project { get; }

    WebsiteCopier WebsiteCopier { get; }

    #endregion

    #region Methods

    void OpenFile(WebCopyProject project);

    #endregion
  }
}
