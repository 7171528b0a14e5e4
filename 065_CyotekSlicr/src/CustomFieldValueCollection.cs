/*
 * An observable map from custom field name to string value. In NBT it is stored as a list of
 * compounds, each holding a Name and a Value entry. Deserialize replaces the whole content with
 * what the tag holds, and Serialize appends that list to the parent compound.
 */
using System.Collections.Generic;
using Cyotek.Collections;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class CustomFieldValueCollection : ObservableDictionary<string, string>, ISerialize
  {
    #region Methods

    /// <summary>
    /// Registers a name with a null value, to be filled in later.
    /// </summary>
    public void Add(string name)
    {
      this.Add(name, null);
    }

    #endregion
    #region Protected Methods

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagList values;

      using (IDeferredObservable updates = this.LockUpdates())
      {
        // The literal key read here must hold the same text as
        // Strings.TagCustomFieldValuesCollectionName, which Serialize writes. When the list is
        // absent the collection is simply left empty after Clear.
        values = ((TagCompound)parent).GetList("CustomFieldValues");
        this.Clear();

        if (values != null)
        {
          foreach (TagCompound item in values.Value)
          {
            this.Add(item.GetStringValue("Name"), item.GetStringValue("Value"));
          }
        }

        updates.IsUpdatePending = false;
      }
    }
    protected void Serialize(string fileName, Tag parent)
    {
      TagList values;

      values = (TagList)((TagCompound)parent).Value.Add(Strings.TagCustomFieldValuesCollectionName, TagType.List, TagType.Compound);

      foreach (KeyValuePair<string, string> item in this)
      {
        TagCompound child;

        // Each pair becomes a standalone compound that is added to the list once filled.
        child = new TagCompound();
        child.Value.Add("Name", item.Key);
        child.Value.Add("Value", item.Value);

        values.Value.Add(child);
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
