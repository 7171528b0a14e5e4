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
      _folder = Path.Combine(Path.GetTempPath(), "gifanimator-app-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(Path.Combine(_folder, "Plugins"));
    }

    #endregion

    #region Test Methods

    [Fact]
    public void Client_StartsAndRunsUntilClosed()
    {
      string exe;

      // the program as built into its product folder, run as a user runs it
      exe = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ApplicationTests).Assembly.Location), "../../../out/GifAnimator/Cyotek.GifAnimator.Client.exe"));

      using (Process process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardError = true }))
      {
        try
        {
          Assert.False(process.WaitForExit(15000), process.HasExited ? process.StandardError.ReadToEnd() : null);
        }
        finally
        {
          if (!process.HasExited)
          {
            process.Kill();
          }
        }
      }
    }

    [Fact]
    public void CommandLineClient_BuildsGifFromImagesOverAnExistingFileWithoutAsking()
    {
      string output;
      int result;
      GifAnimation animation;

      output = Path.Combine(_folder, "out.gif");
      File.WriteAllText(output, "old");

      result = new CommandLineApplication(new[] { "/nologo", "/if", "/fd:90", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Blue), output }).Run();

      Assert.Equal(0, result);
      animation = GifDecoder.LoadGif(output);
      Assert.Equal(new[] { 90, 90 }, animation.Frames.Select(frame => frame.Duration));
      Assert.Equal(Color.Blue.ToArgb(), animation.Frames[1].GetImage().GetPixel(1, 1).ToArgb());
    }

    [Fact]
    public void GifDocument_OpensChangesAFrameDelaySavesAndReloads()
    {
      string fileName;

      fileName = Path.Combine(_folder, "anim.gif");
      new CommandLineApplication(new[] { "/nologo", "/fd:50", this.CreateFrame("a.png", Color.Red), this.CreateFrame("b.png", Color.Lime), fileName }).Run();

      using (TestAnimatorApplication application = this.StartApplication())
      {
        IAnimationDocument document;

        document = Assert.IsType<GifAnimationDocument>(application.Open(fileName));
        Assert.Equal(2, document.Animation.Frames.Count);

        document.Animation.Frames[1].Duration = 250;
        Assert.True(document.IsDirty);
        Assert.True(document.Save());
        Assert.True(application.Documents.Close(document, SaveChanges.Ask));

        document = (IAnimationDocument)application.Open(fileName);
        Assert.Equal(new[] { 50, 250 }, document.Animation.Frames.Select(frame => frame.Duration));
        Assert.False(document.IsDirty);
      }
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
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
