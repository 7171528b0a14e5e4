/*
 * Implements the log interface as a sink that discards every entry, so callers can log without
 * checks when no file is wanted. Length stays zero, and Recycle and Dispose do nothing.
 */
using System;

namespace Cyotek.CopyTools.LogProviders
{
  public sealed class NullLog : ILog
  {
    #region Properties

    public string FileName { get; set; }

    public long Length { get; }

    #endregion Properties

    #region Methods

    public void Recycle()
    {
    }

    /// <summary>
    /// The exception is still formatted here, even though the empty WriteLine drops it.
    /// </summary>
    public void WriteException(Exception exception)
    {
      this.WriteLine(LogType.Error, exception.GetBaseException()
        .Message);
      this.WriteLine(LogType.Info, exception.ToString());
    }

    public void WriteException(Exception exception, string exceptionText)
    {
      this.WriteLine(LogType.Error, exceptionText);
      this.WriteLine(LogType.Info, exception.ToString());
    }

    public void WriteLine(LogType type, string logText)
    {
    }

    #endregion Methods

    #region IDisposable Methods

    void IDisposable.Dispose()
    {
    }

    #endregion IDisposable Methods
  }
}
