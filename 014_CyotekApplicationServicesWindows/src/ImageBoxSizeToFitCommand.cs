/*
 * Toggle command that switches an image box between stretch and normal size modes. It keeps its
 * Selected state in step through the box's SizeToFitChanged event, subscribing in the constructor
 * and unsubscribing in Dispose, so a non-null image box is needed at construction.
 */
using System;
using Cyotek.UI;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ImageBoxSizeToFitCommand : ImageBoxCommand
  {
    #region Constructors

    public ImageBoxSizeToFitCommand(ImageBox imageBox)
      : base(nameof (ImageBoxSizeToFitCommand), imageBox)
    {
      this.Text = nameof (Text);
      this.SmallImageName = "Stretch16";
      this.Accelerator = 'f';
      this.ShortcutKeys = System.Windows.Forms.Keys.B  | System.Windows.Forms.Keys.Control;

      this.ImageBox.SizeToFitChanged += this.ImageBox_SizeToFitChanged;
    }

    #endregion

    #region Methods

    public override void Dispose()
    {
      // ImageBox can be set to null through its setter, so it is checked before unsubscribing.
      if (this.ImageBox != null)
        this.ImageBox.SizeToFitChanged -= this.ImageBox_SizeToFitChanged;

      base.Dispose();
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      // Stretch becomes Normal, and every other mode becomes Stretch.
      this.ImageBox.SizeMode = this.ImageBox.SizeMode == ImageBoxSizeMode.Stretch
                                 ? ImageBoxSizeMode.Normal
                                 : ImageBoxSizeMode.Stretch;
    }

    private void ImageBox_SizeToFitChanged(object sender, EventArgs e)
    {
      this.Selected = this.ImageBox.SizeMode == ImageBoxSizeMode.Stretch;
    }

    #endregion
  }
}
