/*
 * Checks the FreeImage wrapper class. A bitmap saved to a temporary .png path must be reported as
 * PNG and as a valid image, then read back with the same size and the same pixel. Loading a file
 * that does not exist must raise FileNotFoundException.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Cyotek.Drawing;
using Xunit;

namespace Drawing.Tests
{
  public class FreeImageTests
  {
    #region Test Methods

    [Fact]
    public void SaveThenFromFile_RoundTripsAPngByItsExtension()
    {
      string fileName;

      // A random name in the temp folder keeps runs apart, and the finally block deletes the file
      // even when an assertion fails.
      fileName = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");

      try
      {
        using (Bitmap bitmap = new Bitmap(5, 4, PixelFormat.Format32bppArgb))
        {
          // Only pixel (2, 1) is set, so reading that same pixel back shows the pixel data itself
          // was written, not just the dimensions.
          bitmap.SetPixel(2, 1, Color.FromArgb(255, 10, 200, 30));

          FreeImage.Save(bitmap, fileName, FreeImageSaveFlags.Default);
        }

        Assert.Equal(FreeImageFileFormat.Png, FreeImage.GetImageFormat(fileName));
        Assert.True(FreeImage.IsValidImage(fileName));

        using (Bitmap result = FreeImage.FromFile(fileName))
        {
          Assert.Equal(new Size(5, 4), result.Size);
          Assert.Equal(Color.FromArgb(255, 10, 200, 30).ToArgb(), result.GetPixel(2, 1).ToArgb());
        }
      }
      finally
      {
        File.Delete(fileName);
      }
    }

    [Fact]
    public void FromFile_MissingFileThrowsFileNotFound()
    {
      Assert.Throws<FileNotFoundException>(() => FreeImage.FromFile(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png")));
    }

    #endregion
  }
}
