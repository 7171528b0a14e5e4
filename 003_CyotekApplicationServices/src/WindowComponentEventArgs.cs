namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Events data for event involving <see cref="IWindowComponent"/> objects.
  /// </summary>
  public class WindowComponentEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private IWindowComponent _window;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowComponentEventArgs"/> class.
    /// </summary>
    /// <param name="window">The window.</param>
    public WindowComponentEventArgs(IWindowComponent window)
      : this()
    {
      // Unlike WindowEventArgs, no null check is made here, so Window may be null.
      _window = window;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowComponentEventArgs"/> class.
    /// </summary>
    protected WindowComponentEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the window.
    /// </summary>
    /// <value>
    /// The window.
    /// </value>
    public IWindowComponent Window
    {
      get
      {
        return _window;
      }
      // Only derived classes can replace the window.
      protected set
      {
        _window = value;
      }
    }

    #endregion Properties
  }
}
