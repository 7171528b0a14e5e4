/*
 * Downloads crawled resources and supplies the helpers the crawl loop relies on. SendRequest
 * issues a HEAD or GET with conditional headers. It retries after authorization challenges and
 * falls back from HEAD to GET when the HEAD yields no response. DownloadResource then copies the
 * body either to a registered temp file or to a pooled buffer; a buffer that keeps its data is
 * stored in cacheEntries, where OpenCachedStream looks first. downloadTimer is shared:
 * DownloadToStream restarts and stops it, and DownloadResource reads it afterwards. Other helpers
 * derive local paths and file names, throttle delays, cookie values and redirect depth.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Cyotek.IO;
using Cyotek.Net.Http;
using IOException = System.IO.IOException;

namespace Cyotek.Web.Crawler
{
    public partial class WebCrawler : IDisposable
    {
        #region Private Methods

        private void DownloadResource(IHttpResponse response, Uri resource, LinkInfo item)
        {
            UriCancelEventArgs args;
            bool useMemory;

            // When the link is not to be downloaded to disk, the body goes to a pooled buffer. The
            // buffer's content ends up either in cacheEntries or in the stream's own file, not in
            // a registered temp file.
            useMemory = !this.ShouldDownloadLink(item);

            args = new UriCancelEventArgs(resource);

            this.OnDownloading(args);

            // A cancelled download returns before the disk space check and before any body is
            // read.
            if (args.Cancel)
            {
                return;
            }

            if (!this.skipLengthCheck)
            {
                long contentLength;

                contentLength = item.ContentLength;

                // The check runs only when the reported length is positive and the free space
                // query succeeds. It throws once the remaining space would drop below one byte:
                // 1000 bytes free and a 1000 byte body gives 0, which throws. The message reports
                // totalFreeSpace rather than freeSpace.
                if (contentLength > 0 && DiskSpaceNative.GetDiskFreeSpaceEx(this.CachePath, out long freeSpace, out _, out long totalFreeSpace) && freeSpace - contentLength < 1)
                {
                    throw new IOException(string.Format(Resources.Strings.Miscellaneous_InsufficientSpaceForDownload, UriHelpers.ToRawString(resource), new FileSize(contentLength).ToString(), new FileSize(totalFreeSpace).ToString()));
                }
            }

            // The loop repeats only when the server answered 401 with a WWW-Authenticate header
            // and HandleAuthorization returns true. Every other outcome leaves after one pass.
            do
            {
                if (!useMemory)
                {
                    TempFile tempFile;

                    // The temp file is registered with tempFiles and its name recorded on the item
                    // before any bytes are written.
                    tempFile = this.tempFiles.Add();
                    item.TempFileName = tempFile.FileName;

                    using (Stream stream = System.IO.File.Create(tempFile.FileName))
                    {
                        this.DownloadToStream(response, stream);
                    }

                    this.SaveDownload(item, tempFile);
                }
                else
                {
                    using (PooledBufferStream stream = new PooledBufferStream(() => this.CreateTempFileName(), this.bufferSize))
                    {
                        this.DownloadToStream(response, stream);

                        // If IsModified is set, the stream's file becomes the item's temp file.
                        // Otherwise its buffer and length are kept in cacheEntries under the
                        // resource Uri for OpenCachedStream. The length is cast to int.
                        if (stream.IsModified)
                        {
                            item.TempFileName = stream.FilePath;
                        }
                        else
                        {
                            this.cacheEntries.Add(resource, new PendingRequest(stream.GetBuffer(), (int)stream.Length));
                        }
                    }
                }

                // The response is closed before its status is inspected, so HandleAuthorization
                // receives an already closed response.
                response?.Close();

                if (response?.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(response.Headers["WWW-Authenticate"]))
                {
                    if (!this.HandleAuthorization(response))
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
            while (true);

            // Because DownloadToStream restarts the timer on each pass, Duration reflects only the
            // last copy made in the loop.
            item.Duration = this.downloadTimer.Elapsed;

            if (response != null)
            {
                item.CopyFrom(response);

                // The download timestamp and scan index are recorded only when the body went to
                // disk, or when keepDownloads is set.
                if (!useMemory || this.keepDownloads)
                {
                    item.LastDownloaded = DateTime.UtcNow;
                    item.LastDownloadedScanIndex = this.project.ScanIndex;
                }

                this.ResolveContentLength(item);

                this.downloadCounter++;

                this.OnDownloaded(new DownloadEventArgs(resource, response.StatusCode, response.StatusDescription));
            }
        }

        /// <summary>
        /// Times only the body transfer, so DownloadResource can read downloadTimer.Elapsed
        /// afterwards.
        /// </summary>
        private void DownloadToStream(IHttpResponse response, Stream destination)
        {
            this.downloadTimer.Restart();
            this.httpClient.DownloadData(response, destination);
            this.downloadTimer.Stop();
        }

        private string CreateFileName(string name, string cachePath, string extension)
        {
            return this.fileNameBuilder.BuildUniquePathWithOptions(name, cachePath, extension, CrawlOptions.Unique);
        }

        /// <summary>
        /// FindLinks returns resolved links plus the raw link data. The raw data is analysed
        /// against the source uri, and the resolved links are appended to the caller's results
        /// list.
        /// </summary>
        private void CrawlLinks(Stream stream, UriInfo uri, IDocumentCrawler crawler, Uri baseUri, List<UriInfo> results)
        {
            IEnumerable<UriInfo> foundLinks;
            IEnumerable<LinkData> rawLinks;

            foundLinks = crawler.FindLinks(stream, baseUri, out rawLinks);
            this.AnalyzeResults(uri, rawLinks);
            results.AddRange(foundLinks);
        }

        /// <summary>
        /// Names content by its MD5 checksum: 16 bytes become 32 lowercase hex characters, followed
        /// by the default extension for the content type. CachePath is passed as both name and
        /// folder, and the hash text as the extension argument of CreateFileName.
        /// </summary>
        private string GenerateHashedName(string contentType, byte[] bytes)
        {
            StringBuilder builder;

            builder = StringBuilderCache.Acquire(48);

            using (MD5 md5 = MD5.Create())
            {
                byte[] checksum;

                checksum = md5.ComputeHash(bytes);

                for (int q = 0; q < checksum.Length; q++)
                {
                    builder.Append(checksum[q].ToString("x2"));
                }
            }

            builder.Append(MimeHelpers.GetDefaultExtension(contentType));

            return this.CreateFileName(this.CachePath, this.CachePath, StringBuilderCache.ToStringAndRelease(builder));
        }

        /// <summary>
        /// Returns null unchanged. Extensions longer than six characters become empty. The first
        /// character is not checked; every later one must be a letter or digit, or the result is
        /// empty. ".html" is kept, ".tar-gz" (7 chars) and ".a_b" become empty.
        /// </summary>
        private string GetFileExtension(string uri)
        {
            string extension;

            extension = Cyotek.IO.Path.GetExtension(uri);

            if (extension != null && extension.Length > 6)
            {
                extension = string.Empty;
            }
            else if (extension != null)
            {
                int endIndex;

                endIndex = 1;

                while (endIndex < extension.Length)
                {
                    if (!char.IsLetterOrDigit(extension, endIndex))
                    {
                        extension = string.Empty;
                        break;
                    }

                    endIndex++;
                }
            }

            return extension;
        }

        /// <summary>
        /// Splits on ';' while respecting quotes and returns the trimmed text after the first '='
        /// of the first entry whose trimmed key matches name, ignoring case. For "a=1; Session = x"
        /// with "session", the result is "x". It returns null when nothing matches or the input is
        /// empty.
        /// </summary>
        private string GetQueryParameter(string cookie, string name)
        {
            string result;
            string[] cookies;
            int index;

            result = null;

            if (!string.IsNullOrEmpty(cookie))
            {
                cookies = StringExtensions.QuotedSplit(cookie, ';');
                index = 0;

                while (result == null && index < cookies.Length)
                {
                    string value;

                    value = cookies[index];

                    if (!string.IsNullOrEmpty(value))
                    {
                        int pos;

                        pos = value.IndexOf('=');

                        // pos >= name.Length rejects entries whose key is too short to match
                        // before any Substring is taken. Entries without '=' have pos -1 and are
                        // skipped.
                        if (
                            pos >= name.Length && string.Equals(value.Substring(0, pos).Trim(), name, StringComparison.OrdinalIgnoreCase))
                        {
                            result = value.Substring(pos + 1).Trim();
                        }
                    }

                    index++;
                }
            }

            return result;
        }

        /// <summary>
        /// Counts ancestors via ParentLink, not including the link itself, capped at
        /// MaximumRedirectChainLinks. For a chain A &lt;- B &lt;- C starting at C, the count is 2;
        /// a limit of 0 always yields 0.
        /// </summary>
        private int CountRedirects(LinkInfo linkInfo)
        {
            int result;
            LinkInfo previous;
            int limit;

            result = 0;
            previous = linkInfo;
            limit = this.project.MaximumRedirectChainLinks;

            while ((previous = previous.ParentLink) != null && result < limit)
            {
                result++;
            }

            return result;
        }

        /// <summary>
        /// Returns the extension to use and may strip the old one from fileName through the ref.
        /// The strip happens when the extension is unchanged, or when KeepOriginalExtension is off.
        /// With KeepOriginalExtension on and a changed extension, fileName keeps its old extension.
        /// </summary>
        private string RemapExtension(ref string fileName, string contentType, RemapExtensionsMode mode)
        {
            string extension;
            string newExtension;

            extension = this.GetFileExtension(fileName);

            if (this.ShouldRemapExtension(extension, contentType, mode))
            {
                newExtension = MimeHelpers.GetDefaultExtension(MimeHelpers.GetMimeType(contentType), extension);
            }
            else
            {
                newExtension = extension;
            }

            if (StringExtensions.Matches(newExtension, extension) || !this.project.KeepOriginalExtension)
            {
                fileName = fileName.Substring(0, fileName.Length - extension.Length);
            }

            return newExtension;
        }

        private string GetFileName(LinkInfo link)
        {
            // With allowExternal the file lives at its temp location; otherwise it lives at the
            // item's local file name.
            return this.allowExternal ? link.TempFileName : link.LocalFileName;
        }

        /// <summary>
        /// Gives the gap between requests. At 4 requests per second this is 1000/4 = 250 ms, and at
        /// 30 per minute it is 60000/30 = 2000 ms. Any other mode, or a limit of zero or less,
        /// gives no delay.
        /// </summary>
        private TimeSpan GetRequestDelay()
        {
            TimeSpan delay;

            if (this.project.LimitMode == LimitMode.RequestsPerSecond && this.project.RequestsPerSecondLimit > 0)
            {
                delay = TimeSpan.FromMilliseconds(1000f / this.project.RequestsPerSecondLimit);
            }
            else if (this.project.LimitMode == LimitMode.RequestsPerMinute && this.project.RequestsPerMinuteLimit > 0)
            {
                delay = TimeSpan.FromMilliseconds(60f * 1000f / this.project.RequestsPerMinuteLimit);
            }
            else
            {
                delay = TimeSpan.FromMilliseconds(0);
            }

            return delay;
        }

        /// <summary>
        /// Unless directories are flattened, mirrors the URL's folder segments under CachePath. For
        /// "/a/b/page.html" the segments are "/", "a/", "b/", "page.html". The path does not end in
        /// '/', so endIndex is 4 - 2 = 2 and segments 1 and 2 give "a\b" on Windows. "/a/b/" yields
        /// the same, and "/" yields CachePath alone.
        /// </summary>
        private string GetLocalPath(Uri url)
        {
            string siteDirectory;

            siteDirectory = this.CachePath;

            if (!this.project.FlattenWebsiteDirectories)
            {
                StringBuilder directory;
                string[] urlSegments;
                int endIndex;

                directory = StringBuilderCache.Acquire(16);
                urlSegments = url.Segments;
                endIndex = url.AbsolutePath.EndsWith("/", StringComparison.Ordinal) ? urlSegments.Length - 1 : urlSegments.Length - 2;

                for (int segmentIndex = 0; segmentIndex < endIndex; segmentIndex++)
                {
                    string segment;

                    if (directory.Length != 0)
                    {
                        directory.Append(System.IO.Path.DirectorySeparatorChar);
                    }

                    // Each segment is URL-decoded, has its '/' characters removed and is made safe
                    // for use as a file name.
                    segment = Cyotek.IO.Path.GetSafeName(StringExtensions.RemoveAll(WebEncoding.UrlDecode(urlSegments[segmentIndex + 1]), '/'));
                    directory.Append(segment);
                }

                string result;

                result = StringExtensions.TrimStartingDirectorySeparatorCharacters(StringBuilderCache.ToStringAndRelease(directory));

                if (!string.IsNullOrEmpty(result))
                {
                    siteDirectory = System.IO.Path.Combine(siteDirectory, result);
                }
            }

            return siteDirectory;
        }

        /// <summary>
        /// Memory entries win over files, and a zero-length buffer gives null. Otherwise the file
        /// from GetFileName is opened read-only with read sharing, or null is returned if it is
        /// missing. The caller owns and must dispose the returned stream.
        /// </summary>
        private Stream OpenCachedStream(LinkInfo link)
        {
            Stream result;
            PendingRequest cachedStream;

            if (this.cacheEntries.TryGetValue(link.Uri, out cachedStream))
            {
                result = cachedStream.Length > 0 ? cachedStream.CreateStream() : null;
            }
            else
            {
                string filename;

                filename = this.GetFileName(link);

                if (!string.IsNullOrEmpty(filename) && System.IO.File.Exists(filename))
                {
                    result = System.IO.File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                else
                {
                    result = null;
                }
            }

            return result;
        }

        private IHttpResponse SendRequest(LinkInfo item, bool isRedirect)
        {
            IHttpResponse response;
            Uri uri;
            bool head;
            DateTime? ifModifiedSince;
            string eTag;
            bool finished;

            uri = item.Uri;
            // HEAD is used only for non-redirect requests that CheckUriAvailable approves.
            head = !isRedirect && this.CheckUriAvailable(uri);
            ifModifiedSince = this.GetModifiedSinceValue(item);
            eTag = this.GetETag(item);

            if (this.skipCache)
            {
                this.ApplyCredentials(uri);
            }

            do
            {
                finished = true;

                try
                {
                    response = head ? this.httpClient.Head(uri, ifModifiedSince, eTag) : this.httpClient.Get(uri, this.project.ContentEncoding, ifModifiedSince, eTag);
                }
                catch (Exception ex)
                {
                    response = null;

                    this.ConfigureProjectTransientProperties(ex, item);

                    if (!this.HandleRequestException(ex, uri))
                    {
                        throw;
                    }
                }

                if (response != null)
                {
                    if (response.StatusCode == HttpStatusCode.Unauthorized && !string.IsNullOrEmpty(response.Headers["WWW-Authenticate"]))
                    {
                        response.Close();
                        // A 401 challenge is closed and retried only while HandleAuthorization
                        // succeeds. Otherwise the closed 401 response is returned to the caller.
                        finished = !this.HandleAuthorization(response);
                    }
                }
                else if (head)
                {
                    finished = false;
                    head = false;
                }
            }
            while (!finished);

            return response;
        }

        /// <summary>
        /// Produces three lines: uri, local file name and content type, using the resource format
        /// strings.
        /// </summary>
        private string BuildLogMessage(LinkInfo item)
        {
            StringBuilder sb = StringBuilderCache.Acquire(16);

            sb.AppendFormat(Resources.Strings.Miscellaneous_Project_Uri, item.Uri).AppendLine()
                .AppendFormat(Resources.Strings.Miscellaneous_Project_Filename, item.LocalFileName).AppendLine()
                .AppendFormat(Resources.Strings.Miscellaneous_Project_Type, item.ContentType)
                ;

            return StringBuilderCache.GetStringAndRelease(sb);
        }

        private int GetLimitValue(LimitInfo limit)
        {
            // A null or empty limit counts as 0.
            return limit != null && !limit.IsEmpty ? limit.Value : 0;
        }

        private MetaProviderHint GetProviderHint()
        {
            return this.allowExternal ? MetaProviderHint.Transient : MetaProviderHint.None;
        }

        /// <summary>
        /// Raises OnUriException so subscribers can mark the error handled. When continueOnError is
        /// false, the result is forced to true, so SendRequest does not rethrow. When it is true,
        /// the result is whatever the subscribers set.
        /// </summary>
        private bool HandleRequestException(Exception ex, Uri uri)
        {
            UriExceptionEventArgs args;

            args = new UriExceptionEventArgs(ex, uri);

            this.OnUriException(args);

            if (!this.continueOnError)
            {
                args.ExceptionHandled = true;
            }

            return args.ExceptionHandled;
        }

        /// <summary>
        /// Handler for outgoing HTTP requests that adds the project's custom headers to each one.
        /// </summary>
        private void HandleHttpRequest(object sender, HttpRequestEventArgs e)
        {
            this.ApplyCustomHeaders(e.Request);
        }

        #endregion Private Methods
    }
}
