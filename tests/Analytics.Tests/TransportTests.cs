using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Analytics.Tests
{
  public class TransportTests
  {
    #region Constants

    private const string AgentName = "Bribevia.Luminitix.Transport.exe";

    #endregion

    #region Tests

    [Fact]
    public void Main_WithJournalFolder_UploadsEachFileToServiceAndDeletesIt()
    {
      string root;
      string baseDirectory;
      string address;
      string journals;
      string store;
      Process service;

      baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
      root = Path.Combine(Path.GetTempPath(), "AnalyticsTests" + Guid.NewGuid().ToString("N"));
      journals = Path.Combine(root, "journals");
      store = Path.Combine(root, "store");
      address = "http://127.0.0.1:" + GetFreePort() + "/Luminitix/FileUpload";
      Directory.CreateDirectory(journals);
      Directory.CreateDirectory(Path.Combine(root, "agent"));

      // the agent runs from a copy whose exe.config points at the stand-in service
      File.Copy(Path.Combine(baseDirectory, AgentName), Path.Combine(root, "agent", AgentName));
      File.WriteAllText(Path.Combine(root, "agent", AgentName + ".config"), File.ReadAllText(Path.Combine(baseDirectory, AgentName + ".config")).Replace("http://127.0.0.1:8733/Luminitix/FileUpload", address));
      File.WriteAllText(Path.Combine(journals, "one.xml"), "<journal application=\"one\" />");
      File.WriteAllText(Path.Combine(journals, "two.xml"), "<journal application=\"two\" />");

      service = StartMono(Path.Combine(baseDirectory, "Luminitix.Service.exe"), "\"" + store + "\" " + address);

      try
      {
        Assert.StartsWith("Listening", service.StandardOutput.ReadLine());

        using (Process agent = StartMono(Path.Combine(root, "agent", AgentName), "\"" + journals + "\""))
        {
          Assert.True(agent.WaitForExit(60000));
          Assert.Equal(0, agent.ExitCode);
        }

        Assert.Equal("<journal application=\"one\" />", File.ReadAllText(Path.Combine(store, "one.xml")));
        Assert.Equal("<journal application=\"two\" />", File.ReadAllText(Path.Combine(store, "two.xml")));
        Assert.Empty(Directory.GetFiles(journals));
      }
      finally
      {
        service.Kill();
        service.Dispose();
        Directory.Delete(root, true);
      }
    }

    #endregion

    #region Methods

    private static int GetFreePort()
    {
      TcpListener listener;
      int port;

      listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      return port;
    }

    private static Process StartMono(string fileName, string arguments)
    {
      return Process.Start(new ProcessStartInfo("mono", "\"" + fileName + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true });
    }

    #endregion
  }
}
