/*
 * An ordered, observable list of CustomField definitions owned by a SlicrProject. The insert, set
 * and remove overrides keep each member's Parent pointing at this collection. Fields can be looked
 * up by Guid or created through the Add overloads. The collection saves and loads itself as a list
 * of compounds, handing each element to CustomField's own ISerialize members.
 */
using System;
using System.Linq;
using Cyotek.Collections;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class CustomFieldCollection : ObservableCollection<CustomField>, ISerialize
  {
    #region Fields

    private SlicrProject _owner;

    #endregion

    #region Protected Overridden Methods

    protected override void InsertItem(int index, CustomField item)
    {
      // Parent is assigned before the base insert, so a null item throws a NullReferenceException
      // here.
      item.Parent = this;

      base.InsertItem(index, item);
    }

    protected override void RemoveItem(int index)
    {
      // The item's Parent is cleared before the base call removes it, while it can still be
      // reached by index.
      this[index].Parent = null;

      base.RemoveItem(index);
    }

    protected override void SetItem(int index, CustomField item)
    {
      // Only the incoming item's Parent is assigned here. The item being replaced keeps its Parent
      // reference.
      item.Parent = this;

      base.SetItem(index, item);
    }
    #endregion

    #region Properties
    public CustomField this[Guid id]
    {
      get
      {
        // Single throws InvalidOperationException when no field, or more than one field, has this
        // Id. An unknown Guid therefore throws rather than returning null.
        return this.Single(f => f.Id == id);
      }
    }

    [System.ComponentModel.Browsable(false)]
    public SlicrProject Owner
    {
      get
      {
        return _owner;
      }
      set
      {
        _owner = value;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// The new field's Name stays null and its Type keeps its default value, but its constructor
    /// gives it a fresh Guid.
    /// </summary>
    public CustomField Add()
    {
      CustomField item;

      item = new CustomField();
      this.Add(item);

      return item;
    }

    public CustomField Add(string name)
    {
      // A field added by name alone is always typed as Text.
      return this.Add(name, CustomFieldType.Text);
    }

    public CustomField Add(string name, CustomFieldType type)
    {
      CustomField item;

      item = new CustomField
      {
        Name = name,
        Type = type
      };

      this.Add(item);

      return item;
    }

    #endregion
    #region Protected Methods

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagList list;
      CustomField item = default(CustomField);

      // The key read here is a literal, while Serialize writes under
      // Strings.TagCustomFieldsCollectionName. Both must hold the same text for a round trip to
      // work.
      list = ((TagCompound)parent).GetList("CustomFields");

      using (IDeferredObservable updates = this.LockUpdates())
      {
        // Existing fields are cleared first, so loading replaces the contents rather than merging.
        // A missing list leaves the collection empty.
        this.Clear();

        if (list != null)
        {
          // Each element is cast to TagCompound, so a list holding any other tag type throws
          // InvalidCastException.
          foreach (TagCompound child in list.Value)
          {
            item = new CustomField();
            ((ISerialize)item).Deserialize(fileName, child);
            this.Add(item);
          }
        }

        updates.IsUpdatePending = false;
      }
    }

    protected void Serialize(string fileName, Tag parent)
    {
      TagList list;
      TagCompound root;

      root = (TagCompound)parent;
      // The list is declared as a list of compounds. Each field then gets its own empty compound
      // appended before it writes into it.
      list = (TagList)root.Value.Add(Strings.TagCustomFieldsCollectionName, TagType.List, TagType.Compound);

      foreach (CustomField customField in this)
      {
        Tag child;

        child = list.Value.Add(TagType.Compound);
        ((ISerialize)customField).Serialize(fileName, child);
      }
    }

    #endregion
    #region ISerialize Members

    void ISerialize.Deserialize(string fileName, Tag compound)
    {
      this.Deserialize(fileName, compound);
    }

    void ISerialize.Serialize(string fileName, Tag compound)
    {
      this.Serialize(fileName, compound);
    }
    #endregion
  }
}
