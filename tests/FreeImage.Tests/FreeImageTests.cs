/*
 * Calls the FreeImage .NET wrapper directly in a per-test temporary folder. A PNG loaded and then
 * saved as TIFF must keep every pixel. Saving 32-bit data as GIF or JPEG must succeed, and a text
 * file must be reported as unknown and load as a null handle. Each FIBITMAP from LoadEx or
 * CreateFromBitmap is passed to Unload once it has been converted or saved.
 */
namespace FreeImage.Tests
{
  #region using

  using System;
  using System.Drawing;
  using System.Drawing.Imaging;
  using System.IO;
  using FreeImageAPI;
  using Xunit;

  #endregion

  public class FreeImageTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// xUnit creates a new instance for each test and disposes it afterwards, so every test gets
    /// its own directory, which Dispose removes recursively.
    /// </summary>
    private readonly string _folder;

    #endregion

    #region Constructors

    public FreeImageTests()
    {
      this._folder = Path.Combine(Path.GetTempPath(), "FreeImageTests_" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(this._folder);
    }

    #endregion

    #region Public Methods

    public void Dispose()
    {
      Directory.Delete(this._folder, true);
    }

    [Fact]
    public void PngSavedAsTiffLoadsBackWithSamePixels()
    {
      string pngFile;
      string tiffFile;
      FIBITMAP dib;

      pngFile = Path.Combine(this._folder, "source.png");
      tiffFile = Path.Combine(this._folder, "copy.tif");

      using (Bitmap source = CreateImage())
      {
        source.Save(pngFile, ImageFormat.Png);

        // load as 038 FromFile does
        Assert.Equal(FREE_IMAGE_FORMAT.FIF_PNG, FreeImageAPI.FreeImage.GetFileType(pngFile, 0));
        dib = FreeImageAPI.FreeImage.LoadEx(pngFile, FREE_IMAGE_LOAD_FLAGS.DEFAULT);
        Assert.False(dib.IsNull);

        // The native handle is unloaded before the managed bitmap is compared, and the managed
        // bitmap is then used as the source of the TIFF save.
        using (Bitmap loaded = FreeImageAPI.FreeImage.GetBitmap(dib))
        {
          FreeImageAPI.FreeImage.Unload(dib);
          // Alpha is part of the comparison, so the half-transparent middle row checks that
          // partial alpha survives the PNG load.
          AssertSamePixels(source, loaded);

          // save as 038 Save does
          dib = FreeImageAPI.FreeImage.CreateFromBitmap(loaded);
          Assert.True(FreeImageAPI.FreeImage.Save(FREE_IMAGE_FORMAT.FIF_TIFF, dib, tiffFile, FREE_IMAGE_SAVE_FLAGS.DEFAULT));
          FreeImageAPI.FreeImage.Unload(dib);
        }

        Assert.Equal(FREE_IMAGE_FORMAT.FIF_TIFF, FreeImageAPI.FreeImage.GetFileType(tiffFile, 0));
        dib = FreeImageAPI.FreeImage.LoadEx(tiffFile, FREE_IMAGE_LOAD_FLAGS.DEFAULT);

        using (Bitmap reloaded = FreeImageAPI.FreeImage.GetBitmap(dib))
        {
          FreeImageAPI.FreeImage.Unload(dib);
          // The reloaded TIFF is compared with the original source rather than the intermediate
          // bitmap, so any loss across either step fails.
          AssertSamePixels(source, reloaded);
        }
      }
    }

    [Fact]
    public void SaveReducesDepthForGif()
    {
      string gifFile;
      FIBITMAP dib;

      gifFile = Path.Combine(this._folder, "copy.gif");

      using (Bitmap source = CreateImage())
      {
        dib = FreeImageAPI.FreeImage.CreateFromBitmap(source);
        Assert.True(FreeImageAPI.FreeImage.Save(FREE_IMAGE_FORMAT.FIF_GIF, dib, gifFile, FREE_IMAGE_SAVE_FLAGS.DEFAULT));
        FreeImageAPI.FreeImage.Unload(dib);
      }

      dib = FreeImageAPI.FreeImage.LoadEx(gifFile, FREE_IMAGE_LOAD_FLAGS.DEFAULT);

      using (Bitmap reloaded = FreeImageAPI.FreeImage.GetBitmap(dib))
      {
        FreeImageAPI.FreeImage.Unload(dib);
        // Only the opaque top and bottom rows are checked, at (0, 0) in the red row and (4, 2) in
        // the blue row. GIF holds transparency as a single palette entry, so the half-transparent
        // middle row is not compared.
        Assert.Equal(new Size(5, 3), reloaded.Size);
        Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), reloaded.GetPixel(0, 0).ToArgb());
        Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), reloaded.GetPixel(4, 2).ToArgb());
      }
    }

    [Fact]
    public void SaveReducesDepthForJpeg()
    {
      const FREE_IMAGE_FORMAT jpeg = (FREE_IMAGE_FORMAT)2; // FIF_JPEG, as 038 casts its own format

      string jpegFile;
      FIBITMAP dib;

      jpegFile = Path.Combine(this._folder, "copy.jpg");

      // FreeImage takes 32 bits for JPEG only as CMYK, so the RGBA copy is saved as 24 bits
      using (Bitmap source = CreateImage())
      {
        dib = FreeImageAPI.FreeImage.CreateFromBitmap(source);
        Assert.True(FreeImageAPI.FreeImage.Save(jpeg, dib, jpegFile, FREE_IMAGE_SAVE_FLAGS.DEFAULT));
        FreeImageAPI.FreeImage.Unload(dib);
      }

      // Success here means only that the save returns true and the written file is detected as
      // JPEG; the lossy pixels are not compared.
      Assert.Equal(jpeg, FreeImageAPI.FreeImage.GetFileType(jpegFile, 0));
    }

    [Fact]
    public void NonImageFileIsUnknownAndLoadsAsNull()
    {
      string textFile;

      textFile = Path.Combine(this._folder, "notes.txt");
      File.WriteAllText(textFile, "not an image");

      Assert.Equal(FREE_IMAGE_FORMAT.FIF_UNKNOWN, FreeImageAPI.FreeImage.GetFileType(textFile, 0));
      // Failure is reported through the handle's IsNull rather than an exception, which would fail
      // the test.
      Assert.True(FreeImageAPI.FreeImage.LoadEx(textFile, FREE_IMAGE_LOAD_FLAGS.DEFAULT).IsNull);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Pixels are compared by ToArgb because Color equality also compares whether a colour is
    /// named, while only the channel values matter here.
    /// </summary>
    private static void AssertSamePixels(Bitmap expected, Bitmap actual)
    {
      Assert.Equal(expected.Size, actual.Size);

      for (int y = 0; y < expected.Height; y++)
      {
        for (int x = 0; x < expected.Width; x++)
        {
          Assert.Equal(expected.GetPixel(x, y).ToArgb(), actual.GetPixel(x, y).ToArgb());
        }
      }
    }

    /// <summary>
    /// Returns a new 5x3 32-bit bitmap that the caller must dispose.
    /// </summary>
    private static Bitmap CreateImage()
    {
      Bitmap bitmap;

      // rows differ so a flipped copy fails; the middle row is half transparent
      bitmap = new Bitmap(5, 3, PixelFormat.Format32bppArgb);

      for (int x = 0; x < 5; x++)
      {
        bitmap.SetPixel(x, 0, Color.FromArgb(255, 0, 0));
        bitmap.SetPixel(x, 1, Color.FromArgb(128, 0, 255, 0));
        bitmap.SetPixel(x, 2, Color.FromArgb(0, 0, 255));
      }

      return bitmap;
    }

    #endregion
  }
}
