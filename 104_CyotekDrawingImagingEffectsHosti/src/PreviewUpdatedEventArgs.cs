/*
 * Event data for a preview update, optionally carrying an exception.
 */
using System;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  public class PreviewUpdatedEventArgs : EventArgs
  {
    #region Constructors

    public PreviewUpdatedEventArgs()
    { }

    public PreviewUpdatedEventArgs(Exception exception)
      : this()
    {
      this.Exception = exception;
    }

    #endregion

    #region Fields

    /// <summary>
    /// Shared instance whose Exception is null; the setter is protected, so only derived classes
    /// can change the value after construction.
    /// </summary>
    public static readonly PreviewUpdatedEventArgs Empty = new PreviewUpdatedEventArgs();

    private Exception _exception;

    #endregion


    #region Properties

    public Exception Exception
    {
      get { return _exception; }
      protected set { _exception = value; }
    }

    #endregion
  }
}
