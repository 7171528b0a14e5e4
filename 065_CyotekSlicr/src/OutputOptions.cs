/*
 * Output settings for exported images: target file name, image format, and a JPEG compression
 * level held in the range 0 to 100. The class raises change notifications and offers a shallow
 * Clone. IsEmpty reports whether all three settings still equal the constructor's defaults.
 * Serialize writes an Options compound with the output path made relative to the project file's
 * directory. Deserialize reads that compound back, or resets to the defaults when it is absent.
 * ProjectOutputOptions extends both steps.
 */
using System;
using System.ComponentModel;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class OutputOptions : PropertyNotificationObject, ISerialize, ICloneable
  {
    #region Fields
    private string _fileName;
    private SliceImageFormat _imageFormat;
    private int _jpegLevel;

    #endregion

    #region Constructors

    public OutputOptions()
      : this(SliceImageFormat.Default)
    {
    }

    public OutputOptions(SliceImageFormat imageFormat)
    {
      this.ImageFormat = imageFormat;
      // The value 100 matches the DefaultValue attribute, the IsEmpty test and the reset in
      // Deserialize, so all four must change together.
      this.JpegCompressionLevel = 100;
    }

    #endregion

    #region Properties

    [DefaultValue((string)null)]
    public virtual string FileName
    {
      get
      {
        return _fileName;
      }
      set
      {
        this.UpdateAssignment(ref _fileName, value, "FileName");
      }
    }

    [DefaultValue(SliceImageFormat.Default)]
    public virtual SliceImageFormat ImageFormat
    {
      get
      {
        return _imageFormat;
      }
      set
      {
        this.UpdateAssignment(ref _imageFormat, value, "ImageFormat");
      }
    }

    [Browsable(false)]
    public virtual bool IsEmpty
    {
      get
      {
        // For example, FileName "" with the Default format and level 100 counts as empty, but
        // setting the level to 90 makes it non-empty.
        return string.IsNullOrEmpty(this.FileName) && this.ImageFormat == SliceImageFormat.Default && this.JpegCompressionLevel == 100;
      }
    }

    [DefaultValue(100)]
    public virtual int JpegCompressionLevel
    {
      get
      {
        return _jpegLevel;
      }
      set
      {
        // The range is inclusive: -1 or 101 throws and leaves the stored level unchanged, while 0
        // and 100 are accepted.
        if (value < 0 || value > 100)
        {
          throw new ArgumentOutOfRangeException(Strings.PropertyValueJpegLevelName, value, Strings.PropertyValueJpegLevel);
        }

        _jpegLevel = value;

        this.UpdateAssignment(ref _jpegLevel, value, Strings.PropertyValueJpegLevelName);
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// MemberwiseClone returns an object of the runtime type, so cloning a ProjectOutputOptions
    /// keeps its LeadingZeroStyle too.
    /// </summary>
    public virtual OutputOptions Clone()
    {
      return (OutputOptions)this.MemberwiseClone();
    }

    #endregion

    #region Protected Methods

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagCompound root;

      using (IDeferredObservable updates = this.LockUpdates())
      {
        root = ((TagCompound)parent).GetCompound("Options");

        if (root != null)
        {
          // The stored enum name is parsed case-insensitively. Text that names no SliceImageFormat
          // member makes Enum.Parse throw.
          this.ImageFormat = (SliceImageFormat)Enum.Parse(typeof(SliceImageFormat), root.GetStringValue("ImageFormat"), true);
          // The path is assigned exactly as stored, which is the form Serialize wrote relative to
          // the project file's directory.
          this.FileName = root.GetStringValue("OutputPath");
          // This goes through the range-checked setter, so a stored level outside 0 to 100 throws
          // during loading.
          this.JpegCompressionLevel = root.GetIntValue("JpegCompressionLevel");
        }
        else
        {
          // These are the same values the constructor sets, so IsEmpty is true after loading a tag
          // that has no Options compound.
          this.ImageFormat = SliceImageFormat.Default;
          this.FileName = null;
          this.JpegCompressionLevel = 100;
        }

        updates.IsUpdatePending = false;
      }
    }

    protected virtual void Serialize(string fileName, Tag parent)
    {
      string directoryName;
      TagCompound root;

      // The output path is made relative to the folder holding the project file, not to the file
      // itself.
      directoryName = System.IO.Path.GetDirectoryName(fileName);
      // ProjectOutputOptions later fetches this compound by the literal "Options", so
      // Strings.TagOptionsName must hold that same text.
      root = (TagCompound)((TagCompound)parent).Value.Add(Strings.TagOptionsName, TagType.Compound);
      root.Value.Add(Strings.TagImageFormatName, this.ImageFormat.ToString());
      root.Value.Add(Strings.TagOutputPathName, Cyotek.IO.Path.GetRelativeFileName(directoryName, this.FileName));
      root.Value.Add(Strings.TagJpegCompressionLevelName, this.JpegCompressionLevel);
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
