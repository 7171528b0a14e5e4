using System;
using System.Windows.Forms;

namespace Cyotek.GifAnimator
{
  /// <summary>
  /// Provides data for the <see cref="GifOptimizerControl.StatusChanged" /> and <see cref="SourceFormatConverter.StatusNotified" /> events.
  /// </summary>
  public class StatusEventArgs : EventArgs
  {
    #region Fields

    private string _message;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusEventArgs"/> class.
    /// </summary>
    /// <param name="message">The message being sent.</param>
    public StatusEventArgs(string message)
      : this()
    {
      this.Message = message;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="StatusEventArgs"/> class.
    /// </summary>
    protected StatusEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the message.
    /// </summary>
    /// <value>The message sent.</value>
    public string Message
    {
      get { return this._message; }
      protected set { this._message = value; }
    }

    #endregion Properties
  }
}
