/*
 * A named, typed custom field definition with a Guid identity, raising change notifications for
 * Name and Type through the base class's UpdateAssignment. Its Parent back-reference is set and
 * cleared by CustomFieldCollection rather than by the field itself. The explicit ISerialize
 * members read and write the field as Id, Name and Type entries of an NBT TagCompound, and Clone
 * makes a shallow copy.
 */
using System;
using System.ComponentModel;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class CustomField : PropertyNotificationObject, ISerialize, ICloneable
  {
    #region Fields

    private string _name;
    private CustomFieldType _type;
    private Guid _id;
    private CustomFieldCollection _parent;

    #endregion

    #region Constructors

    public CustomField()
    {
      // Every new field gets a fresh Guid. Deserialize replaces it with the stored one.
      this.Id = Guid.NewGuid();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public Guid Id
    {
      get
      {
        return _id;
      }
      set
      {
        _id = value;
      }
    }

    public virtual string Name
    {
      get
      {
        return _name;
      }
      set
      {
        this.UpdateAssignment(ref _name, value, "Name");
      }
    }

    /// <summary>
    /// CustomFieldCollection assigns this on insert and set and clears it on remove. It raises no
    /// change notification.
    /// </summary>
    [Browsable(false)]
    public CustomFieldCollection Parent
    {
      get
      {
        return _parent;
      }
      set
      {
        _parent = value;
      }
    }

    public virtual CustomFieldType Type
    {
      get
      {
        return _type;
      }
      set
      {
        this.UpdateAssignment(ref _type, value, "Type");
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// MemberwiseClone copies Id and Parent as well, so the clone has the same Guid and collection
    /// reference as its source.
    /// </summary>
    public CustomField Clone()
    {
      return (CustomField)this.MemberwiseClone();
    }

    #endregion

    #region Protected Methods

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagCompound root;

      root = (TagCompound)parent;

      using (IDeferredObservable updates = this.LockUpdates())
      {
        // A missing Id falls back to a brand-new Guid.
        this.Id = root.GetGuidValue("Id", Guid.NewGuid());
        this.Name = root.GetStringValue("Name");
        // Type is stored as an int, and a missing entry falls back to 0.
        this.Type = (CustomFieldType)root.GetIntValue("Type", 0);

        updates.IsUpdatePending = false;
      }
    }

    protected void Serialize(string fileName, Tag parent)
    {
      TagCompound root;

      root = (TagCompound)parent;
      // These keys must match the literal keys Deserialize reads. Type is written as its int value
      // so the cast back in Deserialize round-trips.
      root.Value.Add("Id", this.Id);
      root.Value.Add("Name", this.Name);
      root.Value.Add("Type", (int)this.Type);
    }
    #endregion

    #region ICloneable Members

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region ISerialize Members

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
