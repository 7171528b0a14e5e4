using System;

namespace Cyotek.Web.Crawler
{
  public class LinkInfoWalkerItem : IComparable<LinkInfoWalkerItem>
  {
    #region Properties

    public bool HasChildren { get; set; }

    public LinkInfo Link { get; set; }

    public string Name { get; set; }

    public string Uri { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Items sort by Name, then by document title when both have a link, then linkless items first,
    /// then by Uri. string.Compare here is culture- and case-sensitive, and a null other sorts
    /// first.
    /// </summary>
    public int CompareTo(LinkInfoWalkerItem other)
    {
      int result;

      if (other is null)
      {
        result = 1;
      }
      else
      {
        // first, sort by display name
        result = string.Compare(this.Name, other.Name);

        if (result == 0 && this.Link is not null && other.Link is not null)
        {
          // try to create a more smarter sort by looking at the link title
          result = string.Compare(this.Link.DocumentTitle, other.Link.DocumentTitle);
        }

        if (result == 0 && (this.Link is null) != (other.Link is null))
        {
          // entries without an actual link sort before those with one
          result = this.Link is null ? -1 : 1;
        }

        if (result == 0)
        {
          result = string.Compare(this.Uri, other.Uri);
        }
      }

      return result;
    }

    #endregion
  }
}
