/*
 * Runs CommandLineProcessor in-process on generated 8x6 PNG frames to build, inspect and export
 * GIFs. It checks exit codes, output files, delays, the text of GifInfoReport and status messages.
 * It also covers EffectRunner on a frame that uses the global palette, and the flags GetState
 * reports for single frames and for a set of frames. Each test has its own temporary folder, which
 * Dispose deletes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.Effects;
using Cyotek.GifAnimator;
using Xunit;

namespace GifAnimator.Tests
{
  public class GifAnimatorTests : IDisposable
  {
    #region Fields

    private readonly string _folder;

    #endregion

    #region Constructors

    public GifAnimatorTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "gifanimator-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Test Methods

    [Fact]
    public void CommandLine_BuildsGifFromFramesWithDelays()
    {
      string output;
      CommandLineProcessor processor;
      GifAnimation result;

      output = Path.Combine(_folder, "out.gif");
      // The expected delays 100, 250, 100 show that -fd:100 applies to every frame while -d2:250
      // changes only the second. With -l the result must repeat infinitely.
      processor = this.Run("-fd:100", "-d2:250", "-l", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Lime), this.CreateFrame("c.png", Color.Blue), output);

      Assert.Equal(CommandLineProcessorExitCode.Success, processor.ExitCode);
      result = GifDecoder.LoadGif(output);
      Assert.Equal(new[] { 100, 250, 100 }, result.Frames.Select(f => f.Duration));
      Assert.Equal(AnimationRepeatMode.Infinite, result.RepeatMode);
      Assert.Equal(new Size(8, 6), result.Size);
      // Sampling (3, 3) of each decoded frame checks that frame order matches argument order.
      Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb(), Color.Blue.ToArgb() }, result.Frames.Select(f => f.GetImage().GetPixel(3, 3).ToArgb()));
    }

    [Fact]
    public void CommandLine_ExtractsFramesAndReportsBlocks()
    {
      string input;
      CommandLineProcessor processor;
      GifInfoReport report;
      string text;

      input = Path.Combine(_folder, "in.gif");
      this.Run("-fd:70", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Blue), input);

      // The second frame must be written to frame02.png, so "#" in the export pattern becomes a
      // two-digit frame number.
      processor = this.Run("-i:" + input, "-fx", "-ef:" + Path.Combine(_folder, "frame#.png"));

      Assert.Equal(CommandLineProcessorExitCode.Success, processor.ExitCode);
      using (Bitmap frame = new Bitmap(Path.Combine(_folder, "frame02.png")))
      {
        Assert.Equal(Color.Blue.ToArgb(), frame.GetPixel(1, 1).ToArgb());
      }

      report = new GifInfoReport();
      report.CreateReport(input);
      text = report.ToString();
      Assert.Contains("Dimensions: 8 x 6", text);
      Assert.Contains("Delay: 70", text);
      // The report must hold two image descriptor lines, one per frame, each with the full 8x6
      // size.
      Assert.Equal(2, text.Split('\n').Count(line => line.StartsWith("Image descriptor: Frame size: 8 x 6")));
    }

    [Fact]
    public void CommandLine_ReportsOnALooseInputFile()
    {
      string input;
      CommandLineProcessor processor;
      string report;

      input = Path.Combine(_folder, "in.gif");
      this.Run("-fd:70", this.CreateFrame("a.png", Color.Red), input);
      report = null;

      processor = new CommandLineProcessor();
      // With -s the report arrives through StatusUpdated, and the handler concatenates each
      // message. report starts as null, which += treats as an empty string.
      processor.StatusUpdated += (sender, e) => report += e.Message;
      processor.LoadArguments(new CommandLineTokenizer(new[] { "-s", input }));
      processor.Process();

      Assert.Equal(CommandLineProcessorExitCode.Success, processor.ExitCode);
      Assert.Contains("Delay: 70", report);
    }

    [Fact]
    public void CommandLine_MissingInputIsFileNotFound()
    {
      CommandLineProcessor processor;

      processor = this.Run("-i:" + Path.Combine(_folder, "none.gif"), Path.Combine(_folder, "out.gif"));

      // A missing input must end with FileNotFound and must leave no output file behind.
      Assert.Equal(CommandLineProcessorExitCode.FileNotFound, processor.ExitCode);
      Assert.False(File.Exists(Path.Combine(_folder, "out.gif")));
    }

    [Fact]
    public void CommandLine_CancelledExportWritesNothing()
    {
      string output;
      CommandLineProcessor processor;

      output = Path.Combine(_folder, "out.gif");
      processor = new CommandLineProcessor();
      // Cancelling ExportingAnimation still counts as Success but must write no file.
      processor.ExportingAnimation += (sender, e) => e.Cancel = true;
      processor.LoadArguments(new CommandLineTokenizer(new[] { this.CreateFrame("a.png", Color.Red), output }));
      processor.Process();

      Assert.Equal(CommandLineProcessorExitCode.Success, processor.ExitCode);
      Assert.False(File.Exists(output));
    }

    [Fact]
    public void EffectRunner_AppliesEffectToIndexedFrameAsLocalPalette()
    {
      GifAnimation animation;
      IAnimationFrame frame;

      // Global index 0 is red and index 1 is blue. Setting pixel 5 to 1 makes (5, 0) differ from
      // (0, 0) before the grayscale effect runs.
      animation = new GifAnimation { Size = new Size(8, 6), Palette = new ArgbColorPalette(new[] { Color.Red, Color.Blue }) };
      frame = this.AddIndexedFrame(animation, true);
      frame.ColorDepth = ColorDepth.Depth8Bit;
      frame.IndexedPixelData[5] = 1;

      EffectRunner.Apply(new GrayscaleImageEffect(), frame, null);

      // After the effect, the frame must use its own palette while the animation's palette still
      // holds red at index 0, so the shared palette was not changed.
      Assert.False(frame.UseGlobalPalette);
      Assert.Equal(Color.Red.ToArgb(), animation.Palette[0].ToArgb());
      using (Bitmap image = frame.GetImage())
      {
        Color pixel = image.GetPixel(5, 0);
        // (5, 0) must be grey, with equal channels, and still differ from (0, 0), so the two
        // source colours did not collapse into one.
        Assert.True(pixel.R == pixel.G && pixel.G == pixel.B && pixel != image.GetPixel(0, 0));
      }
    }

    [Fact]
    public void GetState_ReportsPaletteSizeAndTransparencyRules()
    {
      GifAnimation animation;
      IAnimationFrame global;
      IAnimationFrame local;

      animation = new GifAnimation { Size = new Size(8, 6), Palette = new ArgbColorPalette(new[] { Color.Black, Color.White }) };
      global = this.AddIndexedFrame(animation, true);
      local = this.AddIndexedFrame(animation, false);
      local.Palette = new ArgbColorPalette(new[] { Color.Black, Color.Red });
      local.Location = new Point(1, 0);
      local.IsTransparent = true;

      Assert.Equal(AnimationFrameState.Global | AnimationFrameState.Indexed | AnimationFrameState.Solid | AnimationFrameState.Default, global.GetState());
      // Giving the frame a local palette, transparency and the offset (1, 0) reports Local,
      // Transparent and Location in place of the Global, Solid and Default flags of the untouched
      // frame.
      Assert.Equal(AnimationFrameState.Local | AnimationFrameState.Indexed | AnimationFrameState.Transparent | AnimationFrameState.Location, local.GetState());
      Assert.True((new[] { global, local }.GetState() & AnimationFrameState.DifferentPalettes) != 0);

      // With a palette obtained from Clone() of the global palette, the set of frames must no
      // longer report DifferentPalettes.
      local.Palette = animation.Palette.Clone();
      Assert.True((new[] { global, local }.GetState() & AnimationFrameState.DifferentPalettes) == 0);
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Adds a canvas-sized frame whose indices are all zero, so every pixel shows palette entry 0
    /// until changed.
    /// </summary>
    private IAnimationFrame AddIndexedFrame(GifAnimation animation, bool useGlobalPalette)
    {
      IAnimationFrame frame;

      frame = animation.CreateFrame();
      animation.Frames.Add(frame);
      frame.Size = animation.Size;
      frame.IndexedPixelData = new byte[animation.Width * animation.Height];
      frame.UseGlobalPalette = useGlobalPalette;

      return frame;
    }

    private string CreateFrame(string name, Color color)
    {
      string fileName;

      fileName = Path.Combine(_folder, name);

      using (Bitmap bitmap = new Bitmap(8, 6))
      {
        using (Graphics g = Graphics.FromImage(bitmap))
        {
          g.Clear(color);
        }

        bitmap.Save(fileName);
      }

      return fileName;
    }

    /// <summary>
    /// Loads the arguments, processes them and returns the processor so callers can read ExitCode.
    /// </summary>
    private CommandLineProcessor Run(params string[] args)
    {
      CommandLineProcessor processor;

      processor = new CommandLineProcessor();
      processor.LoadArguments(new CommandLineTokenizer(args));
      processor.Process();

      return processor;
    }

    #endregion
  }
}
