/*
 * A process-wide log channel. Any code can raise a message through RaiseLogEvent, and every
 * subscriber to Log receives it with a null sender. Subscribing and unsubscribing are lock-free,
 * so threads can change the handler list while messages are being raised.
 */
using System;
using System.Threading;

namespace Cyotek.CopyTools
{
  public static class SystemLog
  {
    private static EventHandler<SystemLogEventArgs> _log;

    public static event EventHandler<SystemLogEventArgs> Log
    {
      add
      {
        EventHandler<SystemLogEventArgs> previous1;

        EventHandler<SystemLogEventArgs> previous2 = _log;
        // The swap succeeds only if _log still holds the value that was read; if another thread
        // changed it first, the loop retries with the newer list.
        do
        {
          previous1 = previous2;

          previous2 = Interlocked.CompareExchange(ref _log, (EventHandler<SystemLogEventArgs>)Delegate.Combine(previous1, value), previous1);
        } while (previous1 != previous2);
      }
      remove
      {
        EventHandler<SystemLogEventArgs> previous1;

        EventHandler<SystemLogEventArgs> previous2 = _log;
        do
        {
          previous1 = previous2;

          previous2 = Interlocked.CompareExchange(ref _log, (EventHandler<SystemLogEventArgs>)Delegate.Remove(previous1, value), previous1);
        } while (previous1 != previous2);
      }
    }

    public static void RaiseLogEvent(SystemLogEventArgs e)
    {
      EventHandler<SystemLogEventArgs> handler;

      // A local copy is taken so that a handler removed on another thread after the null check
      // cannot cause a null call.
      handler = _log;

      if (handler != null)
      {
        handler(null, e);
      }
    }

    public static void RaiseLogEvent(string message)
    {
      // Stamps the message with the current UTC time.
      SystemLog.RaiseLogEvent(new SystemLogEventArgs(DateTime.UtcNow, message));
    }
  }
}
