/*
 * Lightens the selected swatch by raising its HSL lightness one configured step, using the shared
 * IncrementCommand flow.
 */
using System;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class LightenColorCommand : IncrementCommand
  {
    #region Constructors

    public LightenColorCommand()
      : base("Lighten_Color")
    {
      this.Accelerator = 'l';
      this.SmallImageName = "ColorLightenIcon16.png";
    }

    #endregion

    #region Methods

    protected override void Increment(HslColor hsl)
    {
      // The setting is read as a percentage and capped at one. For example, L 0.95 with an
      // increment of 10 gives 1.05, which is clamped to 1.
      hsl.L = Math.Min(1, hsl.L + (Settings.LightnessIncrement * 0.01f));
    }

    #endregion
  }
}
