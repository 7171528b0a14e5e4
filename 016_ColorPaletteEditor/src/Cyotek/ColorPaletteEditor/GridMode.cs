namespace Cyotek.ColorPaletteEditor
{
  public enum GridMode
  {
    Fixed = 0,

    Variable = 1
  }
}
