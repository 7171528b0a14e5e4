/*
 * Builds the web addresses an application opens for update checks, help, support, donations,
 * history and similar pages. Each parameterless overload reads the product code and version from
 * the entry assembly through AssemblyHelpers, then delegates to an explicit overload. That
 * overload concatenates them onto either the main base address or the short-link base. Values are
 * inserted without URL encoding, so they appear in the result exactly as given.
 */
using System.Linq;
using System.Reflection;

namespace Cyotek.Web
{
  public static class CyotekUri
  {
    #region Constants

    /// <summary>
    /// Ends with a slash, so paths are appended to it directly.
    /// </summary>
    public const string BaseUri = @"https://www.vendor-site.example/";

    private const string _bitLyBaseUri = @"https://go.vendor-site.example/";

    /// <summary>
    /// Query prefix that GetUpdateUrl places right after the short-link base.
    /// </summary>
    private const string _downloadsList = @"?id=";

    #endregion

    #region Methods

    public static string GetAutomaticUpdateCheckUri(bool includePreReleaseVersions)
    {
      Assembly assembly;
      string productCode;
      string version;

      // GetEntryAssembly returns the executable that started the process, not the library making
      // this call.
      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetAutomaticUpdateCheckUri(productCode, version, includePreReleaseVersions);
    }

    public static string GetAutomaticUpdateCheckUri(string productCode, string version, bool includePreReleaseVersions)
    {
      return string.Format("{0}updates/{1}/{2}/?useqs=true&prerelease={3}", CyotekUri.BaseUri, productCode, version, includePreReleaseVersions ? "true" : "false");
    }

    public static string GetClientUpdateCheckUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetClientUpdateCheckUri(productCode, version);
    }

    public static string GetClientUpdateCheckUri(string productCode, string version)
    {
      return CyotekUri.GetUpdateUrl(@"update", productCode, version);
    }

    public static string GetCreateIssueUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetCreateIssueUri(productCode, version);
    }

    public static string GetCreateIssueUri(string productCode, string version)
    {
      // Product code and suffix are joined with no separator, so "abc" gives the path "abcissues".
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"issues"), version);
    }

    public static string GetDonateUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetDonateUri(productCode, version);
    }

    public static string GetDonateUri(string productCode, string version)
    {
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"donate"), version);
    }

    public static string GetErrorVaultSubmissionUri()
    {
      return CyotekUri.BaseUri + @"errorvault/submit/";
    }

    public static string GetForumUri()
    {
      return CyotekUri.GetGoUrl(@"forum");
    }

    public static string GetGoUrl(string keyword)
    {
      // The keyword follows a "#", e.g. "forum" gives the short-link base plus "#forum".
      return CyotekUri._bitLyBaseUri + @"#" + keyword;
    }

    public static string GetKbUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetKbUri(productCode, version);
    }

    public static string GetKbUri(string productCode, string version)
    {
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"kb"), version);
    }

    public static string GetPrivacyPolicyUri()
    {
      return CyotekUri.GetGoUrl(@"privacy");
    }

    public static string GetProductHelpUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString(2);

      return CyotekUri.GetProductHelpUri(productCode, version);
    }

    public static string GetProductHelpUri(string productCode)
    {
      // Takes the version from the parameterless GetProductVersion instead of the entry assembly
      // lookup.
      return CyotekUri.GetProductHelpUri(productCode, AssemblyHelpers.GetProductVersion().ToString(2));
    }

    public static string GetProductHelpUri(string productCode, string version)
    {
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"help"), version);
    }

    public static string GetProductHelpUri(string productCode, string version, string topic)
    {
      // The topic is appended after the version fragment, so "abc", "1.2" and "intro" give the
      // base plus "abchelp#v1.2&page=intro".
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"help"), version) + @"&page=" + topic;
    }

    public static string GetProductUri()
    {
      return CyotekUri.GetProductUri(AssemblyHelpers.GetProductCode());
    }
    public static string GetProductUri(string productCode)
    {
      // e.g. "abc" gives the keyword "abc--product-home".
      return GetGoUrl(productCode + "--product-home");
    }

    public static string GetRevisionHistoryUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetRevisionHistoryUri(productCode, version);
    }

    public static string GetRevisionHistoryUri(string productCode, string version)
    {
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"history"), version);
    }

    public static string GetSupportUri()
    {
      Assembly assembly;
      string productCode;
      string version;

      assembly = Assembly.GetEntryAssembly();
      productCode = AssemblyHelpers.GetProductCode(assembly);
      version = AssemblyHelpers.GetProductVersion(assembly).ToString();

      return CyotekUri.GetSupportUri(productCode, version);
    }

    public static string GetSupportUri(string productCode, string version)
    {
      return CyotekUri.GetProductVersionUri(string.Concat(productCode, @"support"), version);
    }

    private static string GetUpdateUrl(string keyword, string productCode, string version)
    {
      // Joins the short-link base, query prefix, keyword, product code and version in this fixed
      // order.
      return CyotekUri._bitLyBaseUri + CyotekUri._downloadsList + keyword + @"&prerelease=" + productCode + @"&version=" + version;
    }

    private static string GetProductVersionUri(string uri, string version)
    {
      return CyotekUri.BaseUri + uri + @"#v" + version;
    }

    #endregion
  }

}
