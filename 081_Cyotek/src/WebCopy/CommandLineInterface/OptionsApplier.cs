/*
 * Copies command line options onto an HTTP client and onto a WebCopy project. ConfigureHttpClient
 * sets the user agent, proxy and cookies on a client for one URI. ApplyOptionsToProject overrides
 * project settings only for options that were actually given, so values the project already holds
 * stay in place. GetSaveFolder turns the output option into an absolute folder path.
 */
using System;
using System.Collections.Generic;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler;
using IO = Cyotek.IO;

namespace Cyotek.WebCopy.CommandLineInterface
{
  internal static class OptionsApplier
  {
    #region Public Methods

    /// <summary>
    /// Configures the specified instance using the specified parameters.
    /// </summary>
    public static void ConfigureHttpClient(HttpClient client, Uri uri, ICommandLineOptions options)
    {
      if (!string.IsNullOrWhiteSpace(options.UserAgent))
      {
        client.UserAgent = options.UserAgent;
      }
      // The block is entered when any proxy value is non-empty, but each field is copied only when
      // it is not whitespace, so a proxy of "  " still replaces client.Proxy with a new
      // ProxySettings whose fields are left unset.
      if (!string.IsNullOrEmpty(options.ProxyServer) || !string.IsNullOrEmpty(options.ProxyUserName) || !string.IsNullOrEmpty(options.ProxyPassword))
      {
        ProxySettings proxySettings = new ProxySettings();
        if (!string.IsNullOrWhiteSpace(options.ProxyServer))
        {
          proxySettings.Address = options.ProxyServer;
        }
        if (!string.IsNullOrWhiteSpace(options.ProxyUserName))
        {
          proxySettings.UserName = options.ProxyUserName;
        }
        if (!string.IsNullOrWhiteSpace(options.ProxyPassword))
        {
          proxySettings.Password = options.ProxyPassword;
        }
        client.Proxy = proxySettings;
      }
      if (options.Cookies != null)
      {
        // The whole cookie array is passed to LoadCookies for this URI, wrapped in a
        // FilterCollection.
        WebCrawler.LoadCookies(client.CookieContainer, uri, new FilterCollection(options.Cookies));
      }
    }

    /// <summary>
    /// Configures the specified project using the specified parameters.
    /// </summary>
    public static void ApplyOptionsToProject(WebCopyProject project, ICommandLineOptions options)
    {
      // Only an http or https address becomes the crawl URI, and any other value in FileName
      // leaves project.Uri unchanged.
      if (UriHelpers.IsHttpOrHttps(options.FileName))
      {
        project.Uri = options.FileName;
      }
      if (!string.IsNullOrEmpty(options.OutputFileName))
      {
        project.SaveFolder = GetSaveFolder(options.OutputFileName);
      }
      // A null option means the switch was not given, so the project's existing value is kept; the
      // same pattern repeats for the other nullable flags.
      bool? flag = options.DisableUriRemapping;
      if (flag.HasValue)
      {
        flag = options.DisableUriRemapping;
        project.DisableUriRemapping = flag.Value;
      }
      flag = options.EmptyOutputFolder;
      if (flag.HasValue)
      {
        flag = options.EmptyOutputFolder;
        project.EmptySaveFolderBeforeCrawl = flag.Value;
      }
      flag = options.UseHeaderChecking;
      if (flag.HasValue)
      {
        flag = options.UseHeaderChecking;
        project.UseHeaderChecking = flag.Value;
      }
      if (!string.IsNullOrWhiteSpace(options.UserAgent))
      {
        project.UserAgent = options.UserAgent;
      }
      // Zero, the enum's default value, is treated as no mode being given.
      if (options.CrawlMode != 0)
      {
        project.CrawlMode = options.CrawlMode;
      }
      if (options.MaxRedirect > 0)
      {
        project.MaximumRedirectChainLinks = options.MaxRedirect;
      }
      // This switch can only turn flattening on, and its absence never turns it off.
      if (options.NoDirectories)
      {
        project.FlattenWebsiteDirectories = true;
      }
      if (options.Headers != null)
      {
        // Headers are appended, so any already in the project remain.
        project.CustomHeaders.AddRange(options.Headers);
      }
      if (!string.IsNullOrWhiteSpace(options.ProxyServer))
      {
        project.Proxy.Address = options.ProxyServer;
      }
      if (!string.IsNullOrWhiteSpace(options.ProxyUserName))
      {
        project.Proxy.UserName = options.ProxyUserName;
      }
      if (!string.IsNullOrWhiteSpace(options.ProxyPassword))
      {
        project.Proxy.Password = options.ProxyPassword;
      }
      if (!string.IsNullOrWhiteSpace(options.InputFile))
      {
        // Giving an input file switches the extra URI source to that file.
        project.AdditionalUriSource = UriListSource.File;
        project.AdditionalUriSourceFile = options.InputFile;
      }
      flag = options.DiscardSessionCookies;
      if (flag.HasValue)
      {
        flag = options.DiscardSessionCookies;
        project.DiscardSessionCookies = flag.Value;
      }
      if (options.Cookies != null)
      {
        string[] cookies = options.Cookies;
        for (int i = 0, count = cookies.Length; i < count; i++)
        {
          string cookie;
          cookie = cookies[i];
          // Entries without '=' are skipped, as are entries naming an existing file; for example,
          // session=abc is added unless a file by that exact name exists.
          if (cookie.IndexOf('=') == -1)
          {
            continue;
          }
          if (!IO.File.Exists(cookie))
          {
            project.Cookies.Add(cookie);
          }
        }
      }
      if (!string.IsNullOrEmpty(options.CookieJarOutputFile))
      {
        project.CookieJarOutputFileName = options.CookieJarOutputFile;
      }
    }

    /// <summary>
    /// Gets the save folder.
    /// </summary>
    private static string GetSaveFolder(string path)
    {
      string result;
      if (!string.IsNullOrEmpty(path))
      {
        // A relative path such as out is resolved against the current working directory.
        result = IO.Path.GetAbsolutePath(Environment.CurrentDirectory, path);
      }
      else
      {
        result = Environment.CurrentDirectory;
      }
      return result;
    }

    #endregion Public Methods
  }
}
