using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  [Flags]
  public enum RuleOption
  {
    None = 0,
    Exclude = 1 << 0,
    [Description("Don't Crawl Content")]
    DisableCrawl = 1 << 1,
    /// <summary>
    /// Bits 2, 3 and 7 are unused, so existing stored values keep their meaning.
    /// </summary>
    IncludeImages = 1 << 4,
    /// <summary>
    /// Display text here reads "Crawl Content" although the member is named DisableLinks.
    /// </summary>
    [Description("Crawl Content")]
    DisableLinks = 1 << 5,
    Include = 1 << 6,
    Reversed = 1 << 8,
    StopProcessing = 1 << 9,
    HighPriority = 1 << 10,
    LowPriority = 1 << 11,
    IncludeAllowMatching = 1 << 12,
    EnableMatching = 1 << 13,
    HonorTransformationTextReplacementSettings = 1 << 14,
    MatchTextToUriPath = 1 << 15,
    LinkedFiles = 1 << 16,

    // names the crawler UI (077) uses for these values
    Skip = Exclude,
    Embed = IncludeImages,
    Preload = HighPriority,
    Download = 1 << 17,
    Follow = 1 << 18,
    AssumeResponseTypeMatchesRequest = 1 << 19,
    ExcludeFromProcessRules = 1 << 20,

    // names the New Project Wizard (080) uses for its catch-all file type rule: it applies to every address with no
    // action of its own (Apply), and what it matches is left out once the response shows it is not a page (Implied),
    // so the pages are still copied and the include rules after it keep the chosen file types
    Apply = None,
    Implied = 1 << 21
  }
}
