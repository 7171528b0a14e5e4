/*
 * A collection of named logs that can be enumerated, counted, looked up, and added by name or by
 * instance. LogRegistered carries LogEventArgs, and TryWriteLine targets a log by name.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface ILogCollection : IEnumerable<ILog>
  {
    #region  Events

    event EventHandler<LogEventArgs> LogRegistered;
    #endregion

    #region  Properties

    int Count { get; }

    ILog this[string name] { get; }
    #endregion

    #region  Methods

    ILog Add(string name);

    void Add(ILog log);

    bool Contains(string name);

    void TryWriteLine(string name, string message);
    #endregion
  }
}
