/*
 * Holds a project's templates as an observable list whose members point back to it through Parent,
 * which is set on insert or replace and cleared on remove. Templates are looked up by Id and
 * created empty with Add. They are saved to and loaded from an NBT compound under a list tag named
 * "Templates", with one compound per template in collection order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Cyotek.Collections;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class TemplateCollection : ObservableCollection<Template>, ISerialize
  {
    #region Fields

    private SlicrProject _owner;

    #endregion

    #region Public Properties

    public Template this[Guid id]
    {
      // Single throws if no template, or more than one, has this Id.
      get { return this.Single(t => t.Id == id); }
    }

    [Browsable(false)]
    public SlicrProject Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion

    #region Methods

    public Template Add()
    {
      Template template;

      template = new Template();

      this.Add(template);

      return template;
    }

    #endregion

    #region Overridden methods

    protected override void InsertItem(int index, Template item)
    {
      // Parent is set before the base insert; Add() and deserialization both pass through here, so
      // each added template gets its Parent.
      item.Parent = this;

      base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
      Template item;

      item = this[index];

      item.Parent = null;

      base.RemoveItem(index);
    }

    protected override void SetItem(int index, Template item)
    {
      item.Parent = this;

      base.SetItem(index, item);
    }

    #endregion

    #region Virtual members

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      IDeferredObservable disposable;

      // Updates stay locked for the whole clear-and-reload, and the lock is disposed in finally
      // even if a tag fails to load.
      disposable = this.LockUpdates();

      try
      {
        TagList layers;

        layers = ((TagCompound)parent).GetList("Templates");

        // Clearing happens before the null check, so a missing "Templates" list leaves the
        // collection empty.
        this.Clear();

        if (layers != null)
        {
          foreach (TagCompound tag in layers.Value)
          {
            Template template;

            template = new Template();

            ((ISerialize)template).Deserialize(fileName, tag);
            this.Add(template);
          }
        }

        // This line is reached only when every template has loaded; after an exception the pending
        // flag is left unchanged when the lock is disposed.
        disposable.IsUpdatePending = false;
      }
      finally
      {
        disposable?.Dispose();
      }
    }

    protected void Serialize(string fileName, Tag parent)
    {
      TagList layers;

      layers = (TagList)((TagCompound)parent).Value.Add("Templates", TagType.List, TagType.Compound);

      foreach (Template template in this)
      {
        ((ISerialize)template).Serialize(fileName, layers.Value.Add(TagType.Compound));
      }
    }

    #endregion

    #region ISerialize Interface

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
