/*
 * Normalises and classifies MIME types for the crawler. MIME types are mapped to file extensions
 * through a shared MimeDatabase that is loaded from Mime.dat on demand, and extensions are mapped
 * to MIME or perceived types by reading the Windows registry under HKEY_CLASSES_ROOT.
 * GetPerceivedType chains the two: MIME type to default extension, then extension to the
 * registry's PerceivedType value. Registry lookup failures produce null rather than exceptions.
 */
namespace Cyotek.Web.Crawler
{
  using System;
  using System.IO;
  using Microsoft.Win32;

  public static class MimeHelpers
  {
    #region Constants

    /// <summary>
    /// An arbitrary data MIME type, which serves as a fallback for cases where the type is
    /// unknown.
    /// </summary>
    public const string ArbitraryBinaryData = "application/octet-stream";

    /// <summary>The CSS content type</summary>
    public const string CssContentType = "text/css";

    /// <summary>The HTML content type</summary>
    public const string HtmlContentType = "text/html";

    /// <summary>The PNG content type</summary>
    public const string PngContentType = "image/png";

    /// <summary>The PDF content type</summary>
    public const string PdfContentType = "application/pdf";

    /// <summary>The RSS content type</summary>
    public const string RssContentType = "application/rss+xml";

    /// <summary>The plain text content type</summary>
    public const string TextContentType = "text/plain";

    /// <summary>The URL encoded form data content type</summary>
    public const string UrlEncodedFormData = @"application/x-www-form-urlencoded";

    #endregion

    #region Fields

    /// <summary>
    /// Created once in the static constructor and shared by all callers; it stays empty until a
    /// GetDefaultExtension call loads it.
    /// </summary>
    private static readonly MimeDatabase _mimeTypes;

    #endregion

    #region Constructors

    static MimeHelpers()
    {
      _mimeTypes = new MimeDatabase();
    }

    #endregion

    #region Properties

    public static string DefaultDatabaseFileName
    {
      get { return Path.Combine(ApplicationEnvironment.CommonSettingsFolder, "Mime.dat"); }
    }

    internal static MimeDatabase Database
    {
      get { return _mimeTypes; }
    }

    #endregion

    #region Public Methods

    public static string GetDefaultExtension(string mimeType)
    {
      return GetDefaultExtension(mimeType, null);
    }

    public static string GetDefaultExtension(string mimeType, string existingExtension)
    {
      // The file is loaded only while the database is empty; a missing file leaves it empty and
      // load errors are ignored, so an empty database is tried again on the next call.
      if (_mimeTypes.Count == 0)
      {
        string dataFile;

        dataFile = DefaultDatabaseFileName;

        if (File.Exists(dataFile))
        {
          try
          {
            _mimeTypes.Load(dataFile);
          }
          catch
          {
            // punt
          }
        }
      }

      return _mimeTypes.GetDefaultExtension(mimeType, existingExtension);
    }

    public static string GetMimeType(string contentType)
    {
      string result;


      if (!string.IsNullOrEmpty(contentType))
      {
        int index;


        // Parameters after the first semicolon are dropped, then the result is lowercased and
        // trimmed: "Text/HTML; charset=utf-8" becomes "text/html", and null or empty input gives
        // an empty string.
        index = contentType.IndexOf(';');
        result = index == -1 ? contentType : contentType.Substring(0, index);
      }
      else
      {
        result = string.Empty;
      }

      return result.ToLowerInvariant().Trim();
    }

    public static string GetMimeTypeFromExtension(string extension)
    {
      try
      {
        // A leading dot is added because extension keys under HKEY_CLASSES_ROOT start with one, so
        // "png" becomes ".png".
        if (!extension.StartsWith('.'))
        {
          extension = @"." + extension;
        }

        using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(extension, false))
        {
          object ext;


          // A missing key or a missing Content Type value yields null; any exception, including
          // one from a null extension, is caught and also returns null.
          ext = registryKey?.GetValue("Content Type", null);

          return ext?.ToString();
        }
      }
      catch
      {
        return null;
      }
    }

    public static string GetPerceivedType(string mimeType)
    {
      string result;


      if (!string.IsNullOrEmpty(mimeType))
      {
        string extension;


        extension = GetDefaultExtension(mimeType);
        // With no known default extension the registry is not consulted and the result is null.
        result = string.IsNullOrEmpty(extension) ? null : GetPerceivedTypeByExtension(extension);
      }
      else
      {
        result = null;
      }

      return result;
    }

    public static string GetPerceivedTypeByExtension(string extension)
    {
      string result;

      if (!string.IsNullOrEmpty(extension))
      {
        try
        {
          // Unlike GetMimeTypeFromExtension, the extension is used exactly as given, so it needs
          // its leading dot to match a registry key.
          using (RegistryKey registryKey = Registry.ClassesRoot.OpenSubKey(extension, false))
          {
            object ext;

            ext = registryKey?.GetValue("PerceivedType", null);

            result = ext?.ToString();
          }
        }
        catch
        {
          result = null;
        }
      }
      else
      {
        result = null;
      }

      return result;
    }

    /// <summary>
    /// These checks compare the whole string, so a content type with parameters such as "text/css;
    /// charset=utf-8" only matches after it has gone through GetMimeType.
    /// </summary>
    public static bool IsCss(string value)
    {
      return string.Equals(value, CssContentType, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsHtml(string value)
    {
      return string.Equals(value, HtmlContentType, StringComparison.OrdinalIgnoreCase);
    }

    public static bool IsHtmlOrCss(string value)
    {
      return string.Equals(value, HtmlContentType, StringComparison.OrdinalIgnoreCase) || string.Equals(value, CssContentType, StringComparison.OrdinalIgnoreCase);
    }

    #endregion
  }
}
