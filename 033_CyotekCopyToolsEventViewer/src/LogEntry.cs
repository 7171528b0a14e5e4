/*
 * Holds one log record, a timestamp and a message, built either from explicit values or from a
 * system log event; the readonly fields are set only in the constructors.
 */
using System;

namespace Cyotek.CopyTools.EventViewer
{
  internal sealed class LogEntry
  {
    #region Constructors

    public LogEntry(DateTime timestamp, string message)
    {
      _timestamp = timestamp;
      _message = message;
    }

    /// <summary>
    /// Copies the event's timestamp and message rather than keeping the event arguments.
    /// </summary>
    public LogEntry(SystemLogEventArgs e)
    {
      _timestamp = e.Timestamp;
      _message = e.Message;
    }

    #endregion

    #region Fields

    /// <summary>
    /// The message
    /// </summary>
    private readonly string _message;

    /// <summary>
    /// The timestamp
    /// </summary>
    private readonly DateTime _timestamp;

    #endregion

    #region Properties

    public string Message => _message;

    public DateTime Timestamp => _timestamp;

    #endregion
  }
}
