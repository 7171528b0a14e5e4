/*
 * Exercises the ErrorVault client against a local HttpListener, and the exception handler's
 * WinForms dialogs. GetServerUri picks a free loopback port. StartServer records each request as
 * its method plus body and gives every request the same JSON reply, whose fields the first test
 * reads back from the EventActionResult. The second test sends while nothing is listening and
 * expects a null result, then starts the server and sends the stored reports. The dialog test uses
 * a WinForms Timer whose ticks inspect and close the open forms while PerformAction runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ErrorVault.Client;
using Cyotek.ErrorVault.Client.Serialization;
using Cyotek.ExceptionHandler;
using Xunit;

namespace Cli.Tests
{
  public class ErrorReportTests
  {
    #region Methods

    [Fact]
    public void ClientPostsPacketAndReadsServerActions()
    {
      List<string> bodies;
      EventActionResult result;
      string uri;

      uri = GetServerUri();
      bodies = new List<string>();

      using (HttpListener listener = StartServer(uri, bodies))
      {
        // The listener is disposed once Send returns, so the whole request has to complete inside
        // this block.
        result = new ErrorVaultClient(new ErrorVaultConfiguration { ServerUri = uri }).Send(CreateException());
      }

      Assert.Contains("System.InvalidOperationException", bodies[0]);
      Assert.Contains("saving failed", bodies[0]);
      Assert.Contains("disk full", bodies[0]);
      Assert.True(result.NewEvent);
      Assert.Equal("https://errors.example/projects/suite/events/7", result.EventUri);
      Assert.Equal("visit", result.Actions[0].Type);
      Assert.Equal("https://errors.example/kb/1", result.Actions[0].Command);
    }

    [Fact]
    public void UnsentReportIsKeptAndSentLater()
    {
      List<string> bodies;
      string uri;
      string marker;
      ErrorVaultClient client;

      uri = GetServerUri();
      bodies = new List<string>();
      marker = Guid.NewGuid().ToString();
      client = new ErrorVaultClient(new ErrorVaultConfiguration { ServerUri = uri, AllowLocalReports = true });

      // Nothing is listening on the port yet, so Send returns null; AllowLocalReports lets the
      // unsent report be kept for SendLocalReports below.
      Assert.Null(client.Send(new InvalidOperationException(marker)));

      using (HttpListener listener = StartServer(uri, bodies))
      {
        client.SendLocalReports();
      }

      // Other stored reports may also be sent, so the test searches every body for its own GUID
      // marker rather than checking only the first one.
      Assert.Contains(bodies, body => body.Contains(marker));
    }

    [Fact]
    public void UserExceptionDialogShowsReportWithExceptionDetails()
    {
      string details;
      Timer timer;

      details = null;
      timer = new Timer { Interval = 100 };
      timer.Tick += (sender, e) =>
      {
        Form[] forms;

        forms = Application.OpenForms.Cast<Form>().ToArray();

        // Two forms means the details window is open: read its single TextBox and close it. One
        // form with no details read yet means click Details. One form after the details were read
        // means stop the timer and close the dialog.
        if (forms.Length == 2)
        {
          details = forms[1].Controls.OfType<TextBox>().Single().Text;
          forms[1].Close();
        }
        else if (forms.Length == 1 && details == null)
        {
          Assert.Equal("Saving", forms[0].Text);
          // BeginInvoke queues the click so that it runs after this tick handler returns, not from
          // inside it.
          forms[0].BeginInvoke(new Action(forms[0].Controls.OfType<Button>().First(button => button.Text == "&Details...").PerformClick));
        }
        else if (forms.Length == 1)
        {
          timer.Stop();
          forms[0].Close();
        }
      };
      timer.Start();

      ExceptionManager.PerformAction(() => throw CreateException(), "Saving", "The document could not be saved.");

      Assert.Contains("System.InvalidOperationException", details);
      Assert.Contains("saving failed", details);
      Assert.Contains("disk full", details);
    }

    [Fact]
    public void FatalExceptionDialogOpensWithItsIcon()
    {
      // The dialog class is looked up by its full name and built through reflection from the
      // exception, true and an empty string array.
      Type dialogType = typeof(ExceptionManager).Assembly.GetType("Cyotek.ExceptionHandler.ExceptionDialog");

      using (Form dialog = (Form)Activator.CreateInstance(dialogType, CreateException(), true, new string[0]))
      {
        Assert.NotNull(dialog.Icon);
      }
    }

    private static Exception CreateException()
    {
      // Throwing and then catching gives the exception a stack trace, which an exception that is
      // only constructed does not have.
      try
      {
        throw new InvalidOperationException("saving failed", new IOException("disk full"));
      }
      catch (Exception ex)
      {
        return ex;
      }
    }

    private static string GetServerUri()
    {
      TcpListener probe;
      int port;

      // Port 0 makes the OS choose a free port; the probe stops at once so that HttpListener can
      // bind the same port.
      probe = new TcpListener(IPAddress.Loopback, 0);
      probe.Start();
      port = ((IPEndPoint)probe.LocalEndpoint).Port;
      probe.Stop();

      return "http://127.0.0.1:" + port + "/errorvault/submit/";
    }

    private static HttpListener StartServer(string uri, List<string> bodies)
    {
      HttpListener listener;

      listener = new HttpListener();
      listener.Prefixes.Add(uri);
      listener.Start();

      // Serves requests on a background task until the listener stops; GetContext then throws
      // HttpListenerException, which ends the loop.
      Task.Run(() =>
      {
        while (listener.IsListening)
        {
          HttpListenerContext context;
          byte[] reply;

          try
          {
            context = listener.GetContext();
          }
          catch (HttpListenerException)
          {
            break;
          }

          using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
          {
            // The test thread reads the same list, so each add is made under its lock.
            lock (bodies)
            {
              bodies.Add(context.Request.HttpMethod + " " + reader.ReadToEnd());
            }
          }

          // The same fixed reply for every request, whatever the request body was.
          reply = Encoding.UTF8.GetBytes("{\"newEvent\":true,\"eventUri\":\"https://errors.example/projects/suite/events/7\",\"actions\":[{\"type\":\"visit\",\"description\":\"Read the article\",\"command\":\"https://errors.example/kb/1\"}]}");
          context.Response.ContentType = "application/json";
          context.Response.OutputStream.Write(reply, 0, reply.Length);
          context.Response.Close();
        }
      });

      return listener;
    }

    #endregion
  }
}
