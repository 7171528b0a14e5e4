/*
 * Edits the settings of a text effect. Initialize copies a TextConfigToken into the designer-built
 * controls, and Apply copies them back. Most control events end in UpdateToken. SetSizeBounds caps
 * the X and Y boxes at the preview image size minus the measured, rotated text size. The location
 * pan and the X/Y boxes mirror each other, and _updating keeps each from echoing back into the
 * other.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects.Hosting;
using Cyotek.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects
{
  public partial class TextHostedConfigTokenEditor : EffectConfigTokenEditor
  {
    #region Fields

    /// <summary>
    /// Bounding size of the measured and possibly rotated text. It is Size.Empty when there is no
    /// preview image or the token fails validation. The anchor handler uses it to place the text
    /// against an image edge.
    /// </summary>
    private Size _effectSize;

    private Font _font;

    /// <summary>
    /// Set while the pan and the X/Y boxes are pushed into one another, so that the change events
    /// this raises do not feed back.
    /// </summary>
    private bool _updating;

    #endregion Fields

    #region Constructors

    public TextHostedConfigTokenEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    public override EffectLayoutHint LayoutHint
    {
      get { return EffectLayoutHint.ParentImage; }
    }

    #endregion Properties

    #region Methods

    protected override void Apply(EffectConfigToken token)
    {
      TextConfigToken effectToken;

      base.Apply(token);

      effectToken = (TextConfigToken)token;
      effectToken.Text = this.textTextBox.Text;
      effectToken.Angle = this.angleUpDown.Value;
      effectToken.Alpha = this.opacityUpDown.Value;
      effectToken.X = this.xUpDown.Value;
      effectToken.Y = this.yUpDown.Value;
      effectToken.Font = _font;
      effectToken.AntiAlias = this.antiAliasCheckBox.Checked;
      effectToken.TextColor = this.textColorButton.Color;
    }

    protected override void Initialize(EffectConfigToken token)
    {
      TextConfigToken effectToken;

      base.Initialize(token);

      effectToken = (TextConfigToken)token;

      this.textTextBox.Text = effectToken.Text;
      // A token without a font gets the system caption font, which also keeps the call on _font in
      // SetFont from meeting null.
      _font = effectToken.Font ?? SystemFonts.CaptionFont;
      this.SetFont();
      this.angleUpDown.SetValue(effectToken.Angle);
      this.opacityUpDown.SetValue(effectToken.Alpha);
      this.xUpDown.SetValue(effectToken.X);
      this.yUpDown.SetValue(effectToken.Y);
      this.antiAliasCheckBox.Checked = effectToken.AntiAlias;
      this.textColorButton.Color = effectToken.TextColor;
      // Runs last because it reads the X/Y values and maximums that were just set.
      this.SetPanPosition();
    }

    protected override bool ValidateToken(bool silent)
    {
      bool result;

      result = false;

      // SetSizeBounds calls this with silent set to true to test whether the text can be measured,
      // passing the flag on to the host.
      if (string.IsNullOrEmpty(this.textTextBox.Text))
      {
        Host.ModalValidationError(silent, this.textTextBox, "Please enter the text display.");
      }
      else if (_font == null)
      {
        Host.ModalValidationError(silent, this.fontTextBox, "Please select the font used to render text.");
      }
      else
      {
        result = true;
      }

      return result;
    }

    private void angleUpDown_ValueChanged(object sender, EventArgs e)
    {
      // The knob takes its own relative form of the angle, and rotationKnob_AngleChanged converts
      // back. The bounds are then recomputed because rotated text has a different bounding size.
      this.rotationKnob.Angle = this.rotationKnob.ConvertToRelative(this.angleUpDown.Value);
      this.SetSizeBounds();
      this.UpdateToken();
    }

    private void browseButton_Click(object sender, EventArgs e)
    {
      using (Cyotek.Windows.Forms.FontDialog dialog = new Cyotek.Windows.Forms.FontDialog { Font = _font })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _font = dialog.Font;
          // A new font changes the measured text size and so the X/Y limits.
          this.SetSizeBounds();
          this.SetFont();
          this.UpdateToken();
        }
      }
    }

    private void locationPan_PositionChanged(object sender, EventArgs e)
    {
      if (this.PreviewImage != null && !_updating)
      {
        _updating = true;

        // Scales the pan's relative position into 0..Maximum. With _updating set, the value-change
        // handlers skip SetPanPosition, and UpdateToken runs once afterwards.
        this.xUpDown.Value = this.locationPan.ConvertFromRelative(this.locationPan.Position.X, (int)this.xUpDown.Maximum);
        this.yUpDown.Value = this.locationPan.ConvertFromRelative(this.locationPan.Position.Y, (int)this.yUpDown.Maximum);

        _updating = false;

        this.UpdateToken();
      }
    }

    /// <summary>
    /// Also handles the colour button and the anti-alias check box.
    /// </summary>
    private void opacityUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.UpdateToken();
    }

    private void predefinedAnchor_AnchorEdgeChanged(object sender, EventArgs e)
    {
      // None means no pick. The handler resets the editor to None after use, so the reset's own
      // event stops at this check.
      if (this.PreviewImage != null && this.predefinedAnchor.AnchorEdge != AnchorEdge.None)
      {
        Point offset;

        offset = this.PreviewImage.Size.GetAnchorOffset(_effectSize, this.predefinedAnchor.AnchorEdge);

        this.xUpDown.Value = offset.X.Clamp(this.xUpDown.Minimum, this.xUpDown.Maximum);
        this.yUpDown.Value = offset.Y.Clamp(this.yUpDown.Minimum, this.yUpDown.Maximum);
        this.predefinedAnchor.AnchorEdge = AnchorEdge.None;
      }
    }

    private void rotationKnob_AngleChanged(object sender, EventArgs e)
    {
      this.angleUpDown.Value = this.rotationKnob.ConvertFromRelative(this.rotationKnob.Angle);
      this.UpdateToken();
    }

    private void SetFont()
    {
      this.fontTextBox.Text = _font.ToFriendlyName();
    }

    private void SetPanPosition()
    {
      if (this.PreviewImage != null && !_updating)
      {
        float x;
        float y;

        x = this.locationPan.ConvertToRelative((int)this.xUpDown.Value, (int)this.xUpDown.Maximum);
        y = this.locationPan.ConvertToRelative((int)this.yUpDown.Value, (int)this.yUpDown.Maximum);

        _updating = true;

        this.locationPan.Position = new PointF(x, y);

        _updating = false;
      }
    }

    private void SetSizeBounds()
    {
      Image image;
      int width;
      int height;

      _effectSize = Size.Empty;
      image = this.PreviewImage;

      if (image != null)
      {
        if (this.ValidateToken(true))
        {
          _effectSize = TextImageEffect.MeasureText(this.textTextBox.Text, _font);

          if (this.angleUpDown.Value != 0)
          {
            // The value is passed as 360 minus the angle; for example, 90 becomes 270.
            _effectSize = _effectSize.Rotate(Math.Abs(360 - this.angleUpDown.Value));
          }
        }

        // With a 400x300 preview and 100x20 text at angle 0, the caps are X 300 and Y 280. Text
        // larger than the image gives a negative size, which Math.Max turns into 0.
        width = image.Width - _effectSize.Width;
        height = image.Height - _effectSize.Height;
      }
      else
      {
        // Without a preview image there is nothing to measure against, so both caps fall back to
        // 255.
        width = 255;
        height = 255;
      }

      this.xUpDown.Maximum = Math.Max(0, width);
      this.yUpDown.Maximum = Math.Max(0, height);
    }

    private void textTextBox_TextChanged(object sender, EventArgs e)
    {
      this.SetSizeBounds();
      this.UpdateToken();
    }

    /// <summary>
    /// Shared by the X and Y boxes.
    /// </summary>
    private void xUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.SetPanPosition();
      this.UpdateToken();
    }

    #endregion Methods
  }
}
