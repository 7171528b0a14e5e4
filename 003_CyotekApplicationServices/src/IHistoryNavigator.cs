/*
 * Back and forward navigation to a Uri or in a NavigationDirection. It has CanGoBack and
 * CanGoForward flags, and public Notify methods for raising their change events.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IHistoryNavigator
  {
    #region  Events

    event EventHandler CanGoBackChanged;

    event EventHandler CanGoForwardChanged;
    #endregion

    #region  Properties

    bool CanGoBack { get; }

    bool CanGoForward { get; }
    #endregion

    #region  Methods

    void Navigate(Uri uri);

    void Navigate(NavigationDirection direction);

    void NotifyCanGoBackChanged(EventArgs e);

    void NotifyCanGoForwardChanged(EventArgs e);
    #endregion
  }
}
