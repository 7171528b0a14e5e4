using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for toolbar events.
  /// </summary>
  public class ToolbarEventArgs :
    EventArgs
  {
    #region Instance Fields

    private readonly IToolbar _toolbar;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ToolbarEventArgs"/> class.
    /// </summary>
    /// <param name="toolbar">The toolbar associated with the event.</param>
    public ToolbarEventArgs(IToolbar toolbar)
    {
      _toolbar = toolbar;
    }

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the toolbar associated with the event.
    /// </summary>
    /// <value>The <see cref="ApplicationServices.IToolbar"/> instance concerned with the event.</value>
    public IToolbar Toolbar
    {
      get { return _toolbar; }
    }

    #endregion
  }
}
