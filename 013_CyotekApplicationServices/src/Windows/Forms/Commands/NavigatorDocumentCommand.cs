/*
 * Base class for commands that act on the active window when that window is an INavigator. The
 * sealed SetState rebinds the command on every call: it unsubscribes from the previous navigator,
 * picks up the current active window, subscribes to its navigation and history events, and only
 * then runs the base state logic. The private handlers forward to virtual hooks, so subclasses
 * react by overriding OnNavigated, OnNavigating or OnNavigatorStateChanged and never manage
 * subscriptions themselves.
 */
using System;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public abstract class NavigatorDocumentCommand : WindowComponentCommand
  {
    #region  Private Fields 

    /// <summary>
    /// The navigator currently subscribed to, or null when the active window is not an INavigator.
    /// </summary>
    private INavigator navigator;

    #endregion  Private Fields 

    #region  Protected Constructors 

    protected NavigatorDocumentCommand(IApplication application, string name)
      : base(application, name, WindowType.Any)
    {
      // The command starts disabled until SetState finds a navigator.
      this.Enabled = false;
    }

    #endregion Protected Constructors

    #region  Protected Properties 

    protected INavigator Navigator
    {
      get { return this.navigator; }
    }

    #endregion  Protected Properties 

    #region  Protected Methods 

    protected virtual void OnNavigated(UriNavigationEventArgs e)
    {
    }

    protected virtual void OnNavigating(UriNavigationCancelEventArgs e)
    {
    }

    /// <summary>
    /// Fired for both CanGoBackChanged and CanGoForwardChanged, so the history commands re-check
    /// their enabled state.
    /// </summary>
    protected virtual void OnNavigatorStateChanged(EventArgs e)
    {
      this.UpdateState();
    }

    protected sealed override void SetState()
    {
      // Detaching first removes the handlers from a window that may no longer be active.
      // DetachNavigator also clears Enabled before base.SetState runs.
      this.DetachNavigator();
      this.AttachNavigator();

      base.SetState();
    }

    #endregion Protected Methods

    #region  Private Methods 

    private void Navigator_Navigated(object sender, UriNavigationEventArgs e)
    {
      this.OnNavigated(e);
    }

    private void Navigator_Navigating(object sender, UriNavigationCancelEventArgs e)
    {
      this.OnNavigating(e);
    }

    private void Navigator_StateChanged(object sender, EventArgs e)
    {
      this.OnNavigatorStateChanged(e);
    }

    private void DetachNavigator()
    {
      if (this.navigator != null)
      {
        this.navigator.Navigated -= new EventHandler<UriNavigationEventArgs>(this.Navigator_Navigated);
        this.navigator.Navigating -= new EventHandler<UriNavigationCancelEventArgs>(this.Navigator_Navigating);
        ((IHistoryNavigator)this.navigator).CanGoBackChanged -= new EventHandler(this.Navigator_StateChanged);
        ((IHistoryNavigator)this.navigator).CanGoForwardChanged -= new EventHandler(this.Navigator_StateChanged);

        this.navigator = null;
      }

      this.Enabled = false;
    }

    private void AttachNavigator()
    {
      // The as cast yields null for a window that is not a navigator, and in that case no events
      // are hooked.
      this.navigator = base.Application.ActiveWindow as INavigator;

      if (this.navigator != null)
      {
        this.navigator.Navigated += new EventHandler<UriNavigationEventArgs>(this.Navigator_Navigated);
        this.navigator.Navigating += new EventHandler<UriNavigationCancelEventArgs>(this.Navigator_Navigating);
        ((IHistoryNavigator)this.navigator).CanGoBackChanged += new EventHandler(this.Navigator_StateChanged);
        ((IHistoryNavigator)this.navigator).CanGoForwardChanged += new EventHandler(this.Navigator_StateChanged);
      }
    }

    #endregion Private Methods
  }
}
