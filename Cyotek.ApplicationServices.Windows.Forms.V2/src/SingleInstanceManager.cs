/*
 * Coordinates copies of one program over loopback TCP. The first copy to start takes a free port
 * and writes the port number to a file in the temp folder. Any later copy reads that file,
 * connects, and sends newline-terminated text. A background thread in the first copy turns each
 * received line into a MessageReceived event.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Tells whether this is the first running copy of an application and passes the arguments of
  /// later copies to it. The first copy listens on a loopback port recorded in a file named after
  /// the instance key; later copies find it there.
  /// </summary>
  public sealed class SingleInstanceManager : IDisposable
  {
    #region Fields

    private readonly string _fileName;

    private readonly bool _isFirstInstance;

    private TcpListener _listener;

    #endregion

    #region Constructors

    public SingleInstanceManager(string name)
    {
      // Example: the name "App" gives "App.instance" in the user's temp folder, so every copy that
      // uses the same name finds the same file.
      _fileName = Path.Combine(Path.GetTempPath(), name + ".instance");
      // A missing file, an unreadable port or a refused connection all count as "no other copy
      // running".
      _isFirstInstance = !this.CanConnect();

      if (_isFirstInstance)
      {
        // Port 0 lets the system choose any free port; the chosen port is then read back and saved
        // to the file.
        _listener = new TcpListener(IPAddress.Loopback, 0);
        _listener.Start();
        File.WriteAllText(_fileName, ((IPEndPoint)_listener.LocalEndpoint).Port.ToString());
        // A background thread does not keep the process alive after the UI closes.
        new Thread(this.Listen) { IsBackground = true }.Start();
      }
    }

    #endregion

    #region Events

    public event EventHandler<InstanceMessageEventArgs> MessageReceived;

    #endregion

    #region Properties

    public bool IsFirstInstance => _isFirstInstance;

    #endregion

    #region Methods

    /// <summary>
    /// Only the first copy owns a listener, so only it deletes the port file. Stopping the listener
    /// ends the accept loop in Listen.
    /// </summary>
    public void Dispose()
    {
      if (_listener != null)
      {
        _listener.Stop();
        _listener = null;
        File.Delete(_fileName);
      }
    }

    public void FocusFirstInstance()
    {
      // An empty line asks the first copy to come forward. Because 30 is below 100, Connect treats
      // it as 30 seconds.
      this.SendInstanceMessage(string.Empty, 30);
    }

    public bool SendInstanceMessage(string message, int timeout)
    {
      try
      {
        using (TcpClient client = this.Connect(timeout))
        {
          byte[] data;

          // The trailing newline ends the message for ReadLine. Text that contains its own
          // newlines arrives as several messages.
          data = Encoding.UTF8.GetBytes(message + "\n");
          client.GetStream().Write(data, 0, data.Length);
        }

        return true;
      }
      catch (Exception ex) when (ex is IOException || ex is SocketException || ex is AggregateException || ex is FormatException)
      {
        return false;
      }
    }

    private bool CanConnect()
    {
      try
      {
        using (this.Connect(250))
        {
          return true;
        }
      }
      catch (Exception ex) when (ex is IOException || ex is SocketException || ex is AggregateException || ex is FormatException)
      {
        return false;
      }
    }

    private TcpClient Connect(int timeout)
    {
      TcpClient client;

      client = new TcpClient();

      // Timeouts under 100 are read as seconds and larger ones as milliseconds: 30 gives 30000 ms,
      // 250 gives 250 ms, and 0 or a negative value gives 1000 ms.
      if (!client.ConnectAsync(IPAddress.Loopback, int.Parse(File.ReadAllText(_fileName))).Wait(Math.Max(timeout, 1) * (timeout < 100 ? 1000 : 1)))
      {
        client.Close();
        throw new IOException("The first instance did not answer.");
      }

      return client;
    }

    private void Listen()
    {
      try
      {
        // Clients are served one at a time. Each connection is read until the sender closes it.
        while (_listener != null)
        {
          using (TcpClient client = _listener.AcceptTcpClient())
          using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
          {
            string line;

            // An empty line is the focus request of a later copy; others are its arguments.
            while ((line = reader.ReadLine()) != null)
            {
              // Handlers run on this listener thread, not the UI thread.
              this.MessageReceived?.Invoke(this, new InstanceMessageEventArgs(line));
            }
          }
        }
      }
      catch (Exception ex) when (ex is SocketException || ex is IOException || ex is ObjectDisposedException || ex is InvalidOperationException)
      {
        // the listener was stopped
      }
    }

    #endregion
  }

  public class InstanceMessageEventArgs : EventArgs
  {
    public InstanceMessageEventArgs(string message)
    {
      this.Message = message;
    }

    public string Message { get; }
  }
}
