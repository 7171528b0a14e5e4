/*
 * Reports whether a version is recorded under fixed registry keys, picking the 64-bit or 32-bit
 * key pair by operating system bitness. Each key is read and parsed by the private helper, which
 * reduces it to true or false.
 */
using System;

using Microsoft.Win32;

namespace Cyotek.Web.Crawler.Embedded
{
  public static class WebView2Install
  {

    #region Constants

    private const string _webView2ClientLocationMachineInstall64 =
      @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

    private const string _webView2ClientLocationMachineInstall86 =
      @"HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

    private const string _webView2ClientLocationUserInstall64 =
      @"HKEY_CURRENT_USER\Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

    private const string _webView2ClientLocationUserInstall86 =
      @"HKEY_CURRENT_USER\Software\Microsoft\EdgeUpdate\Clients\{F3017226-FE2A-4295-8BDF-00C3A9A7E4C5}";

    #endregion Constants

    #region Methods

    public static Boolean IsWebView2Installed()
    {
      // Because || short-circuits, the per-user key is read only when the machine-wide key yields
      // no usable version.
      return Environment.Is64BitOperatingSystem
        ? WebView2Version(_webView2ClientLocationMachineInstall64) ||
          WebView2Version(_webView2ClientLocationUserInstall64)
        : WebView2Version(_webView2ClientLocationMachineInstall86) ||
          WebView2Version(_webView2ClientLocationUserInstall86);
    }

    private static bool WebView2Version(string regKey)
    {
      string version;

      try
      {
        // Returns null when the key is absent, and also when the value is missing. The as cast
        // turns a non-string value into null.
        version = Registry.GetValue(regKey, "pv", null) as string;
      }
      catch
      {

        // Any exception from the registry read counts as no value instead of propagating.
        version = null;
      }

      return !String.IsNullOrEmpty(version) && Version.TryParse(version, out var wv) &&
             wv > new Version(0, 0, 0, 0);
    }

    #endregion Methods
  }
}
