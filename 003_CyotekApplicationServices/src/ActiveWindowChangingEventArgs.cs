namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents the event data for <see cref="IWindowSystem.ActiveWindowChanging"/>.
  /// </summary>
  public class ActiveWindowChangingEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private IWindowComponent _next;
    private IWindowComponent _previous;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveWindowChangingEventArgs" /> class.
    /// </summary>
    /// <param name="previous">The previous window.</param>
    /// <param name="next">The next window.</param>
    public ActiveWindowChangingEventArgs(IWindowComponent previous, IWindowComponent next)
      : this()
    {
      // The fields are assigned directly, and either window may be null, for example when nothing
      // was active before or nothing will be active after.
      _previous = previous;
      _next = next;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ActiveWindowChangingEventArgs"/> class.
    /// </summary>
    protected ActiveWindowChangingEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the next window.
    /// </summary>
    /// <value>
    /// The next window.
    /// </value>
    public IWindowComponent Next
    {
      get
      {
        return _next;
      }
      // The setters are protected, so handlers can see the change but cannot redirect it.
      protected set
      {
        _next = value;
      }
    }

    /// <summary>
    /// Gets or sets the previous window.
    /// </summary>
    /// <value>
    /// The previous window.
    /// </value>
    public IWindowComponent Previous
    {
      get
      {
        return _previous;
      }
      protected set
      {
        _previous = value;
      }
    }

    #endregion Properties
  }
}
