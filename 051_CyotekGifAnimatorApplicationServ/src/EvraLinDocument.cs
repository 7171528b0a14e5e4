/*
 * Animation document type with no behaviour of its own. Its attributes register a fixed type
 * identifier plus resource-keyed title, description and icon. Both constructors pass straight to
 * the base.
 */
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.ApplicationServices
{
  [DocumentType("c9073856-292f-4cae-8325-056d598a56de", false)]
  [MetaData(MetaDataType.Title, "EvraLinDocument.Title")]
  [MetaData(MetaDataType.Description, "EvraLinDocument.Description")]
  [MetaData(MetaDataType.SmallImageKey, "animation-icon.ico")]
  public class EvraLinDocument : AnimationDocument
  {
    public EvraLinDocument(IApplication application)
      : base(application)
    { }

    public EvraLinDocument(IApplication application, IAnimation animation)
      : base(application, animation)
    { }
  }
}
