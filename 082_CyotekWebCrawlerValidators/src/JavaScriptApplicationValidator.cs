/*
 * Downloads the project's start page with the same client setup the crawler uses, parses it as
 * HTML, and fails the project when the page has no links but at least one script. A response other
 * than 200 OK leaves the shared success result in place. Any exception raised while fetching or
 * parsing becomes a failed result carrying the exception message.
 */
using System;
using Cyotek.Net.Http;
using Cyotek.IO;
using Cyotek.Web.Crawler.Dom;

namespace Cyotek.Web.Crawler.Validators
{
  /// <summary>
  /// Fetches the project's page with the crawl's own client settings and fails when the page has
  /// no links and at least one script.
  /// </summary>
  public sealed class JavaScriptApplicationValidator : IProjectValidator
  {
    #region Implemented Interfaces

    #region IProjectValidator

    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      // No automatic repair exists for this check, and its failure result says so with
      // RepairMode.NotAvailable.
      throw new NotSupportedException();
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      HttpClient client = null;
      ValidatorResult result = ValidatorResult.SuccessResult;
      try
      {
        Uri uri = project.GetUri();

        client = new HttpClient();
        // Applying the project's own settings means this probe gets the same response the crawl
        // itself would get.
        WebCrawler.InitializeHttpClient(client, project);
        using (TempFile tempFile = new TempFile())
        using (PooledBufferStream stream = new PooledBufferStream(tempFile.FileName))
        using (IHttpResponse response = client.Get(uri))
        {
          // Redirects, 404s and other non-200 statuses are not treated as failures here, so the
          // result stays successful.
          if (response.StatusCode == System.Net.HttpStatusCode.OK)
          {
            client.DownloadData(response, stream);

            // The download leaves the stream positioned at its end, so it must be rewound before
            // the parser can read anything.
            stream.Position = 0;
            HtmlDocument document = new HtmlDocument();
            document.Load(stream);

            if (IsValidSinglePageApplication(document))
            {
              result = new ValidatorResult
              {
                Success = false,
                ErrorText = "Project URI does not appear to be a JavaScript application with no server content.",
                ErrorInstructionText = "Please enter a URI that generates a non-blank HTML page.",
                RepairMode = RepairMode.NotAvailable,
                HelpLink = Constants.HelpHtml
              };
            }
          }
        }
      }
      catch (Exception ex)
      {
        result = ValidatorResult.FromException(ex);
      }
      return result;
    }

    /// <summary>
    /// Returns true only for zero links together with one or more scripts: 0 links and 3 scripts
    /// gives true, while 1 link and 3 scripts, or 0 links and 0 scripts, give false.
    /// </summary>
    private static bool IsValidSinglePageApplication(HtmlDocument document)
    {
      int links = document.Links.Count;
      int scripts = document.Scripts.Count;

      return links == 0 && scripts > 0;
    }
    #endregion

    #endregion Implemented Interfaces
  }
}
