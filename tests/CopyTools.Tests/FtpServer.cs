/*
 * Starts a python3 pyftpdlib process on a free loopback port, serving a new folder under the temp
 * path. The constructor returns as soon as a TCP connection to that port succeeds, or after about
 * ten seconds of failed attempts without raising an error. Port and Root expose where the server
 * listens and what it serves. Dispose kills the process, waits briefly for it to exit and deletes
 * the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CopyTools.Tests
{
  /// <summary>
  /// pyftpdlib (Debian package python3-pyftpdlib) on 127.0.0.1, anonymous with write access, serving a temporary folder.
  /// </summary>
  internal sealed class FtpServer : IDisposable
  {
    #region Fields

    private readonly Process _server;

    #endregion

    #region Constructors

    public FtpServer()
    {
      TcpListener listener;

      this.Root = Path.Combine(Path.GetTempPath(), "ct-ftp-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(this.Root);

      listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      // The probe listener takes a free port from the OS and is stopped at once so that the server
      // can bind that port.
      this.Port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {this.Port} -w -d \"{this.Root}\"")
      {
        UseShellExecute = false,
        RedirectStandardError = true,
        RedirectStandardOutput = true
      });
      // Both redirected streams are drained asynchronously so that a full pipe cannot stall the
      // server.
      _server.BeginErrorReadLine();
      _server.BeginOutputReadLine();

      // Worked case: up to 100 attempts 100 ms apart makes about ten seconds; if none connects,
      // the loop ends and the constructor returns anyway.
      for (int i = 0; i < 100; i++)
      {
        try
        {
          using (new TcpClient("127.0.0.1", this.Port))
          {
            return;
          }
        }
        catch (SocketException)
        {
          Thread.Sleep(100);
        }
      }
    }

    #endregion

    #region Properties

    public int Port { get; }

    public string Root { get; }

    #endregion

    #region Methods

    public void Dispose()
    {
      _server.Kill();
      // Waits at most 5000 ms for the process to exit before the folder is deleted.
      _server.WaitForExit(5000);
      Directory.Delete(this.Root, true);
    }

    #endregion
  }
}
