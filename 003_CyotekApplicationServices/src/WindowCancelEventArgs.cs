using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides a response handler for an event involving a window.
  /// </summary>
  public class WindowCancelEventArgs : CancelEventArgs
  {
    #region Fields

    private IWindow _window;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowCancelEventArgs"/> class.
    /// </summary>
    /// <param name="window">The window.</param>
    public WindowCancelEventArgs(IWindow window)
      : this()
    {
      // The check throws ArgumentException, not ArgumentNullException, with a message from
      // resources.
      if (window == null)
      {
        throw new ArgumentException(Resources.WindowCancelEventArgs_WindowObjectIsNull);
      }

      this.Window = window;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WindowCancelEventArgs"/> class.
    /// </summary>
    /// <remarks>This constructor is intended purely for derived objects. Callers should call the public constructor which accepts a window parameter.</remarks>
    protected WindowCancelEventArgs()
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
      // The public constructor guarantees a non-null window. The protected one leaves it null
      // until a derived class sets it.
      protected set
      {
        _window = value;
      }
    }

    #endregion Properties
  }
}
