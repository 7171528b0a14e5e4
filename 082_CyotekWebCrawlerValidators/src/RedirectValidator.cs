/*
 * Follows HTTP redirects from the project's start URI to find where it finally lands, and flags
 * the project when that differs so the URI can optionally be replaced. GetTrueUri does the network
 * work for both Validate and ApplyFixes, so each call issues fresh requests.
 */
using System;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Validators
{
  public sealed class RedirectValidator : IProjectValidator
  {
    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      Uri uri;
      bool result;

      // Repeats the redirect lookup instead of reusing what Validate found, and reports success
      // only when it yields a URI.
      uri = GetTrueUri(project, project.GetUri());

      if (uri != null)
      {
        project.Uri = uri.OriginalString;
      }

      result = uri != null;

      return result;
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      string error;
      string instructions;
      bool isError;
      RepairMode repair;

      error = null;
      instructions = null;
      isError = false;
      repair = RepairMode.None;

      try
      {
        Uri original;
        Uri redirect;

        original = project.GetUri();
        redirect = GetTrueUri(project, original);

        // Uri equality decides the outcome: a 301 from http to https gives a different URI and
        // offers an optional repair.
        if (!original.Equals(redirect))
        {
          isError = true;

          error = Resources.Validation_UriHasNoRedirectInstructions;
          instructions = string.Format(Resources.Validation_UriHasNoRedirect, project.Uri, redirect);

          repair = RepairMode.Optional;
        }
      }
      catch (Exception ex)
      {
        // Failures from reading the URI or from the requests end as a plain error with no repair
        // offered.
        isError = true;
        error = ex.Message;
      }

      return new ValidatorResult
      {
        Success = !isError,
        ErrorText = error,
        ErrorInstructionText = instructions,
        RepairMode = repair
      };
    }

    private static Uri GetTrueUri(WebCrawlerProject project, Uri uri)
    {
      HttpClient client;
      int count;

      client = new HttpClient();
      count = 0;

      // just in case client has settings...
      WebCrawler.InitializeHttpClient(client, project);

      while (true)
      {
        IHttpResponse response = client.Get(uri);

        // The response is closed straight away; afterwards only its status code and headers are
        // used.
        response?.Close();

        // 300 Multiple Choices is not followed here; the check further down ends the loop for it.
        if (HttpClient.IsRedirectResponse(response) && response.StatusCode != System.Net.HttpStatusCode.MultipleChoices)
        {
          string location;

          location = response.Headers[HttpHeaders.Location];

          count++;

          // A redirect with no Location header stops the walk at the current URI.
          if (string.IsNullOrEmpty(location))
          {
            break;
          }

          // Relative Location values are resolved against the current URI.
          uri = UriHelpers.CombineUri(uri, location);
        }

        // Caps the walk at 25 followed redirects, so a loop between URIs still ends.
        if (count >= 25)
        {
          break;
        }

        // A non-redirect response, such as 200, means the current URI is final.
        if (response == null || !HttpClient.IsRedirectResponse(response))
        {
          break;
        }

        if (response.StatusCode == System.Net.HttpStatusCode.MultipleChoices)
        {
          break;
        }
      }

      return uri;
    }
  }
}
