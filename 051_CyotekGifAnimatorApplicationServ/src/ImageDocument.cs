/*
 * Wraps one bitmap as an application document. Assigning Image raises ImageChanged through the
 * component's shared Events list. GetComponent hands the bitmap to callers that ask for Image or
 * Bitmap. Load accepts a bitmap passed in as the context object, and disposal releases the bitmap
 * the document holds.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Cyotek.ApplicationServices;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  [DocumentType("c907389d-660c-4ca7-aaa5-7e1129750dd4", false)]
  [MetaData(MetaDataType.WindowCaption, "ImageDocument.Title")]
  [MetaData(MetaDataType.WindowIcon, "image.ico")]
  public class ImageDocument : Document
  {
    /// <summary>
    /// A single static key finds this event's handlers in each instance's own Events list, so the
    /// event needs no per-instance delegate field.
    /// </summary>
    private static readonly object _imageChangedKey = new object();

    #region  Fields 

    private Bitmap _image;

    #endregion

    #region  Constructors 

    public ImageDocument(IApplication application)
      : base(application)
    {
      this.Initialize();
    }

    #endregion

    #region  Events 

    [Category("Property Changed")]
    public event EventHandler ImageChanged
    {
      add { this.Events.AddHandler(ImageDocument._imageChangedKey, value); }
      remove { this.Events.RemoveHandler(ImageDocument._imageChangedKey, value); }
    }

    #endregion

    #region  Properties 

    [Category("Data")]
    [DefaultValue(null)]
    public Bitmap Image
    {
      get { return _image; }

      set
      {
        // Compares references, so assigning the same bitmap again raises no ImageChanged.
        if (_image != value)
        {
          _image = value;
          this.OnImageChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region  Methods 

    public override T GetComponent<T>()
    {
      T result;

      // Requests for Image and Bitmap both return the same field, which may be null. Any other
      // type falls through to the base lookup.
      if (typeof(T) == typeof(Image))
      {
        result = (T)(object)_image;
      }
      else if (typeof(T) == typeof(Bitmap))
      {
        result = (T)(object)_image;
      }
      else
      {
        result = base.GetComponent<T>();
      }

      return result;
    }

    public override bool Load(SerializationContext serializationContext, object context)
    {
      // The `as` cast gives null for any context that is not a Bitmap, so Load then reports false.
      this.Image = context as System.Drawing.Bitmap;

      return this.Image != null;
    }

    protected override IWindowHost CreateHost()
    {
      return new ImageDocumentHost();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // The field is cleared after disposal, so Image returns null rather than a disposed
        // bitmap.
        if (_image != null)
        {
          _image.Dispose();
          _image = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Always reports SaveAs as the save option for image documents.
    /// </summary>
    protected override SaveOption GetSaveOption()
    {
      return SaveOption.SaveAs;
    }

    protected virtual void OnImageChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[ImageDocument._imageChangedKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void Initialize()
    {
      // Uses the Animation window class, which ImageFileType.GetWriteInfo checks for when offering
      // to save.
      this.WindowClassNames = new[] { WindowClasses.Animation };
      this.TypeId = new Guid(GifAnimatorApplication.DocumentTypes.Image);
    }

    #endregion
  }
}
