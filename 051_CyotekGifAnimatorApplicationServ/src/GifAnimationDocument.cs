/*
 * Declares an animation document type with a fixed type id and with window caption, description
 * and icon taken from metadata; it adds no behaviour of its own.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [DocumentType("c90738b5-71d3-45ff-ad79-7a49a44d7b4c", true)]
  [MetaData(MetaDataType.WindowCaption, "GifAnimationDocument.Title")]
  [MetaData(MetaDataType.WindowDescription, "GifAnimationDocument.Description")]
  [MetaData(MetaDataType.WindowIcon, "animation-icon.ico")]
  public class GifAnimationDocument : AnimationDocument
  {
    #region  Constructors 

    public GifAnimationDocument(IApplication application)
      : base(application)
    { }

    /// <summary>
    /// Passes an existing animation to the base document, unlike the first constructor, which
    /// passes only the application.
    /// </summary>
    public GifAnimationDocument(IApplication application, IAnimation animation)
      : base(application, animation)
    { }

    #endregion
  }
}
