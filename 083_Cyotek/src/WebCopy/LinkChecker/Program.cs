/*
 * Command-line link checker that crawls the site named by the first positional argument and prints
 * one status line per processed link. Afterwards it prints request, status and link totals,
 * optionally exports the link map to CSV, and returns an exit code. The static entry point sets up
 * settings and analytics, then ConsoleRunner.Run dispatches to the instance Main. HandleCrawled is
 * attached only around the Analyze call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyotek.Analytics.Client;
using Cyotek.CLI;
using Cyotek.WebCopy.Client;
using Cyotek.WebCopy.LinkChecker.Properties;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;

namespace Cyotek.WebCopy.LinkChecker
{
  internal sealed class LinkCheckerProgram : ConsoleRunner
  {
    #region Constructors

    public LinkCheckerProgram(IEnumerable<string> arguments)
      : base(arguments)
    {
    }

    #endregion

    #region Methods

    private static int Main(string[] args)
    {
      SettingsKey.DefaultSettings = new RegistrySettingsKey();

      AnalyticsBootstrap.InitializeFromEntryAssembly();

      LinkCheckerProgram application = new LinkCheckerProgram(args);

      return application.Run();
    }

    protected override string GetHelpResourceName()
    {
      return Resources.HELPTEXT;
    }

    protected override int Main()
    {
      int result;

      // Exit code 2 means no URL was given; any positional arguments after the first are ignored.
      if(this.CommandLine.Files.Count == 0)
      {
        this.WriteError(Resources.ERROR_NO_URL);
        result = 2;
      }
      else
      {
        Uri uri;
        LinkCheckCrawler crawler;

        uri = UriHelpers.SafeCreateHttpUri(this.CommandLine.Files[0]);

        crawler = new LinkCheckCrawler(uri)
                  {
                    FallBackToGet = this.CommandLine.IsFlagSet("checkprojects"),
                    AllowSubdomains = this.CommandLine.IsFlagSet("analyzelinks")
                  };

        crawler.LinkProcessed += this.HandleCrawled;

        crawler.Analyze();

        crawler.LinkProcessed -= this.HandleCrawled;

        this.WriteLine();
        this.WriteLine(Resources.CRAWL_COMPLETE);

        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_REQUESTS, crawler.TotalRequests.ToString()));
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_NOT_FOUND, crawler.NotFoundCount.ToString()));
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_REDIRECTS, crawler.RedirectCount.ToString()));
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_ERRORS, crawler.ErrorCount.ToString()));
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_SKIPPED, crawler.SkippedCount.ToString()));

        // Duplicates are left out here and counted on the next line, so the two totals add up to
        // the whole link map.
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_LINKS, crawler.Settings.LinkMap.Count(l => l.SkipReason != SkipReason.Duplicate).ToString()));
        this.WriteLine(string.Format(Resources.STATISTICS_TOTAL_DUPLICATES, crawler.Settings.LinkMap.Count(l => l.SkipReason == SkipReason.Duplicate).ToString()));

        // Export happens only when an export value is supplied, and the CSV is written from the
        // full link map, duplicates included.
        if(this.CommandLine.HasValue("export"))
        {
          this.PerformAction(() =>
                             {
                               string fileName;

                               fileName = this.GetFileName(this.CommandLine["export"]);
                               new LinkMapExporter(crawler.Settings.LinkMap).ExportToCsv(fileName);

                               return ActionResultInfo.Success;
                             },
                             Resources.LABEL_WRITING_RESULTS);
        }

        // Only ErrorCount decides the failure code, so a crawl with 5 not-found links and 0 errors
        // still returns 0, while any error returns 1000.
        result = crawler.ErrorCount != 0 ? 1000 : 0;
      }

      return result;
    }

    protected override void OnExit()
    {
      // Pending analytics are flushed before the base exit handling runs.
      AnalyticsBootstrap.FlushJournal();

      base.OnExit();
    }

    private void HandleCrawled(object sender, LinkEventArgs e)
    {
      this.Write(UriHelpers.ToRawString(e.Link.Uri) + " - ");

      // An external link with no recorded status was not requested, so it is reported as skipped
      // rather than judged by its status.
      if(e.Link.HttpStatus == default(System.Net.HttpStatusCode) && e.Link.IsExternal)
      {
        this.WriteWarning(Resources.SKIPPED_DOWNLOADING);
        return;
      }

      // Codes from 100 to 399, such as 200 or 301, print as good; anything else, such as 404,
      // prints its status description as an error.
      if(((int)e.Link.HttpStatus).Between(100, 399))
      {
        this.WriteSuccess(Resources.GOOD);
      }
      else
      {
        this.WriteError(Net.Http.HttpClient.GetStatusDesription(e.Link.HttpStatus));
      }
    }

    #endregion
  }
}
