/*
 * Saturates the selected swatch by raising its HSL saturation one configured step, using the
 * shared IncrementCommand flow.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class SaturateColorCommand : IncrementCommand
  {
    #region Constructors

    public SaturateColorCommand()
      : base("Saturate_Color")
    {
      this.Accelerator = 's';
      this.SmallImageName = "ColorSaturateIcon16.png";
    }

    #endregion

    #region Methods

    protected override void Increment(HslColor hsl)
    {
      // The setting is read as a percentage and capped at one. For example, S 0.6 with an
      // increment of 10 gives 0.7, and S 0.95 gives 1.
      hsl.S = Math.Min(1, hsl.S + (Settings.SaturationIncrement * 0.01f));
    }

    #endregion
  }
}
