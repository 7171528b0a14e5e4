namespace Cyotek.Windows.Forms
{
  public enum ImageBoxPanMode
  {
    None,

    Left,

    Middle,

    Both
  }
}
