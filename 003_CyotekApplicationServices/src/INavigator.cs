/*
 * Extends history navigation with a home Uri, Refresh and Stop, document title and status text,
 * and an IsNavigating flag. Navigating carries cancelable event args while Navigated carries plain
 * ones. Each of these events has a matching public Notify method.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface INavigator : IHistoryNavigator
  {
    #region  Events

    event EventHandler DocumentTitleChanged;

    event EventHandler<UriNavigationEventArgs> Navigated;

    event EventHandler<UriNavigationCancelEventArgs> Navigating;

    event EventHandler StatusTextChanged;
    #endregion

    #region  Properties

    string DocumentTitle { get; }

    Uri HomeUri { get; set; }

    bool IsNavigating { get; }

    string StatusText { get; }
    #endregion

    #region  Methods

    void NotifyDocumentTitleChanged(EventArgs e);

    void NotifyNavigated(UriNavigationEventArgs e);

    void NotifyNavigating(UriNavigationCancelEventArgs e);

    void NotifyStatusTextChanged(EventArgs e);

    void Refresh();

    void Stop();
    #endregion
  }
}
