/*
 * Keys settings by their Name. PropertyNames walks the items in index order and yields only the
 * non-empty names. Clone fills a new collection with each item's own Clone, so the collection is
 * separate but each setting copy is shallow.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Windows.Forms.IndirectUi
{
  /// <summary>
  /// Implements a collection of objects based on <see cref="UiSetting"/>.
  /// </summary>
  public class UiSettingCollection : ObservableKeyedCollection<string, UiSetting>, ICloneable
  {
    #region Constructors

    public UiSettingCollection()
    {
    }

    public UiSettingCollection(IEnumerable<UiSetting> items)
      : this()
    {
      // Items are added one at a time, in enumeration order, through Add, so any key rule Add
      // applies holds for each item. A null sequence throws when the loop enumerates it.
      this.AddRange(items);
    }

    #endregion

    #region Public Properties

    public IEnumerable<string> PropertyNames
    {
      get
      {
        int i;

        for (i = 0; i < this.Count; i++)
        {
          string name;

          name = this[i].Name;

          if (!string.IsNullOrEmpty(name))
          {
            yield return name;
          }
        }
      }
    }

    #endregion

    #region Public Methods

    public void AddRange(IEnumerable<UiSetting> items)
    {
      foreach (UiSetting item in items)
      {
        this.Add(item);
      }
    }

    public virtual UiSettingCollection Clone()
    {
      UiSettingCollection result;
      int i;

      result = new UiSettingCollection();

      for (i = 0; i < this.Count; i++)
      {
        // Each copy comes from UiSetting.Clone, so the copies still share editors and value
        // objects with the originals.
        result.Add(this[i].Clone());
      }

      return result;
    }

    #endregion

    #region Explicit Interface Methods

    /// <inheritdoc />
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region Protected Methods

    protected override string GetKeyForItem(UiSetting item)
    {
      return item.Name;
    }

    #endregion
  }
}
