namespace Cyotek.ColorPaletteEditor
{
  public enum GridMode
  {
    Fixed = 0,

    Variable = 1,

    // the settings' names: fixed cell size with a dynamic column count, or columns set by hand
    Dynamic = Fixed,

    Manual = Variable
  }
}
