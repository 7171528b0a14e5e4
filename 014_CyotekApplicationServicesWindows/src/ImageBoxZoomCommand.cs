/*
 * Drop-down command that lists the image box's zoom levels and keeps the selection and the zoom in
 * step both ways. Choosing an entry sets normal size mode and that zoom, while the box's
 * ZoomChanged event reselects the matching entry. Dispose removes the subscription made in the
 * constructor.
 */
using System;
using System.Linq;
using Cyotek.UI;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ImageBoxZoomCommand : ListCommandBase
  {
    #region Fields

    private ImageBox _imageBox;

    #endregion

    #region Constructors

    public ImageBoxZoomCommand(ImageBox imageBox)
      : base(nameof (ImageBoxZoomCommand))
    {
      this.Text = nameof (Text);
      this.Accelerator='z';
      this.ImageBox = imageBox;

      this.ImageBox.ZoomChanged += this.ImageBox_ZoomChanged;

      // Each level becomes an item labelled as a whole percentage, so 100 shows as "100%", with
      // the integer kept in Tag for later matching.
      this.Items = new CommandDropDownItemCollection(from int zoom
                                                     in this.ImageBox.ZoomLevels
                                                     select new CommandDropDownItem { Text = $"{zoom:0}%", Tag = zoom });
      this.UpdateSelectedIndex();
    }

    #endregion

    #region Properties

    public ImageBox ImageBox
    {
      get { return _imageBox; }
      set { _imageBox = value; }
    }

    #endregion

    #region Methods

    public override void Dispose()
    {
      if (this.ImageBox != null)
        this.ImageBox.ZoomChanged -= this.ImageBox_ZoomChanged;

      base.Dispose();
    }

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
      base.OnSelectedIndexChanged(e);

      int zoom = Convert.ToInt32(((CommandDropDownItem)this.SelectedItem).Tag);

      this.ImageBox.SizeMode = ImageBoxSizeMode.Normal;
      this.ImageBox.Zoom = zoom;
    }

    private void ImageBox_ZoomChanged(object sender, EventArgs e)
    {
      this.UpdateSelectedIndex();
    }

    private void UpdateSelectedIndex()
    {
      // Picks the first item whose Tag equals the current zoom; if no item matches, the previous
      // selection stays.
      for (int i = 0; i < this.Items.Count; i++)
      {
        if ((int)this.Items[i].Tag == this.ImageBox.Zoom)
        {
          this.SelectedIndex = i;
          break;
        }
      }
    }

    #endregion
  }
}
