/*
 * Lists the cookies a CookieContainer holds by reading its non-public fields through reflection:
 * GetAll walks a table of hosts, then each host's paths, and asks the container for the cookies of
 * URIs built from each host and path, which AddUriCookies merges into one list without duplicates.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;
using System.Net;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides extended functionality for the <see cref="CookieContainer"/> class.
  /// </summary>
  public static class CookieContainerExtensions
  {
    #region Methods

    private static void AddHostCookies(List<Cookie> results, CookieContainer container, string host)
    {
      // Queries two URIs that differ only in the strings wrapped around host, so cookies for both
      // are gathered.
      AddUriCookies(results, container, new Uri(global::ResourceStrings.ait(13773) + host + global::ResourceStrings.ait(13756)));
      AddUriCookies(results, container, new Uri(global::ResourceStrings.ait(13754) + host + global::ResourceStrings.ait(13756)));
    }

    private static void AddUriCookies(List<Cookie> results, CookieContainer container, Uri uri)
    {
      CookieCollection cookies = container.GetCookies(uri);
      if (cookies != null && cookies.Count > 0)
      {
        for (int i = 0; i < cookies.Count; i++)
        {
          CookieMatcher matcher = new CookieMatcher();
          matcher.cookie = cookies[i];
          // Matches on domain and name, ignoring case, so the first cookie seen wins and a
          // same-named cookie on another path is dropped.
          if (results.Find(new Predicate<Cookie>(matcher.Matches)) == null)
          {
            results.Add(matcher.cookie);
          }
        }
      }
    }

    /// <summary>
    /// Gets all hosts and cookies set for the specified container.
    /// </summary>
    /// <param name="cookies">The cookies to process.</param>
    /// <returns>The hosts and cookies, or <see langword="null"/> if all fails.</returns>
    public static List<Cookie> GetAll(this CookieContainer cookies)
    {
      List<Cookie> results = new List<Cookie>();
      try
      {
        Hashtable domainTable = (Hashtable)cookies.GetType().InvokeMember(global::ResourceStrings.ait(13323), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, cookies, null);
        foreach (object key in domainTable.Keys)
        {
          string host = (string)key;
          // An empty key would throw here, which the catch turns into a null result.
          if (host[0] == '.')
          {
            host = host.Substring(1);
          }
          SortedList pathList = (SortedList)domainTable[key].GetType().InvokeMember(global::ResourceStrings.ait(14309), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField, null, domainTable[key], null);
          foreach (object path in pathList.Keys)
          {
            AddHostCookies(results, cookies, host + (string)path);
          }
        }
      }
      catch
      {
        // Any failure, such as a missing field, a failed cast or a malformed URI, discards partial
        // results.
        results = null;
      }
      return results;
    }
    #endregion

    /// <summary>
    /// Holds the cookie under test so Matches can serve as the predicate for List.Find.
    /// </summary>
    private sealed class CookieMatcher
    {
      public Cookie cookie;

      internal bool Matches(Cookie other)
      {
        return string.Equals(other.Domain, cookie.Domain, StringComparison.OrdinalIgnoreCase) && string.Equals(other.Name, cookie.Name, StringComparison.OrdinalIgnoreCase);
      }
    }
  }
}
