/*
 * Carries the URL of a clicked hyperlink to handlers of a task dialog's hyperlink click event.
 */
using System;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Arguments class for hyperlink click events
  /// </summary>
  public class TaskDialogHyperlinkClickEventArgs : EventArgs
  {
    #region Fields

    private string _url;

    #endregion

    #region Constructors

    public TaskDialogHyperlinkClickEventArgs(string url)
    {
      this._url = url;
    }

    /// <summary>
    /// This protected constructor and the protected setter let derived classes supply Url after
    /// construction.
    /// </summary>
    protected TaskDialogHyperlinkClickEventArgs()
    {
    }

    #endregion

    #region Properties

    public string Url
    {
      get { return this._url; }
      protected set { this._url = value; }
    }

    #endregion
  }
}
