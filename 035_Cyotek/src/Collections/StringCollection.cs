/*
 * A string collection whose options decide whether blank (null or empty) strings and duplicates
 * are accepted, and which can join its items into one delimited string. Insertions that break a
 * rule are silently dropped, while replacing an existing slot with such a string throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.Collections
{
  public class StringCollection : ObservableCollection<string>
  {
    #region Fields

    private readonly StringCollectionOptions _options;

    #endregion

    #region Constructors

    /// <summary>
    /// By default both blanks and duplicates are allowed, so nothing is filtered.
    /// </summary>
    public StringCollection()
      : this(StringCollectionOptions.AllowDuplicate | StringCollectionOptions.AllowBlank)
    {
    }

    public StringCollection(StringCollectionOptions options)
    {
      _options = options;
    }

    #endregion

    #region Instance Methods

    public string ToString(string separator)
    {
      StringBuilder sb;
      IList<string> items;

      sb = new StringBuilder();
      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        // The separator is written only once the builder has text, so leading blank or null items
        // add no separator: items "", "a", "b" joined with "," give "a,b".
        if (sb.Length != 0)
        {
          sb.Append(separator);
        }

        sb.Append(items[i]);
      }

      return sb.ToString();
    }

    public override string ToString()
    {
      // Uses a comma as the separator.
      return this.ToString(',');
    }

    public string ToString(char separator)
    {
      StringBuilder sb;
      IList<string> items;

      sb = new StringBuilder();
      items = this.Items;

      for (int i = 0; i < items.Count; i++)
      {
        if (sb.Length != 0)
        {
          sb.Append(separator);
        }

        sb.Append(items[i]);
      }

      return sb.ToString();
    }

    #endregion

    #region Overrides

    protected override void InsertItem(int index, string item)
    {
      // A blank item is kept only if AllowBlank is set, and a repeat only if AllowDuplicate is
      // set; otherwise the call returns without inserting and without raising an error.
      if ((_options & StringCollectionOptions.AllowBlank) != 0 || !string.IsNullOrEmpty(item))
      {
        if ((_options & StringCollectionOptions.AllowDuplicate) != 0 || !this.Contains(item))
        {
          base.InsertItem(index, item);
        }
      }
    }

    protected override void SetItem(int index, string item)
    {
      if ((_options & StringCollectionOptions.AllowBlank) == 0 && string.IsNullOrEmpty(item))
      {
        throw new ArgumentException();
      }

      if ((_options & StringCollectionOptions.AllowDuplicate) == 0 && this.Contains(item))
      {
        throw new ArgumentException();
      }

      base.SetItem(index, item);
    }

    #endregion
  }
}
