/*
 * Posts forms, crawls single URIs and pulls links from cached content, sharing the project link
 * map, the visited set, the URI queue and the HTTP client. Post may send one or two GETs before
 * the POST. It queues the Location of a 302 reply as a forced redirect crawl. CrawlUri transforms
 * a URI and records it as visited. It asks GetSkipReason whether to fetch it, sends a request only
 * when no content type is known yet, and stores the final skip reason on the link entry.
 * GetCrawlUriList opens the cached copy and runs the document crawler registered for its content
 * type. The On* methods raise events by looking up handlers in Events by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Cyotek.Collections;
using System.Net;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler;

public partial class WebCrawler : IDisposable
{
    #region Methods

    /// <summary>
    /// Builds the target from form.Uri, resolved against rootUri or the project URI. The referring
    /// page is form.OriginalUri when set, otherwise the target itself. Returns null when a handler
    /// cancels or when a request exception is handled; otherwise it returns the response, already
    /// closed.
    /// </summary>
    [CLSCompliant(false)]
    protected internal IHttpResponse Post(Form form)
    {
        IHttpResponse response;

        // rootUri wins when set; the project's URI string is parsed only as a fallback.
        Uri baseUri = rootUri ?? UriHelpers.CreateUri(project.Uri);
        Uri uri = ConstructUri(baseUri, form.Uri);
        // With an empty OriginalUri the referrer and the post target are the same URI, so the
        // base-URI GET below only runs when baseUri differs from the target.
        Uri requestUri = string.IsNullOrEmpty(form.OriginalUri) ? uri : UriHelpers.CombineUri(baseUri, form.OriginalUri);
        string redirectPath = null;
        LinkInfo entry;
        response = null;

        // add new entry to the link map - it will get populated as the session continues
        entry = project.LinkMap[uri];

        // support events
        UriCancelEventArgs e = new(uri);

        // Handlers can set Cancel. The link map entry above is still created, and OnPosted below
        // still fires with status 0.
        OnPosting(e);

        if (!e.Cancel)
        {
            try
            {
                FormDataCollection data;

                /**************************************/
                /* Update form data for any overrides */
                /**************************************/

                data = form.Parameters.Clone();

                /*********************************************/
                /* Prepare the cookies and session variables */
                /*********************************************/

                if (baseUri != requestUri)
                {
                    // The response is closed straight away without reading it; the request is made
                    // only for its effect on httpClient.
                    httpClient.Get(baseUri).Close();
                }

                /*************************/
                /* Update the query path */
                /*************************/

                if (form.MergeValues)
                {
                    // data is a clone of form.Parameters, so merging query values here never
                    // changes the form. Without merging, the referring page is fetched with a GET
                    // instead, and that response is likewise closed unread.
                    UpdateQueryString(requestUri, form.QueryPath, data);
                }
                else
                {
                    httpClient.Get(requestUri).Close();
                }

                /*******************/
                /* Generate a POST */
                /*******************/

                IHttpRequest post = HttpRequest.CreatePostRequest(uri, data);

                // record the referrer
                post.Headers[System.Net.HttpRequestHeader.Referer] = requestUri.ToRawString();

                // Set before ApplyCustomHeaders, which is the last step before the request is
                // sent.
                post.ContentType = "application/x-www-form-urlencoded";

                ApplyCustomHeaders(post);

                response = httpClient.Post(post);

                // Closed before it is inspected; only the status code, headers and status
                // description are read from it afterwards.
                response.Close();

                // Only 302 is handled here; other redirect codes leave the response as it is and
                // queue nothing.
                if (response.StatusCode is HttpStatusCode.Found) // 302 redirection
                {
                    // A missing Location header gives an empty path, and then nothing is queued.
                    redirectPath = response.Headers[System.Net.HttpResponseHeader.Location];

                    if (!string.IsNullOrEmpty(redirectPath))
                    {
                        // queue the redirection target so that it gets crawled
                        Uri newUri = UriHelpers.CombineUri(uri, redirectPath);

                        // The Location value is resolved against the posted URI. It is queued at
                        // normal priority with ForceDownload set.
                        uriQueue.Enqueue(
                            new UriInfo(newUri, UriSource.Redirect)
                            {
                                ForceDownload = true // this will force a crawl check
                            },
                            Priority.Normal);
                    }
                }
            }
            catch (Exception ex)
            {
                // Cancel runs before the exception is recorded on the entry. When
                // HandleRequestException returns false, the bare throw rethrows with the original
                // stack.
                Cancel();

                ConfigureProjectTransientProperties(ex, entry);

                if (!HandleRequestException(ex, uri))
                {
                    throw;
                }
            }

            // An exception thrown after the POST returned still leaves a response, so the entry is
            // updated from it whenever one exists.
            if (response != null)
            {
                entry.CopyFrom(response);
            }
        }

        // Without a response the event reports status 0 and a null description.
        OnPosted(new UriEventArgs(uri, response?.StatusCode ?? 0, response?.StatusDescription));

        return response;
    }

    /// <summary>
    /// Returns true only when IsWithinCrawlScope returns false, the link map already holds an entry
    /// for the URI, and IsRegistered accepts that entry's content type. A URI with no entry yet
    /// yields false.
    /// </summary>
    protected virtual bool CanCrawlUri(Uri uri)
    {
        bool result = !IsWithinCrawlScope(uri);

        if (result)
        {
            // check if the document is one of the types we can process
            if (project.LinkMap.TryGetValue(uri, out LinkInfo entry))
            {
                result = IsRegistered(entry.ContentType);
            }
            else
            {
                result = false;
            }
        }

        return result;
    }

    protected virtual void CleanUpTemporaryFiles()
    {
        // Nulling the field after disposal makes repeat calls do nothing.
        tempFiles?.Dispose();
        tempFiles = null;
    }

    protected virtual Uri ConstructUri(Uri baseUri, string relativeUri)
    {
        Uri result;

        if (string.IsNullOrEmpty(relativeUri))
        {
            result = baseUri;
        }
        else if (Uri.TryCreate(baseUri, relativeUri, out Uri newUri))
        {
            result = newUri;
        }
        else
        {
            result = UriHelpers.CreateUri(relativeUri);
        }

        return result;
    }

    protected bool Crawl()
    {
        // Uses the project's AlwaysRequestLatestVersion setting as the argument to the Crawl
        // overload.
        return Crawl(project.AlwaysRequestLatestVersion);
    }

    /// <summary>
    /// Returns null when the transformed URI was already visited or a handler cancels. newLinks
    /// stays null unless ProcessResponse runs.
    /// </summary>
    protected LinkInfo CrawlUri(UriInfo uriInfo, out IEnumerable<UriInfo> newLinks)
    {
        if (uriInfo == null)
        {
            throw new ArgumentNullException(nameof(uriInfo));
        }

        // Counted before the duplicate and cancel checks, so skipped and cancelled URIs still
        // raise the request count.
        CurrentRequest++;

        IHttpResponse response;
        Uri uri = uriInfo.Uri;
        LinkInfo entry = null;
        SkipReason skipReason;
        SkipReason previousSkipReason;

        newLinks = null;

        // A null transform is treated as fatal rather than skipped.
        Uri sourceUri = uriTransformer.Transform(uri);

        if (sourceUri == null)
        {
            throw new InvalidDataException(string.Format(Resources.UnableToTransformUri, uri));
        }

        // The visited key is the raw string of the transformed URI, so two inputs that transform
        // to the same target are processed once.
        string uriName = sourceUri.ToRawString();

        // a double check to make sure we haven't already entered some weird situation
        // where duplicate links get added to the processing queue
        if (visitedUris.Contains(uriName))
        {
            return entry;
        }

        // add uri to processed list
        visitedUris.Add(uriName);

        // fire event
        UriCancelEventArgs e = new(uri);

        // A cancelled URI has already been added to visitedUris, so a later call for it returns at
        // the duplicate check.
        OnProcessing(e);

        if (!e.Cancel)
        {
            if (analyticsCounter != null)
            {
                analyticsCounter.Increment();
            }

            // From here on uriInfo carries the transformed URI, while the events still report the
            // original one.
            uriInfo.Uri = sourceUri;

            // find matching link to get data like the last modified time
            entry = project.LinkMap[sourceUri];

            CopyLinkDetails(entry, uriInfo);

            // Captured before GetSkipReason so ProcessResponse can compare the old and new
            // reasons.
            previousSkipReason = entry.SkipReason;

            skipReason = GetSkipReason(uriInfo, entry, useCache, true);

            // Ambiguous (300) entries enter this branch even with a skip reason. A request is then
            // sent only when there is no skip reason and no content type is known yet; otherwise
            // response stays null.
            if (skipReason == SkipReason.None || entry.HttpStatus == HttpStatusCode.Ambiguous)
            {
                if (skipReason == SkipReason.None && string.IsNullOrEmpty(entry.ContentType))
                {
                    response = SendRequest(entry, true);

                    if (response != null)
                    {
                        skipReason = AnalyzeResult(response, uriInfo, entry, true);
                        entry.CopyFrom(response);
                    }
                    else
                    {
                        // When SendRequest yields nothing, the skip reason it left on the entry is
                        // used instead.
                        skipReason = entry.SkipReason;
                    }
                }
                else
                {
                    response = null;
                }

                if (ShouldSkipResponse(response, entry, skipReason))
                {
                    // response is passed by ref, so ProcessResponse may replace or clear it before
                    // the Close below.
                    newLinks = ProcessResponse(ref response, uriInfo, entry, uri, previousSkipReason);
                }
                else
                {
                    // With external links allowed, an OK reply that had no skip reason is marked
                    // NotPermanent.
                    if (allowExternal)
                    {
                        if (response is { StatusCode: HttpStatusCode.OK })
                        {
                            if (skipReason == SkipReason.None)
                            {
                                skipReason = SkipReason.NotPermanent;
                            }
                        }
                    }
                }

                response?.Close();
            }
            else if (skipReason == SkipReason.UnsupportedProtocol)
            {
                // optionally convert DATA URIs into individual resources
                if (!allowExternal && project.ExtractDataUris && UriHelpers.IsDataUri(uri))
                {
                    // Substring(5) drops the five-character "data:" scheme prefix before the
                    // payload is processed.
                    ProcessDataUri(entry, uri.OriginalString.Substring(5));
                }
            }

            // Stored even when None, which clears a reason left from an earlier crawl; a skip log
            // is written only for a real reason.
            entry.SkipReason = skipReason;

            if (skipReason != SkipReason.None)
            {
                CreateSkipLog(sourceUri, skipReason, entry.HttpStatus);
            }
        }

        // Fires for cancelled URIs as well, but not after the early return for visited ones.
        OnProcessed(new UriEventArgs(uri));

        return entry;
    }

    /// <summary>
    /// When overridden in a derived class, releases unmanaged resources and optionally releases managed resources.
    /// </summary>
    /// <param name="disposing"><see langword="true" /> to release both managed and unmanaged resources; <see langword="false" /> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
        // isDisposed is set on both paths, so a second call does nothing. Only a disposing call
        // unhooks the progress handler and deletes temporary files.
        if (!isDisposed)
        {
            if (disposing)
            {
                if (httpClient != null)
                {
                    httpClient.Progress -= OnDownloadProgressInternal;
                }

                // delete any remaining files
                CleanUpTemporaryFiles();
            }

            isDisposed = true;
        }
    }

    /// <summary>
    /// Returns an empty array when a handler cancels, no crawler is registered for the entry's
    /// content type, or no cached stream opens. OnScanned fires only when links were extracted.
    /// </summary>
    protected virtual UriInfo[] GetCrawlUriList(UriInfo uri)
    {
        Uri entry = uri.Uri;
        UriInfo[] result;

        // find the entry in our cache for this URI
        LinkInfo info = project.LinkMap[entry];

        UriCancelEventArgs e = new(entry);

        OnScanning(e);

        // see if we can process the resource
        if (!e.Cancel && registry.TryGetValue(info.ContentType, out IDocumentCrawler documentProcessor) && OpenCachedStream(info) is { } stream)
        {
            // we can, so now extract any links etc
            List<UriInfo> result2 = [];

            CrawlLinks(stream, uri, documentProcessor, entry, result2);

            // The stream is disposed after CrawlLinks returns and before the list is copied into
            // the array.
            stream.Dispose();

            result = [.. result2];

            OnScanned(new UriEventArgs(entry));
        }
        else
        {
            result = Cyotek.Collections.EmptyArray<UriInfo>.Empty;
        }

        return result;
    }

    protected string GetETag(LinkInfo entry)
    {
        // Returns null when the cached content can't be used, so no stored ETag is offered.
        return CanUseCachedContent(entry) ? entry.ETag : null;
    }

    /// <summary>
    /// Checks credentials in collection order and returns the first match, or null when none match.
    /// An entry with an empty Uri matches every request. Patterns are tested against PathAndQuery
    /// only, so the host and scheme play no part.
    /// </summary>
    protected virtual AuthenticationCredential GetMatchingCredential(Uri uri)
    {
        AuthenticationCredential credential = null;
        AuthenticationCredentialCollection credentials = project.AuthenticationCredentials;

        for (int index = 0; index < credentials.Count; index++)
        {
            AuthenticationCredential test = credentials[index];

            if (string.IsNullOrEmpty(test.Uri) || expressionService.Match(test.Uri, uri.PathAndQuery) == MatchResult.Match)
            {
                credential = test;
                break;
            }
        }

        return credential;
    }

    protected DateTime? GetModifiedSinceValue(LinkInfo entry)
    {
        // Prefers the server's last-modified time and falls back to the last download time;
        // returns null when the cached content can't be used.
        return CanUseCachedContent(entry) ? entry.LastModifiedTimestamp ?? entry.LastDownloaded : null;
    }

    /// <summary>
    /// Determines whether a page response can be processed for links.
    /// </summary>
    /// <param name="httpStatusCode">The HTTP status code of the response.</param>
    /// <returns><c>true</c> if the response is valid; otherwise, <c>false</c>.</returns>
    protected virtual bool IsValidResponseCode(HttpStatusCode httpStatusCode)
    {
        // Besides 200 and 202, 304 Not Modified and 300 Ambiguous also count as valid for link
        // processing.
        return httpStatusCode switch
        {
            HttpStatusCode.OK or HttpStatusCode.Accepted or HttpStatusCode.NotModified or HttpStatusCode.Ambiguous => true,
            _ => false,
        };
    }

    /// <summary>
    /// Each On* method reads its handler from the Events list under its own key; the value is null
    /// when nothing is subscribed, and then the event is skipped.
    /// </summary>
    protected virtual void OnAnalyzeAsyncCompleted(AsyncCompletedEventArgs e)
    {
        var eh = (EventHandler<AsyncCompletedEventArgs>)Events[AnalyzeAsyncCompletedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnAnalyzed(EventArgs e)
    {
        var eh = (EventHandler)Events[AnalyzedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnAnalyzing(EventArgs e)
    {
        var eh = (EventHandler)Events[AnalyzingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnAuthorizationRequest(AuthenticationEventArgs e)
    {
        var eh = (EventHandler<AuthenticationEventArgs>)Events[AuthorizationRequestKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnCrawled(EventArgs e)
    {
        var eh = (EventHandler)Events[CrawledKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnCrawlException(ExceptionEventArgs e)
    {
        var eh = (EventHandler<ExceptionEventArgs>)Events[CrawlExceptionKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnCrawling(EventArgs e)
    {
        var eh = (EventHandler)Events[CrawlingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnCurrentRequestChanged(EventArgs e)
    {
        var eh = (EventHandler)Events[CurrentRequestChangedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnDownloaded(DownloadEventArgs e)
    {
        var eh = (EventHandler<DownloadEventArgs>)Events[DownloadedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnDownloading(UriCancelEventArgs e)
    {
        var eh = (EventHandler<UriCancelEventArgs>)Events[DownloadingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnDownloadProgress(DownloadProgressEventArgs e)
    {
        var eh = (EventHandler<DownloadProgressEventArgs>)Events[DownloadProgressKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnLinkInfoPopulated(LinkInfoEventArgs e)
    {
        var eh = (EventHandler<LinkInfoEventArgs>)Events[LinkInfoPopulatedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnPosted(UriEventArgs e)
    {
        var eh = (EventHandler<UriEventArgs>)Events[PostedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnPosting(UriCancelEventArgs e)
    {
        var eh = (EventHandler<UriCancelEventArgs>)Events[PostingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnProcessed(UriEventArgs e)
    {
        var eh = (EventHandler<UriEventArgs>)Events[ProcessedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnProcessing(UriCancelEventArgs e)
    {
        var eh = (EventHandler<UriCancelEventArgs>)Events[ProcessingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnRemapped(UriEventArgs e)
    {
        var eh = (EventHandler<UriEventArgs>)Events[RemappedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnRemapping(UriCancelEventArgs e)
    {
        var eh = (EventHandler<UriCancelEventArgs>)Events[RemappingKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnScanned(UriEventArgs e)
    {
        var eh = (EventHandler<UriEventArgs>)Events[ScannedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnScanning(UriCancelEventArgs e)
    {
        var eh = (EventHandler<UriCancelEventArgs>)Events[ScanningKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnTotalRequestsChanged(EventArgs e)
    {
        var eh = (EventHandler)Events[TotalRequestsChangedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnUriException(Net.Http.UriExceptionEventArgs e)
    {
        var eh = (EventHandler<Net.Http.UriExceptionEventArgs>)Events[UriExceptionKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void OnUriSkipped(UriSkippedEventArgs e)
    {
        var eh = (EventHandler<UriSkippedEventArgs>)Events[UriSkippedKey];

        if (eh != null)
        {
            eh(this, e);
        }
    }

    protected virtual void PopulateLink(LinkInfo entry)
    {
        // The content is processed before the event fires, so handlers see the fully populated
        // entry.
        ProcessLinkContent(entry);

        OnLinkInfoPopulated(new LinkInfoEventArgs(entry));
    }

    /// <summary>
    /// For a UNC path the two leading characters are cut before splitting, so they can't produce
    /// empty leading segments. The double backslash is then put back on the first segment, so the
    /// server name keeps its UNC prefix.
    /// </summary>
    private static string[] SplitLocalPath(string path)
    {
        string[] segments;

        if (Cyotek.IO.Path.IsUncPath(path))
        {
            segments = path.Substring(2).Split(Cyotek.IO.Path.DirectorySeparators);

            segments[0] = @"\\" + segments[0];
        }
        else
        {
            segments = path.Split(Cyotek.IO.Path.DirectorySeparators);
        }

        return segments;
    }

    #endregion
}
