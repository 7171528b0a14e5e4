/*
 * Stores crawled links under two indexes kept side by side: a dictionary keyed by Sid and a sorted
 * list keyed by absolute URI string, so a link can be found by id, by URI or by its position in
 * URI order. Add registers an item in both indexes, subscribes to its property changes and makes
 * the collection its owner; Remove and Clear undo those steps. Ids come from a counter that skips
 * values already present. When an item's Id or Uri changes, the new key is added to the matching
 * index and the event is re-raised as the collection's own change.
 */
namespace Cyotek.Web.Crawler
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Threading;

  public class LinkInfoCollection : PropertyNotificationObject, ICloneable, ILinkInfoCollection, ICollection<LinkInfo>, IEnumerable<LinkInfo>, IEnumerable
  {
    #region Fields

    private readonly object _generatorSyncRoot;

    /// <summary>
    /// Id index; it holds the same items as the URI index and is the source that UpdateLookups
    /// rebuilds from.
    /// </summary>
    private Dictionary<Sid, LinkInfo> _idLinkLookup;

    /// <summary>
    /// URI index keyed by Uri.AbsoluteUri; its sort order defines enumeration order, the int
    /// indexer and Count.
    /// </summary>
    private SortedList<string, LinkInfo> _uriLinkLookup;

    private bool _ignoreCase;

    /// <summary>
    /// Last id handed out by GetNextId; Clear resets it to zero, so the next id issued after that
    /// is 1.
    /// </summary>
    private int _generatorId;

    private WebCrawlerProject _settings;

    #endregion

    /// <summary>Initializes a new instance of the <see cref="LinkInfoCollection" /> class.</summary>
    public LinkInfoCollection()
    {
      this._generatorSyncRoot = new object();
      this._uriLinkLookup = new SortedList<string, LinkInfo>(StringComparer.Ordinal);
      this._idLinkLookup = new Dictionary<Sid, LinkInfo>();
    }

    public bool IgnoreCase
    {
      get
      {
        return this._ignoreCase;
      }
      set
      {
        if (this.UpdateAssignment(ref this._ignoreCase, value))
        {
          // Rebuilt only when the value actually changes, since a SortedList's comparer cannot be
          // swapped after construction.
          this.UpdateLookups();
        }
      }
    }

    private void UpdateLookups()
    {
      // With IgnoreCase on, two entries whose absolute URIs differ only in case collide here and
      // SortedList.Add throws ArgumentException.
      this._uriLinkLookup = new SortedList<string, LinkInfo>(this._ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);

      foreach (KeyValuePair<Sid, LinkInfo> kv in this._idLinkLookup)
      {
        this._uriLinkLookup.Add(kv.Value.Uri.AbsoluteUri, kv.Value);
      }
    }
    #region Constructors

    public LinkInfoCollection(WebCrawlerProject settings) : this()
    {
      this._settings = settings;
    }

    #endregion

    #region Properties

    public int Count
    {
      get { return this._uriLinkLookup.Count; }
    }

    [Browsable(false)]
    public WebCrawlerProject Settings
    {
      get { return this._settings; }
      set { this._settings = value; }
    }

    public LinkInfo this[string uri]
    {
      // Goes through the Uri indexer, so reading a URI that is not yet in the collection adds it.
      get { return this[UriHelpers.CreateUri(uri)]; }
    }

    #endregion

    #region Indexers

    public LinkInfo this[Uri uri]
    {
      get

      {
        LinkInfo value;


        // A missing entry, or one stored as null, is created and added, so this getter mutates the
        // collection; a null uri makes TryGetValue throw.
        if (!this.TryGetValue(uri, out value) || value == null)
        {
          value = this.Add(uri);
        }

        return value;
      }
    }

    public LinkInfo this[Sid id]
    {
      get
      {
        LinkInfo info;


        // Unlike the URI indexers, an unknown id returns null and nothing is added.
        this._idLinkLookup.TryGetValue(id, out info);

        return info;
      }
    }

    public LinkInfo this[int index]
    {
      // The index is a position in the sort order of absolute URIs, not insertion order; an
      // out-of-range index throws.
      get { return this._uriLinkLookup.Values[index]; }
    }

    #endregion

    #region ILinkInfoCollection Members

    public void Add(LinkInfo item)
    {
      // An empty id is replaced before the null-Uri check, so an item rejected for a null Uri
      // keeps the id it was given here.
      if (item.Id.IsEmpty)
      {
        item.Id = this.GetNextId();
      }

      if (item.Uri == null)
      {
        throw new ArgumentException(Resources.LinkInfo_AddNullUriError, nameof(item));
      }

      // A duplicate id or a duplicate absolute URI makes these Add calls throw ArgumentException.
      this._idLinkLookup.Add(item.Id, item);
      this._uriLinkLookup.Add(item.Uri.AbsoluteUri, item);
      item.PropertyChanged += this.HandleItemPropertyChanged;
      item.Owner = this;
      // An empty property name signals that any property of the collection may have changed.
      this.OnPropertyChanged(string.Empty);
    }

    public LinkInfo Add(string url)
    {
      // new Uri throws UriFormatException for a malformed or relative string.
      return this.Add(new Uri(url));
    }

    public LinkInfo Add(Uri uri)
    {
      LinkInfo linkInfo = new LinkInfo(uri);

      this.Add(linkInfo);

      return linkInfo;
    }

    public void AddRange(IEnumerable<LinkInfo> items)
    {
      foreach (LinkInfo item in items)
      {
        this.Add(item);
      }
    }

    public void Clear()
    {
      // Handlers are detached before the indexes are replaced, because enumeration afterwards
      // would only see the new empty list.
      foreach (LinkInfo item in this)
      {
        item.PropertyChanged -= this.HandleItemPropertyChanged;
      }

      this._generatorId = 0;
      this._uriLinkLookup = new SortedList<string, LinkInfo>(this._ignoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);
      this._idLinkLookup = new Dictionary<Sid, LinkInfo>();
      this.OnPropertyChanged(string.Empty);

      WebCrawlerProject settings = this._settings;

      if (settings != null)
      {
        // The LinkMap change is also raised on the project, but only when Settings is set.
        settings.RaisePropertyChanged(new PropertyChangedEventArgs(nameof(WebCrawlerProject.LinkMap)));
      }
    }

    public virtual LinkInfoCollection Clone()
    {
      LinkInfoCollection clone;


      // The clone is built with the parameterless constructor, so it has no Settings and starts
      // with case-sensitive ordinal URI keys.
      clone = new LinkInfoCollection();

      foreach (LinkInfo item in this)
      {
        clone.Add(item.Clone());
      }

      return clone;
    }

    /// <summary>Determines whether the collection contains the specified uri.</summary>
    public bool ContainsUri(Uri uri)
    {
      return uri != null && this._uriLinkLookup.ContainsKey(uri.AbsoluteUri);
    }

    /// <summary>Determines whether the collection contains the specified uri.</summary>
    public bool ContainsUri(string url)
    {
      return !string.IsNullOrEmpty(url) && this._uriLinkLookup.ContainsKey(url);
    }

    public IEnumerator<LinkInfo> GetEnumerator()
    {
      return this._uriLinkLookup.Values.GetEnumerator();
    }

    public string[] GetHosts()
    {
      // Host names are deduplicated case-insensitively, and only URIs that
      // UriHelpers.IsHttpOrHttps accepts contribute one.
      HashSet<string> hostNames = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

      foreach (KeyValuePair<string, LinkInfo> link in this._uriLinkLookup)
      {
        Uri uri;

        uri = link.Value.Uri;

        if (UriHelpers.IsHttpOrHttps(uri))
        {
          hostNames.Add(uri.Host);
        }
      }

      return hostNames.ToArray();
    }

    public Sid GetNextId()
    {
      Sid id;


      // Example: the counter is at 3 and ids 4 and 5 were added with explicit values; the first
      // increment yields 4, the loop then skips 5 and returns 6.
      Interlocked.Increment(ref this._generatorId);

      id = new Sid(this._generatorId);

      if (this._idLinkLookup.ContainsKey(id))
      {
        lock (this._generatorSyncRoot)
        {
          while (this._idLinkLookup.ContainsKey(id))
          {
            Interlocked.Increment(ref this._generatorId);

            id = new Sid(this._generatorId);
          }
        }
      }

      return id;
    }

    public LinkInfo NewLinkInfo()
    {
      // The new item has an id and an owner but is in neither index until it is passed to Add,
      // which keeps a non-empty id.
      return new LinkInfo {Owner = this, Id = this.GetNextId()};
    }

    public bool Remove(string url)
    {
      Uri uri;


      // A string that cannot be parsed returns false instead of throwing.
      return UriHelpers.TryCreateUri(url, out uri) && this.Remove(uri);
    }

    public bool Remove(Uri uri)
    {
      LinkInfo info;


      return this.TryGetValue(uri, out info) && this.Remove(info);
    }

    public bool Remove(LinkInfo item)
    {
      bool result;

      // Link cleanup runs inside LockUpdates; the pending flag is cleared before the lock is
      // disposed, and a single all-properties notification is raised after it.
      using (IDeferredObservable updateLock = this.LockUpdates())
      {
        item.PropertyChanged -= this.HandleItemPropertyChanged;

        // Every link in the collection, the removed item included, drops its incoming and outgoing
        // references to the removed id.
        foreach (LinkInfo link in this)
        {
          link.RemoveIncomingLink(item.Id);
          bool _ = link.RemoveOutgoingLink(item.Id);
        }

        result = this._idLinkLookup.Remove(item.Id);
        // True when the item was found in either index.
        result |= this._uriLinkLookup.Remove(item.Uri.AbsoluteUri);
        updateLock.IsUpdatePending = false;
      }

      this.OnPropertyChanged(string.Empty);

      return result;
    }

    public bool TryGetValue(Uri uri, out LinkInfo info)
    {
      if (uri == null)
      {
        throw new ArgumentNullException(nameof(uri));
      }

      return this._uriLinkLookup.TryGetValue(uri.AbsoluteUri, out info);
    }

    public bool TryGetValue(string url, out LinkInfo info)
    {
      if (string.IsNullOrEmpty(url))
      {
        // An empty string also raises ArgumentNullException, and a malformed one makes new Uri
        // throw.
        throw new ArgumentNullException(nameof(url));
      }

      return this.TryGetValue(new Uri(url), out info);
    }

    public bool TryGetValue(Sid id, out LinkInfo info)
    {
      return this._idLinkLookup.TryGetValue(id, out info);
    }

    #endregion

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region ICollection<LinkInfo> Members

    bool ICollection<LinkInfo>.Contains(LinkInfo item)
    {
      // This searches the values linearly using default equality, not by key.
      return this._uriLinkLookup.ContainsValue(item);
    }

    void ICollection<LinkInfo>.CopyTo(LinkInfo[] array, int arrayIndex)
    {
      foreach (KeyValuePair<string, LinkInfo> value in this._uriLinkLookup)
      {
        array[arrayIndex++] = value.Value;
      }
    }

    bool ICollection<LinkInfo>.IsReadOnly
    {
      get { return false; }
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    /// <summary>Handles the item property changed event, which by default is assumed to be the <see cref="IPropertyNotificationObject.PropertyChanged"/> event.</summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs" /> instance containing the event data.</param>
    private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // The Id and Uri property names are matched case-insensitively.
      if (string.Equals(e.PropertyName, nameof(LinkInfo.Id), StringComparison.OrdinalIgnoreCase))
      {
        Sid id;

        id = ((LinkInfo)sender).Id;

        // The new id is added if it is absent; the entry under the previous id is left in place.
        if (!this._idLinkLookup.ContainsKey(id))
        {
          this._idLinkLookup.Add(id, (LinkInfo)sender);
        }
      }
      else if (string.Equals(e.PropertyName, nameof(LinkInfo.Uri), StringComparison.OrdinalIgnoreCase))
      {
        string original;

        original = ((LinkInfo)sender).Uri.AbsoluteUri;

        // Likewise, the new absolute URI is added while the old key stays in the URI index.
        if (!this._uriLinkLookup.ContainsKey(original))
        {
          this._uriLinkLookup.Add(original, (LinkInfo)sender);
        }
      }

      // Every item change, whatever the property, is re-raised with the same arguments as a change
      // of the collection.
      this.OnPropertyChanged(e);
    }

    IEnumerator<LinkInfo> IEnumerable<LinkInfo>.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
