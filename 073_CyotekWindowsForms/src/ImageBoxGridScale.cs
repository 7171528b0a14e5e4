namespace Cyotek.Windows.Forms
{
  public enum ImageBoxGridScale
  {
    None,

    Tiny,

    Small,

    Medium,

    Large
  }
}
