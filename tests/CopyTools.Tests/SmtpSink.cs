/*
 * Lets tests point mail code at a port and later read what was sent. Receive runs on a background
 * task from construction on, serves exactly one connection, and completes Message with the DATA
 * lines once the client sends QUIT or closes the connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace CopyTools.Tests
{
  /// <summary>
  /// A mail server on 127.0.0.1 that takes one message: it answers every command of the client with success and
  /// keeps the headers and text it is sent.
  /// </summary>
  internal sealed class SmtpSink : IDisposable
  {
    #region Fields

    private readonly TcpListener _listener;

    #endregion

    #region Constructors

    public SmtpSink()
    {
      // Port 0 lets the operating system pick a free port. The actual port is read back after
      // Start and exposed for the client to use.
      _listener = new TcpListener(IPAddress.Loopback, 0);
      _listener.Start();
      this.Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
      // If Dispose stops the listener while AcceptTcpClient is still waiting, the accept throws
      // and Message ends faulted.
      this.Message = Task.Run(() => this.Receive());
    }

    #endregion

    #region Properties

    public Task<string> Message { get; }

    public int Port { get; }

    #endregion

    #region Methods

    public void Dispose()
    {
      _listener.Stop();
    }

    private string Receive()
    {
      using (TcpClient client = _listener.AcceptTcpClient())
      using (StreamReader reader = new StreamReader(client.GetStream()))
      using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
      {
        StringBuilder message;
        string line;

        message = new StringBuilder();
        writer.WriteLine("220 sink");

        // Every command except QUIT gets "250 ok". After DATA, that same reply comes only once the
        // lone "." line ends the message.
        while ((line = reader.ReadLine()) != null && line != "QUIT")
        {
          if (line == "DATA")
          {
            writer.WriteLine("354 go on");

            while ((line = reader.ReadLine()) != null && line != ".")
            {
              message.AppendLine(line);
            }
          }

          writer.WriteLine("250 ok");
        }

        writer.WriteLine("221 bye");

        // The message holds each DATA line followed by Environment.NewLine, without the
        // terminating ".".
        return message.ToString();
      }
    }

    #endregion
  }
}
