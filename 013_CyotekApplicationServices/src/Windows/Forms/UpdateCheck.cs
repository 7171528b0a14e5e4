/*
 * Asks a remote service whether a newer release of a product exists and exposes the answer through
 * properties with protected setters. Callers set ProductCode, ProductVersion and optionally
 * CheckForPreReleaseVersions, then call CheckForUpdates. That method downloads an XML response
 * synchronously and parses it into IsUpdateAvailable, UpdateVersion, InformationUri, BetaRelease
 * or ErrorText.
 */
using System;
using System.Net;
using System.Xml;
using Cyotek.Web;
using Cyotek.Xml;
using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class UpdateCheck
  {
    #region Instance Fields

    private bool _betaRelease;
    private bool _checkForPreReleases;
    private string _errorText;
    private Uri _informationUri;
    private bool _isUpdateAvailable;
    private string _productCode;
    private Version _productVersion;
    private Version _updateVersion;

    #endregion

    #region Public Constructors

    public UpdateCheck()
    {
      this.ProductCode = AssemblyHelpers.GetProductCode();
      this.ProductVersion = AssemblyHelpers.GetProductVersion();
    }

    /// <summary>
    /// this() first fills both values from the assembly, then the arguments overwrite them.
    /// </summary>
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
      protected set { _betaRelease = value; }
    }

    public bool CheckForPreReleaseVersions
    {
      get { return _checkForPreReleases; }
      set { _checkForPreReleases = value; }
    }

    public string ErrorText
    {
      get { return _errorText; }
      protected set { _errorText = value; }
    }

    public Uri InformationUri
    {
      get { return _informationUri; }
      protected set { _informationUri = value; }
    }

    public bool IsUpdateAvailable
    {
      get { return _isUpdateAvailable; }
      protected set { _isUpdateAvailable = value; }
    }

    public string ProductCode
    {
      get { return _productCode; }
      set { _productCode = value; }
    }

    public Version ProductVersion
    {
      get { return _productVersion; }
      set { _productVersion = value; }
    }

    public Version UpdateVersion
    {
      get { return _updateVersion; }
      protected set { _updateVersion = value; }
    }

    #endregion
    #region Public Methods

    public void CheckForUpdates()
    {
      string source;
      string xml;

      // The query address is built from the code, the version's string form and the pre-release
      // flag; a null ProductVersion throws here.
      source = CyotekUri.GetAutomaticUpdateCheckUri(this.ProductCode, this.ProductVersion.ToString(), this.CheckForPreReleaseVersions);

      using (WebClient client = new WebClient())
      {
        // Blocks until the download finishes, and network failures from WebClient propagate to the
        // caller uncaught.
        xml = client.DownloadString(source);
      }

      XmlDocument document = new XmlDocument();
      // With no resolver, LoadXml does not fetch external DTDs or entities that the response may
      // reference.
      document.XmlResolver = null;

      document.LoadXml(xml);

      XmlNode root = document.DocumentElement;
      XmlNode errorNode = root != null ? root.SelectSingleNode("/response/error") : null;

      if (root == null)
      {
        this.ErrorText = "Unable to download product information";
      }
      else if (errorNode != null)
      {
        this.ErrorText = errorNode.AsString();
      }
      else
      {
        // Version, address and beta flag are read only when an update is reported, otherwise they
        // keep their earlier values. new Version and new Uri throw on text that is not a valid
        // version or absolute URI.
        this.IsUpdateAvailable = root.SelectSingleNode("/response/update-available").AsBoolean();
        if (this.IsUpdateAvailable)
        {
          this.UpdateVersion = new Version(root.SelectSingleNode("/response/latest-version").AsString());
          this.InformationUri = new Uri(root.SelectSingleNode("/response/information-uri").AsString());
          this.BetaRelease = root.SelectSingleNode("/response/beta").AsBoolean();
        }
      }
    }

    #endregion
  }

}
