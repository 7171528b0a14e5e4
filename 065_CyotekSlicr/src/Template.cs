/*
 * Holds one template's name, type, content and output file name, and raises property-change
 * notifications through UpdateAssignment for those four values. Each template is given a fresh
 * Guid when it is created. Templates can be shallow-copied, and are saved to and loaded from an
 * NBT compound tag under fixed keys.
 */
using System;
using System.ComponentModel;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Provides information about a template
  /// </summary>
  public class Template : PropertyNotificationObject, ISerialize, ICloneable
  {
    #region Fields

    private string _content;
    private string _outputFileName;
    private string _name;
    private TemplateType _type;
    private Guid _id;
    private TemplateCollection _parent;

    #endregion

    #region Constructors

    public Template()
    {
      this.Id = Guid.NewGuid();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the content of the template
    /// </summary>
    public virtual string Content
    {
      get { return _content; }
      set { this.UpdateAssignment(ref _content, value, nameof(this.Content)); }
    }

    /// <summary>
    /// Unlike the notifying properties, Id and Parent are plain fields and raise no change
    /// notification.
    /// </summary>
    [Browsable(false)]
    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Gets or sets the name of the template
    /// </summary>
    public virtual string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value, nameof(this.Name)); }
    }

    /// <summary>
    /// Gets or sets the output file name of the template
    /// </summary>
    public virtual string OutputFileName
    {
      get { return _outputFileName; }
      set { this.UpdateAssignment(ref _outputFileName, value, nameof(this.OutputFileName)); }
    }

    [Browsable(false)]
    public TemplateCollection Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    /// <summary>
    /// Gets or sets the type of the template.
    /// </summary>
    public virtual TemplateType Type
    {
      get { return _type; }
      set { this.UpdateAssignment(ref _type, value, nameof(this.Type)); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone keeps the same Id, Parent and string
    /// references as the original.
    /// </summary>
    public Template Clone()
    {
      return (Template)this.MemberwiseClone();
    }

    /// <summary>
    /// A missing "Id" falls back to a new Guid, and a missing "Type" falls back to 0. The property
    /// assignments happen inside the update lock, and IsUpdatePending is cleared before that lock
    /// is disposed.
    /// </summary>
    protected virtual void Deserialize(string fileName, Tag parent)
    {
      using (IDeferredObservable deferred = this.LockUpdates())
      {
        TagCompound template;

        template = (TagCompound)parent;
        this.Id = template.GetGuidValue("Id", Guid.NewGuid());
        this.Type = (TemplateType) template.GetIntValue("Type", 0);
        this.Name = template.GetStringValue("Name");
        this.Content = template.GetStringValue("Content");
        this.OutputFileName = template.GetStringValue("OutputFileName");
        deferred.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Writes the same five keys that Deserialize reads. Parent is not stored, and Type is saved as
    /// its integer value.
    /// </summary>
    protected void Serialize(string fileName, Tag parent)
    {
      TagCompound template;

      template = (TagCompound)parent;
      template.Value.Add("Id", this.Id);
      template.Value.Add("Type", (int)this.Type);
      template.Value.Add("Name", this.Name);
      template.Value.Add("Content", this.Content);
      template.Value.Add("OutputFileName", this.OutputFileName);
    }

    #endregion

    #region Interface Implementations

    /// <summary>
    /// Gives ICloneable callers the typed Clone result, boxed as object.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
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
