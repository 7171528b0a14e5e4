/*
 * A slice is a named rectangle over the owning project's image, with an enabled flag, output
 * options and custom field values. Bounds, Name, Enabled, CustomFields and OutputOptions raise
 * change notification through UpdateAssignment, and edits inside the output options are relayed as
 * an OutputOptions change. Index and Parent are filled in by the containing SliceCollection, and
 * GetImage needs Parent.Owner to reach the source image. Serialize and Deserialize write and read
 * one tag compound, storing LastSavedFileName relative to the project file's folder.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using Cyotek.Data.Nbt;
using Cyotek.Drawing;

namespace Cyotek.Slicr
{
  public class Slice : PropertyNotificationObject, ISerialize, ICloneable
  {
    #region Fields

    private Rectangle _bounds;

    private CustomFieldValueCollection _customFields;

    private bool _enabled;

    private string _name;

    private OutputOptions _outputOptions;

    private Guid _id;

    private int _index;

    private string _lastSavedFileName;

    private SliceCollection _parent;

    #endregion

    #region Constructors

    /// <summary>
    /// Assigning OutputOptions through its property also hooks its change event.
    /// </summary>
    public Slice()
    {
      this.Enabled = true;
      this.OutputOptions = new OutputOptions();
      this.Id = Guid.NewGuid();
      this.CustomFields = new CustomFieldValueCollection();
    }

    #endregion

    #region Overridden Methods

    public override string ToString()
    {
      var sb = new System.Text.StringBuilder();

      // Unnamed slices show their 1-based position: Index 2 with bounds (10, 20, 30, 40) gives "3
      // (10, 20, 30, 40)".
      if (string.IsNullOrEmpty(this.Name))
      {
        sb.Append(this.Index + 1);
      }
      else
      {
        sb.Append(this.Name);
      }

      sb.AppendFormat(" ({0}, {1}, {2}, {3})", this.Bounds.Left, this.Bounds.Top, this.Bounds.Width, this.Bounds.Height);

      return sb.ToString();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public virtual Rectangle Bounds
    {
      get { return _bounds; }
      set { this.UpdateAssignment(ref _bounds, value, "Bounds"); }
    }

    public virtual CustomFieldValueCollection CustomFields
    {
      get { return _customFields; }
      set { this.UpdateAssignment(ref _customFields, value, "CustomFields"); }
    }

    [DefaultValue(true)]
    public virtual bool Enabled
    {
      get { return _enabled; }
      set { this.UpdateAssignment(ref _enabled, value, "Enabled"); }
    }

    [Browsable(false)]
    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    /// <summary>
    /// Set by SliceCollection on every insert, remove or replace, so it matches the slice's
    /// position there.
    /// </summary>
    [Browsable(false)]
    public int Index
    {
      get { return _index; }
      set { _index = value; }
    }

    public string LastSavedFileName
    {
      get { return _lastSavedFileName; }
      set { _lastSavedFileName = value; }
    }

    public virtual string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value, "Name"); }
    }

    public virtual OutputOptions OutputOptions
    {
      get { return _outputOptions; }
      set
      {
        bool updated;

        // The handler is attached only when the assignment changed the value, so reassigning the
        // same instance does not subscribe twice.
        updated = this.UpdateAssignment(ref _outputOptions, value);

        if (updated && value != null)
        {
          value.PropertyChanged += this.OutputOptionsPropertyChanged;
        }
      }
    }

    [Browsable(false)]
    public SliceCollection Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    #endregion

    #region Members

    public virtual Slice Clone()
    {
      Slice slice;

      // MemberwiseClone copies each field as is, so the copy shares CustomFields, Parent and Id
      // with the original; only OutputOptions is replaced by a clone, whose change event is hooked
      // to the copy.
      slice = (Slice)this.MemberwiseClone();

      slice.OutputOptions = this.OutputOptions.Clone();

      return slice;
    }

    public Image GetImage()
    {
      Image bitmap;
      int left;
      int top;
      int width;
      int height;
      Rectangle source;
      Size parent;

      // Bounds are clipped to the image: bounds (-5, 10, 50, 40) on a 30x30 image give left 0, top
      // 10, width min(30, 50) = 30 and height min(20, 40) = 20.
      left = Math.Max(0, this.Bounds.Left);
      top = Math.Max(0, this.Bounds.Top);
      parent = this.Parent.Owner.Size;
      width = Math.Min(parent.Width - left, this.Bounds.Width);
      parent = this.Parent.Owner.Size;
      height = Math.Min(parent.Height - top, this.Bounds.Height);

      source = new Rectangle(left, top, width, height);

      // When the clipped rectangle has no positive area, null is returned instead of a bitmap.
      if (source.GetArea() > 0)
      {
        bitmap = new Bitmap(width, height);

        using (Graphics g = Graphics.FromImage(bitmap))
        {
          // Copies the clipped area of the project image to the top-left of the new bitmap at one
          // image pixel per bitmap pixel.
          g.DrawImage(this.Parent.Owner.Image, new Rectangle(Point.Empty, source.Size), source, GraphicsUnit.Pixel);
        }
      }
      else
      {
        bitmap = null;
      }

      return bitmap;
    }

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      IDeferredObservable update;
      TagCompound tag;

      // Properties are assigned while updates are locked; IsUpdatePending is cleared before the
      // using block disposes the lock.
      using (update = this.LockUpdates())
      {
        tag = (TagCompound)parent;

        // A missing Id gets a fresh Guid; the bounds come from X, Y, Width and Height stored
        // directly in this compound.
        this.Id = tag.GetGuidValue("Id", Guid.NewGuid());
        this.Enabled = tag.GetBooleanValue("Enabled");
        this.Name = tag.GetStringValue("Name");
        this.Bounds = tag.ToRectangle();
        ((ISerialize)this.OutputOptions).Deserialize(fileName, tag);
        ((ISerialize)this.CustomFields).Deserialize(fileName, tag);
        // The stored name is relative, so it is resolved against the folder of the file being
        // read.
        this.LastSavedFileName = Cyotek.IO.Path.GetAbsoluteFileName(Path.GetDirectoryName(fileName), tag.GetStringValue("FileName"));

        update.IsUpdatePending = false;
      }
    }

    protected virtual void Serialize(string fileName, Tag parent)
    {
      TagCompound tag;

      tag = (TagCompound)parent;

      tag.Value.Add("Id", this.Id);
      tag.Value.Add("Enabled", this.Enabled);
      tag.Value.Add("Name", this.Name);
      tag.Value.Add("X", this.Bounds.X);
      tag.Value.Add("Y", this.Bounds.Y);
      tag.Value.Add("Width", this.Bounds.Width);
      tag.Value.Add("Height", this.Bounds.Height);

      // Empty output options and null or empty custom fields are left out of the compound.
      if (!this.OutputOptions.IsEmpty)
      {
        ((ISerialize)this.OutputOptions).Serialize(fileName, tag);
      }

      if (this.CustomFields != null && this.CustomFields.Count > 0)
      {
        ((ISerialize)this.CustomFields).Serialize(fileName, tag);
      }

      tag.Value.Add("FileName", Cyotek.IO.Path.GetRelativeFileName(Path.GetDirectoryName(fileName), this.LastSavedFileName));
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    private void OutputOptionsPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged("OutputOptions");
    }

    void ISerialize.Deserialize(string fileName, Tag tag)
    {
      this.Deserialize(fileName, tag);
    }

    void ISerialize.Serialize(string fileName, Tag tag)
    {
      this.Serialize(fileName, tag);
    }

    #endregion
  }
}
