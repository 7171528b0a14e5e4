/*
 * Probes the start URI with the project's client settings and, on a 403 Forbidden reply, retries
 * with a fixed browser-style agent string. If the retry is not forbidden, it reports the
 * configured agent as blocked and marks a repair as required. ApplyFixes then switches the project
 * over to that same agent string.
 */
using System;
using System.Net;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Validators
{
  public sealed class UserAgentValidator : IProjectValidator
  {
    #region Fields

    private const string _cyotekUserAgent = "Mozilla/5.0";

    #endregion

    #region Implemented Interfaces

    #region IProjectValidator

    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      project.UserAgent = _cyotekUserAgent;
      project.UseDefaultUserAgent = false;

      return true;
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      Uri uri = null;
      bool error = false;
      string errorMessage = null;
      RepairMode mode = RepairMode.None;

      try
      {
        HttpClient client = new HttpClient();

        uri = project.GetUri();

        WebCrawler.InitializeHttpClient(client, project);

        IHttpResponse response = client.Get(uri);
        // Only the status code is needed, so the response is closed straight away.
        response.Close();

        if (response.StatusCode == HttpStatusCode.Forbidden)
        {
          client.UserAgent = _cyotekUserAgent;

          response = client.Get(uri);
          response.Close();

          // A different status on the retry shows that the refusal came from the agent string
          // rather than from the resource itself.
          if (response.StatusCode != HttpStatusCode.Forbidden)
          {
            error = true;
            errorMessage = "User agent does not appear to be allowed by the website";
            mode = RepairMode.Required;
          }
        }
      }
      catch (Exception ex)
      {
        // An exception reports failure with its message, and RepairMode stays None, so no repair
        // is offered.
        errorMessage = ex.Message;
        error = true;
      }

      return new ValidatorResult
      {
        Success = !error,
        ErrorText = errorMessage,
        RepairMode = mode
      };
    }
    #endregion

    #endregion Implemented Interfaces
  }
}
