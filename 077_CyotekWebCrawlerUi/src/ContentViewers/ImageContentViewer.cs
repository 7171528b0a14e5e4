/*
 * Shows crawled image files in an ImageBox for the content types listed in SupportedMimeTypes.
 * CreateViewer builds the control and View fills it from a file, so View expects an instance made
 * by CreateViewer.
 */
using System;
using System.Drawing;
using System.IO;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui.ContentViewers
{
  public class ImageContentViewer : IContentViewer
  {
    #region  Interface Implementations

    public object CreateViewer()
    {
      return new ImageBox();
    }

    public void Dispose()
    {
      // NOP
    }

    public void View(object instance, LinkInfo content, string fileName)
    {
      ImageBox imageBox = (ImageBox)instance;

      // The previous image is disposed and cleared first, so the box stays empty if the new file
      // is missing or fails to load.
      using (Image image = imageBox.Image)
      {
        imageBox.Image = null;
      }

      if (File.Exists(fileName))
      {
        try
        {
          using (Image source = Image.FromFile(fileName))
          {
            // A copy is assigned because the loaded source image is disposed when the using block
            // ends.
            imageBox.Image = source.Copy();
          }
          imageBox.Text = string.Empty;
        }
        catch (Exception ex)
        {
          // Load errors are not thrown; the innermost exception's message is shown as the control
          // text instead.
          imageBox.Text = "An error occurred loading the image: " + ex.GetBaseException().Message;
        }
      }
      else
      {
        imageBox.Text = "Image file not found: " + fileName + ".";
      }
    }

    public Type InstanceType
    {
      get { return typeof(ImageBox); }
    }

    public string[] SupportedMimeTypes
    {
      get { return new[] { "image/gif", "image/png", "image/jpeg", "image/bmp", "image/tiff", "image/webp", "image/vnd.microsoft.icon", "image/vnd.wap.wbmp" }; }
    }

    #endregion
  }
}
