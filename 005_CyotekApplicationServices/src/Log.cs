/*
 * Sends log lines to a set of listeners, holding up to 1000 earlier lines in a circular buffer
 * until the first listener is added. That first addition replays the buffered lines through
 * WriteLine and discards the buffer. After that, lines written while there are no listeners are
 * dropped.
 */
using System.Collections.Generic;
using Cyotek.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public class Log : ILog
  {
    #region Instance Fields

    private CircularBuffer<string> _buffer;

    private LogListenerCollection _listeners;

    /// <summary>
    /// Shared by all non-thread-safe listeners, so their writes from different threads are
    /// serialized, while thread-safe listeners are called without locking.
    /// </summary>
    private readonly object _listenersLock = new object();

    private string _name;

    #endregion Instance Fields

    #region Constructors

    public Log(string name)
      : this()
    {
      this.Name = name;
    }

    protected Log()
    {
      _buffer = new CircularBuffer<string>(1000);
      this.Listeners = new LogListenerCollection();
      this.Listeners.ItemAdded += this.Listeners_ItemAdded;
    }

    #endregion Constructors

    #region Public Properties

    public LogListenerCollection Listeners
    {
      get { return _listeners; }
      protected set { _listeners = value; }
    }

    private void Listeners_ItemAdded(object sender, CollectionEventArgs<ILogListener> e)
    {
      // Unsubscribing first makes the replay run only once, for the first listener added; later
      // additions do not receive earlier lines.
      this.Listeners.ItemAdded -= this.Listeners_ItemAdded;
      if (_buffer != null)
      {
        foreach (string line in _buffer)
        {
          this.WriteLine(line);
        }

        // Setting the buffer to null marks replay as done, so neither WriteLine overload buffers
        // again.
        _buffer = null;
      }
    }

    public void WriteLine(object value)
    {
      if (this.Listeners.Count == 0)
      {
        if (_buffer != null)
        {
          // A null value is stored as an empty string; otherwise its ToString result is kept.
          _buffer.Put(value != null ? value.ToString() : string.Empty);
        }
      }
      else
      {
        foreach (ILogListener listener in this.Listeners)
        {
          if (listener.IsThreadSafe)
          {
            listener.WriteLine(value);
          }
          else
          {
            lock (_listenersLock)
            {
              listener.WriteLine(value);
            }
          }
        }
      }
    }

    public void WriteLine(string message)
    {
      if (this.Listeners.Count == 0)
      {
        if (_buffer != null)
        {
          _buffer.Put(message);
        }
      }
      else
      {
        foreach (ILogListener listener in this.Listeners)
        {
          if (listener.IsThreadSafe)
          {
            listener.WriteLine(message);
          }
          else
          {
            lock (_listenersLock)
            {
              listener.WriteLine(message);
            }
          }
        }
      }
    }   

    public void WriteLineIf(bool condition, object value)
    {
      if (condition)
      {
        this.WriteLine(value);
      }
    }

    public void WriteLineIf(bool condition, string message)
    {
      if (condition)
      {
        this.WriteLine(message);
      }
    }

    public string Name
    {
      get { return _name; }
      protected set { _name = value; }
    }

    #endregion Public Properties

    #region ILog Members

    ICollection<ILogListener> ILog.Listeners
    {
      get { return this.Listeners; }
    }

    #endregion ILog Members
  }
}
