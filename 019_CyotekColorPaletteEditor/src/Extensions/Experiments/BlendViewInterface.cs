/*
 * Fills a read-only color grid with colors blended between a low and a high color editor, and
 * copies them into the application's palette on request. Any change to either editor, the radio
 * buttons, the step count or the slope reruns BuildColorSequence, which clears and refills the
 * grid between BeginUpdate and EndUpdate. Exclusive mode yields one HSL blend at the slope
 * percentage. Inclusive mode yields the step count of evenly spaced RGB blends from low through
 * high. The application's ColorChanged action loads the selected color into the low editor, and
 * the grid selection sets the context menu's color.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Views;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using PeHlsColor = Cyotek.Windows.Forms.HslColor;

namespace Cyotek.ColorPaletteEditor.Extensions.Experiments
{
  public partial class BlendViewInterface : PaletteEditorView, IActionProcessor
  {
    #region  Fields 

    private IContainer _components;

    #endregion Fields

    #region  Constructors 

    public BlendViewInterface()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region  Methods 

    /// <summary>
    /// Only ColorChanged is handled and returns true; every other action returns false.
    /// </summary>
    public bool Execute(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ColorActions.ColorChanged:
          this.simpleColorEditor1.Update(this.Application.SelectedColor);

          result = true;
          break;

        default:
          result = false;
          break;
      }

      return result;
    }

    protected override void OnFontChanged(System.EventArgs e)
    {
      base.OnFontChanged(e);

      this.IntializeFonts();
    }

    protected override void OnInitialize(IViewer view)
    {
      base.OnInitialize(view);

      TranslationServices.T(this.simpleLabel1, "b17/ewe08SL6ovApDySgp2rU5JCvepo4+fsZp59dT305gMVsPZsZ7NO/AIJ4gxuW9kD8TMwycW2WvX0D5VuzziBEdRNqVXLyXMaRCo5Y+Wc=");

      PeColorGrid.SetupColorGrid(this.peColorGrid1, this.Settings);

      this.contextMenuStrip1.EditorApplication = this.Application;

      this.IntializeFonts();
    }

    protected override void OnSettingsChanged()
    {
      base.OnSettingsChanged();

      PeColorGrid.SetupColorGrid(this.peColorGrid1, this.Settings);
    }

    private void AddButtonClickHandler(object sender, System.EventArgs e)
    {
      // Walks the grid from last to first, so AddOrInsertColor receives the colors in reverse grid
      // order.
      for (int i = this.peColorGrid1.Colors.Count; i > 0; i--)
      {
        this.Application.AddOrInsertColor(this.peColorGrid1.Colors[i - 1]);
      }
    }

    private void InterpolationSettingsChangedHandler(object sender, System.EventArgs e)
    {
      this.BuildColorSequence();
    }

    private void BuildColorSequence()
    {
      bool inclusive;

      this.peColorGrid1.BeginUpdate();

      this.peColorGrid1.Colors.Clear();

      // Exclusive is checked by default in the designer, so a new view starts in single-blend
      // mode.
      inclusive = !this.exclusiveRadioButton.Checked;

      if (inclusive == false)
      {
        PeHlsColor hlsLow;
        PeHlsColor hlsHigh;
        double blendAmount;

        // The slope is a whole percentage; 50 gives 0.5, halfway between low and high in hue,
        // saturation and lightness.
        blendAmount = this.loSlopeUpDown.Value * 0.01;
        hlsLow = this.simpleColorEditor1.HslColor;
        hlsHigh = this.simpleColorEditor2.HslColor;

        this.peColorGrid1.Colors.Add(hlsLow.BlendHsl(hlsHigh, blendAmount).ToRgbColor());
      }
      else
      {
        Color rgbLow;
        Color rgbHigh;
        int count;
        double step;
        double blendAmount;

        rgbLow = this.simpleColorEditor1.HslColor.ToRgbColor();
        rgbHigh = this.simpleColorEditor2.HslColor.ToRgbColor();
        // With 10 steps, step is 1/9 ≈ 0.111, so the blends run 0, 0.111, … up to about 1.0, and
        // both end colors are included. With 1 step the divisor is zero and step is infinity, but
        // the loop runs only once at 0, giving the low color.
        step = 1d / (this.stepsUpDown.Value - 1);

        count = 0;
        blendAmount = 0d;

        while (count < this.stepsUpDown.Value)
        {

          // BlendRgb keeps the low color's alpha and rounds each channel, so small floating drift
          // near 1.0 still lands on the high color.
          this.peColorGrid1.Colors.Add(rgbLow.BlendRgb(rgbHigh, blendAmount).ToRgbColor());

          blendAmount += step;

          count++;
        }
      }



      this.peColorGrid1.EndUpdate();
    }

    private void SelectedIndexChangedHandler(object sender, System.EventArgs e)
    {
      // SelectedIndex is -1 when no cell is selected; the context menu then keeps its previous
      // color.
      if (this.peColorGrid1.SelectedIndex != -1)
      {
        this.contextMenuStrip1.SelectedColor = this.peColorGrid1.Colors[this.peColorGrid1.SelectedIndex];
      }
    }

    private void IntializeFonts()
    {
      System.Drawing.Font f;

      // Both editors get a 7-point font in the control's current family, reapplied on every font
      // change.
      f = Cyotek.FontFactory.Create(this.Font.FontFamily, 7f);

      this.simpleColorEditor1.Font = f;
      this.simpleColorEditor2.Font = f;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this._components != null)
      {
        this._components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Methods
  }
}
