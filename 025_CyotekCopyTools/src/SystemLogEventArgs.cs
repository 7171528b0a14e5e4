using System;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// An unchangeable log entry made of a message and a timestamp, which is kept exactly as given;
  /// the string overload of RaiseLogEvent passes UTC time.
  /// </summary>
  public sealed class SystemLogEventArgs : EventArgs
  {
    private readonly string _message;

    private readonly DateTime _timestamp;

    public SystemLogEventArgs(DateTime timestamp, string message)
    {
      _timestamp = timestamp;
      _message = message;
    }

    public string Message
    {
      get
      {
        return _message;
      }
    }

    public DateTime Timestamp
    {
      get
      {
        return _timestamp;
      }
    }
  }
}
