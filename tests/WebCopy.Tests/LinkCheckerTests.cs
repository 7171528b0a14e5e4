/*
 * Tests the link checker's command-line exe and its form against a small site. Each test gets its
 * own HttpListener, which the constructor starts on a free loopback port and Dispose closes. Serve
 * answers "/" with links to ok.html and missing.html, answers ok.html with a link back home, and
 * answers every other path with an empty 404. The command-line tests run the exe through
 * WebCopyTests.RunProgram and check its exit code, console lines and CSV export. The form test
 * clicks the check button and pumps messages until the button is enabled again.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Cyotek;
using Cyotek.WebCopy.LinkCheckerClient;
using Xunit;

namespace WebCopy.Tests
{
  /// <summary>
  /// The link checker command line (083) and GUI (096) against a small site served by an HttpListener
  /// on 127.0.0.1 with one broken link.
  /// </summary>
  public class LinkCheckerTests : IDisposable
  {
    #region Fields

    private readonly HttpListener _listener;

    private readonly string _root;

    #endregion

    #region Constructors

    public LinkCheckerTests()
    {
      TcpListener probe;
      int port;

      // Port 0 makes the OS choose a free port, which is read and released for the HttpListener to
      // use.
      probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      _root = "http://127.0.0.1:" + port + "/";
      _listener = new HttpListener();
      _listener.Prefixes.Add(_root);
      _listener.Start();
      // No state is passed here because Serve uses the _listener field.
      _listener.BeginGetContext(this.Serve, null);
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      _listener.Close();
    }

    [Fact]
    public void LinkChecker_ReportsBrokenLinkAndWritesCsv()
    {
      string csv;
      string output;
      int exitCode;

      csv = Path.Combine(Path.GetTempPath(), "links-" + Guid.NewGuid().ToString("N") + ".csv");

      // The export path is quoted so a temp path containing spaces stays one argument.
      exitCode = RunLinkChecker(_root + " /export:\"" + csv + "\"", out output);

      Assert.Equal(1000 & 0xFF, exitCode); // 1000 on Windows; Linux keeps the low byte
      Assert.Contains(_root + "ok.html - OK", output);
      Assert.Contains(_root + "missing.html - Not Found", output);
      Assert.Contains("Errors: 1", output);
      Assert.Contains(_root + "missing.html,404", File.ReadAllText(csv));
      File.Delete(csv);
    }

    [Fact]
    public void LinkChecker_WithoutAddress_Returns2()
    {
      // With no address, the exit code must be 2. The output is discarded.
      Assert.Equal(2, RunLinkChecker("/export:x.csv", out string _));
    }

    [Fact]
    public void LinkCheckerClientForm_ChecksSite()
    {
      // An in-memory settings store for the form, so no settings are read from or written to a
      // file.
      SettingsKey.DefaultSettings = new MemorySettingsKey();

      using (LinkCheckerClientForm form = new LinkCheckerClientForm())
      {
        ToolStrip toolStrip;
        ToolStripItem check;
        ListView list;
        DateTime timeout;

        form.Show();
        // Controls[...] searches direct children only, so the tool strip and list view are looked
        // up by name on the form itself.
        toolStrip = (ToolStrip)form.Controls["toolStrip"];
        list = (ListView)form.Controls["linksListView"];
        check = toolStrip.Items["checkToolStripButton"];
        toolStrip.Items["urlToolStripComboBox"].Text = _root;

        // The button stays disabled while a check runs, and the loop below waits for it to come
        // back.
        check.PerformClick();
        timeout = DateTime.UtcNow.AddSeconds(60);

        // Pumping messages lets the work posted to the UI thread run. The loop gives up after 60
        // seconds, leaving the assert below to fail.
        while (!check.Enabled && DateTime.UtcNow < timeout)
        {
          Application.DoEvents();
        }
        // One more pass after the button is enabled, so messages queued alongside that change are
        // processed too.
        Application.DoEvents();

        Assert.True(check.Enabled);
        // Three rows: the root, ok.html and missing.html.
        Assert.Equal(3, list.Items.Count);
        // SubItems[1] holds the HTTP status code as text.
        Assert.Equal("404", list.Items.Cast<ListViewItem>().Single(i => i.Text == _root + "missing.html").SubItems[1].Text);
        Assert.Equal("200", list.Items.Cast<ListViewItem>().Single(i => i.Text == _root + "ok.html").SubItems[1].Text);
      }
    }

    private static int RunLinkChecker(string arguments, out string output)
    {
      return WebCopyTests.RunProgram("Cyotek.WebCopy.LinkChecker.exe", arguments, out output);
    }

    private void Serve(IAsyncResult result)
    {
      try
      {
        HttpListenerContext context;
        byte[] body;

        context = _listener.EndGetContext(result);
        // The next wait is re-armed before answering, so the checker's requests can overlap.
        _listener.BeginGetContext(this.Serve, null);

        switch (context.Request.Url.AbsolutePath)
        {
          case "/":
            body = Encoding.UTF8.GetBytes("<html><body><a href=\"ok.html\">OK</a> <a href=\"missing.html\">Broken</a></body></html>");
            break;
          case "/ok.html":
            body = Encoding.UTF8.GetBytes("<html><body><a href=\"/\">Home</a></body></html>");
            break;
          default:
            // Any path other than the two pages, missing.html included, gets a 404 with an empty
            // body.
            context.Response.StatusCode = 404;
            body = new byte[0];
            break;
        }

        context.Response.ContentType = "text/html";
        // Chunked sending means the response goes out without a Content-Length.
        context.Response.SendChunked = true;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
      }
      catch (Exception)
      {
        // listener closed
      }
    }

    #endregion
  }
}
