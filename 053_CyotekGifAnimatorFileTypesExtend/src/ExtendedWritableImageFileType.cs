/*
 * Saves a document's image as a write-only file type, in the formats of a filter table built from
 * string resources. GetWriteInfo offers this type as a secondary writer only for documents whose
 * window class names include one resource-defined name, and otherwise defers to the base. Save
 * runs the base save first and then writes the document's Image component through ImageFile.Save.
 */
using System.Drawing;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging;

namespace Cyotek.GifAnimator.FileTypes.ExtendedImages
{
  [AutoRegister]
  public class ExtendedWritableImageFileType : FileType
  {
    #region Public Constructors

    public ExtendedWritableImageFileType(IApplication application)
      : base(application)
    {
      this.Features = FileTypeFeatures.Write;
      // Same shape as the readable list: a resource string paired with one string or an array of
      // them, resolved by number when the instance is built.
      this.Filters = new FileTypeFilterOption[]
                       {
                         new FileTypeFilterOption(StringResources.GetString(6672), StringResources.GetString(6659)),
                         new FileTypeFilterOption(StringResources.GetString(6906), StringResources.GetString(6865)),
                         new FileTypeFilterOption(StringResources.GetString(6869), StringResources.GetString(6833)),
                         new FileTypeFilterOption(StringResources.GetString(6801), new string[] { StringResources.GetString(6789), StringResources.GetString(7036), StringResources.GetString(7012) }),
                         new FileTypeFilterOption(StringResources.GetString(6997), StringResources.GetString(6991)),
                         new FileTypeFilterOption(StringResources.GetString(6948), new string[] { StringResources.GetString(6939), StringResources.GetString(6943), StringResources.GetString(6915), StringResources.GetString(6920) }),
                         new FileTypeFilterOption(StringResources.GetString(6924), StringResources.GetString(7164)),
                         new FileTypeFilterOption(StringResources.GetString(7136), StringResources.GetString(7122)),
                         new FileTypeFilterOption(StringResources.GetString(7126), StringResources.GetString(7111)),
                         new FileTypeFilterOption(StringResources.GetString(7115), StringResources.GetString(7101)),
                         new FileTypeFilterOption(StringResources.GetString(7073), new string[] { StringResources.GetString(7058), StringResources.GetString(7062) }),
                         new FileTypeFilterOption(StringResources.GetString(7068), StringResources.GetString(6256)),
                         new FileTypeFilterOption(StringResources.GetString(6265), StringResources.GetString(6232))
                       };
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// The Image component is cast to Bitmap, so a document whose image is another Image subclass
    /// makes the cast throw. The serialization context goes only to the base call.
    /// </summary>
    public override void Save(IDocument document, SerializationContext serializationContext, string fileName, ProgressEventHandler progressCallback)
    {
      base.Save(document, serializationContext, fileName, progressCallback);

      ImageFile.Save((Bitmap)document.GetComponent<Image>(), fileName);
    }

    /// <summary>
    /// Enumerable.Contains uses default string equality, so the name must match exactly, including
    /// case. A document whose list lacks the name, or has no names, gets the base answer.
    /// </summary>
    public override FileTypeWriteInfo GetWriteInfo(IDocument document)
    {
      return document.WindowClassNames.Contains(StringResources.GetString(7793)) ? FileTypeWriteInfo.SecondaryWrite : base.GetWriteInfo(document);
    }

    #endregion
  }
}
