namespace Cyotek.Windows.Forms
{
  public enum ImageBoxSelectionMode
  {
    None,

    Rectangle,

    Zoom
  }
}
