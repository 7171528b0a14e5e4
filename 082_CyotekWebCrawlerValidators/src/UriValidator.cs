/*
 * Checks the project's start URI and, when a file is selected as an extra URI source, that file as
 * well, reporting only the first problem it finds. The checks run in this order: a missing value,
 * an unparseable URI, a scheme other than HTTP or HTTPS, a missing file name, a file absent from
 * disk, and file contents the list parser rejects. Validate also rewrites project.Uri with a
 * prefix, so it changes the project rather than only inspecting it. No repair is offered, and
 * ApplyFixes throws.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler.Validators
{
  public sealed class UriValidator : IProjectValidator
  {
    #region Implemented Interfaces

    #region IProjectValidator

    public bool ApplyFixes(ValidatorResult validationError, WebCrawlerProject project)
    {
      throw new NotSupportedException();
    }

    public ValidatorResult Validate(WebCrawlerProject project)
    {
      bool failed = false;
      string errorMessage = null;

      // Both a null and an empty string fail here, before any prefixing is attempted.
      if (string.IsNullOrEmpty(project.Uri))
      {
        errorMessage = "Please enter the valid, absolute URI of the site to crawl.";
        failed = true;
      }
      else
      {
        // add prefix in case user didn't fully qualify or add protocol
        project.Uri = UriHelpers.AddPrefix(project.Uri);

        // validate the uri is someway valid (relative paths aren't allowed, for obvious reasons)
        if (UriHelpers.SafeCreateHttpUri(project.Uri) == null)
        {
          errorMessage = "The URI does not appear to be valid. It should be an absolute URI, for example http://www.sample.example/.";
          failed = true;
        }
        else
        {
          // the URI is syntactically valid, so check for a schema
          if (!UriHelpers.IsHttpOrHttps(UriHelpers.CreateUri(project.Uri)))
          {
            errorMessage = string .Format("The URI does not appear to start with {0}: or {1}:.", Uri.UriSchemeHttp, Uri.UriSchemeHttps);
            failed = true;
          }
          else
          {
            // This is a bit-flag test, so the file checks run whenever the File flag is set, even
            // when other sources are combined with it.
            if ((project.AdditionalUriSource & UriListSource.File) == UriListSource.File)
            {
              if (string.IsNullOrEmpty(project.AdditionalUriSourceFile))
              {
                errorMessage = "Please specify the file that contains the additional URIs.";
                failed = true;
              }
              else
              {
                if (!File.Exists(project.AdditionalUriSourceFile))
                {
                  errorMessage = string.Format("The specified file '{0}' does not appear to exist on disk.", project.AdditionalUriSourceFile);
                  failed = true;
                }
                else
                {
                  // The whole file is read into memory as one string before it is parsed.
                  if (!ValidateLocalUris(File.ReadAllText(project.AdditionalUriSourceFile)))
                  {
                    errorMessage = string.Format("The additional URIs file '{0}' does not appear to be valid. Please ensure that all URIs are on seperate lines and that all are relative or all absolute, rather than a combination.", project.AdditionalUriSourceFile);
                    failed = true;
                  }
                }
              }
            }
          }
        }
      }

      // Success is simply the inverse of failed, ErrorText is null on success, and RepairMode
      // keeps its default value.
      return new ValidatorResult
      {
        Success = !failed,
        ErrorText = errorMessage
      };
    }

    private static bool ValidateLocalUris(string text)
    {
      bool result;

      // An empty file counts as valid because it contributes no URIs and therefore no errors.
      if (string.IsNullOrEmpty(text))
      {
        result = true;
      }
      else
      {
        UriListParser parser = new UriListParser();

        parser.ParseText(text);

        // The list is valid only when the parser recorded no errors at all, so a single bad line
        // rejects the whole file.
        result = parser.Errors.Count == 0;
      }

      return result;
    }

    #endregion

    #endregion
  }
}
