/*
 * Describes one source image in a sprite sheet: where it comes from, where it is placed, its
 * output class name and any custom field values, raising change notifications for most edits.
 * Setting FileName or WorkFile loads the image file to refresh Size. Image loading prefers the
 * work file over the original file name. Clone gives a shallow copy, so the copy shares reference
 * members such as CustomFieldValues, Image, Source and WorkFile with the original.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using Cyotek.Collections;
using Cyotek.Data.Serialization;
using Cyotek.Drawing;
using Cyotek.IO;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Cyotek.Spriter
{
  public partial class SpriteImage : PropertyNotificationObject, ICloneable
  {
    #region Fields

    private Rectangle _bounds;

    private string _className;

    private CustomFieldValueCollection _customFieldValues;

    private string _fileName;

    private ImageData _image;

    private bool _includeDerivedImages;

    private bool _isIncluded;

    private bool _isLocked;

    private Size _size;

    private SpriteImage _source;

    private TempFile _tempFile;

    private Effect _effect;

    private Guid _id;

    private bool _isTemporary;
    #endregion

    #region Constructors

    /// <summary>
    /// New sprites start included, with derived images included, a fresh Id and an empty custom
    /// field collection.
    /// </summary>
    public SpriteImage()
    {
      this.IsIncluded = true;
      this.Id = Guid.NewGuid();
      this.CustomFieldValues = new CustomFieldValueCollection();
      this.IncludeDerivedImages = true;
    }

    public SpriteImage(string fileName)
      : this()
    {
      // Assigning FileName reads the file to measure its size before the class name is derived
      // from the same name.
      this.FileName = fileName;
      this.ClassName = this.GetClassName();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public Rectangle Bounds
    {
      get { return _bounds; }
      set { this.UpdateAssignment(ref _bounds, value, nameof(this.Bounds)); }
    }

    [Category("Output")]
    public string ClassName
    {
      get
      {
        // A null or empty value is replaced with the name derived from FileName, so assigning an
        // empty string brings back the derived name.
        if (string.IsNullOrEmpty(_className))
        {
          _className = this.GetClassName();
        }

        return _className;
      }
      set { this.UpdateAssignment(ref _className, value, nameof(this.ClassName)); }
    }

    public CustomFieldValueCollection CustomFieldValues
    {
      get { return _customFieldValues; }
      set
      {
        // The change handler is attached only when the assignment reports a change, so edits
        // inside the collection are also raised as a CustomFieldValues change.
        if (this.UpdateAssignment(ref _customFieldValues, value, nameof(this.CustomFieldValues)))
        {
          _customFieldValues.CollectionChanged += this.HandleCollectionChanged;
        }
      }
    }

    [Browsable(false)]
    public Effect Effect
    {
      get { return _effect; }
      set { _effect = value; }
    }

    [Category("Sprite")]
    public String FileName
    {
      get { return _fileName; }
      set
      {
        // Size is measured again only when the assignment reports a change.
        if (this.UpdateAssignment(ref _fileName, value, "FileName"))
        {
          this.SetSize();
        }
      }
    }

    [Browsable(false)]
    public Guid Id
    {
      get { return _id; }
      set { _id = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ImageData Image
    {
      get { return _image; }
      set { this.UpdateAssignment(ref _image, value, nameof(this.Image)); }
    }

    [Category("Output")]
    public virtual Boolean IncludeDerivedImages
    {
      get { return _includeDerivedImages; }
      set { this.UpdateAssignment(ref _includeDerivedImages, value, nameof(this.IncludeDerivedImages)); }
    }

    [Category("Output")]
    public bool IsIncluded
    {
      get { return _isIncluded; }
      set { this.UpdateAssignment(ref _isIncluded, value, nameof(this.IsIncluded)); }
    }

    [Category("Behavior")]
    public bool IsLocked
    {
      get { return _isLocked; }
      set { this.UpdateAssignment(ref _isLocked, value, nameof(this.IsLocked)); }
    }

    [Browsable(false)]
    public bool IsTemporary
    {
      get { return _isTemporary; }
      set { _isTemporary = value; }
    }

    [Category("Sprite")]
    public Point Location
    {
      get { return this.Bounds.Location; }
    }

    [Browsable(false)]
    public Size Size
    {
      // An explicit size wins; until one is set, the placed bounds supply the size.
      get { return _size.IsEmpty ? this.Bounds.Size : _size; }
      set { _size = value; }
    }

    [Browsable(false)]
    public SpriteImage Source
    {
      get { return _source; }
      set
      {
        if (value != null && value.IsTemporary)
        {
          throw new ArgumentException(Resources.ERROR_MUST_BE_TEMPORARY);
        }
        _source = value;
      }
    }

    [Browsable(false)]
    public TempFile WorkFile
    {
      get { return _tempFile; }
      set
      {
        // The work file is stored before SetSize so that the size is measured from the work file
        // rather than the original.
        _tempFile = value;
        this.SetSize();
      }
    }

    #endregion

    #region Methods

    public virtual SpriteImage Clone()
    {
      // Shallow copy: reference members are shared with this instance, not duplicated.
      return (SpriteImage)this.MemberwiseClone();
    }

    public virtual string GetClassName()
    {
      Regex regex;

      string name;

      regex = RegexFactory.GetRegex(Resources.REGEX_INVALID_CLASS_NAME_CHARACTERS);
      // For "C:\img\My-Icon.png" this gives "My-Icon"; the pattern then removes its characters and
      // the rest is lower-cased.
      name = Path.GetFileNameWithoutExtension(this.FileName);

      if (name == null)
      {
        name = string.Empty;
      }
      return regex.Replace(name, string.Empty).ToLowerInvariant();
    }

    public String GetFileName()
    {
      // A work file, when present, takes precedence over the sprite's own file name.
      return this.WorkFile != null ? this.WorkFile.FileName : this.FileName;
    }

    public Image GetImage()
    {
      return this.GetImageFromFile(this.GetFileName());
    }

    public Image GetOriginalImage()
    {
      string fileName;

      // Reads the source sprite's file when there is one, ignoring any work file.
      fileName = this.Source != null ? this.Source.FileName : this.FileName;

      return this.GetImageFromFile(fileName);
    }

    public override String ToString()
    {
      return this.GetClassName();
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    internal void SetFileName(string value)
    {
      // Sets the field directly, raising no change notification and leaving Size as it is.
      _fileName = value;
    }

    private void HandleCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      this.OnPropertyChanged("CustomFieldValues");
    }

    private Image GetImageFromFile(string fileName)
    {
      Image result;

      result = null;

      if (!string.IsNullOrEmpty(fileName))
      {
        // Missing or zero-length files give null rather than an exception.
        if (File.Exists(fileName) && new FileInfo(fileName).Length != 0)
        {
          if (FreeImage.IsValidImage(fileName))
          {
            // Loaded images are converted to 32 bits per pixel; the caller owns the returned image
            // and must dispose it.
            result = FreeImage.FromFile(fileName).Ensure32Bpp(true);
          }
        }
      }

      return result;
    }

    private void SetSize()
    {
      string fileName;

      fileName = this.GetFileName();

      // File.Exists returns false for a null or empty name, so a sprite with no file gets an empty
      // size.
      if (File.Exists(fileName) && new FileInfo(fileName).Length != 0)
      {
        try
        {
          using (Image image = this.GetImage())
          {
            // When the file is not a valid image, GetImage returns null and the previous size is
            // kept.
            if (image != null)
            {
              this.Size = image.Size;
            }
          }
        }
        catch
        {
          // Any failure while loading resets the size instead of letting the exception escape a
          // property setter.
          this.Size = Size.Empty;
        }
      }
      else
      {
        this.Size = Size.Empty;
      }
    }

    #endregion
  }
}
