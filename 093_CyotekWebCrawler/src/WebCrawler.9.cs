/*
 * Gathers several crawler steps that share the project settings, the running byte total and the
 * analytics counters. GetSkipReason decides whether a link is skipped, redirected to HTTPS,
 * excluded or fetched, and WriteLinkMapFile lists the files saved by the current scan.
 * InitializeCounters must run before the Record methods count anything per category, because they
 * only reach a counter it has created, and it creates none when no journal is current. Before
 * creating the counters it also records the project version, its settings and which rule options
 * and components are in use, to the same journal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Cyotek.Analytics.Client;
using System.Net;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public partial class WebCrawler : IDisposable
  {
    #region Methods

    /// <summary>
    /// Passes every entry of the project's link map, in map order, to ApplyLinkComponent.
    /// </summary>
    private void ProcessLinkMap()
    {
      foreach (LinkInfo linkInfo in this.project.LinkMap)
      {
        this.ApplyLinkComponent(linkInfo);
      }
    }

    /// <summary>
    /// Runs the checks in a fixed order and stops at the first one that gives a reason: the
    /// URI-based overload, then forced HTTPS, then exclusions, then a fetch. When checkContent is
    /// false and no earlier check applies, the link is not fetched and the result stays None.
    /// </summary>
    private SkipReason GetSkipReason(UriInfo uriInfo, LinkInfo linkInfo, bool checkContent, bool ignoreExclusions)
    {
      SkipReason result;

      // This URI-only overload runs first, so a link it rejects is never redirected, tested for
      // exclusion or downloaded.
      result = this.GetSkipReason(uriInfo.Uri, linkInfo);

      if (result == SkipReason.None)
      {
        // Upgrading to HTTPS is tested before exclusions, so a link that must switch scheme
        // becomes a redirect even if its HTTP form would be excluded.
        if (this.ShouldEnforceHttps(uriInfo))
        {
          result = SkipReason.Redirect;
          linkInfo.RedirectsTo = linkInfo.Owner[new UriBuilder(uriInfo.Uri)
          {
            Scheme = Uri.UriSchemeHttps
          }.Uri];
        }
        else if (this.IsExcludedUri(uriInfo, linkInfo))
        {
          result = SkipReason.Excluded;
        }
        else if (checkContent)
        {
          // The fetch itself decides the final reason, and ignoreExclusions is passed on to it
          // unchanged.
          result = this.FetchLink(uriInfo, linkInfo, ignoreExclusions);
        }
      }

      return result;
    }

    /// <summary>
    /// Writes the list file into the cache folder, creating the folder if it is missing and
    /// overwriting any earlier file of the same name.
    /// </summary>
    private void WriteLinkMapFile()
    {
      string cachePath;
      string fileName;
      DirectoryInfo directoryInfo;
      Stream stream;

      cachePath = this.CachePath;
      fileName = Path.Combine(cachePath, Resources.FileListFileName);
      directoryInfo = Directory.CreateDirectory(cachePath);
      stream = File.Create(fileName);

      // Disposing the writer also disposes the stream from File.Create, so the file is flushed and
      // closed on exit.
      using (TextWriter writer = new StreamWriter(stream))
      {
        foreach (LinkInfo linkInfo in this.project.LinkMap)
        {
          // Lists only links from the current scan whose local file name is set and still exists
          // on disk. Links from older scans, and links whose download left no file, are left out.
          if (linkInfo.ScanIndex == this.project.ScanIndex && !string.IsNullOrEmpty(linkInfo.LocalFileName) && File.Exists(linkInfo.LocalFileName))
          {
            writer.WriteLine(this.BuildLogMessage(linkInfo));
            // Each entry is followed by an empty line that separates it from the next.
            writer.WriteLine();
          }
        }
      }
    }

    /// <summary>
    /// Adds size to the running total whether or not a journal is active. The per-type byte counter
    /// is updated only when InitializeCounters created it.
    /// </summary>
    private void RecordBytes(string fileName, long size)
    {
      this.totalBytes += size;

      if (this.contentTypeByteCounter != null)
      {
        // The category is the MIME type looked up from the file name, and an empty or null name is
        // counted under "Unknown".
        this.contentTypeByteCounter.Increment(string.IsNullOrEmpty(fileName) ? "Unknown" : MimeHelpers.GetMimeType(fileName), size);
      }
    }

    /// <summary>
    /// Without a current journal nothing here runs, so the counter fields are not assigned and the
    /// Record methods skip their per-category counts.
    /// </summary>
    private void InitializeCounters()
    {
      Journal currentJournal;

      currentJournal = Journal.Current;

      if (currentJournal != null)
      {
        MetricsContext context;

        context = currentJournal;

        // Records the project version, then the settings and the rules that are in use, before any
        // request is counted.
        context.Gauge("Project_Version", this.project.Version);

        this.AddSettingsKeys(context.KeyList("Settings"));
        // Rule options and rule components go into separate key lists so the two enums can be told
        // apart.
        this.AddRuleKeys(context.KeyList("RuleOptions"), context.KeyList("RuleComponents"));

        // network metrics
        this.analyticsCounter = context.Counter("Network_HttpRequests", Unit.Requests);
        this.analyzeAnalyticsCounter = context.Counter("Network_FilesDownloaded", Unit.Requests);
        this.pageAnalyticsCounter = context.Counter("Network_HttpStatus_2XX", Unit.Results);
        this.contentTypeByteCounter = context.Counter("Network_BytesDownloaded", Unit.Bytes);
      }
    }

    /// <summary>
    /// For each named value of enum T1, records whether any item's value from func shares at least
    /// one bit with it. For example, with flags A = 1 and B = 2, rules whose options are 1 and 3
    /// mark both A and B. A member whose value is 0 can never match, and an empty list marks
    /// nothing.
    /// </summary>
    private void AddEnumKeys<T0, T1>(KeyList group, IList<T0> enums, Func<T0, T1> func)
      where T1 : struct
    {
      bool[] hadChanges;
      Array allValues;
      string[] allNames;
      int i;
      int j;

      // Enum.GetNames and Enum.GetValues return their entries in the same order, so index i refers
      // to the same member in both arrays.
      allNames = Enum.GetNames(typeof(T1));
      allValues = Enum.GetValues(typeof(T1));
      hadChanges = new bool[allNames.Length];
      for (i = 0; i < allNames.Length; i++)
      {
        for (j = 0; j < enums.Count; j++)
        {
          // Both sides are unboxed as int, so T1 must be an enum whose underlying type is int. Any
          // other underlying type throws InvalidCastException here.
          if (((int)(object)func(enums[j]) & (int)allValues.GetValue(i)) != 0)
          {
            hadChanges[i] = true;

            // One matching item is enough to mark a member, so the rest of the list is not
            // checked.
            break;
          }
        }
      }

      for (i = 0; i < allNames.Length; i++)
      {
        // Each member name is passed with its flag, including unmatched ones, and AddIf decides
        // what is added.
        AnalyticsHelper.AddIf(group, allNames[i], hadChanges[i]);
      }
    }

    private void AddRuleKeys(KeyList rulesGroup, KeyList rulesComponentsGroup)
    {
      // The same rule list is scanned twice, once for the Options flags and once for the Component
      // flags.
      this.AddEnumKeys<Rule, RuleOption>(rulesGroup, this.project.Rules, r => r.Options);
      this.AddEnumKeys<Rule, RuleComponent>(rulesComponentsGroup, this.project.Rules, r => r.Component);
    }

    /// <summary>
    /// Counts one item under the MIME type looked up from the given file name, or under "Unknown"
    /// when the name is null or empty. Nothing is counted unless InitializeCounters created the
    /// counter.
    /// </summary>
    private void RecordContentType(string fileName)
    {
      if (this.analyzeAnalyticsCounter != null)
      {
        this.analyzeAnalyticsCounter.Increment(string.IsNullOrEmpty(fileName) ? "Unknown" : MimeHelpers.GetMimeType(fileName));
      }
    }

    [Obsolete(message: "Do not use.", error: true)]
    private void RecordResponse(IHttpResponse response)
    {
      if (response != null)
      {
        this.RecordStatusCode(response.StatusCode);
        this.RecordContentType(response.ContentType);
      }
    }

    /// <summary>
    /// The key is the numeric code as text, so HttpStatusCode.NotFound is counted as "404". Nothing
    /// is counted unless InitializeCounters created the counter.
    /// </summary>
    private void RecordStatusCode(HttpStatusCode statusCode)
    {
      if (this.pageAnalyticsCounter != null)
      {
        this.pageAnalyticsCounter.Increment(((int)statusCode).ToString());
      }
    }

    /// <summary>
    /// Passes each project setting, under its own key, to an AnalyticsHelper method chosen by the
    /// kind of value it holds: a flag, a string, a collection, a number, a limit, an enum or a
    /// proxy.
    /// </summary>
    private void AddSettingsKeys(KeyList group)
    {
      AnalyticsHelper.AddIfNotEmpty(group, "Project_AcceptContentTypes", this.project.AcceptContentTypes);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_AcceptLanguage", this.project.AcceptLanguage);
      AnalyticsHelper.AddIfAny<string>(group, "Project_AdditionalHosts", this.project.AdditionalHosts);
      AnalyticsHelper.AddIfAny<Uri>(group, "Project_AdditionalRootUris", this.project.AdditionalRootUris);
      AnalyticsHelper.AddEnumFlags(group, "Project_AdditionalUriSource", this.project.AdditionalUriSource);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_AdditionalUriSourceFile", this.project.AdditionalUriSourceFile);
      AnalyticsHelper.AddIf(group, "Project_AlwaysRequestLatestVersion", this.project.AlwaysRequestLatestVersion);
      AnalyticsHelper.AddIfAny<AuthenticationCredential>(group, "Project_AuthenticationCredentials", this.project.AuthenticationCredentials);
      AnalyticsHelper.AddIfPositive(group, "Project_BufferSize", this.project.BufferSize);
      AnalyticsHelper.AddIfAny<int>(group, "Project_CancelationStatusCodes", this.project.CancelationStatusCodes);
      AnalyticsHelper.AddIf(group, "Project_ClearLinkMapBeforeAnalyze", this.project.ClearLinkMapBeforeAnalyze);
      AnalyticsHelper.AddEnumFlags(group, "Project_ContentEncoding", this.project.ContentEncoding);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_CookieJarInputFileName", this.project.CookieJarInputFileName);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_CookieJarOutputFileName", this.project.CookieJarOutputFileName);
      AnalyticsHelper.AddIfAny<string>(group, "Project_Cookies", this.project.Cookies);
      AnalyticsHelper.AddIf(group, "Project_CrawlAboveRoot", this.project.CrawlAboveRoot);
      AnalyticsHelper.AddEnumFlags(group, "Project_CrawlMode", this.project.CrawlMode);
      AnalyticsHelper.AddIf(group, "Project_CreateFolderForDomain", this.project.CreateFolderForDomain);
      AnalyticsHelper.AddIfAny<CustomHeader>(group, "Project_CustomHeaders", this.project.CustomHeaders);
      AnalyticsHelper.AddIfAny<string>(group, "Project_DefaultDocuments", this.project.DefaultDocuments);
      AnalyticsHelper.AddIf(group, "Project_DisableUriRemapping", this.project.DisableUriRemapping);
      AnalyticsHelper.AddIf(group, "Project_DiscardSessionCookies", this.project.DiscardSessionCookies);
      AnalyticsHelper.AddIfAny<string>(group, "Project_DomainAliases", this.project.DomainAliases);
      AnalyticsHelper.AddIf(group, "Project_DoNotAskForPasswords", this.project.DoNotAskForPasswords);
      AnalyticsHelper.AddEnumFlags(group, "Project_EmbeddedBrowserMode", this.project.EmbeddedBrowserMode);
      AnalyticsHelper.AddIf(group, "Project_EmptySaveFolderBeforeCrawl", this.project.EmptySaveFolderBeforeCrawl);
      AnalyticsHelper.AddIf(group, "Project_EnforceLimitChecks", this.project.EnforceLimitChecks);
      AnalyticsHelper.AddIfAny<string>(group, "Project_ExcludedContentTypes", this.project.ExcludedContentTypes);
      AnalyticsHelper.AddIf(group, "Project_ExtractDataUris", this.project.ExtractDataUris);
      AnalyticsHelper.AddIf(group, "Project_FlattenWebsiteDirectories", this.project.FlattenWebsiteDirectories);
      AnalyticsHelper.AddEnumFlags(group, "Project_FollowRedirects", this.project.FollowRedirects);
      AnalyticsHelper.AddEnumFlags(group, "Project_ForceHttps", this.project.ForceHttps);
      AnalyticsHelper.AddIfAny<string>(group, "Project_ForceHttpsDomains", this.project.ForceHttpsDomains);
      AnalyticsHelper.AddIfAny<Form>(group, "Project_Forms", this.project.Forms);
      AnalyticsHelper.AddIf(group, "Project_HonorCanonicalUris", this.project.HonorCanonicalUris);
      AnalyticsHelper.AddIfAny<string>(group, "Project_HtmlCrawlExpressions", this.project.HtmlCrawlExpressions);
      AnalyticsHelper.AddIf(group, "Project_IgnoreCase", this.project.IgnoreCase);
      AnalyticsHelper.AddIf(group, "Project_IgnoreSslErrors", this.project.IgnoreSslErrors);
      AnalyticsHelper.AddIf(group, "Project_IgnoreUnknownContentEncoding", this.project.IgnoreUnknownContentEncoding);
      AnalyticsHelper.AddIfAny<string>(group, "Project_IncludedContentTypes", this.project.IncludedContentTypes);
      AnalyticsHelper.AddEnumFlags(group, "Project_InclusionMode", this.project.InclusionMode);
      AnalyticsHelper.AddIf(group, "Project_KeepAlive", this.project.KeepAlive);
      AnalyticsHelper.AddIf(group, "Project_KeepOriginalExtension", this.project.KeepOriginalExtension);
      AnalyticsHelper.AddEnumFlags(group, "Project_LimitMode", this.project.LimitMode);
      AnalyticsHelper.AddIfAny<LinkInfo>(group, "Project_LinkMap", this.project.LinkMap);
      AnalyticsHelper.AddEnumFlags(group, "Project_MaxDepthBehavior", this.project.MaxDepthBehavior);
      AnalyticsHelper.AddIfLimitEnabled(group, "Project_MaximumDistance", this.project.MaximumDistance);
      AnalyticsHelper.AddIf(group, "Project_MaximumDistanceAppliesToAll", this.project.MaximumDistanceAppliesToAll);
      AnalyticsHelper.AddIfLimitEnabled(group, "Project_MaximumFiles", this.project.MaximumFiles);
      AnalyticsHelper.AddIfLimitEnabled(group, "Project_MaximumFileSize", this.project.MaximumFileSize);
      AnalyticsHelper.AddIfPositive(group, "Project_MaximumRedirectChainLinks", this.project.MaximumRedirectChainLinks);
      AnalyticsHelper.AddIfLimitEnabled(group, "Project_MinimumFileSize", this.project.MinimumFileSize);
      AnalyticsHelper.AddEnumFlags(group, "Project_OriginReport", this.project.OriginReport);
      AnalyticsHelper.AddEnumFlags(group, "Project_PrefixMode", this.project.PrefixMode);
      AnalyticsHelper.AddIfProxyUsed(group, "Project_Proxy", this.project.Proxy);
      AnalyticsHelper.AddIfAny<string>(group, "Project_RemapExclusions", this.project.RemapExclusions);
      AnalyticsHelper.AddEnumFlags(group, "Project_RemapExtensions", this.project.RemapExtensions);
      AnalyticsHelper.AddIf(group, "Project_RemoveEmptyPathSegments", this.project.RemoveEmptyPathSegments);
      AnalyticsHelper.AddIf(group, "Project_RemoveFragments", this.project.RemoveFragments);
      AnalyticsHelper.AddIfPositive(group, "Project_RequestsPerMinuteLimit", this.project.RequestsPerMinuteLimit);
      AnalyticsHelper.AddIfPositive(group, "Project_RequestsPerSecondLimit", this.project.RequestsPerSecondLimit);
      AnalyticsHelper.AddIfPositive(group, "Project_RequestTimeout", this.project.RequestTimeout);
      AnalyticsHelper.AddIfAny<Rule>(group, "Project_Rules", this.project.Rules);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_SaveFolder", this.project.SaveFolder);
      AnalyticsHelper.AddIf(group, "Project_SaveHeaders", this.project.SaveHeaders);
      AnalyticsHelper.AddIf(group, "Project_SaveLinkMap", this.project.SaveLinkMap);
      AnalyticsHelper.AddIfLimitEnabled(group, "Project_ScanDepth", this.project.ScanDepth);
      AnalyticsHelper.AddIfPositive(group, "Project_ScanIndex", this.project.ScanIndex);
      AnalyticsHelper.AddEnumFlags(group, "Project_SecurityProtocol", this.project.SecurityProtocol);
      AnalyticsHelper.AddIf(group, "Project_ShowExcludedItems", this.project.ShowExcludedItems);
      AnalyticsHelper.AddIf(group, "Project_StripQueryString", this.project.StripQueryString);
      AnalyticsHelper.AddIf(group, "Project_UpdateLocalTimestamps", this.project.UpdateLocalTimestamps);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_Uri", this.project.Uri);
      AnalyticsHelper.AddIfAny<StringTransform>(group, "Project_UriTransforms", this.project.UriTransforms);
      AnalyticsHelper.AddIf(group, "Project_UseAlternateDirectoryCharacter", this.project.UseAlternateDirectoryCharacter);
      AnalyticsHelper.AddIf(group, "Project_UseDefaultUserAgent", this.project.UseDefaultUserAgent);
      AnalyticsHelper.AddIf(group, "Project_UseExternalLogin", this.project.UseExternalLogin);
      AnalyticsHelper.AddIf(group, "Project_UseHeaderChecking", this.project.UseHeaderChecking);
      AnalyticsHelper.AddIf(group, "Project_UseQueryStringInLocalFileName", this.project.UseQueryStringInLocalFileName);
      AnalyticsHelper.AddIfNotEmpty(group, "Project_UserAgent", this.project.UserAgent);
      AnalyticsHelper.AddIfAny<KeyValuePair<string, string>>(group, "Project_UserData", this.project.UserData);
      AnalyticsHelper.AddIf(group, "Project_UseRecycleBin", this.project.UseRecycleBin);
    }

    /// <summary>
    /// The state object is cast straight to AsyncCompletedEventArgs, so passing any other type
    /// throws InvalidCastException instead of raising the completion event.
    /// </summary>
    private void HandleAnalyzeCompleted(object state)
    {
      this.OnAnalyzeAsyncCompleted((AsyncCompletedEventArgs)state);
    }

    #endregion Methods
  }
}
