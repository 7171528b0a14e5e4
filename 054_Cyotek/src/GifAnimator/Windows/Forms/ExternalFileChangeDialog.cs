/*
 * Shows a dialog that asks whether to load back a file changed by an outside editor, with Reload
 * and Ignore buttons and a checkbox for finished editing. The base class lays out the message, a
 * preview control supplied by the subclass, the checkbox and the buttons. The image and palette
 * subclasses only build that preview, using static methods, because the preview is created in the
 * base constructor argument, before the subclass exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Tells the user that a file open in an outside editor has changed and asks whether to load it
  /// back; <see cref="IsEditingComplete"/> says whether the user has finished editing it.
  /// </summary>
  public abstract class ExternalFileChangeDialog : Dialog
  {
    #region Fields

    private readonly CheckBox _completeCheckBox;

    #endregion

    #region Constructors

    /// <summary>
    /// The what argument fills the "The {0}" part of the message, for example "image" or "palette".
    /// </summary>
    protected ExternalFileChangeDialog(string what, string fileName, Control preview)
    {
      Button reloadButton;
      Button ignoreButton;

      this.Text = "External Change";
      this.ClientSize = new Size(380, 290);

      // The base constructor sets the preview's bounds, so subclasses can return a control of any
      // size.
      preview.Bounds = new Rectangle(12, 50, 356, 170);
      _completeCheckBox = new CheckBox { Text = "I have &finished editing", Bounds = new Rectangle(12, 228, 356, 20) };
      // Reload closes with OK and Ignore closes with Cancel. Callers read the choice from
      // DialogResult.
      reloadButton = new Button { Text = "&Reload", DialogResult = DialogResult.OK, Bounds = new Rectangle(212, 256, 75, 23) };
      ignoreButton = new Button { Text = "&Ignore", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(293, 256, 75, 23) };

      // Only the file name is shown, not its folder.
      this.Controls.Add(new Label { Text = string.Format("The {0} \"{1}\" was changed by another program. Do you want to load the changes?", what, Path.GetFileName(fileName)), Bounds = new Rectangle(12, 12, 356, 34) });
      this.Controls.Add(preview);
      this.Controls.Add(_completeCheckBox);
      this.Controls.Add(reloadButton);
      this.Controls.Add(ignoreButton);
      this.AcceptButton = reloadButton;
      this.CancelButton = ignoreButton;
    }

    #endregion

    #region Properties

    /// <summary>
    /// The checkbox is read live, so the value reflects its state when the property is queried.
    /// </summary>
    public bool IsEditingComplete => _completeCheckBox.Checked;

    #endregion
  }

  /// <summary>
  /// Offers to load back a frame image changed in an outside editor, showing the changed image.
  /// </summary>
  public class ExternalImageFileChangeDialog : ExternalFileChangeDialog
  {
    #region Constructors

    public ExternalImageFileChangeDialog(IAnimationFrame frame, string fileName, IGifAnimatorSettings settings)
      : base("image", fileName, ExternalImageFileChangeDialog.CreatePreview(fileName, settings))
    {
    }

    #endregion

    #region Methods

    private static Control CreatePreview(string fileName, IGifAnimatorSettings settings)
    {
      ThemedImageBox imageBox;

      imageBox = new ThemedImageBox();
      imageBox.CopySettingsFrom(settings);

      try
      {
        // The loaded image is copied into a new Bitmap and disposed. Image.FromFile keeps the file
        // locked until disposal, so this frees the file for the outside editor.
        using (Image image = Image.FromFile(fileName))
        {
          imageBox.Image = new Bitmap(image);
        }
      }
      catch (Exception)
      {
        // Any failure to load, such as a partly written file, shows a 64 by 64 error image
        // instead.
        imageBox.Image = AnimationUtilities.CreateErrorImage(new Size(64, 64));
      }

      return imageBox;
    }

    #endregion
  }

  /// <summary>
  /// Offers to load back a palette changed in an outside editor, showing the changed colours.
  /// </summary>
  public class ExternalPaletteFileChangeDialog : ExternalFileChangeDialog
  {
    #region Constructors

    public ExternalPaletteFileChangeDialog(IAnimationFrame frame, string fileName, ArgbColorPalette palette, IGifAnimatorSettings settings)
      : base("palette", fileName, ExternalPaletteFileChangeDialog.CreatePreview(palette))
    {
    }

    #endregion

    #region Methods

    private static Control CreatePreview(ArgbColorPalette palette)
    {
      Panel panel;

      panel = new Panel();
      panel.Paint += (sender, e) =>
      {
        for (int i = 0; i < palette.Count; i++)
        {
          using (Brush brush = new SolidBrush(palette[i].ToColor()))
          {
            // Swatches are laid out 22 per row in 16-pixel cells, each filled 15 pixels square to
            // leave a 1-pixel gap. For example, index 23 lands in column 1, row 1, at (16, 16).
            e.Graphics.FillRectangle(brush, (i % 22) * 16, (i / 22) * 16, 15, 15);
          }
        }
      };

      return panel;
    }

    #endregion
  }
}
