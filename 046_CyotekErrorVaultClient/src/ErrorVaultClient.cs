using System;
using System.IO;
using System.Net;
using System.Text;
using Cyotek.ErrorVault.Client.Serialization;

namespace Cyotek.ErrorVault.Client
{
  /// <summary>
  /// Posts report packets as JSON to the configured server and reads back the server's
  /// <see cref="EventActionResult"/>. When local reports are allowed, a packet that cannot be
  /// delivered is kept in a folder and sent again by <see cref="SendLocalReports"/>.
  /// </summary>
  public class ErrorVaultClient
  {
    #region Fields

    private readonly ErrorVaultConfiguration _configuration;

    #endregion

    #region Constructors

    public ErrorVaultClient()
      : this(new ErrorVaultConfiguration())
    {
    }

    public ErrorVaultClient(ErrorVaultConfiguration configuration)
    {
      _configuration = configuration;
    }

    #endregion

    #region Properties

    private static string LocalReportsPath
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cyotek", "ErrorVault", "Reports"); }
    }

    #endregion

    #region Methods

    public EventActionResult Send(Exception exception)
    {
      return this.Send(new VaultPacketFactory().Create(exception));
    }

    /// <summary>
    /// Returns null when the server cannot be reached and the packet was kept locally.
    /// </summary>
    public EventActionResult Send(VaultPacket packet)
    {
      string json;

      json = packet.ToString(false);

      try
      {
        return this.Post(json);
      }
      catch (WebException) when (_configuration.AllowLocalReports)
      {
        Directory.CreateDirectory(LocalReportsPath);
        File.WriteAllText(Path.Combine(LocalReportsPath, Guid.NewGuid().ToString("N") + ".json"), json, Encoding.UTF8);

        return null;
      }
    }

    /// <summary>
    /// Sends each kept report; a report is deleted once the server has accepted it, and sending
    /// stops at the first failure so the rest wait for the next try.
    /// </summary>
    public void SendLocalReports()
    {
      if (Directory.Exists(LocalReportsPath))
      {
        foreach (string fileName in Directory.GetFiles(LocalReportsPath, "*.json"))
        {
          this.Post(File.ReadAllText(fileName, Encoding.UTF8));
          File.Delete(fileName);
        }
      }
    }

    private EventActionResult Post(string json)
    {
      HttpWebRequest request;
      byte[] body;

      if (string.IsNullOrEmpty(_configuration.ServerUri))
      {
        throw new WebException("No error reporting server is configured.");
      }

      body = Encoding.UTF8.GetBytes(json);
      request = (HttpWebRequest)WebRequest.Create(_configuration.ServerUri);
      request.Method = "POST";
      request.ContentType = "application/json; charset=utf-8";
      request.ContentLength = body.Length;

      using (Stream stream = request.GetRequestStream())
      {
        stream.Write(body, 0, body.Length);
      }

      using (WebResponse response = request.GetResponse())
      using (Stream stream = response.GetResponseStream())
      {
        return JsonHelper.Read<EventActionResult>(stream);
      }
    }

    #endregion
  }
}
