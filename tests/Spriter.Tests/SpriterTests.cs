/*
 * Tests the Spriter library and its command-line client without the GUI. CreateProject writes
 * three solid-colour PNGs of different sizes (red 16x16, green 24x8, blue 8x12) into a
 * per-instance temp folder, along with a project that exports sheet.png and sheet.css there. The
 * tests run SpriterProjectBuilder.Apply to place the sprites and Export to write the files.
 * Placement is checked by reading each class's background-position back out of the CSS with
 * Position and sampling pixels of the sheet. Other tests round-trip a project through the NBT
 * writer and reader, add an invert effect, and run the built command-line exe under mono as a
 * child process.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Cyotek.Spriter;
using Cyotek.Spriter.Effects;
using Cyotek.Spriter.Serialization;
using Xunit;

namespace Spriter.Tests
{
  public class SpriterTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Per-instance folder for the images, the project files and the exports.
    /// </summary>
    private readonly string _folder;

    #endregion

    #region Constructors

    public SpriterTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "spriter-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Test Methods

    [Fact]
    public void CommandLine_ExportsProjectFiles()
    {
      SpriterProject project;
      string fileName;
      string output;

      project = this.CreateProject();
      project.ExportOptions.ExportHtml = true;
      project.ExportOptions.HtmlFileName = Path.Combine(_folder, "preview.html");
      fileName = Path.Combine(_folder, "icons.spriter");
      project.Save(fileName);

      // The relative -atlas name is resolved against the project's folder, as the next assert
      // shows, and the CSS refers to the sheet by that relative name.
      Assert.Equal(0, RunCli("\"" + fileName + "\" -atlas:atlas.png", out output));
      Assert.Contains("Processed: " + Path.Combine(_folder, "atlas.png"), output);
      Assert.True(File.Exists(Path.Combine(_folder, "sheet.css")));
      Assert.True(File.Exists(Path.Combine(_folder, "preview.html")));
      Assert.Contains("url(atlas.png)", File.ReadAllText(Path.Combine(_folder, "sheet.css")));
      using (Bitmap sheet = new Bitmap(Path.Combine(_folder, "atlas.png")))
      {
        // These are only lower bounds: the sheet must be at least as wide as the 24-pixel green
        // image and at least as tall as the 16-pixel red one.
        Assert.True(sheet.Width >= 24 && sheet.Height >= 16);
      }
    }

    [Fact]
    public void Effect_InvertAddsInvertedCopy()
    {
      SpriterProject project;
      SpriterProjectBuilder builder;
      string css;

      // This loads effect definitions from the assembly that holds InvertImageEffect into the
      // shared EffectsManager.All.
      EffectsManager.All.LoadAssembly(typeof(InvertImageEffect).Assembly);
      project = this.CreateProject();
      builder = new SpriterProjectBuilder(project);
      // The effect adds a copy of each sprite whose class name has the suffix appended, so red
      // also gets red-inverted.
      project.Effects.Add(new Effect { Definition = EffectsManager.All[typeof(InvertImageEffect)], ClassSuffix = "-inverted" });

      builder.Apply();
      builder.Export();

      css = File.ReadAllText(project.ExportOptions.CssFileName);
      using (Bitmap sheet = new Bitmap(project.ExportOptions.ImageFileName))
      {
        // Inverting red (255,0,0) gives (0,255,255), which is cyan.
        Assert.Equal(Color.Cyan.ToArgb(), PixelOfSprite(sheet, css, "red-inverted").ToArgb());
        Assert.Equal(Color.Red.ToArgb(), PixelOfSprite(sheet, css, "red").ToArgb());
      }
    }

    [Fact]
    public void Export_CssNamesEachSpriteAtItsPlaceInTheSheet()
    {
      SpriterProject project;
      SpriterProjectBuilder builder;
      ExportResult result;
      string css;

      project = this.CreateProject();
      builder = new SpriterProjectBuilder(project);

      builder.Apply();
      result = builder.Export();

      Assert.True(result.Success);
      // The classes are sorted so the comparison does not depend on export order.
      Assert.Equal(new[] { "blue", "green", "red" }, result.Classes.OrderBy(c => c));
      css = File.ReadAllText(project.ExportOptions.CssFileName);
      using (Bitmap sheet = new Bitmap(project.ExportOptions.ImageFileName))
      {
        foreach (SpriteImage image in project.Images)
        {
          Point position = Position(css, image.ClassName);

          // The CSS offset must equal the Bounds location that Apply gave the image.
          Assert.Equal(image.Bounds.Location, position);
          // This samples the bottom-right pixel of each sprite, for example (x+23, y+7) for the
          // 24x8 green, so a clipped or misplaced sprite shows up as the wrong colour.
          Assert.Equal(Colour(image.ClassName).ToArgb(), sheet.GetPixel(position.X + image.Size.Width - 1, position.Y + image.Size.Height - 1).ToArgb());
        }
      }
      // No sprite's bounds may overlap another's. Every pair is checked in both directions.
      Assert.DoesNotContain(project.Images, a => project.Images.Any(b => a != b && a.Bounds.IntersectsWith(b.Bounds)));
    }

    [Fact]
    public void Project_SavesAndLoadsBackAsCompressedNbt()
    {
      SpriterProject project;
      SpriterProject loaded;
      string fileName;

      project = this.CreateProject();
      // All four padding values differ, so a reload that swapped sides would fail the compare.
      project.SpriteOptions.Padding = new Cyotek.BoxPadding(1, 2, 3, 4);
      project.Folders.Add(_folder);
      // Export sets LastExportResult, which the reloaded project has to carry, as checked below.
      using (SpriterProjectBuilder builder = new SpriterProjectBuilder(project))
      {
        builder.Apply();
        builder.Export();
      }
      fileName = Path.Combine(_folder, "icons.spriternbt");

      new NbtProjectWriter().Write(project, fileName);
      loaded = new SpriterProject();
      new NbtProjectReader().Read(loaded, fileName);

      // 0x1f 0x8b are the two magic bytes that open a gzip stream.
      Assert.Equal(new byte[] { 0x1f, 0x8b }, File.ReadAllBytes(fileName).Take(2));
      Assert.True(new NbtProjectReader().CanRead(fileName));
      // The images are compared in order, each by its file name, class name and bounds joined into
      // one string.
      Assert.Equal(project.Images.Select(i => i.FileName + i.ClassName + i.Bounds), loaded.Images.Select(i => i.FileName + i.ClassName + i.Bounds));
      Assert.Equal(project.ExportOptions.CssFileName, loaded.ExportOptions.CssFileName);
      Assert.Equal(project.SpriteOptions.Padding, loaded.SpriteOptions.Padding);
      Assert.Equal(new[] { _folder }, loaded.Folders);
      Assert.Equal(project.CssTemplates.Select(t => t.Text), loaded.CssTemplates.Select(t => t.Text));
      Assert.Equal(project.LastExportResult.Classes, loaded.LastExportResult.Classes);
      Assert.Equal(2, loaded.FileVersion);
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    private static Color Colour(string name)
    {
      return Color.FromName(name);
    }

    /// <summary>
    /// Samples at offset (1,1) inside the sprite rather than on its edge. Every test image is at
    /// least 8 pixels on each side, so this pixel is still inside.
    /// </summary>
    private static Color PixelOfSprite(Bitmap sheet, string css, string className)
    {
      Point position;

      position = Position(css, className);

      return sheet.GetPixel(position.X + 1, position.Y + 1);
    }

    /// <summary>
    /// The sheet position of a class from its CSS rule (the rule moves the background up and left).
    /// </summary>
    private static Point Position(string css, string className)
    {
      Match match;

      // The pattern needs a space and a brace right after the name, so "red" matches ".red {" and
      // not ".red-inverted {". Escaping makes the name match literally. The px suffix is optional,
      // which lets a bare 0 match.
      match = Regex.Match(css, @"\." + Regex.Escape(className) + @" \{[^}]*background-position: (-?\d+)(?:px)? (-?\d+)(?:px)?;");
      Assert.True(match.Success, className);

      // Both offsets are negated: a rule of "-16px 0" gives the point (16, 0).
      return new Point(-int.Parse(match.Groups[1].Value), -int.Parse(match.Groups[2].Value));
    }

    private static int RunCli(string arguments, out string output)
    {
      string dir;
      Process process;

      // The search for the built exe starts in the test's base directory.
      dir = AppDomain.CurrentDomain.BaseDirectory;

      while (!File.Exists(Path.Combine(dir, "out", "Spriter", "Cyotek.Spriter.CommandLineClient.exe")))
      {
        // Each pass moves up one folder, trimming the trailing separator first so GetDirectoryName
        // returns the parent.
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      }

      // The exe is run under mono with its path quoted. Standard output is redirected, which
      // requires UseShellExecute to be false.
      process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "out", "Spriter", "Cyotek.Spriter.CommandLineClient.exe") + "\" " + arguments)
      {
        UseShellExecute = false,
        RedirectStandardOutput = true
      });
      // Output is read to the end before WaitForExit, so the child cannot block on a full output
      // pipe while the test waits for it to exit.
      output = process.StandardOutput.ReadToEnd();
      process.WaitForExit();

      return process.ExitCode;
    }

    private SpriterProject CreateProject()
    {
      SpriterProject project;

      project = new SpriterProject();
      project.ExportOptions.ExportCss = true;
      project.ExportOptions.CssFileName = Path.Combine(_folder, "sheet.css");
      project.ExportOptions.ImageFileName = Path.Combine(_folder, "sheet.png");
      project.ExportOptions.ImageFormat = SpriteImageFormat.Png;

      project.Images.Add(this.CreateImage("red", 16, 16));
      project.Images.Add(this.CreateImage("green", 24, 8));
      project.Images.Add(this.CreateImage("blue", 8, 12));

      return project;
    }

    /// <summary>
    /// Writes a 32-bit ARGB PNG of the given size, filled with the named colour, and returns its
    /// path.
    /// </summary>
    private string CreateImage(string name, int width, int height)
    {
      string fileName;

      fileName = Path.Combine(_folder, name + ".png");

      using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
      {
        using (Graphics g = Graphics.FromImage(bitmap))
        {
          g.Clear(Colour(name));
        }

        bitmap.Save(fileName, ImageFormat.Png);
      }

      return fileName;
    }

    #endregion
  }
}
