namespace Cyotek.Windows.Forms
{
  public enum ImageBoxSizeMode
  {
    Normal,

    Fit,

    Stretch
  }
}
