/*
 * Tests the HTTP client against an in-process HttpListener on a free loopback port, answered by a
 * background thread. Serve returns plain HTML for "/page" and a gzip-compressed body with a
 * Content-Encoding header for "/gz". Any other path gets a 404. Each response carries the same
 * content type and an X-Test header. Dispose closes the listener, which ends the serving loop.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Cyotek.Net.Http;
using Xunit;

namespace Net.Tests
{
  public class HttpClientTests : IDisposable
  {
    #region Fields

    private readonly HttpListener _listener;

    private readonly string _prefix;

    #endregion

    #region Constructors

    public HttpClientTests()
    {
      // HttpListener prefixes must end with a slash.
      _prefix = "http://127.0.0.1:" + FreePort.Get() + "/";
      _listener = new HttpListener();
      _listener.Prefixes.Add(_prefix);
      _listener.Start();
      // A background thread cannot keep the test process alive after the tests finish.
      new Thread(this.Serve) { IsBackground = true }.Start();
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      // Closing makes the blocked GetContext call throw, which Serve catches before returning.
      _listener.Close();
    }

    [Fact]
    public void Get_PlainAndGzipPages_ReportsStatusHeadersAndBody()
    {
      HttpClient client;
      IHttpResponse response;

      client = new HttpClient();

      response = client.Get(new Uri(_prefix + "page"));
      Assert.Equal(HttpStatusCode.OK, response.StatusCode);
      Assert.Equal("text/html; charset=utf-8", response.ContentType);
      Assert.Equal("yes", response.Headers["X-Test"]);
      Assert.Equal("<html><body>Hello</body></html>", client.GetResponseString(response));

      // Asking for GZip must send Accept-Encoding: gzip, as asserted, and the body has to be
      // decompressed to match the text.
      response = client.Get(new Uri(_prefix + "gz"), ContentEncoding.GZip);
      Assert.Equal(ContentEncoding.GZip, response.ContentEncoding);
      Assert.Equal("gzip", response.OriginalRequest.Headers[HttpRequestHeader.AcceptEncoding]);
      Assert.Equal("<html><body>Packed</body></html>", client.GetResponseString(response));
    }

    [Fact]
    public void Get_MissingPage_ReturnsErrorResponse()
    {
      IHttpResponse response;

      // A 404 comes back as a response rather than an exception, and Close releases it.
      response = new HttpClient().Get(new Uri(_prefix + "missing"));

      Assert.Equal(HttpStatusCode.NotFound, response.StatusCode);
      Assert.True(HttpClient.IsClientErrorResponse(response));
      response.Close();
    }

    private void Serve()
    {
      while (_listener.IsListening)
      {
        HttpListenerContext context;
        byte[] body;

        try
        {
          context = _listener.GetContext();
        }
        catch (Exception)
        {
          return;
        }

        // Headers are set before any body bytes are written, because the listener sends them with
        // the first write.
        context.Response.ContentType = "text/html; charset=utf-8";
        context.Response.AddHeader("X-Test", "yes");

        if (context.Request.Url.AbsolutePath == "/page")
        {
          body = Encoding.UTF8.GetBytes("<html><body>Hello</body></html>");
        }
        else if (context.Request.Url.AbsolutePath == "/gz")
        {
          using (MemoryStream stream = new MemoryStream())
          {
            // leaveOpen keeps the MemoryStream usable. Disposing the gzip stream first writes its
            // trailer, so ToArray returns a complete archive.
            using (GZipStream gzip = new GZipStream(stream, CompressionMode.Compress, true))
            {
              byte[] text = Encoding.UTF8.GetBytes("<html><body>Packed</body></html>");
              gzip.Write(text, 0, text.Length);
            }

            body = stream.ToArray();
          }

          context.Response.AddHeader("Content-Encoding", "gzip");
        }
        else
        {
          context.Response.StatusCode = 404;
          body = Encoding.UTF8.GetBytes("not found");
        }

        // For "/gz" the length is that of the compressed bytes.
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
        context.Response.Close();
      }
    }

    #endregion
  }

  /// <summary>
  /// Binding to port 0 lets the OS choose an unused port, which is read and released at once. The
  /// FTP tests use it as well.
  /// </summary>
  internal static class FreePort
  {
    public static int Get()
    {
      TcpListener listener;
      int port;

      listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();

      return port;
    }
  }
}
