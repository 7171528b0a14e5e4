/*
 * Drives the GIF animator end to end. The built client and command-line executables are launched
 * under mono, with HOME set to the temporary folder. The command-line client class is also run
 * in-process to build GIFs from generated PNG frames. A windowless AnimatorApplication subclass
 * opens, edits, saves, reloads and deletes frames in documents. Each test works in a fresh folder
 * that has a Plugins subfolder and also contains the fake executable path; Dispose deletes it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.GifAnimator.ApplicationServices;
using Cyotek.GifAnimator.CommandLineClient;
using Xunit;
using CommandLineTokenizer = Cyotek.ApplicationServices.CommandLineTokenizer;

namespace GifAnimator.Tests
{
  // The GifAnimator programs: the command line client (100) and the GUI application (051, started by 002).
  public class ApplicationTests : IDisposable
  {
    #region Fields

    private readonly string _folder;

    #endregion

    #region Constructors

    public ApplicationTests()
    {
      // Each test instance gets its own folder, so HOME, the executable path and the generated
      // frames never collide between tests.
      _folder = Path.Combine(Path.GetTempPath(), "gifanimator-app-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(_folder, "Plugins"));
    }

    #endregion

    #region Test Methods

    [Fact]
    public void Client_StartsWithTheNewsPackageAndRunsUntilClosed()
    {
      string exe;
      ProcessStartInfo startInfo;

      // the program as built into its product folder, run as a new user runs it
      exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ApplicationTests).Assembly.Location), "../../../out/GifAnimator/Cyotek.GifAnimator.Client.exe"));
      // The process inherits the test's environment except HOME, so the per-user files it writes
      // land in the temporary folder and can be searched afterwards.
      startInfo = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true };
      startInfo.EnvironmentVariables["HOME"] = _folder;

      using (Process process = Process.Start(startInfo))
      {
        try
        {
          // This passes only if the process is still running after 15 seconds. If it exited early,
          // its standard error becomes the failure message.
          Assert.False(process.WaitForExit(15000), process.HasExited ? process.StandardError.ReadToEnd() : null);
        }
        finally
        {
          if (!process.HasExited)
          {
            // Killing the process is the normal end of this test, since the client keeps running
            // until it is closed.
            process.Kill();
          }
        }
      }

      // the packages found in its Extensions folder are cached for the next start
      Assert.Contains(Directory.GetFiles(_folder, "*Extensions.dat", SearchOption.AllDirectories), file => File.ReadAllText(file).Contains("Cyotek.Extensions.Rss"));
    }

    [Fact]
    public void CommandLineClient_BuildsGifFromImagesOverAnExistingFileWithoutAsking()
    {
      string output;
      int result;
      GifAnimation animation;

      output = Path.Combine(_folder, "out.gif");
      File.WriteAllText(output, "old");

      // The output already holds the text "old", so a zero result and a decodable GIF show the
      // file was replaced without a prompt. The 90 passed in /fd:90 comes back as each frame's
      // delay.
      result = new CommandLineApplication(new[] { "/nologo", "/if", "/fd:90", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Blue), output }).Run();

      Assert.Equal(0, result);
      animation = GifDecoder.LoadGif(output);
      Assert.Equal(new[] { 90, 90 }, animation.Frames.Select(frame => frame.Duration));
      // Frame 1 must be blue, the colour of the second input file, so frame order follows argument
      // order.
      Assert.Equal(Color.Blue.ToArgb(), animation.Frames[1].GetImage().GetPixel(1, 1).ToArgb());
    }

    [Fact]
    public void GifDocument_OpensChangesAFrameDelaySavesAndReloads()
    {
      string fileName;

      fileName = Path.Combine(_folder, "anim.gif");
      // The command-line class builds a two-frame GIF with a delay of 50 as the file the document
      // opens.
      new CommandLineApplication(new[] { "/nologo", "/fd:50", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Lime), fileName }).Run();

      using (TestAnimatorApplication application = this.StartApplication())
      {
        IAnimationDocument document;

        document = Assert.IsType<GifAnimationDocument>(application.Open(fileName));
        Assert.Equal(2, document.Animation.Frames.Count);

        document.Animation.Frames[1].Duration = 250;
        // Changing a delay through the model must mark the document dirty. After reopening, only
        // frame 1 carries 250, and the new document starts clean.
        Assert.True(document.IsDirty);
        Assert.True(document.Save());
        Assert.True(application.Documents.Close(document, SaveChanges.Ask));

        document = (IAnimationDocument)application.Open(fileName);
        Assert.Equal(new[] { 50, 250 }, document.Animation.Frames.Select(frame => frame.Duration));
        Assert.False(document.IsDirty);
      }
    }

    [Fact]
    public void CommandLineClient_KeepsAnExistingOutputWhenItsInputEnds()
    {
      string exe;
      string output;

      exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ApplicationTests).Assembly.Location), "../../../out/GifAnimator/Cyotek.GifAnimator.CommandLineClient.exe"));
      output = Path.Combine(_folder, "out.gif");
      File.WriteAllText(output, "old");

      // Only one frame and the output are given, with no switch that skips the question, so the
      // client asks before replacing the existing out.gif. Input and output are redirected so the
      // test can answer and read the prompt.
      using (Process process = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" /nologo \"{1}\" \"{2}\"", exe, this.CreateFrame("a.png", Color.Red), output)) { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true }))
      {
        // the overwrite question reads the closed input: its end answers no
        process.StandardInput.Close();

        try
        {
          // Exiting within 30 seconds shows the question did not wait forever on the closed input.
          // The prompt must mention overwriting, and the file must still read "old" afterwards.
          Assert.True(process.WaitForExit(30000), "still asking");
          Assert.Contains("overwrite", process.StandardOutput.ReadToEnd());
        }
        finally
        {
          if (!process.HasExited)
          {
            process.Kill();
          }
        }
      }

      Assert.Equal("old", File.ReadAllText(output));
    }

    [Fact]
    public void ExtendedImages_OpensAPictureAsAnImageDocument()
    {
      // Set before construction, as StartApplication also does.
      TestAnimatorApplication.Folder = _folder;

      using (TestAnimatorApplication application = new TestAnimatorApplication())
      {
        // the package's reader is the only file type
        application.Configuration.DocumentRegistry.RegisterAssembly(typeof(AnimatorApplication).Assembly);
        Cyotek.Windows.Forms.Docking.DockPanelManager.RenderMode = DockPanelRenderMode.Professional;
        application.Configuration.FileTypeRegistry.RegisterAssembly(typeof(Cyotek.GifAnimator.FileTypes.ExtendedImages.ExtendedReadableImageFileType).Assembly);

        // Opening the generated PNG must produce an ImageDocument holding its red pixels.
        Assert.Equal(Color.Red.ToArgb(), Assert.IsType<ImageDocument>(application.Open(this.CreateFrame("a.png", Color.Red))).Image.GetPixel(1, 1).ToArgb());
      }
    }

    [Fact]
    public void GifDocument_DeletesTheFramesSelectedInTheReel()
    {
      string fileName;

      fileName = Path.Combine(_folder, "anim.gif");
      new CommandLineApplication(new[] { "/nologo", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Lime), this.CreateFrame("c.png", Color.Blue), fileName }).Run();

      using (TestAnimatorApplication application = this.StartApplication())
      {
        IAnimationDocument document;
        AnimationDocumentHost host;

        document = (IAnimationDocument)application.Open(fileName);
        host = (AnimationDocumentHost)document.Host;
        // Selecting frame 1 in the document host's image reel makes it the frame the Delete action
        // removes, which leaves red and blue.
        host.ImageReel.SelectedFrame = document.Animation.Frames[1];

        // The document takes Delete through IActionProcessor and must report that it handled it.
        Assert.True(((IActionProcessor)document).PerformAction(ApplicationAction.Delete));
        Assert.Equal(new[] { Color.Red.ToArgb(), Color.Blue.ToArgb() }, document.Animation.Frames.Select(frame => frame.GetImage().GetPixel(1, 1).ToArgb()));
      }
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    /// <summary>
    /// Writes a solid 8x6 image filled with the given colour into the test folder and returns its
    /// full path.
    /// </summary>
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
    /// Builds the application as the 002 start does (components of the application assembly and
    /// the shell) with its status fields and docking theme, without showing its window.
    /// </summary>
    private TestAnimatorApplication StartApplication()
    {
      TestAnimatorApplication application;

      TestAnimatorApplication.Folder = _folder;
      application = new TestAnimatorApplication();

      foreach (System.Reflection.Assembly assembly in new[] { typeof(AnimatorApplication).Assembly, typeof(WindowsFormsApplication).Assembly })
      {
        application.Configuration.DocumentRegistry.RegisterAssembly(assembly);
        application.Configuration.FileTypeRegistry.RegisterAssembly(assembly);
      }

      new AnimatorStatusbarManager(application).Initialize();
      // the docking theme the shown window would apply
      Cyotek.Windows.Forms.Docking.DockPanelManager.RenderMode = DockPanelRenderMode.Professional;

      return application;
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Starts in standard mode with a fresh TypeInjector, an empty command line, an executable path
    /// inside the test folder and in-memory settings, so the real arguments, install folder and
    /// stored settings are never read.
    /// </summary>
    private sealed class TestAnimatorApplication : AnimatorApplication
    {
      // read by the base constructor, before an instance field could be set
      public static string Folder;

      public TestAnimatorApplication()
        : base(StartupMode.Standard, new TypeInjector())
      {
      }

      protected override ICommandLineArguments GetCommandLine() => new CommandLineTokenizer(new string[0]);

      protected override string GetExecutablePath() => Path.Combine(TestAnimatorApplication.Folder, "test.exe");

      protected override SettingsKey GetSettingsStore() => new MemorySettingsKey();
    }

    #endregion
  }
}
