/*
 * An ordered, observable list of the slices in a project. Every insert, removal or replacement
 * renumbers all slices, so each Index equals its position and each Parent points back to this
 * collection. Slices can be looked up by Id, sorted by position, and written to or read from a
 * "Slices" list holding one tag compound per slice in list order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class SliceCollection : Cyotek.Collections.ObservableCollection<Slice>, ISerialize
  {
    #region Fields

    private SlicrProject _owner;

    #endregion

    #region Properties

    public Slice this[Guid id]
    {
      // Single throws when no slice, or more than one, has the given Id.
      get { return this.Single(e => e.Id == id); }
    }

    [Browsable(false)]
    public SlicrProject Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion

    #region Methods

    protected override void InsertItem(int index, Slice item)
    {
      base.InsertItem(index, item);
      this.Renumber();
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      this.Renumber();
    }

    protected override void SetItem(int index, Slice item)
    {
      base.SetItem(index, item);
      this.Renumber();
    }

    public void Sort()
    {
      // Orders left to right by Bounds.X, breaking ties top to bottom by Bounds.Y.
      base.Sort((x, y) => x.Bounds.X.CompareTo(y.Bounds.X) != 0 ? x.Bounds.X.CompareTo(y.Bounds.X) : x.Bounds.Y.CompareTo(y.Bounds.Y));
    }

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagList list;

      using (IDeferredObservable update = this.LockUpdates())
      {
        list = ((TagCompound)parent).GetList("Slices");

        // Existing slices are replaced; each Add goes through InsertItem, so indexes and parents
        // are set as slices are read.
        this.Clear();

        foreach (TagCompound tag in list.Value)
        {
          Slice slice;

          slice = new Slice();
          ((ISerialize)slice).Deserialize(fileName, tag);

          this.Add(slice);
        }

        update.IsUpdatePending = false;
      }
    }

    protected virtual void Serialize(string fileName, Tag parent)
    {
      TagList list;

      list = (TagList)((TagCompound)parent).Value.Add("Slices", TagType.List, TagType.Compound);

      foreach (Slice slice in this)
      {
        ((ISerialize)slice).Serialize(fileName, list.Value.Add(TagType.Compound));
      }
    }

    private void Renumber()
    {
      for (int i = 0; i < this.Count; i++)
      {
        Slice item;

        item = this[i];
        item.Index = i;
        item.Parent = this;
      }
    }

    void ISerialize.Deserialize(string fileName, Tag parent)
    {
      this.Deserialize(fileName, parent);
    }

    void ISerialize.Serialize(string fileName, Tag parent)
    {
      this.Serialize(fileName, parent);
    }

    #endregion
  }
}
