/*
 * A disposable receiver of log lines, for objects or strings, with an IsThreadSafe flag.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface ILogListener : IDisposable
  {
    #region  Properties

    bool IsThreadSafe { get; }
    #endregion

    #region  Methods

    void WriteLine(object value);

    void WriteLine(string message);
    #endregion
  }
}
