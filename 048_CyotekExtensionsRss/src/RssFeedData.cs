/*
 * Holds one feed item as a serializable record: its date, id, title, unread flag and address, each
 * read and written through a plain property. Equality and hashing both look only at Uri. Two items
 * with the same address therefore count as one in sets and dictionaries, whatever their titles,
 * dates or read state.
 */
namespace Cyotek.Extensions.Rss
{
  using System.Diagnostics.CodeAnalysis;

  [SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible", Justification = "Class is designed ot be serialized to and from file.")]
  [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Class is designed ot be serialized to and from file.")]
  [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Class is designed ot be serialized to and from file.")]
  [System.Serializable]
  public class RssFeedData : System.IEquatable<RssFeedData>
  {
    #region Instance Fields

    private System.DateTime _date;

    private string _id;

    private string _title;

    private bool _unread;

    private string _uri;

    #endregion

    #region Public Properties

    public System.DateTime Date
    {
      get { return this._date; }
      set { this._date = value; }
    }

    public string Id
    {
      get { return this._id; }
      set { this._id = value; }
    }

    public string Title
    {
      get { return this._title; }
      set { this._title = value; }
    }

    public bool Unread
    {
      get { return this._unread; }
      set { this._unread = value; }
    }

    public string Uri
    {
      get { return this._uri; }
      set { this._uri = value; }
    }

    #endregion

    #region Public Methods

    public override bool Equals(object obj)
    {
      // Any object that is not an RssFeedData becomes null here and so compares as not equal.
      return this.Equals(obj as RssFeedData);
    }

    public override int GetHashCode()
    {
      // Hashing on Uri alone keeps this consistent with Equals. Uri must be set before hashing,
      // and changing it while the item sits in a hash-based collection leaves it filed under the
      // old hash.
      return this.Uri.GetHashCode();
    }

    #endregion Public Methods

    #region IEquatable<RssFeedData> Members

    public bool Equals(RssFeedData obj)
    {
      // Comparison is ordinal and case-sensitive, so addresses that differ only in letter case are
      // not equal. A null argument gives false, but this item's own Uri must not be null.
      return obj != null && this.Uri.Equals(obj.Uri);
    }

    #endregion
  }
}
