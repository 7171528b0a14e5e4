/*
 * Keeps logs by name, ignoring case, and raises LogRegistered each time a log is added.
 * TryWriteLine does nothing for a name that is not registered, so callers can write without
 * checking first.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The named logs of an application (output, error, debug and any a package adds).
  /// </summary>
  public class LogCollection : ILogCollection
  {
    #region Fields

    private readonly Dictionary<string, ILog> _logs;

    #endregion

    #region Constructors

    public LogCollection()
    {
      _logs = new Dictionary<string, ILog>(StringComparer.OrdinalIgnoreCase);
    }

    #endregion

    #region Events

    public event EventHandler<LogEventArgs> LogRegistered;

    #endregion

    #region Properties

    public int Count => _logs.Count;

    /// <summary>
    /// An unknown name throws KeyNotFoundException.
    /// </summary>
    public ILog this[string name] => _logs[name];

    #endregion

    #region Methods

    public ILog Add(string name)
    {
      ILog log;

      // Creates a Log with the given name and registers it through the other Add, so the event is
      // raised for it too.
      log = new Log(name);
      this.Add(log);

      return log;
    }

    public void Add(ILog log)
    {
      // A repeated name, in any letter case, throws ArgumentException before the event is raised.
      _logs.Add(log.Name, log);
      this.LogRegistered?.Invoke(this, new LogEventArgs(log));
    }

    public bool Contains(string name)
    {
      return _logs.ContainsKey(name);
    }

    public IEnumerator<ILog> GetEnumerator()
    {
      return _logs.Values.GetEnumerator();
    }

    public void TryWriteLine(string name, string message)
    {
      if (_logs.TryGetValue(name, out ILog log))
      {
        log.WriteLine(message);
      }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
