/*
 * Tests the FTP client against a real server process started for each test, and tests the
 * listing-line parser on its own. The constructor makes a temp root holding a five-byte readme.txt
 * and picks a free loopback port. It then starts the server with write access on that root and
 * waits until the port accepts TCP connections. Dispose kills the process and deletes the root.
 * The client tests connect anonymously in passive mode and cover listing, upload, download, folder
 * creation and removal, and changing into missing folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cyotek.Net;
using Xunit;

namespace Net.Tests
{
  /// <summary>
  /// Runs against pyftpdlib (Debian package python3-pyftpdlib) started on 127.0.0.1 for each test.
  /// </summary>
  public class FtpClientTests : IDisposable
  {
    #region Fields

    private readonly string _root;

    private readonly int _port;

    private readonly Process _server;

    #endregion

    #region Constructors

    public FtpClientTests()
    {
      _root = Path.Combine(Path.GetTempPath(), "ftp-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_root);
      File.WriteAllText(Path.Combine(_root, "readme.txt"), "hello");
      _port = FreePort.Get();

      // -w gives write access so uploads and folder changes succeed; -d serves _root as "/".
      _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", $"-m pyftpdlib -i 127.0.0.1 -p {_port} -w -d \"{_root}\"")
      {
        UseShellExecute = false,
        RedirectStandardError = true,
        RedirectStandardOutput = true
      });
      // Output and error are read asynchronously so the redirected pipes keep draining while the
      // server runs.
      _server.BeginErrorReadLine();
      _server.BeginOutputReadLine();

      // Polls up to 100 times at 100 ms, about 10 seconds, and the first successful connect
      // returns from the constructor. If the port never opens, the loop just ends and the tests
      // fail when connecting.
      for (int i = 0; i < 100; i++)
      {
        try
        {
          using (new TcpClient("127.0.0.1", _port))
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

    #region Methods

    public void Dispose()
    {
      _server.Kill();
      // Waiting up to 5 seconds lets the process exit before its served folder is deleted.
      _server.WaitForExit(5000);
      Directory.Delete(_root, true);
    }

    [Fact]
    public void Client_ListsUploadsDownloadsAndManagesFolders()
    {
      using (FtpClient client = this.CreateClient())
      {
        FtpFolder folder;
        byte[] data;

        client.Connect();
        Assert.Equal("/", client.CurrentDirectory);
        Assert.True(client.List().Files.Contains("readme.txt"));
        // "hello" is five bytes.
        Assert.Equal(5, client.List().Files["readme.txt"].Size);

        client.CreateDirectory("sub");
        // 'x' is one byte in UTF-8, so exactly 40000 bytes are uploaded, the size the listing must
        // report.
        data = Encoding.UTF8.GetBytes(new string('x', 40000));
        // The relative path resolves against the current directory "/".
        client.UploadFile(new MemoryStream(data), "sub/a.bin", CancellationToken.None);

        folder = client.List("/sub");
        Assert.Equal(40000, folder.Files["a.bin"].Size);
        Assert.Equal("/sub/a.bin", folder.Files["a.bin"].FullPath);
        Assert.True(client.List().Directories.Contains("sub"));

        using (MemoryStream stream = new MemoryStream())
        {
          client.DownloadFile("sub/a.bin", stream, CancellationToken.None);
          Assert.Equal(data, stream.ToArray());
        }

        // Passing true asks for recursive removal, which is needed because sub still holds a.bin.
        client.RemoveDirectory("/sub", true);
        Assert.False(client.List().Directories.Contains("sub"));
        // Checks the server's disk as well as its listing.
        Assert.False(Directory.Exists(Path.Combine(_root, "sub")));
      }
    }

    [Fact]
    public void SetCurrentDirectory_MissingFolder_ThrowsOrCreates()
    {
      using (FtpClient client = this.CreateClient())
      {
        client.Connect();

        // Changing into a missing folder throws. With the create flag, the folder is made and
        // becomes current as "/made".
        Assert.Throws<FtpInvalidResponseException>(() => client.SetCurrentDirectory("nowhere"));

        client.SetCurrentDirectory("made", true);
        Assert.Equal("/made", client.CurrentDirectory);
      }
    }

    /// <summary>
    /// The Unix lines include a name containing a space. The DOS lines use &lt;DIR&gt; for folders,
    /// where size 0 is expected, and a two-digit year 21 that must read as 2021.
    /// </summary>
    [Theory]
    [InlineData("-rw-r--r--   1 owner group   1234 Mar 05  2021 notes.txt", "notes.txt", false, 1234, 2021)]
    [InlineData("drwxr-xr-x 2 ftp ftp 4096 Jan 10 2019 my folder", "my folder", true, 4096, 2019)]
    [InlineData("03-05-21  10:15AM       <DIR>          Docs", "Docs", true, 0, 2021)]
    [InlineData("03-05-21  02:30PM                 77 a.bin", "a.bin", false, 77, 2021)]
    public void LegacyParser_ReadsUnixAndDosLines(string line, string name, bool directory, long size, int year)
    {
      FtpParseInfo info;

      info = LegacyParser.Parse(line);

      Assert.Equal(name, info.Name);
      Assert.Equal(directory, info.IsDirectory);
      Assert.Equal(size, info.Size);
      Assert.Equal(year, info.Modified.Year);
    }

    private FtpClient CreateClient()
    {
      return new FtpClient { Host = "127.0.0.1", Port = _port, Anonymous = true, TransferMode = FtpTransferMode.Passive, Timeout = 10000 };
    }

    #endregion
  }
}
