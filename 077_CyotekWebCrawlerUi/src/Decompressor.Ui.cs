/*
 * Declares the column identifiers of the cookie, header and link list views, plus flag sets and
 * aliased step and access values used across the crawler UI.
 */
using System;

namespace Cyotek.Web.Crawler.Ui
{
    public enum CookieListViewColumn {
        Name,
        Domain,
        Port,
        Path,
        Value,
        Expires,
        Secure,
        HttpOnly,
        Comment,
        Version
    }
    public enum HttpHeaderListViewColumn {
        Name,
        Value
    }
    public enum LinkInfoListViewColumn {
        None,
        Uri,
        ContentType,
        ContentLength,
        Title,
        Description,
        HttpStatus,
        HttpStatusDescription,
        SkipReason,
        Status,
        Source,
        LastModified,
        LastDownloaded,
        Distance,
        ScanIndex,
        Excluded,
        RedirectsTo,
        Error,
        Id,
        Relationship,
        Level,
        LocalFile
    }
    [Flags]
    public enum SiteBrowserTextParts {
        None = 0,
        PathName = 1,
        FileName = 2,
        Title = 4,
        Uri = 8,
        Name = 16
    }
    [Flags]
    public enum ValidationLevels {
        None = 0,
        Uri = 1,
        Folder = 2,
        Expressions = 4,
        Redirects = 8,
        UserAgent = 16,
        Cookies = 32,
        /// <summary>
        /// Combined levels: Analyze is 4 | 32 = 36, and Download adds Folder for 2 | 36 = 38.
        /// </summary>
        Analyze = Expressions | Cookies,
        Download = Folder | Analyze,
    }
    internal enum Step {
        First = 0,
        Second = 1,
        Third = 2,
        /// <summary>
        /// Default, Option and Field are aliases of First, Second and Third and share their values.
        /// </summary>
        Default = First,
        Option = Second,
        Field = Third,
        Bottom = 3,
        BottomRight = 4,
        Left = 5,
        Indented = 6
    }
    [Flags]
    internal enum Access {
        /// <summary>
        /// Read is 0, the value with no bits set; Pages and IncludeHtml both equal Write (1), and
        /// Resources and IncludeOtherMimeTypes both equal Execute (2).
        /// </summary>
        Read = 0,
        Write = 1,
        Execute = 2,
        Pages = Write,
        Resources = Execute,
        IncludeHtml = Pages,
        IncludeOtherMimeTypes = Resources
    }
}
