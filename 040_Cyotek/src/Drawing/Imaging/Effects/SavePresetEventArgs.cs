/*
 * Cancelable event arguments carrying the name under which a preset is to be saved. PresetName
 * starts as null.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.Effects
{
  public class SavePresetEventArgs : CancelEventArgs
  {
    #region Constructors

    public SavePresetEventArgs()
    {
    }

    #endregion

    #region Properties
    
    public string PresetName { get; set; }
    
    #endregion
  }
}
