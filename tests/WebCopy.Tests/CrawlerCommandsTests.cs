using System.Drawing;
using System.Windows.Forms;
using Cyotek.Web.Crawler;
using Xunit;

namespace WebCopy.Tests
{
  /// <summary>
  /// The shared 16x16 image list the crawler's list views and collection editors use (089).
  /// </summary>
  public class CrawlerCommandsTests
  {
    #region Tests

    [Fact]
    public void FillImageListLoadsEveryImage()
    {
      using (ImageList imageList = new ImageList { ImageSize = new Size(16, 16) })
      {
        ResourceHelpers.FillImageList(imageList);

        Assert.Equal(48, imageList.Images.Count);
      }
    }

    #endregion
  }
}
