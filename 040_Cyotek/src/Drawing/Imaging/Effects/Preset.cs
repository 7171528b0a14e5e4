/*
 * Holds only a name, which PresetManager uses as its case-insensitive key.
 */
namespace Cyotek.Drawing.Imaging.Effects
{
  public class Preset
  {
    #region  Properties

    public string Name { get; set; }
    
    #endregion
  }
}
