using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Asks how an image larger than the animation is imported: grow the canvas, crop the image or shrink it to fit.
  /// </summary>
  public class ImportImageOptionsDialog : Cyotek.Windows.Forms.Dialog
  {
    #region Fields

    private readonly RadioButton _cropImageRadioButton;

    private readonly RadioButton _resizeAnimationRadioButton;

    #endregion

    #region Constructors

    public ImportImageOptionsDialog(IAnimation animation, Image image, IGifAnimatorSettings settings)
    {
      Size animationSize;
      Button okButton;
      Button cancelButton;
      float scale;

      animationSize = animation.Size;
      scale = Math.Min((float)animationSize.Width / image.Width, (float)animationSize.Height / image.Height);

      this.ResizeAnimationOptions = new ResizeOptions { OriginalSize = animationSize, Size = new Size(Math.Max(animationSize.Width, image.Width), Math.Max(animationSize.Height, image.Height)) };
      this.ResizeImageOptions = new ResizeOptions { OriginalSize = image.Size, Size = new Size(Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale))) };
      this.CropRegion = new Rectangle(Point.Empty, animationSize);

      this.Text = "Import Image";
      this.ClientSize = new Size(360, 150);

      this._resizeAnimationRadioButton = new RadioButton { Text = "Resize the animation to fit the image", Bounds = new Rectangle(12, 12, 336, 20), Checked = true };
      this._cropImageRadioButton = new RadioButton { Text = "Crop the image to the animation size", Bounds = new Rectangle(12, 38, 336, 20) };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(192, 115, 75, 23) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(273, 115, 75, 23) };

      this.Controls.Add(this._resizeAnimationRadioButton);
      this.Controls.Add(this._cropImageRadioButton);
      this.Controls.Add(new RadioButton { Text = "Resize the image to fit the animation", Bounds = new Rectangle(12, 64, 336, 20) });
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);

      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    public ImportImageAction Action => this._resizeAnimationRadioButton.Checked ? ImportImageAction.ResizeAnimation : this._cropImageRadioButton.Checked ? ImportImageAction.CropImage : ImportImageAction.ResizeImage;

    public Rectangle CropRegion { get; set; }

    public ResizeOptions ResizeAnimationOptions { get; }

    public ResizeOptions ResizeImageOptions { get; }

    #endregion
  }
}
