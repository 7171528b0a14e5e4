// Stand-in for the FreeImage.NET wrapper, written from its callers: the enums they cast to and from.
// Values are those of FreeImage.h.
namespace FreeImageAPI
{
  public enum FREE_IMAGE_FORMAT
  {
    FIF_UNKNOWN = -1,
    FIF_BMP = 0,
    FIF_PNG = 13,
    FIF_TIFF = 18,
    FIF_GIF = 25
  }

  public enum FREE_IMAGE_LOAD_FLAGS
  {
    DEFAULT = 0
  }

  public enum FREE_IMAGE_SAVE_FLAGS
  {
    DEFAULT = 0
  }
}
