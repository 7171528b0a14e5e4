/*
 * Holds an element's attributes as an ordered list and keeps each attribute's Owner pointed at the
 * node that owns the collection. Every insert or replacement stamps the current owner on the
 * incoming attribute, and reassigning Owner restamps all existing items, so the two stay in step.
 * Lookup by name is a linear, case-insensitive scan over the items.
 */
using System;
using System.Collections.ObjectModel;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlAttributeCollection : Collection<HtmlAttribute>
  {
    private HtmlNode owner;
    
    #region  Constructors and Destructors

    public HtmlAttributeCollection()
    {
    }

    public HtmlAttributeCollection(HtmlNode owner)
      : this()
    {
      this.owner = owner;
    }

    #endregion

    #region  Public Properties

    public HtmlNode Owner
    {
      get
      {
        return this.owner;
      }

      internal set
      {
        this.owner = value;

        for (int i = 0; i < this.Count; i++)
        {
          this[i].Owner = value;
        }
      }
    }

    /// <summary>
    /// Returns the first match, so with duplicates such as "ID" and "id" the earlier one wins;
    /// returns null when nothing matches.
    /// </summary>
    public HtmlAttribute this[string name]
    {
      get
      {
        System.Collections.Generic.IList<HtmlAttribute> items = this.Items;
        for (int i = 0; i < items.Count; i++)
        {
          HtmlAttribute item = items[i];
          if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
          {
            return item;
          }
        }

        return null;
      }
    }

    #endregion

    #region  Public Methods and Operators 

    public HtmlAttribute Add(string name, string value)
    {
      HtmlAttribute result = new HtmlAttribute(name, value);

      // Goes through InsertItem, so the new attribute gets this collection's owner.
      this.Add(result);

      return result;
    }

    protected override void InsertItem(int index, HtmlAttribute item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      item.Owner = this.owner;

      base.InsertItem(index, item);
    }

    protected override void SetItem(int index, HtmlAttribute item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      item.Owner = this.owner;

      base.SetItem(index, item);
    }

    #endregion
  }
}
