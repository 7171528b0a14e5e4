/*
 * Lets the host open images as a read-only file type, using the ImageFile helper for the formats
 * in a filter table built from string resources. GetReadInfo probes the file with
 * ImageFile.IsValidImage and claims it only as a secondary reader, leaving the base answer for
 * files the probe rejects. Load runs the base load and then decodes with ImageFile.Load, handing
 * the decoded result to the host as the load context. The constructor sets the image document as
 * the type the host builds from that result.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing.Imaging;
using Cyotek.GifAnimator.ApplicationServices;

namespace Cyotek.GifAnimator.FileTypes.ExtendedImages
{
  /// <summary>
  /// A file type with only the read feature. Decoding is left entirely to ImageFile, so the formats
  /// it actually opens depend on that helper, not on the filter list.
  /// </summary>
  [AutoRegister]
  public class ExtendedReadableImageFileType : FileType
  {
    #region Public Constructors

    /// <summary>
    /// Fixes the features, filter table and default document type once. Nothing here touches a
    /// file, so the instance holds only this configuration.
    /// </summary>
    public ExtendedReadableImageFileType(IApplication application)
      : base(application)
    {
      // Read alone, with no write flag; ExtendedWritableImageFileType sets Write instead, so the
      // two types split opening and saving between them.
      this.Features = FileTypeFeatures.Read;
      // Each option pairs a resource string with either one resource string or an array of them,
      // and the array form groups several strings under one option. All strings are looked up by
      // number when the instance is built.
      this.Filters = new FileTypeFilterOption[]
                       {
                         new FileTypeFilterOption(StringResources.GetString(6695), StringResources.GetString(6687)),
                         new FileTypeFilterOption(StringResources.GetString(6663), StringResources.GetString(6893)),
                         new FileTypeFilterOption(StringResources.GetString(6850), StringResources.GetString(6837)),
                         new FileTypeFilterOption(StringResources.GetString(6841), StringResources.GetString(6786)),
                         new FileTypeFilterOption(StringResources.GetString(6793), StringResources.GetString(7008)),
                         new FileTypeFilterOption(StringResources.GetString(7016), StringResources.GetString(6987)),
                         new FileTypeFilterOption(StringResources.GetString(6963), new string[] { StringResources.GetString(7052), StringResources.GetString(6261), StringResources.GetString(6270) }),
                         new FileTypeFilterOption(StringResources.GetString(6242), StringResources.GetString(6237)),
                         new FileTypeFilterOption(StringResources.GetString(6209), new string[] { StringResources.GetString(6200), StringResources.GetString(6204), StringResources.GetString(6176), StringResources.GetString(6181) }),
                         new FileTypeFilterOption(StringResources.GetString(6185), StringResources.GetString(6147)),
                         new FileTypeFilterOption(StringResources.GetString(6151), new string[] { StringResources.GetString(6385), StringResources.GetString(6389) }),
                         new FileTypeFilterOption(StringResources.GetString(6393), StringResources.GetString(6355)),
                         new FileTypeFilterOption(StringResources.GetString(6359), StringResources.GetString(6343)),
                         new FileTypeFilterOption(StringResources.GetString(6347), StringResources.GetString(6329)),
                         new FileTypeFilterOption(StringResources.GetString(6333), StringResources.GetString(6297)),
                         new FileTypeFilterOption(StringResources.GetString(6301), StringResources.GetString(6287)),
                         new FileTypeFilterOption(StringResources.GetString(6515), StringResources.GetString(6500)),
                         new FileTypeFilterOption(StringResources.GetString(6504), StringResources.GetString(6487)),
                         new FileTypeFilterOption(StringResources.GetString(6492), StringResources.GetString(6478)),
                         new FileTypeFilterOption(StringResources.GetString(6450), StringResources.GetString(6434)),
                         new FileTypeFilterOption(StringResources.GetString(6438), StringResources.GetString(6421)),
                         new FileTypeFilterOption(StringResources.GetString(6425), StringResources.GetString(6414)),
                         new FileTypeFilterOption(StringResources.GetString(6642), new string[] { StringResources.GetString(6627), StringResources.GetString(6631) }),
                         new FileTypeFilterOption(StringResources.GetString(6637), StringResources.GetString(6621)),
                         new FileTypeFilterOption(StringResources.GetString(6594), StringResources.GetString(6605)),
                         new FileTypeFilterOption(StringResources.GetString(6577), StringResources.GetString(6590)),
                         new FileTypeFilterOption(StringResources.GetString(6562), StringResources.GetString(6567))
                       };
      // The document type the host builds from the loaded image: the image document, as for the
      // editor's own image file type.
      this.DefaultDocumentType = new Guid(typeof(ImageDocument).GetAttribute<DocumentTypeAttribute>().Value);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns SecondaryRead only when ImageFile.IsValidImage accepts the file; for any other file
    /// it returns the base answer. This type therefore never claims a file that its helper does not
    /// recognise.
    /// </summary>
    public override FileTypeReadInfo GetReadInfo(string fileName)
    {
      return ImageFile.IsValidImage(fileName) ? FileTypeReadInfo.SecondaryRead : base.GetReadInfo(fileName);
    }

    /// <summary>
    /// Calls base.Load before any decoding and, if decoding returns, always reports Loaded, with
    /// the decoded image carried only in Context. An exception from ImageFile.Load is not caught
    /// here, so for a file it cannot decode no result object is returned.
    /// </summary>
    public override FileTypeLoadResult Load(string fileName, ProgressEventHandler progressCallback)
    {
      base.Load(fileName, progressCallback);

      return new FileTypeLoadResult
             {
               Result = OpenFileResult.Loaded,
               Context = ImageFile.Load(fileName)
             };
    }

    #endregion
  }
}
