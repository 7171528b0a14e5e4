using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Events data for event involving <see cref="IWindow"/> objects.
  /// </summary>
  public class WindowEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private IWindow _window;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowEventArgs"/> class.
    /// </summary>
    /// <param name="window">The window.</param>
    public WindowEventArgs(IWindow window)
      : this()
    {
      // This throws ArgumentNullException, whereas WindowCancelEventArgs throws ArgumentException
      // for the same case.
      if (window == null)
      {
        throw new ArgumentNullException(nameof(window));
      }

      _window = window;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowEventArgs"/> class.
    /// </summary>
    protected WindowEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the window that is the subject of this event.
    /// </summary>
    /// <value>The window.</value>
    public IWindow Window
    {
      get
      {
        return _window;
      }
      protected set
      {
        _window = value;
      }
    }

    #endregion Properties
  }
}
