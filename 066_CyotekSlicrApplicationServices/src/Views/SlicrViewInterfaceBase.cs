#region Using Directives

using System;
using System.ComponentModel;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Provides a base interface for other view interfaces
  /// </summary>
  public class SlicrViewInterfaceBase : ViewerInterfaceBase
  {
    #region Overridden members

    /// <summary>
    /// Called when the view is activated.
    /// </summary>
    protected override void OnActivated()
    {
      // Work that was deferred while the view was inactive is refreshed once it becomes active
      // again.
      base.OnActivated();

      if (this.IsUpdatePending)
        this.OnRefreshRequest();
    }

    /// <summary>
    /// Called when the view is initialized
    /// </summary>
    /// <param name="view">The view.</param>
    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      // Every view built on this base follows the application's active project from initialization
      // onward.
      Application.ActiveProjectChanged += this.OnActiveProjectChanged;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a reference to the application implementing the view
    /// </summary>
    protected new ISlicrApplication Application
    {
      get
      {
        // The application is assumed to implement ISlicrApplication; any other type throws on this
        // cast.
        return (ISlicrApplication) base.Application;
      }
    }

    /// <summary>
    /// Gets a reference to the current project
    /// </summary>
    protected SlicrProject Project
    {
      get
      {
        // Null when there is no application or no active project; callers must check before use.
        return this.Application == null ? null : this.Application.ActiveProject;
      }
    }

    #endregion

    #region Virtual Methods

    /// <summary>
    /// Called when the active project has changed
    /// </summary>
    protected virtual void OnProjectChanged()
    {
    }
    
    /// <summary>
    /// Called when a property of the project has changed
    /// </summary>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnProjectPropertyChanged(PropertyChangedEventArgs e)
    {
    }

    #endregion

    #region Event Handlers

    private void OnActiveProjectChanged(object sender, EventArgs e)
    {
      // The previous project's handler is not removed, so a project that becomes active again is
      // subscribed again.
      if (Project != null)
        Project.PropertyChanged += this.OnProjectPropertyChanged;

      // Derived views are told of the change first, then asked to reload against the new project.
      this.OnProjectChanged();
      this.OnReloadRequested();
    }

    /// <summary>
    /// Forwards the event to the overridable method so derived views need not handle the event
    /// signature.
    /// </summary>
    private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnProjectPropertyChanged(e);
    }

    #endregion
  }
}
