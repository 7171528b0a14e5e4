/*
 * Asks a remote update service whether a newer release of a product exists and exposes the answer
 * as properties. CheckForUpdates downloads the response, writes it to an XML cache file in the
 * user settings folder and then parses it. Load parses that cached copy instead, so an earlier
 * result is available without a network call. Each parse sets either ErrorText or the update
 * fields, and any value a parse does not touch keeps what it held before.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Xml;
using Cyotek.Web;
using Cyotek.Xml;

namespace Cyotek.ApplicationServices
{
  public sealed class UpdateCheck
  {

    #region Constants

    private readonly string _fileName;

    #endregion

    #region Instance Fields

    private bool _betaRelease;

    private bool _checkForPreReleaseVersions;

    private string _errorText;

    private Uri _informationUri;

    private bool _isUpdateAvailable;

    private string _productCode;

    private Version _productVersion;

    private Version _updateVersion;

    #endregion

    #region Constructors

    /// <summary>
    /// Product code and version default to those reported for the entry assembly. The other
    /// constructor runs this one first and then overwrites both values.
    /// </summary>
    public UpdateCheck()
    {
      Assembly assembly;

      _fileName = Path.Combine(ApplicationEnvironment.UserSettingsFolder, "UpdateCheck.xml");

      assembly = Assembly.GetEntryAssembly();

      this.ProductVersion = AssemblyHelpers.GetProductVersion(assembly);
      this.ProductCode = AssemblyHelpers.GetProductCode(assembly);
    }

    public UpdateCheck(string productCode, Version productVersion)
      : this()
    {
      this.ProductCode = productCode;
      this.ProductVersion = productVersion;
    }

    #endregion

    #region Public Properties

    public bool BetaRelease
    {
      get { return _betaRelease; }
      private set { _betaRelease = value; }
    }

    public bool CheckForPreReleaseVersions
    {
      get { return _checkForPreReleaseVersions; }
      set { _checkForPreReleaseVersions = value; }
    }

    public string ErrorText
    {
      get { return _errorText; }
      private set { _errorText = value; }
    }

    public Uri InformationUri
    {
      get { return _informationUri; }
      private set { _informationUri = value; }
    }

    public bool IsUpdateAvailable
    {
      get { return _isUpdateAvailable; }
      private set { _isUpdateAvailable = value; }
    }

    public string ProductCode
    {
      get { return _productCode; }
      private set { _productCode = value; }
    }

    public Version ProductVersion
    {
      get { return _productVersion; }
      private set { _productVersion = value; }
    }

    public Version UpdateVersion
    {
      get { return _updateVersion; }
      private set { _updateVersion = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Download failures propagate to the caller, but cache write failures are swallowed. The
    /// response is cached before it is parsed, so even a document that fails to parse is stored.
    /// </summary>
    public void CheckForUpdates()
    {
      string uri;
      string xml;
      string text;

      uri = CyotekUri.GetAutomaticUpdateCheckUri(this.ProductCode, this.ProductVersion.ToString(), this.CheckForPreReleaseVersions);

      using (WebClient client = new WebClient())
      {
        text = client.DownloadString(uri);
      }

      xml = text;

      this.SaveCache(xml);
      this.PopulateFromXml(xml);
    }

    /// <summary>
    /// Does nothing if there is no cache file, and any read or parse error is ignored.
    /// </summary>
    public void Load()
    {
      if (File.Exists(_fileName))
      {
        try
        {
          this.PopulateFromXml(File.ReadAllText(_fileName));
        }
        catch
        {
          // Ignore any errors
        }
      }
    }

    #endregion

    #region Private Methods

    private void PopulateFromXml(string xml)
    {
      XmlDocument xmlDocument;
      XmlElement root;
      XmlNode result;

      xmlDocument = new XmlDocument();
      // A null resolver stops the parser from fetching external resources, such as DTDs referenced
      // by the response.
      xmlDocument.XmlResolver = null;

      xmlDocument.LoadXml(xml);

      root = xmlDocument.DocumentElement;
      result = root.SelectSingleNode("Result");

      if (result == null)
      {
        this.ErrorText = "Cannot find Result element in update document.";
      }
      else
      {
        XmlNode error;

        error = result.SelectSingleNode("Error");

        if (error != null)
        {
          this.ErrorText = error.AsString();
        }
        else
        {
          // Expects root/Result to hold either an Error element or IsUpdateAvailable.
          // InformationUri, Version and IsPreReleaseVersion are read only when an update is
          // available; otherwise UpdateVersion, InformationUri and BetaRelease keep their earlier
          // values.
          this.IsUpdateAvailable = result.SelectSingleNode("IsUpdateAvailable").AsBoolean();

          if (this.IsUpdateAvailable)
          {
            this.InformationUri = new Uri(result.SelectSingleNode("InformationUri").AsString());
            this.UpdateVersion = new System.Version(result.SelectSingleNode("Version").AsString());
            this.BetaRelease = result.SelectSingleNode("IsPreReleaseVersion").AsBoolean();
          }
        }
      }
    }

    private void SaveCache(string xml)
    {
      try
      {
        File.WriteAllText(_fileName, xml);
      }
      catch
      {
        // Ignore any errors

      }
    }

    #endregion

  }
}
