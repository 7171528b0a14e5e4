using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// An item of an ImageComboBox or ListBox: text, an optional image (its own, or one of the
  /// control's ImageList by index or key), an indent level and a tag.
  /// </summary>
  public class ImageComboItem
  {
    #region Constructors

    public ImageComboItem()
    {
      this.ImageIndex = -1;
    }

    public ImageComboItem(string text)
      : this()
    {
      this.Text = text;
    }

    public ImageComboItem(string text, int imageIndex, object tag)
      : this(text)
    {
      this.ImageIndex = imageIndex;
      this.Tag = tag;
    }

    public ImageComboItem(string text, string imageKey, object tag)
      : this(text)
    {
      this.ImageKey = imageKey;
      this.Tag = tag;
    }

    #endregion Constructors

    #region Properties

    public Image Image { get; set; }

    public int ImageIndex { get; set; }

    public string ImageKey { get; set; }

    public int Indent { get; set; }

    public string Key { get; set; }

    public object Tag { get; set; }

    public string Text { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The item's own image, else the ImageList image named by ImageKey, else the one at ImageIndex.
    /// </summary>
    public Image GetImage(ImageList imageList)
    {
      Image result;

      result = this.Image;

      if (result == null && imageList != null)
      {
        if (!string.IsNullOrEmpty(this.ImageKey) && imageList.Images.ContainsKey(this.ImageKey))
        {
          result = imageList.Images[this.ImageKey];
        }
        else if (this.ImageIndex >= 0 && this.ImageIndex < imageList.Images.Count)
        {
          result = imageList.Images[this.ImageIndex];
        }
      }

      return result;
    }

    public override string ToString()
    {
      return this.Text ?? string.Empty;
    }

    #endregion Methods
  }
}
