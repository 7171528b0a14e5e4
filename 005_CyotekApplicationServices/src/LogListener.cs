/*
 * Abstract base for log listeners: subclasses supply only WriteLine(string), and the object
 * overload forwards non-null values as their ToString text. Dispose() and the finalizer both go
 * through Dispose(bool), which sets IsDisposed.
 */
using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  public abstract class LogListener : ILogListener
  {
    #region Destructors

    ~LogListener()
    {
      this.Dispose(false);
    }
    #endregion Destructors

    #region Properties

    [Browsable(false)]
    public bool IsDisposed { get; private set; }

    /// <summary>
    /// Defaults to false; subclasses override it to report thread safety through the interface.
    /// </summary>
    protected virtual bool IsThreadSafe => false;

    #endregion Properties

    #region Abstract Methods

    public abstract void WriteLine(string message);

    #endregion Abstract Methods

    #region Methods

    protected virtual void Dispose(bool disposing)
    {
      while (!this.IsDisposed)
      {
        this.IsDisposed = true;
      }
    }

    #endregion Methods

    #region ILogListener Methods

    public void Dispose()
    {
      this.Dispose(true);
      // Cleanup has already run here, so the finalizer is skipped.
      GC.SuppressFinalize(this);
    }

    public virtual void WriteLine(object value)
    {
      // Null values are dropped silently, with nothing written.
      if (value != null)
      {
        this.WriteLine(value.ToString());
      }
    }

    #endregion ILogListener Methods

    #region ILogListener Interface

    bool ILogListener.IsThreadSafe => this.IsThreadSafe;

    #endregion ILogListener Interface
  }
}
