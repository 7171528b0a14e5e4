/*
 * Pairs a display string with a typed value, so a selection list can show text while keeping the
 * value, and gathers these pairs in a collection. The collection's Add(displayText, value) builds
 * the pair, appends it and returns it, so callers get the new item without constructing it
 * themselves.
 */
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices.Windows.Forms.PropertySystem
{
  public class SelectPropertyItem<T> 
  {
    private string _displayText;
    private T _value;

    public SelectPropertyItem()
    {
    }

    public SelectPropertyItem(string displayText, T value)
    {
      this._displayText = displayText;
      this._value = value;
    }


    public string DisplayText
    {
      get { return this._displayText; }
      set { this._displayText = value; }
    }

    public T Value
    {
      get { return this._value; }
      set { this._value = value; }
    }
  }
}

namespace Cyotek.ApplicationServices.Windows.Forms.PropertySystem
{
  public class SelectPropertyItemCollection<T> : Cyotek.Collections.Collection<SelectPropertyItem<T>>
  {
    #region Constructors

    public SelectPropertyItemCollection()
    {
    }

    /// <summary>
    /// Builds the collection from an existing sequence of pairs through AddRange.
    /// </summary>
    public SelectPropertyItemCollection(IEnumerable<SelectPropertyItem<T>> items)
    {
      this.AddRange(items);
    }

    #endregion

    #region Instance Methods

    public SelectPropertyItem<T> Add(string displayText, T value)
    {
      SelectPropertyItem<T> item;

      item = new SelectPropertyItem<T>(displayText, value);
      this.Add(item);

      return item;
    }

    #endregion
  }
}
