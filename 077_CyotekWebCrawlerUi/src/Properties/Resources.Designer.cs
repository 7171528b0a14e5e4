using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Resources;

namespace Cyotek.Web.Crawler.Ui.Properties;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
internal partial class Resources
{

  private static ResourceManager resourceMan;

  private static global::System.Globalization.CultureInfo resourceCulture;

  internal Resources()
  {
  }

  [EditorBrowsable(EditorBrowsableState.Advanced)]
  internal static ResourceManager Manager
  {
    get
    {
      if (object.ReferenceEquals(resourceMan, null))
      {
        resourceMan = new System.Resources.ResourceManager("Cyotek.Web.Crawler.Ui.Properties.Resources", typeof(Resources).Assembly);
      }

      return resourceMan;
    }
  }

  [EditorBrowsable(EditorBrowsableState.Advanced)]
  internal static global::System.Globalization.CultureInfo Culture
  {
    get => resourceCulture;
    set => resourceCulture = value;
  }

  internal static Bitmap ResourceBitmap01
  {
    get => ((Bitmap)Manager.GetObject("ActionWarning_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap02
  {
    get => ((Bitmap)Manager.GetObject("BadRequestError_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap03
  {
    get => ((Bitmap)Manager.GetObject("BuildError_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap04
  {
    get => ((Bitmap)Manager.GetObject("CircusTent_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap05
  {
    get => ((Bitmap)Manager.GetObject("ClientRequest_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap06
  {
    get => ((Bitmap)Manager.GetObject("CodeError_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap07
  {
    get => ((Bitmap)Manager.GetObject("Compare_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap08
  {
    get => ((Bitmap)Manager.GetObject("DashedLineBlank_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap09
  {
    get => ((Bitmap)Manager.GetObject("Directory_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap10
  {
    get => ((Bitmap)Manager.GetObject("DocumentComment_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap11
  {
    get => ((Bitmap)Manager.GetObject("DocumentHeader_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap12
  {
    get => ((Bitmap)Manager.GetObject("DocumentWarning_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap13
  {
    get => ((Bitmap)Manager.GetObject("Dump_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap14
  {
    get => ((Bitmap)Manager.GetObject("Embed_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap15
  {
    get => ((Bitmap)Manager.GetObject("Error_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap16
  {
    get => ((Bitmap)Manager.GetObject("Event_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap17
  {
    get => ((Bitmap)Manager.GetObject("FolderBad_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap18
  {
    get => ((Bitmap)Manager.GetObject("FolderBlock_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap19
  {
    get => ((Bitmap)Manager.GetObject("FolderCheck_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap20
  {
    get => ((Bitmap)Manager.GetObject("FolderContact_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap21
  {
    get => ((Bitmap)Manager.GetObject("FolderDatabase_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap22
  {
    get => ((Bitmap)Manager.GetObject("ForbiddenError_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap23
  {
    get => ((Bitmap)Manager.GetObject("Globe_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap24
  {
    get => ((Bitmap)Manager.GetObject("Gone_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap25
  {
    get => ((Bitmap)Manager.GetObject("InformationBalloon_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap26
  {
    get => ((Bitmap)Manager.GetObject("InternalServerError_16px", resourceCulture));
  }

  internal static Bitmap ResourceBitmap27
  {
    get => ((Bitmap)Manager.GetObject("Location_16px", resourceCulture));
  }

}
