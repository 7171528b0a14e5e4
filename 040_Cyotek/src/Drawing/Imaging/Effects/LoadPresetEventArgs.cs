/*
 * Cancelable event arguments carrying the preset to load. The protected constructor lets
 * subclasses set Preset later through its protected setter.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging.Effects
{
  public class LoadPresetEventArgs : CancelEventArgs
  {
    #region Constructors

    public LoadPresetEventArgs(Preset preset)
      : this()
    {
      this.Preset = preset;
    }

    protected LoadPresetEventArgs()
    {
    }

    #endregion

    #region Properties

    public Preset Preset { get; protected set; }
    
    #endregion
  }
}
