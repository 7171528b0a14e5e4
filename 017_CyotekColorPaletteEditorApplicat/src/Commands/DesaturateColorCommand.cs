/*
 * Desaturates the selected swatch by lowering its HSL saturation one configured step, using the
 * shared IncrementCommand flow.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class DesaturateColorCommand : IncrementCommand
  {
    #region Constructors

    public DesaturateColorCommand()
      : base("Desaturate_Color")
    {
      this.Accelerator = 'e';
      this.SmallImageName = "ColorDesaturateIcon16.png";
    }

    #endregion

    #region Methods

    protected override void Increment(HslColor hsl)
    {
      // The setting is read as a percentage and clamped at zero. For example, S 0.3 with an
      // increment of 10 gives 0.2, and S 0.05 gives 0.
      hsl.S = Math.Max(0, hsl.S - (Settings.SaturationIncrement * 0.01f));
    }

    #endregion
  }
}
