namespace Cyotek.Web.Crawler
{
  #region | Using |

  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using Cyotek.Collections;
  using System.Net;
  using Cyotek.Net.Http;

  #endregion

  /// <summary>
  /// Holds information about a link.
  /// </summary>
  /// <seealso cref="T:Cyotek.PropertyNotificationObject" />
  public partial class LinkInfo : ICloneable
  {
    #region | Public Properties |

    /// <summary>
    /// Gets a value indicating whether this instance is missing.
    /// </summary>
    /// <value><c>true</c> if this instance is missing; otherwise, <c>false</c>.</value>
    public bool IsMissing
    {
      // External links are never reported as missing, whatever their status or skip reason.
      get
      {
        if (this.IsExternal)
        {
          return false;
        }

        // A 404 or 406 response, or a skip recorded as NotFound, counts as missing.
        if (this.HttpStatus == HttpStatusCode.NotFound || this.HttpStatus == HttpStatusCode.NotAcceptable || this.SkipReason == SkipReason.NotFound)
        {
          return true;
        }

        // Otherwise, a link that was not skipped but whose ScanIndex is behind the owner's current
        // scan index was not reached in this scan, so it is treated as missing. Owner must be set
        // here.
        return this.SkipReason == SkipReason.None && this.ScanIndex < this.Owner.Settings.ScanIndex;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance represents a new download or an update.
    /// </summary>
    /// <value><c>true</c> if this instance represents a new download or an update; otherwise, <c>false</c>.</value>
    public bool IsNewOrUpdated
    {
      get
      {
        // Only internal links get the date checks; external links go straight to the scan index
        // comparison below.
        if (!this.IsExternal)
        {
          DateTime? ut;

          // A link that was never downloaded counts as new.
          if (!this.LastDownloaded.HasValue)
          {
            return true;
          }

          ut = this.LastModifiedTimestamp;

          // A Last-Modified value later than the last download means the content changed after it
          // was fetched.
          if (ut.HasValue && ut.Value > this.LastDownloaded.Value)
          {
            return true;
          }
        }

        // Otherwise, the link counts only if it was downloaded, or first seen, during the owner's
        // current scan.
        return this.LastDownloadedScanIndex == this.Owner.Settings.ScanIndex || this.FirstSeenScanIndex == this.Owner.Settings.ScanIndex;
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is a redirect.
    /// </summary>
    /// <value><c>true</c> if this instance is a redirect; otherwise, <c>false</c>.</value>
    public bool IsRedirect
    {
      get { return !this.RedirectsToId.IsEmpty; }
    }

    /// <summary>
    /// Gets or sets the last access.
    /// </summary>
    /// <value>The last access.</value>
    public DateTime? LastDownloaded
    {
      get { return this.lastDownloaded; }
      set { this.UpdateAssignment(ref this.lastDownloaded, value, "LastDownloaded"); }
    }

    /// <summary>
    /// Gets or sets the last downloaded scan index.
    /// </summary>
    /// <value>The last downloaded scan index.</value>
    public Int32 LastDownloadedScanIndex
    {
      get { return this.lastDownloadedScanIndex; }
      // Unlike most setters here, this one raises no change notification.
      set { this.lastDownloadedScanIndex = value; }
    }

    /// <summary>
    /// Gets or sets the last modified.
    /// </summary>
    /// <value>The last modified.</value>
    public String LastModified
    {
      get { return this.lastModified; }
      set { this.UpdateAssignment(ref this.lastModified, value, "LastModified"); }
    }

    /// <summary>
    /// Gets the last modified timestamp.
    /// </summary>
    /// <value>The last modified timestamp.</value>
    public DateTime? LastModifiedTimestamp
    {
      get
      {
        DateTime ut;
        Boolean parsed;

        // Last-Modified is kept as the raw header string and parsed on every read. A null, empty
        // or unparsable value gives null.
        parsed = DateTime.TryParse(this.lastModified, out ut);

        // Values not already marked UTC are converted to UTC; an unspecified kind is treated as
        // local time by ToUniversalTime.
        if (parsed && ut.Kind != DateTimeKind.Utc)
        {
          ut = ut.ToUniversalTime();
        }

        return parsed ? ut : (DateTime?)null;
      }
    }

    /// <summary>
    /// Gets the level within the url hierarchy inferred by the URL.
    /// </summary>
    public Int32 Level
    {
      get
      {
        // The level is computed from the URI once and cached. Zero doubles as "not yet computed",
        // so a URI whose level is zero is recomputed on each read, and assigning a new Uri does
        // not refresh a cached non-zero level.
        if (this.level == 0 && this.uri != null)
        {
          this.level = UriHelpers.GetLevel(this.uri);
        }

        return this.level;
      }
    }

    /// <summary>
    /// Gets or sets the local file name where the downloaded content is stored.
    /// </summary>
    public String LocalFileName
    {
      get { return this.localFileName; }
      set { this.UpdateAssignment(ref this.localFileName, value, "LocalFileName"); }
    }

    /// <summary>
    /// Gets or sets the collection that owns this instance.
    /// </summary>
    /// <value>The owning collection.</value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ILinkInfoCollection Owner { get; set; }

    /// <summary>
    /// Gets the redirects to link.
    /// </summary>
    public LinkInfo RedirectsTo
    {
      // Resolved through Owner on each read; gives null when no redirect is recorded or there is
      // no Owner.
      get { return this.RedirectsToId.IsEmpty || this.Owner == null ? null : this.Owner[this.RedirectsToId]; }
      // Stores only the target's Id, and null clears it to Sid.Zero. The change is announced under
      // the name RedirectsToId.
      set { this.UpdateAssignment(ref this.redirectsTo, !(value is null) ? value.Id : Sid.Zero, "RedirectsToId"); }
    }

    /// <summary>
    /// Gets or sets the redirects to id.
    /// </summary>
    /// <value>The redirects to id.</value>
    public Sid RedirectsToId
    {
      get { return this.redirectsTo; }
      // Assigning the id directly raises no change notification, unlike the RedirectsTo setter.
      set { this.redirectsTo = value; }
    }

    /// <summary>
    /// Gets or sets the scan index.
    /// </summary>
    /// <value>The scan index.</value>
    public Int32 ScanIndex
    {
      get { return this.scanIndex; }
      set { this.UpdateAssignment(ref this.scanIndex, value, "ScanIndex"); }
    }

    /// <summary>
    /// Gets or sets the skip reason.
    /// </summary>
    /// <value>The skip reason.</value>
    public SkipReason SkipReason
    {
      get { return this.skipReason; }
      set
      {
        // The dependent flags are refreshed only when UpdateAssignment returns true.
        if (this.UpdateAssignment(ref this.skipReason, value, "SkipReason"))
        {
          // Any reason other than None marks the link as excluded, and None clears the flag.
          this.Excluded = this.skipReason != SkipReason.None;

          // An External skip also marks the link as external; other reasons never clear
          // IsExternal.
          if (this.skipReason == SkipReason.External)
          {
            this.IsExternal = true;
          }
        }
      }
    }

    #endregion

    #region ICloneable Interface

    /// <summary>
    /// Clones this instance.
    /// </summary>
    /// <returns>LinkInfo.</returns>
    public LinkInfo Clone()
    {
      LinkInfo clone;

      // The clone is detached: Owner, ParentLink and Action are not copied, so RedirectsTo and
      // Canonical return null on it until an Owner is assigned.
      clone = new LinkInfo();
      clone.ContentLength = this.contentLength;
      clone.ContentType = this.contentType;
      clone.Description = this.description;
      clone.DocumentTitle = this.title;
      clone.ErrorText = this.errorText;
      clone.Exception = this.exception;
      clone.Excluded = this.excluded;
      clone.FirstSeenScanIndex = this.firstSeenScanIndex;
      clone.HttpStatus = this.httpStatus;
      clone.Id = this.id;
      clone.LastDownloaded = this.lastDownloaded;
      clone.LastModified = this.lastModified;
      clone.LocalFileName = this.localFileName;
      clone.ScanIndex = this.scanIndex;
      // The SkipReason setter can recompute Excluded, overriding the value copied above.
      // IsExternal is copied again below, so it ends up matching the source.
      clone.SkipReason = this.skipReason;
      clone.SourceTag = this.sourceTag;
      clone.TempFileName = this.TempFileName;
      clone.Uri = this.uri;

      clone.ETag = this.eTag;
      clone.Duration = this.duration;
      clone.Source = this.source;
      clone.LastDownloadedScanIndex = this.lastDownloadedScanIndex;
      // These ids go through plain setters, so the clone raises no change notification for them.
      clone.RedirectsToId = this.redirectsTo;
      clone.CanonicalId = this.canonical;
      clone.Distance = this.distance;
      clone.IsExternal = this.isExternal;
      clone.Relationship = this.relationship;

      // Lists are copied only when non-empty; otherwise the clone keeps the empty state of a new
      // instance.
      if (this.requestHeaderCount > 0)
      {
        clone.SetRequestHeaders(this.GetRequestHeaders());
      }
      if (this.responseHeaderCount > 0)
      {
        clone.SetResponseHeaders(this.GetResponseHeaders());
      }

      if (this.outgoingLinkCount > 0)
      {
        clone.SetOutgoingLinkIds(this.GetOutgoingLinkIds());
      }

      if (this.incomingLinkCount > 0)
      {
        clone.SetIncomingLinkIds(this.GetIncomingLinkIds());
      }

      return clone;
    }

    #endregion

    #region | Incoming Link Information |

    /// <summary>
    /// Gets a value indicating whether this instance has incoming links.
    /// </summary>
    /// <value><c>true</c> if this instance has incoming links; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public Boolean HasIncomingLinks
    {
      get { return this.incomingLinkCount > 0; }
    }

    /// <summary>
    /// Gets the number of links that point at this LinkInfo.
    /// </summary>
    [Browsable(false)]
    public Int32 IncomingLinkCount
    {
      get { return this.incomingLinkCount; }
    }

    /// <summary>
    /// Determines whether this instance contains an incoming link from the specified link ID.
    /// </summary>
    public Boolean ContainsIncomingLink(Sid id)
    {
      // The count check comes first because the array is null while the list is empty.
      return this.incomingLinkCount > 0 && Array.IndexOf(this.incomingLinkIds, id) != -1;
    }

    /// <summary>
    /// Adds an incoming link from the specified link ID.
    /// </summary>
    public Boolean AddIncomingLink(Sid id)
    {
      // Adds the id only once; a duplicate is ignored and the method returns false. The backing
      // array starts with four slots, and slots past the count hold default(Sid).
      Boolean success;

      success = false;

      // An empty list may have a null array, so it is recreated rather than searched.
      if (this.incomingLinkCount == 0)
      {
        this.incomingLinkIds = new Sid[4];
        this.incomingLinkCount = 1;
        this.incomingLinkIds[0] = id;

        success = true;
      }
      else
      {
        Int32 index;

        index = Array.IndexOf(this.incomingLinkIds, id);
        if (index == -1)
        {
          // add new entry
          this.incomingLinkCount++;

          // resize the array if required
          if (this.incomingLinkCount > this.incomingLinkIds.Length - 1)
          {
            // The check runs after the increment, so the array doubles as soon as the new count
            // reaches its length. For example, adding a fourth id to 4 slots grows it to 8, so the
            // array is never completely full.
            Array.Resize(ref this.incomingLinkIds, this.incomingLinkIds.Length * 2);
          }

          // The new id goes into the first unused slot, which keeps insertion order.
          this.incomingLinkIds[this.incomingLinkCount - 1] = id;

          success = true;
        }
      }

      return success;
    }

    /// <summary>
    /// Sets the incoming link IDs. Any previous incoming link IDs will be discarded.
    /// </summary>
    public void SetIncomingLinkIds(Sid[] ids)
    {
      if (ids is null)
      {
        throw new ArgumentNullException("ids");
      }

      if (ids.Length > 0)
      {
        this.incomingLinkCount = ids.Length;
        // Ids are copied as given, without removing duplicates, into an array sized to the next
        // power of two. For example, 5 ids give 8 slots.
        this.incomingLinkIds = new Sid[CyotekMath.NextPowerOfTwo(this.incomingLinkCount)];

        Array.Copy(ids, 0, this.incomingLinkIds, 0, ids.Length);
      }
      else
      {
        this.incomingLinkCount = 0;
        // An empty input releases the array, leaving the same state as ClearIncomingLinks.
        this.incomingLinkIds = null;
      }
    }

    /// <summary>
    /// Clears the incoming link IDs.
    /// </summary>
    public void ClearIncomingLinks()
    {
      this.incomingLinkCount = 0;
      this.incomingLinkIds = null;
    }

    /// <summary>
    /// Removes a incoming link with a given ID from the collection.
    /// </summary>
    public Boolean RemoveIncomingLink(Sid id)
    {
      Boolean success;

      success = false;

      if (this.incomingLinkCount > 0)
      {
        Int32 index;

        index = Array.IndexOf(this.incomingLinkIds, id);
        if (index != -1)
        {
          // shift down to fill gap
          for (Int32 i = index; i < this.incomingLinkCount - 1; i++)
          {
            this.incomingLinkIds[i] = this.incomingLinkIds[i + 1];
          }

          // The vacated last slot is reset to default(Sid), so every slot beyond the count holds
          // the default value.
          this.incomingLinkIds[this.incomingLinkCount - 1] = default(Sid);
          // The array keeps its size; capacity is only released by a clear or by setting an empty
          // list.
          this.incomingLinkCount--;

          success = true;
        }
      }

      return success;
    }

    /// <summary>
    /// Gets the incoming link IDs.
    /// </summary>
    public Sid[] GetIncomingLinkIds()
    {
      Sid[] keys;

      if (this.incomingLinkCount > 0)
      {
        // Returns a copy trimmed to the count, so callers cannot alter the stored ids. An empty
        // list returns the shared EmptyArray instance.
        keys = new Sid[this.incomingLinkCount];
        Array.Copy(this.incomingLinkIds, 0, keys, 0, this.incomingLinkCount);
      }
      else
      {
        keys = EmptyArray<Sid>.Empty;
      }

      return keys;
    }

    /// <summary>
    /// Gets the incoming links.
    /// </summary>
    public LinkInfo[] GetIncomingLinks()
    {
      Int32 count;

      count = this.incomingLinkCount;

      if (count > 0)
      {
        LinkInfo[] links;

        // Each id is resolved through Owner, which must be set.
        links = new LinkInfo[this.incomingLinkCount];

        for (Int32 i = 0; i < this.incomingLinkCount; i++)
        {
          links[i] = this.Owner[this.incomingLinkIds[i]];
        }

        return links;
      }
      else
      {
        return EmptyArray<LinkInfo>.Empty;
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the incoming links.
    /// </summary>
    public IEnumerable<LinkInfo> EnumerateIncomingLinks()
    {
      // The list is read lazily as the caller iterates, so changes made during enumeration affect
      // what is returned. Owner must be set.
      if (this.incomingLinkCount > 0)
      {
        for (Int32 i = 0; i < this.incomingLinkCount; i++)
        {
          yield return this.Owner[this.incomingLinkIds[i]];
        }
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the incoming link IDs.
    /// </summary>
    public IEnumerable<Sid> EnumerateIncomingLinkIds()
    {
      if (this.incomingLinkCount > 0)
      {
        for (Int32 i = 0; i < this.incomingLinkCount; i++)
        {
          yield return this.incomingLinkIds[i];
        }
      }
    }

    #endregion

    #region Outgoing Link Information

    /// <summary>
    /// Gets a value indicating whether this instance has outgoing links.
    /// </summary>
    [Browsable(false)]
    public Boolean HasOutgoingLinks
    {
      get { return this.outgoingLinkCount > 0; }
    }

    /// <summary>
    /// Gets the number of links that this LinkInfo points to.
    /// </summary>
    /// <value>The number of outgoing links</value>
    [Browsable(false)]
    public Int32 OutgoingLinkCount
    {
      get { return this.outgoingLinkCount; }
    }

    /// <summary>
    /// Determines whether this instance contains an outgoing link to the specified link ID.
    /// </summary>
    public Boolean ContainsOutgoingLink(Sid id)
    {
      return this.outgoingLinkCount > 0 && Array.IndexOf(this.outgoingLinkIds, id) != -1;
    }

    /// <summary>
    /// Adds an outgoing link to the specified link ID.
    /// </summary>
    public Boolean AddOutgoingLink(Sid id)
    {
      Boolean success;

      success = false;

      if (this.outgoingLinkCount == 0)
      {
        // Same rules as the incoming list: duplicates return false, there are four initial slots,
        // and the array doubles before it can fill.
        this.outgoingLinkIds = new Sid[4];
        this.outgoingLinkCount = 1;
        this.outgoingLinkIds[0] = id;

        success = true;
      }
      else
      {
        Int32 index;

        index = Array.IndexOf(this.outgoingLinkIds, id);
        if (index == -1)
        {
          // add new entry
          this.outgoingLinkCount++;

          // resize the array if required
          if (this.outgoingLinkCount > this.outgoingLinkIds.Length - 1)
          {
            // Doubles once the new count reaches the length, e.g. 4 slots grow to 8 on the fourth
            // id.
            Array.Resize(ref this.outgoingLinkIds, this.outgoingLinkIds.Length * 2);
          }

          this.outgoingLinkIds[this.outgoingLinkCount - 1] = id;

          success = true;
        }
      }

      return success;
    }

    /// <summary>
    /// Sets the outgoing link IDs. Any previous outgoing link IDs will be discarded.
    /// </summary>
    public void SetOutgoingLinkIds(Sid[] ids)
    {
      if (ids is null)
      {
        throw new ArgumentNullException("ids");
      }

      if (ids.Length > 0)
      {
        this.outgoingLinkCount = ids.Length;
        // Power-of-two capacity, with ids kept as given, including duplicates.
        this.outgoingLinkIds = new Sid[CyotekMath.NextPowerOfTwo(this.outgoingLinkCount)];

        Array.Copy(ids, 0, this.outgoingLinkIds, 0, ids.Length);
      }
      else
      {
        this.outgoingLinkCount = 0;
        // An empty input releases the array.
        this.outgoingLinkIds = null;
      }
    }

    /// <summary>
    /// Clears the outgoing link IDs.
    /// </summary>
    public void ClearOutgoingLinks()
    {
      this.outgoingLinkCount = 0;
      this.outgoingLinkIds = null;
    }

    /// <summary>
    /// Removes a outgoing link with a given ID from the collection.
    /// </summary>
    public Boolean RemoveOutgoingLink(Sid id)
    {
      Boolean success;

      success = false;

      if (this.outgoingLinkCount > 0)
      {
        Int32 index;

        index = Array.IndexOf(this.outgoingLinkIds, id);
        if (index != -1)
        {
          // shift down to fill gap
          for (Int32 i = index; i < this.outgoingLinkCount - 1; i++)
          {
            this.outgoingLinkIds[i] = this.outgoingLinkIds[i + 1];
          }

          // Keeps slots past the count at default(Sid), as for incoming links.
          this.outgoingLinkIds[this.outgoingLinkCount - 1] = default(Sid);
          this.outgoingLinkCount--;

          success = true;
        }
      }
      return success;
    }

    /// <summary>
    /// Gets the outgoing link IDs.
    /// </summary>
    public Sid[] GetOutgoingLinkIds()
    {
      Sid[] keys;

      if (this.outgoingLinkCount > 0)
      {
        // Returns a trimmed copy, or the shared empty array when there are no links.
        keys = new Sid[this.outgoingLinkCount];
        Array.Copy(this.outgoingLinkIds, 0, keys, 0, this.outgoingLinkCount);
      }
      else
      {
        keys = EmptyArray<Sid>.Empty;
      }

      return keys;
    }

    /// <summary>
    /// Gets the outgoing links.
    /// </summary>
    public LinkInfo[] GetOutgoingLinks()
    {
      Int32 count;

      count = this.outgoingLinkCount;

      if (count > 0)
      {
        LinkInfo[] links;

        // Each id is resolved through Owner, which must be set.
        links = new LinkInfo[this.outgoingLinkCount];

        for (Int32 i = 0; i < this.outgoingLinkCount; i++)
        {
          links[i] = this.Owner[this.outgoingLinkIds[i]];
        }

        return links;
      }
      else
      {
        return EmptyArray<LinkInfo>.Empty;
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the outgoing links.
    /// </summary>
    public IEnumerable<LinkInfo> EnumerateOutgoingLinks()
    {
      // Read lazily, so changes made during enumeration are seen. Owner must be set.
      if (this.outgoingLinkCount > 0)
      {
        for (Int32 i = 0; i < this.outgoingLinkCount; i++)
        {
          yield return this.Owner[this.outgoingLinkIds[i]];
        }
      }
    }

    /// <summary>
    /// Returns an enumerator that iterates through the outgoing link IDs.
    /// </summary>
    public IEnumerable<Sid> EnumerateOutgoingLinkIds()
    {
      if (this.outgoingLinkCount > 0)
      {
        for (Int32 i = 0; i < this.outgoingLinkCount; i++)
        {
          yield return this.outgoingLinkIds[i];
        }
      }
    }
    #endregion

    #region Request Header Information


    /// <summary>
    /// Gets a value indicating whether this instance has request headers.
    /// </summary>
    [Browsable(false)]
    public Boolean HasRequestHeaders
    {
      get { return this.requestHeaderCount > 0; }
    }

    /// <summary>
    /// Gets the number of request headers attached to this instance.
    /// </summary>
    /// <value>The number of request headers attached to this instance.</value>
    [Browsable(false)]
    public Int32 RequestHeaderCount
    {
      get { return this.requestHeaderCount; }
    }

    /// <summary>
    /// Determines whether this instance contains request header with the specified name.
    /// </summary>
    /// <param name="name">The name of the header to locate.</param>
    /// <returns><c>true</c> if a header with the specified name was found, otherwise <c>false</c>.</returns>
    public Boolean ContainsRequestHeader(String name)
    {
      return this.requestHeaderCount > 0 && this.IndexOfRequestHeader(name) != -1;
    }

    /// <summary>
    /// Names match case-insensitively and ordinally. When a name appears more than once, the first
    /// match wins; -1 means not found.
    /// </summary>
    private Int32 IndexOfRequestHeader(String name)
    {
      Int32 index;

      index = -1;

      if (this.requestHeaderCount > 0)
      {
        for (Int32 i = 0; i < this.requestHeaderCount; i++)
        {
          if (String.Equals(name, this.requestHeaders[i].Name, StringComparison.OrdinalIgnoreCase))
          {
            index = i;
            break;
          }
        }
      }

      return index;
    }

    /// <summary>
    /// Sets the request headers to those from the specified request.
    /// </summary>
    public void SetRequestHeaders(HttpHeaderCollection headers)
    {
      if (headers is null)
      {
        throw new ArgumentNullException("headers");
      }

      if (headers.Count > 0)
      {
        this.requestHeaderCount = headers.Count;
        // Sized exactly to the count, because headers are only ever replaced as a whole, never
        // appended.
        this.requestHeaders = new HttpHeader[this.requestHeaderCount];

        Int32 index;
        index = 0;
        foreach (HttpHeader header in headers)
        {
          // Unlike the array overload, each header is stored as its Clone().
          this.requestHeaders[index] = header.Clone();
          index++;
        }
      }
      else
      {
        this.requestHeaderCount = 0;
        this.requestHeaders = null;
      }
    }

    /// <summary>
    /// Sets the request headers to those specified.
    /// </summary>
    public void SetRequestHeaders(HttpHeader[] headers)
    {
      if (headers is null)
      {
        throw new ArgumentNullException("headers");
      }

      if (headers.Length > 0)
      {
        this.requestHeaderCount = headers.Length;
        this.requestHeaders = new HttpHeader[this.requestHeaderCount];

        // Elements are copied with Array.Copy, without calling Clone on them.
        Array.Copy(headers, 0, this.requestHeaders, 0, headers.Length);
      }
      else
      {
        this.requestHeaderCount = 0;
        this.requestHeaders = null;
      }
    }

    /// <summary>
    /// Clears the request headers.
    /// </summary>
    public void ClearRequestHeaders()
    {
      this.requestHeaderCount = 0;
      this.requestHeaders = null;
    }

    /// <summary>
    /// Attempts to get the value of a request header.
    /// </summary>
    /// <param name="name">The name of the header to return.</param>
    /// <param name="value">The value of the request header.</param>
    /// <returns>If a request header with the specified name exists, and could be returned, the return value is <c>true</c>; otherwise, the return value is <c>false</c>.</returns>
    public Boolean TryGetRequestHeaderValue(String name, out String value)
    {
      Int32 index;

      index = this.IndexOfRequestHeader(name);

      value = index == -1 ? null : this.requestHeaders[index].Value;

      return index != -1;
    }

    /// <summary>
    /// Gets the value of a request header.
    /// </summary>
    /// <param name="name">The name of the header to return.</param>
    /// <returns>The value of the specified header.</returns>
    public String GetRequestHeaderValue(String name)
    {
      Int32 index;

      index = this.IndexOfRequestHeader(name);
      if (index == -1)
      {
        // Returns null for an absent header, which cannot be told apart from a header whose value
        // is null; TryGetRequestHeaderValue distinguishes the two.
        return null;
      }
      else
      {
        return this.requestHeaders[index].Value;
      }
    }

    /// <summary>
    /// Gets a collection of <see cref="HttpHeader"/> instances that represent request headers for this instance.
    /// </summary>
    /// <returns>An array of headers representing the request headers for this instance.</returns>
    public HttpHeader[] GetRequestHeaders()
    {
      if (this.requestHeaderCount > 0)
      {
        HttpHeader[] headers;
        Int32 count;

        count = this.requestHeaderCount;
        headers = new HttpHeader[count];

        // Returns a trimmed copy, or the shared empty array when there are no headers.
        Array.Copy(this.requestHeaders, 0, headers, 0, count);

        return headers;
      }
      else
      {
        return EmptyArray<HttpHeader>.Empty;
      }
    }


    /// <summary>
    /// Returns an enumerator that iterates through the request headers.
    /// </summary>
    public IEnumerable<HttpHeader> EnumerateRequestHeaders()
    {
      if (this.requestHeaderCount > 0)
      {
        for (int i = 0; i < this.requestHeaderCount; i++)
        {
          yield return this.requestHeaders[i];
        }
      }
    }

    #endregion

    #region Response Header Information


    /// <summary>
    /// Gets a value indicating whether this instance has response headers.
    /// </summary>
    [Browsable(false)]
    public Boolean HasResponseHeaders
    {
      get { return this.responseHeaderCount > 0; }
    }

    /// <summary>
    /// Gets the number of response headers attached to this instance.
    /// </summary>
    /// <value>The number of response headers attached to this instance.</value>
    [Browsable(false)]
    public Int32 ResponseHeaderCount
    {
      get { return this.responseHeaderCount; }
    }

    /// <summary>
    /// Determines whether this instance contains response header with the specified name.
    /// </summary>
    /// <param name="name">The name of the header to locate.</param>
    /// <returns><c>true</c> if a header with the specified name was found, otherwise <c>false</c>.</returns>
    public Boolean ContainsResponseHeader(String name)
    {
      return this.responseHeaderCount > 0 && this.IndexOfResponseHeader(name) != -1;
    }

    private Int32 IndexOfResponseHeader(String name)
    {
      Int32 index;

      index = -1;

      if (this.responseHeaderCount > 0)
      {
        for (Int32 i = 0; i < this.responseHeaderCount; i++)
        {
          // Uses the same matching rules as request headers: case-insensitive, first match wins.
          if (String.Equals(name, this.responseHeaders[i].Name, StringComparison.OrdinalIgnoreCase))
          {
            index = i;
            break;
          }
        }
      }

      return index;
    }

    /// <summary>
    /// Sets the response headers to those from the specified response.
    /// </summary>
    public void SetResponseHeaders(HttpHeaderCollection headers)
    {
      if (headers is null)
      {
        throw new ArgumentNullException("headers");
      }

      if (headers.Count > 0)
      {
        this.responseHeaderCount = headers.Count;
        this.responseHeaders = new HttpHeader[this.responseHeaderCount];

        Int32 index;
        index = 0;
        foreach (HttpHeader header in headers)
        {
          // Each header is stored as its Clone(), unlike the array overload.
          this.responseHeaders[index] = header.Clone();
          index++;
        }
      }
      else
      {
        this.responseHeaderCount = 0;
        this.responseHeaders = null;
      }
    }

    /// <summary>
    /// Sets the response headers to those specified.
    /// </summary>
    public void SetResponseHeaders(HttpHeader[] headers)
    {
      if (headers is null)
      {
        throw new ArgumentNullException("headers");
      }

      if (headers.Length > 0)
      {
        this.responseHeaderCount = headers.Length;
        this.responseHeaders = new HttpHeader[this.responseHeaderCount];

        // Copied with Array.Copy, without cloning the headers themselves.
        Array.Copy(headers, 0, this.responseHeaders, 0, headers.Length);
      }
      else
      {
        this.responseHeaderCount = 0;
        this.responseHeaders = null;
      }
    }

    /// <summary>
    /// Clears the response headers.
    /// </summary>
    public void ClearResponseHeaders()
    {
      this.responseHeaderCount = 0;
      this.responseHeaders = null;
    }

    /// <summary>
    /// Attempts to get the value of a response header.
    /// </summary>
    /// <param name="name">The name of the header to return.</param>
    /// <param name="value">The value of the response header.</param>
    /// <returns>If a response header with the specified name exists, and could be returned, the return value is <c>true</c>; otherwise, the return value is <c>false</c>.</returns>
    public Boolean TryGetResponseHeaderValue(String name, out String value)
    {
      Int32 index;

      index = this.IndexOfResponseHeader(name);

      value = index == -1 ? null : this.responseHeaders[index].Value;

      return index != -1;
    }

    /// <summary>
    /// Gets the value of a response header.
    /// </summary>
    /// <param name="name">The name of the header to return.</param>
    /// <returns>The value of the specified header.</returns>
    public String GetResponseHeaderValue(String name)
    {
      Int32 index;

      index = this.IndexOfResponseHeader(name);
      if (index == -1)
      {
        // Returns null both for an absent header and for a null value.
        return null;
      }
      else
      {
        return this.responseHeaders[index].Value;
      }
    }

    /// <summary>
    /// Gets a collection of <see cref="HttpHeader"/> instances that represent response headers for this instance.
    /// </summary>
    /// <returns>An array of headers representing the response headers for this instance.</returns>
    public HttpHeader[] GetResponseHeaders()
    {
      if (this.responseHeaderCount > 0)
      {
        HttpHeader[] headers;
        Int32 count;

        count = this.responseHeaderCount;
        headers = new HttpHeader[count];

        Array.Copy(this.responseHeaders, 0, headers, 0, count);

        return headers;
      }
      else
      {
        return EmptyArray<HttpHeader>.Empty;
      }
    }


    /// <summary>
    /// Returns an enumerator that iterates through the response headers.
    /// </summary>
    public IEnumerable<HttpHeader> EnumerateResponseHeaders()
    {
      if (this.responseHeaderCount > 0)
      {
        for (int i = 0; i < this.responseHeaderCount; i++)
        {
          yield return this.responseHeaders[i];
        }
      }
    }
    #endregion
  }
}
