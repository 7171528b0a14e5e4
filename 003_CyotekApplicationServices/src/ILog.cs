/*
 * A named log with a collection of listeners and WriteLine overloads for objects and strings, plus
 * WriteLineIf forms gated by a bool condition.
 */
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface ILog
  {
    #region  Properties

    ICollection<ILogListener> Listeners { get; }

    string Name { get; }
    #endregion

    #region  Methods

    void WriteLine(object value);

    void WriteLine(string message);

    void WriteLineIf(bool condition, object value);

    void WriteLineIf(bool condition, string message);
    #endregion
  }
}
