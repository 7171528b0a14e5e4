/*
 * Exercises three add-in packages end to end, each test writing into its own temporary folder that
 * the constructor creates and Dispose deletes. The effect builder tests compile user render code
 * into a DLL in that folder and load it through the effects manager. The loaded effect then runs
 * on a tiny indexed GIF frame. A second effect builder test checks that compile errors are
 * reported against the user's own lines. The other tests save a document image through the
 * extended writer and render a sprite sheet grid, then check its size and chosen pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Cyotek;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.GifAnimator;
using Cyotek.GifAnimator.ApplicationServices;
using Cyotek.GifAnimator.Extensions.EffectBuilder;
using Cyotek.GifAnimator.Extensions.SpriteSheet;
using Cyotek.GifAnimator.FileTypes.ExtendedImages;
using Xunit;
using ImageFile = Cyotek.Drawing.Imaging.ImageFile;

namespace GifAnimator.Tests
{
  // The GifAnimator packages: extended image file types (053), sprite sheets (052), effect builder (087).
  public class PackageTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a fresh folder.
    /// </summary>
    private readonly string _folder;

    #endregion

    #region Constructors

    public PackageTests()
    {
      // The GUID in "N" form (32 hex digits, no hyphens) keeps separate runs from sharing a
      // folder.
      _folder = Path.Combine(Path.GetTempPath(), "gifanimator-packages-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Test Methods

    [Fact]
    public void EffectBuilder_BuildsDllThatTheEffectsManagerLoadsAndRuns()
    {
      EffectCompiler compiler;
      ImageEffectsManager manager;
      Effect effect;
      GifAnimation animation;
      IAnimationFrame frame;

      // The user code keeps each pixel's alpha and red and sets green and blue to zero, touching
      // only pixels inside rect. The menu text, author and version here are what the assertions
      // read back from the loaded effect.
      compiler = new EffectCompiler(new EffectCompilerOptions { MenuText = "Red Only", Author = "Tester", Version = new Version(1, 2, 0, 0), FileName = "RedOnly.dll", ScriptFileName = Path.Combine(_folder, "RedOnly.cs") })
                 {
                   CreateDiskAssembly = true,
                   UserCode = "public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken)\n{\n  for (int y = rect.Top; y < rect.Bottom; y++)\n    for (int x = rect.Left; x < rect.Right; x++)\n      dst[x, y] = ArgbColor.FromArgb(src[x, y].A, src[x, y].R, 0, 0);\n}"
                 };

      Assert.True(compiler.Compile());
      manager = new ImageEffectsManager();
      manager.Load(_folder);
      // Single throws if the folder yields no effect or several, so this also proves the compile
      // produced exactly one loadable effect.
      effect = manager.Single();

      Assert.Equal("Red Only", effect.DisplayName);
      Assert.Equal(EffectCategory.Effect, effect.Category);
      Assert.Equal("Tester", PluginSupportInfo.GetPluginSupportInfo(effect).Author);

      // applied to a GIF frame as GifAnimator's effect commands do
      animation = new GifAnimation { Size = new Size(2, 1), Palette = new ArgbColorPalette(new[] { Color.FromArgb(255, 200, 100, 50) }) };
      frame = animation.CreateFrame();
      animation.Frames.Add(frame);
      frame.Size = animation.Size;
      // Two zero bytes make both pixels index 0. With UseGlobalPalette that is the single palette
      // colour (255, 200, 100, 50).
      frame.IndexedPixelData = new byte[2];
      frame.ColorDepth = ColorDepth.Depth8Bit;
      frame.UseGlobalPalette = true;
      EffectRunner.Apply(effect, frame, null);

      using (Bitmap image = frame.GetImage())
      {
        // Alpha 255 and red 200 survive from the palette colour, while green 100 and blue 50 are
        // zeroed by the effect.
        Assert.Equal(Color.FromArgb(255, 200, 0, 0), image.GetPixel(1, 0));
      }
    }

    [Fact]
    public void EffectBuilder_ReportsErrorsAtTheLinesOfTheUserCode()
    {
      EffectCompiler compiler;

      compiler = new EffectCompiler(new EffectCompilerOptions()) { UserCode = "public override void Render(EffectConfigToken token, ImageData src, ImageData dst, Rectangle rect, CancellationToken cancellationToken)\n{\n  int value = \"text\";\n}" };

      // A failed compile leaves no assembly behind.
      Assert.False(compiler.Compile());
      Assert.Null(compiler.CompiledAssembly);
      // The bad assignment is the third line of UserCode (signature, brace, assignment), so Line
      // must be counted from the start of the user text. Single also requires exactly one error.
      Assert.Equal(3, compiler.Errors.Single().Line);
    }

    [Fact]
    public void ExtendedImages_WriterSavesTheImageOfADocument()
    {
      string fileName;

      fileName = Path.Combine(_folder, "frame.tif");

      using (ImageDocument document = new ImageDocument(null) { Image = new Bitmap(4, 3) })
      {
        document.Image.SetPixel(2, 1, Color.Blue);
        // Only the .tif extension of fileName names a format here, and the assertion below expects
        // TIFF.
        new ExtendedWritableImageFileType(null).Save(document, null, fileName, null);
      }

      using (Bitmap result = ImageFile.Load(fileName))
      {
        Assert.Equal(ImageFormat.Tiff, result.RawFormat);
        // Colours are compared by ToArgb because Color equality also compares names, and
        // Color.Blue is a named colour while GetPixel returns an unnamed one.
        Assert.Equal(Color.Blue.ToArgb(), result.GetPixel(2, 1).ToArgb());
      }
    }

    [Fact]
    public void SpriteSheet_LaysOutTheChosenFramesInAGrid()
    {
      GifAnimation animation;
      SpriteSheetBuilder builder;

      animation = new GifAnimation { Size = new Size(4, 3) };
      foreach (Color color in new[] { Color.Red, Color.Lime, Color.Blue })
      {
        using (Bitmap image = new Bitmap(4, 3))
        {
          using (Graphics g = Graphics.FromImage(image))
          {
            g.Clear(color);
          }

          // Frames are added in the order red, lime, blue, so indices 0, 1, 2 are those colours.
          animation.Frames.Add(animation.CreateFrame(image));
        }
      }

      // FrameIndices orders the cells blue, red, lime. With three frames in a 2 by 2 grid, the
      // fourth cell is left empty.
      builder = new SpriteSheetBuilder { Animation = animation, Columns = 2, Rows = 2, FrameIndices = new[] { 2, 0, 1 }, Spacing = new Size(2, 1), Padding = new BoxPadding(1), BackColor = Color.White };

      using (Bitmap sheet = builder.Render())
      {
        // 2 * (4 + 2) + 2 - 2 by 2 * (3 + 1) + 2 - 1
        Assert.Equal(new Size(12, 9), sheet.Size);
        // Cells start at x = 1 and 1 + 4 + 2 = 7, and at y = 1 and 1 + 3 + 1 = 5. These points are
        // therefore the top-left pixels of the cells filled row by row. The empty fourth cell and
        // x = 5, which lies in the spacing gap, both show BackColor.
        Assert.Equal(Color.Blue.ToArgb(), sheet.GetPixel(1, 1).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), sheet.GetPixel(7, 1).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), sheet.GetPixel(1, 5).ToArgb());
        Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(7, 5).ToArgb());
        Assert.Equal(Color.White.ToArgb(), sheet.GetPixel(5, 1).ToArgb());
      }
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      // The recursive delete removes everything a test wrote, including the script and compiled
      // DLL.
      Directory.Delete(_folder, true);
    }

    #endregion
  }
}
