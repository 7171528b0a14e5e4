/*
 * Names the two project storage formats; Compressed is zero, the default.
 */
namespace Cyotek.Slicr
{
  public enum SlicrProjectFormat
  {
    Compressed,

    Xml
  }
}
