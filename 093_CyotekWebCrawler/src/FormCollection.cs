/*
 * Keeps forms in an observable list where string lookups match each form's Uri rather than its
 * name, ignore case under the invariant culture, and return the first hit or null. Inserted forms
 * are watched so their property changes surface as collection property changes, and Clone copies
 * each form in turn.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public class FormCollection : Collections.ObservableCollection<Form>, ICloneable
  {
    #region Indexers

    public Form this[string name]
    {
      get
      {
        Form result;

        result = null;

        foreach (Form item in this)
        {
          if (string.Equals(item.Uri, name, StringComparison.InvariantCultureIgnoreCase))
          {
            result = item;
            break;
          }
        }

        return result;
      }
    }

    #endregion

    #region Methods

    public Form Add(string uri)
    {
      Form result;

      result = new Form(uri);

      Add(result);

      return result;
    }

    public virtual FormCollection Clone()
    {
      FormCollection result;

      result = new FormCollection();

      foreach (Form item in this)
      {
        result.Add(item.Clone());
      }

      return result;
    }

    public bool Contains(string pattern)
    {
      return this[pattern] != null;
    }

    public int IndexOf(string name)
    {
      return IndexOf(this[name]);
    }

    public bool Remove(string name)
    {
      Form item;

      item = this[name];

      // Returns false when no form has that Uri.
      return item != null && Remove(item);
    }

    protected override void InsertItem(int index, Form item)
    {
      base.InsertItem(index, item);

      item.PropertyChanged += Item_PropertyChanged;
    }

    private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Builds a name from the changed property, a '[' and the item's current index, so a Method
      // change on the third item reports "Method[2".
      OnPropertyChanged(new PropertyChangedEventArgs(e.PropertyName + "[" + this.IndexOf((Form)sender)));
    }

    #endregion

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return Clone();
    }

    #endregion
  }
}
