/*
 * Keeps a WatermarkConfigToken and the editor's controls in step: Initialize copies the token into
 * the controls, and Apply copies the controls back into the token. Most control events end by
 * calling UpdateToken. The watermark position can be set in three linked ways: the pan box, the
 * X/Y up-downs and the anchor editor. The _updating flag stops the pan box and the up-downs from
 * writing to each other in a loop. SetSizeBounds works out the watermark's size and the allowed
 * X/Y range again whenever the file, angle, margin or preview changes.
 */
namespace Cyotek.Drawing.Imaging.Effects
{
  using System;
  using System.Drawing;
  using System.IO;
  using System.Windows.Forms;
  using Cyotek.Drawing.Imaging.Effects.Design;
  using Hosting;
  using Imaging;
  using Windows.Forms;

  /// <summary>
  /// Provides the UI for the <see cref="WatermarkConfigToken"/> config effect.
  /// </summary>
  public partial class WatermarkConfigTokenEditor : EffectConfigTokenEditor
  {
    /// <summary>
    /// Size of the watermark image at the current angle, set by SetSizeBounds. It stays empty when
    /// there is no preview or the file fails validation, and SetAnchorOffset then does nothing.
    /// </summary>
    private Size _effectSize;

    /// <summary>
    /// True while the pan position and the X/Y up-downs are being written to each other, so
    /// PositionChanged and SetPanPosition don't start the loop again.
    /// </summary>
    private bool _updating;

    public WatermarkConfigTokenEditor()
    {
      this.InitializeComponent();
    }

    #region Properties

    public override EffectLayoutHint LayoutHint => EffectLayoutHint.Wide;

    #endregion

    #region Event Handlers

    private void angleUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.rotationKnob.Angle = this.rotationKnob.ConvertToRelative(this.angleUpDown.Value);

      // Rotation changes the size WatermarkLayoutHelper.GetImageSize returns, so the X/Y limits
      // and any anchor offset must be worked out again.
      this.SetSizeBounds();
      this.UpdateToken();
    }

    private void browseButton_Click(object sender, EventArgs e)
    {
      string fileName;

      fileName = FileDialogHelpers.GetOpenFileName(this.fileNameTextBox.Text, "Select Watermark Image", FileFormat.GetOpenFilter<ImageFileFormat>(), "png");

      // An empty result leaves the text alone. Setting the text raises TextChanged, which updates
      // the bounds and the token.
      if (!string.IsNullOrEmpty(fileName))
      {
        this.fileNameTextBox.Text = fileName;
      }
    }

    private void fileNameTextBox_TextChanged(object sender, EventArgs e)
    {
      this.SetSizeBounds();
      this.UpdateToken();
    }

    private void ignoreTransparentPixelsCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.UpdateToken();
    }

    private void layoutComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      bool enabled;

      // Only the None layout uses an explicit position. Any other layout, chosen from the combo
      // box, disables the position controls.
      enabled = this.layoutComboBox.GetValue(WatermarkLayout.None) == WatermarkLayout.None;

      this.locationPan.Enabled = enabled;
      this.xLabel.Enabled = enabled;
      this.yLabel.Enabled = enabled;
      this.xUpDown.Enabled = enabled;
      this.yUpDown.Enabled = enabled;
      this.predefinedAnchor.Enabled = enabled;

      this.UpdateToken();
    }

    private void locationPan_PanStart(object sender, EventArgs e)
    {
      // Dragging the pan means a custom position, so the anchor is cleared. Without this, a later
      // SetAnchorOffset would snap X/Y back to the anchor.
      this.predefinedAnchor.AnchorEdge = Drawing.AnchorEdge.None;
    }

    private void locationPan_PositionChanged(object sender, EventArgs e)
    {
      if (this.PreviewImage != null)
      {
        if (!_updating)
        {
          // Each Value assignment raises xUpDown_ValueChanged. SetPanPosition returns early there
          // because _updating is set, so the pan is not moved back while it is being dragged.
          _updating = true;
          this.xUpDown.Value = this.locationPan.ConvertFromRelative(this.locationPan.Position.X, this.xUpDown.Maximum);
          this.yUpDown.Value = this.locationPan.ConvertFromRelative(this.locationPan.Position.Y, this.yUpDown.Maximum);
          _updating = false;

          this.UpdateToken();
        }
      }
    }

    private void opacityUpDown_ValueChanged(object sender, EventArgs e)
    {
      this.UpdateToken();
    }

    private void predefinedAnchor_AnchorEdgeChanged(object sender, EventArgs e)
    {
      // SetAnchorOffset writes X/Y, and their ValueChanged handlers then move the pan box to
      // match.
      this.SetAnchorOffset();
      this.UpdateToken();
    }

    private void rotationKnob_AngleChanged(object sender, EventArgs e)
    {
      this.angleUpDown.Value = this.rotationKnob.ConvertFromRelative(this.rotationKnob.Angle);

      this.SetSizeBounds();
      this.UpdateToken();
    }

    private void SetAnchorOffset()
    {
      if (this.PreviewImage != null && this.predefinedAnchor.AnchorEdge != Drawing.AnchorEdge.None && !_effectSize.IsEmpty)
      {
        Point point;

        point = this.PreviewImage.Size.GetAnchorOffset(_effectSize, this.predefinedAnchor.AnchorEdge);

        // The offset is clamped into each up-down's current range so the assignment always falls
        // between Minimum and Maximum.
        this.xUpDown.Value = point.X.Clamp(this.xUpDown.Minimum, this.xUpDown.Maximum);
        this.yUpDown.Value = point.Y.Clamp(this.yUpDown.Minimum, this.yUpDown.Maximum);
      }
    }

    private void SetPanPosition()
    {
      if (this.PreviewImage != null && !_updating)
      {
        float x;
        float y;

        x = this.locationPan.ConvertToRelative(this.xUpDown.Value, this.xUpDown.Maximum);
        y = this.locationPan.ConvertToRelative(this.yUpDown.Value, this.yUpDown.Maximum);

        _updating = true;

        this.locationPan.Position = new PointF(x, y);

        _updating = false;
      }
    }

    private void SetSizeBounds()
    {
      BoxPadding padding;
      Image preview;
      int maxX;
      int maxY;

      // Reset first so a size left over from a file that is now invalid is never used. Validation
      // is silent so no errors are shown while the user types.
      _effectSize = Size.Empty;
      preview = this.PreviewImage;
      padding = this.marginEditor.Value;

      if (preview != null)
      {
        if (this.ValidateToken(silent: true))
        {
          _effectSize = WatermarkLayoutHelper.GetImageSize(this.fileNameTextBox.Text, this.angleUpDown.Value);
        }

        // Example: an 800x600 preview, a 100x50 watermark and a right margin of 10 and bottom
        // margin of 20 give maxX = 800 - 110 = 690 and maxY = 600 - 70 = 530.
        maxX = preview.Width - (_effectSize.Width + padding.Right);
        maxY = preview.Height - (_effectSize.Height + padding.Bottom);
      }
      else
      {
        maxX = 255;
        maxY = 255;
      }

      // Maximum is never set below Minimum. A watermark wider than the preview gives a negative
      // maxX, and Math.Max then lifts it to padding.Left.
      this.xUpDown.Minimum = padding.Left;
      this.yUpDown.Minimum = padding.Top;
      this.xUpDown.Maximum = Math.Max(this.xUpDown.Minimum, maxX);
      this.yUpDown.Maximum = Math.Max(this.yUpDown.Minimum, maxY);

      // The limits have changed, so an active anchor is placed again inside them.
      this.SetAnchorOffset();
    }

    private void xUpDown_ValueChanged(object sender, EventArgs e)
    {
      // Both the X and the Y up-downs share this handler.
      this.SetPanPosition();
      this.UpdateToken();
    }

    #endregion

    #region Methods

    private void marginEditor_ValueChanged(object sender, EventArgs e)
    {
      this.SetSizeBounds();
      this.UpdateToken();
    }

    protected override void Apply(EffectConfigToken token)
    {
      // Apply may be called off the UI thread, so the call is sent to the UI thread, because the
      // controls can only be read there.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<EffectConfigToken>(this.Apply), token);
      }
      else
      {
        WatermarkConfigToken wmToken;

        base.Apply(token);

        wmToken = (WatermarkConfigToken)token;

        wmToken.FileName = this.fileNameTextBox.Text;
        wmToken.Angle = this.angleUpDown.Value;
        wmToken.Alpha = this.opacityUpDown.Value;
        wmToken.X = this.xUpDown.Value;
        wmToken.Y = this.yUpDown.Value;
        wmToken.IgnoreTransparentPixels = this.ignoreTransparentPixelsCheckBox.Checked;
        wmToken.Layout = this.layoutComboBox.GetValue(WatermarkLayout.None);
        wmToken.Anchor = this.predefinedAnchor.AnchorEdge;
        wmToken.Margin = this.marginEditor.Value;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.components?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void Initialize(EffectConfigToken token)
    {
      WatermarkConfigToken wmToken;

      base.Initialize(token);

      wmToken = (WatermarkConfigToken)token;

      // The file name and bounds are set before X/Y so the up-downs already have the right limits
      // when the stored position is applied. The anchor and margin come later, and their change
      // events may move X/Y again.
      this.fileNameTextBox.Text = wmToken.FileName;
      this.SetSizeBounds();
      this.angleUpDown.SetValue(wmToken.Angle);
      this.opacityUpDown.SetValue(wmToken.Alpha);
      this.xUpDown.SetValue(wmToken.X);
      this.yUpDown.SetValue(wmToken.Y);
      this.SetPanPosition();
      this.ignoreTransparentPixelsCheckBox.Checked = wmToken.IgnoreTransparentPixels;
      this.layoutComboBox.SetValue(wmToken.Layout);
      this.predefinedAnchor.AnchorEdge = wmToken.Anchor;
      this.marginEditor.Value = wmToken.Margin;
    }

    protected override void OnPreviewImageChanged(EventArgs e)
    {
      base.OnPreviewImageChanged(e);

      // A new preview size changes the X/Y limits and the anchor offsets.
      this.SetSizeBounds();
      this.UpdateToken();
    }

    protected override bool ValidateToken(bool silent)
    {
      bool result;

      // The checks run in order: empty name, missing file, then not a valid image. Each failure is
      // reported through Host.ModalValidationError, which gets the silent flag. The method returns
      // true only if the base check and all three file checks pass.
      result = base.ValidateToken(silent);

      if (result)
      {
        string fileName;

        fileName = this.fileNameTextBox.Text;

        result = false;

        if (string.IsNullOrEmpty(fileName))
        {
          this.Host.ModalValidationError(silent, this.fileNameTextBox, "Please select the image containing the watermark graphic.");
        }
        else if (!File.Exists(fileName))
        {
          this.Host.ModalValidationError(silent, this.fileNameTextBox, "The file containing the watermark graphic cannot be found.");
        }
        else if (!ImageFile.IsValidImage(fileName))
        {
          this.Host.ModalValidationError(silent, this.fileNameTextBox, "The file containing the watermark graphic is not a valid image.");
        }
        else
        {
          result = true;
        }
      }

      return result;
    }

    #endregion
  }
}
