// Raised by the WebCopy host after a copy; handlers add the actions offered to the user.
using System;
using System.Collections.Generic;

namespace Cyotek.WebCopy.ApplicationServices
{
  public class CopiedWebsiteEventArgs : EventArgs
  {
    #region Constructors

    public CopiedWebsiteEventArgs()
    {
      this.Actions = new List<PostCopyAction>();
    }

    #endregion

    #region Properties

    public IList<PostCopyAction> Actions { get; }

    #endregion
  }
}
