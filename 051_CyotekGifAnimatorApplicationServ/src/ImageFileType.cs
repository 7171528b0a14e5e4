/*
 * Registers a readable and writable file type for PNG, GIF and BMP/DIB images. It claims a
 * secondary read for any file the image loader accepts, and a secondary write for documents that
 * use the Animation window class. Load returns the decoded image as the load context. Save writes
 * whatever Image component the document exposes.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging;
using System;
using System.Linq;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [AutoRegister]
  public class ImageFileType
    : FileType
  {
    #region Constructors

    public ImageFileType(IApplication application)
      : base(application)
    {
      this.Features = FileTypeFeatures.Save | FileTypeFeatures.Read;
      // The "all supported" filter lists three patterns. *.dib appears only under the Windows
      // image filter.
      this.Filters = new[] { new FileTypeFilterOption(Strings.AllSupportedFiles, new[] { "*.png", "*.gif", "*.bmp" }),
                             new FileTypeFilterOption(Strings.PortableNetworkGraphicsFiles, "*.png"),
                             new FileTypeFilterOption(Strings.GraphicsInterchangeFormatFiles, "*.gif"),
                             new FileTypeFilterOption(Strings.WindowsImageFiles, new[] { "*.bmp", "*.dib" })
      };
      this.DefaultDocumentType = new Guid(GifAnimatorApplication.DocumentTypes.Image);
    }

    #endregion

    #region Methods

    public override FileTypeReadInfo GetReadInfo(string fileName)
    {
      if (ImageFile.IsValidImage(fileName))
      {
        // Any file that ImageFile accepts counts, whatever its extension.
        return FileTypeReadInfo.SecondaryRead;
      }

      return base.GetReadInfo(fileName);
    }

    public override FileTypeWriteInfo GetWriteInfo(IDocument document)
    {
      // ImageDocument sets the Animation window class, so image documents qualify for this
      // secondary write.
      return document.WindowClassNames.Contains(WindowClasses.Animation) ? FileTypeWriteInfo.SecondaryWrite : base.GetWriteInfo(document);
    }

    public override FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback)
    {
      base.Load(fileName, progressCallback);

      // Always reports Loaded. Any exception thrown by ImageFile.Load reaches the caller instead.
      return new FileTypeLoadResult() { Result = OpenFileResult.Loaded, Context = ImageFile.Load(fileName) };
    }

    public override void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback)
    {
      base.Save(document, serializationContext, fileName, progressCallback);
      // For an ImageDocument this is the document's bitmap.
      document.GetComponent<System.Drawing.Image>().SaveAs(fileName);
    }

    #endregion
  }
}
