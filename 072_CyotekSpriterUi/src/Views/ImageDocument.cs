/*
 * Registers an automatically loaded document viewer captioned "Image Document" that hosts an
 * ImageDocumentView. The base gets the viewer's identifier, and the constructor sets its caption,
 * image name, order index and viewer type.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.Ui.Views
{
  [AutoLoad]
  public class ImageDocument : ViewerBase
  {
    #region Constructors

    public ImageDocument()
      : base("Cyotek.Spriter.ViewFile.Image")
    {
      this.Text = "Image Document";
      this.SmallImageName = "ImageDocumentImage";
      this.OrderIndex = 10;
      this.Type = ViewerType.Document;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each call returns a new ImageDocumentView for the host to display.
    /// </summary>
    protected override System.Windows.Forms.Control CreateControl()
    {
      return new ImageDocumentView();
    }

    #endregion
  }
}
