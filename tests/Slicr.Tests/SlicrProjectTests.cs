/*
 * Exercises a SlicrProject end to end against real files. Each test instance creates its own
 * GUID-named folder under the temp path, and Dispose deletes it. CreateProject draws a 40x20 PNG
 * in that folder and loads it: red, with a blue strip covering x 25 to 39. A cut at x=25 therefore
 * falls exactly on the colour change, so the pixel checks can tell the slices apart. The tests
 * cover grid auto-slicing and the numbering of slice file names, merging of segments, saving and
 * reloading in both project formats, and writing slice images together with a template's output.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Cyotek.Slicr;
using Xunit;

namespace Slicr.Tests
{
  /// <summary>
  /// xUnit creates a new instance for each test and calls Dispose after it, so no two tests share a
  /// folder.
  /// </summary>
  public sealed class SlicrProjectTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Scratch folder holding the source image and everything the tests write. Slice files and
    /// template output land next to the image.
    /// </summary>
    private readonly string _folder;

    #endregion

    #region Constructors

    public SlicrProjectTests()
    {
      // The "N" format gives 32 hex digits with no hyphens, so every instance gets a distinct
      // folder name.
      _folder = Path.Combine(Path.GetTempPath(), "slicr-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Methods

    [Fact]
    public void AutoSliceGridPadsSliceIndexesToTheSliceCount()
    {
      using (SlicrProject project = this.CreateProject())
      {
        // A 40x20 image cut 5 across and 2 down gives 10 slices of 40/5=8 by 20/2=10 pixels, which
        // is what the next two asserts check.
        project.AutoSlice(5, 2, AutoSliceMode.Grid, AutoSliceBoxMode.Edge, true);

        Assert.Equal(10, project.Slices.Count);
        Assert.All(project.Slices, slice => Assert.Equal(new Size(8, 10), slice.Bounds.Size));
        // The third slice in the list is numbered 03: its number is one more than its index,
        // padded to the two digits of the count 10. With only two slices (see the later test) the
        // names are image-1 and image-2.
        Assert.Equal(Path.Combine(_folder, "image-03.png"), project.GetFormattedFileName(project.Slices[2], project.GetOptions(project.Slices[2])));
      }
    }

    [Fact]
    public void CombineMergesTouchingSegmentsOnOneLine()
    {
      using (SlicrProject project = new SlicrProject())
      {
        // Segments are given as x, y, length and orientation. This first one covers x 10..20 and
        // starts exactly where the next one, x 0..10, ends, so Combine has to merge them even
        // though they were added out of order.
        project.Segments.Add(10, 5, 10, SegmentOrientation.Horizontal);
        project.Segments.Add(0, 5, 10, SegmentOrientation.Horizontal);
        // This segment is on line y=6, so it must stay separate.
        project.Segments.Add(0, 6, 30, SegmentOrientation.Horizontal);

        project.Segments.Combine();

        // The results are sorted as text so the assert does not depend on the order in which
        // Combine leaves the segments. The expected 0,5,20 is the merge of 0..10 and 10..20.
        Assert.Equal(new[] { "0,5,20", "0,6,30" }, project.Segments.Select(segment => segment.Location.X + "," + segment.Location.Y + "," + segment.Size).OrderBy(text => text));
      }
    }

    public void Dispose()
    {
      // The delete is recursive because the tests leave images, project files and outputs in the
      // folder.
      Directory.Delete(_folder, true);
    }

    /// <summary>
    /// The flag records whether the saved file contains the text "&lt;Compound". Only the .slr case
    /// is expected to contain it.
    /// </summary>
    [Theory]
    [InlineData("site.slrz", false)]
    [InlineData("site.slr", true)]
    public void SavedProjectLoadsBack(string name, bool xml)
    {
      string fileName;
      SlicrProject loaded;

      fileName = Path.Combine(_folder, name);

      using (SlicrProject project = this.CreateProject())
      {
        // A vertical cut at x=25 running the full height of 20 splits the image into a 25-wide
        // left slice and a 15-wide right slice.
        project.Segments.Add(25, 0, 20, SegmentOrientation.Vertical);
        project.Slices.Single(slice => slice.Bounds.X == 25).Name = "right";
        project.Comments = "header";
        project.OutputOptions.ImageFormat = SliceImageFormat.Jpeg;
        // The project is disposed straight after saving, so everything checked below must come
        // back through Load on a new instance.
        project.Save(fileName);
      }

      Assert.True(SlicrProject.IsValidProject(fileName));
      Assert.Equal(xml, File.ReadAllText(fileName).Contains("<Compound"));

      loaded = new SlicrProject();
      loaded.Load(fileName);

      Assert.Equal(Path.Combine(_folder, "image.png"), loaded.ImageFileName);
      Assert.Equal(new Size(40, 20), loaded.Size);
      Assert.Equal("header", loaded.Comments);
      Assert.Equal(SliceImageFormat.Jpeg, loaded.OutputOptions.ImageFormat);
      Assert.Equal("25,0,20,Vertical", loaded.Segments.Select(segment => $"{segment.Location.X},{segment.Location.Y},{segment.Size},{segment.Orientation}").Single());
      // The left slice has no name, which leaves a trailing comma in its string. Sorting makes the
      // comparison independent of slice order.
      Assert.Equal(new[] { "0,0,25,20,", "25,0,15,20,right" }, loaded.Slices.Select(slice => $"{slice.Bounds.X},{slice.Bounds.Y},{slice.Bounds.Width},{slice.Bounds.Height},{slice.Name}").OrderBy(text => text));
    }

    [Fact]
    public void SliceImagesWritesEachSliceAndTheTemplateOutput()
    {
      using (SlicrProject project = this.CreateProject())
      {
        Template template;

        // With one cut at x=25 there are two slices, so the file names get single-digit numbers
        // (image-1, image-2).
        project.Segments.Add(25, 0, 20, SegmentOrientation.Vertical);
        project.Save(Path.Combine(_folder, "site.slrz"));
        template = project.Templates.Add();
        template.OutputFileName = "slices.html";
        // The template walks the slices from left to right and uses each slice's
        // LastSavedFileName. It can only produce the expected output once the slice images have
        // been written.
        template.Content = "@foreach (var slice in Project.Slices.OrderBy(s => s.Bounds.X)) {<img src=\"@System.IO.Path.GetFileName(slice.LastSavedFileName)\" width=\"@slice.Bounds.Width\">}";

        // Three outputs: the two slice images plus the template's slices.html.
        Assert.Equal(3, project.SliceImages().Count);
      }

      using (Bitmap left = new Bitmap(Path.Combine(_folder, "image-1.png")))
      {
        using (Bitmap right = new Bitmap(Path.Combine(_folder, "image-2.png")))
        {
          Assert.Equal(new Size(25, 20), left.Size);
          Assert.Equal(new Size(15, 20), right.Size);
          // (24,19) is the bottom-right pixel of the left slice, the last column before the blue
          // begins. (0,0) of the right slice is the first blue column.
          Assert.Equal(Color.Red.ToArgb(), left.GetPixel(24, 19).ToArgb());
          Assert.Equal(Color.Blue.ToArgb(), right.GetPixel(0, 0).ToArgb());
        }
      }

      // The template adds no whitespace between the img elements, so the output is compared
      // exactly.
      Assert.Equal("<img src=\"image-1.png\" width=\"25\"><img src=\"image-2.png\" width=\"15\">", File.ReadAllText(Path.Combine(_folder, "slices.html")));
    }

    /// <summary>
    /// The caller owns the returned project and disposes it.
    /// </summary>
    internal SlicrProject CreateProject()
    {
      string imageFileName;
      SlicrProject project;

      imageFileName = Path.Combine(_folder, "image.png");

      using (Bitmap bitmap = new Bitmap(40, 20))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          graphics.Clear(Color.Red);
          // The blue rectangle starts at x=25 and is 15 wide, so it reaches the right edge of the
          // 40-pixel image.
          graphics.FillRectangle(Brushes.Blue, 25, 0, 15, 20);
        }

        // The bitmap is saved and disposed before LoadImage, so the file is no longer in use when
        // the project opens it.
        bitmap.Save(imageFileName, System.Drawing.Imaging.ImageFormat.Png);
      }

      project = new SlicrProject();
      project.LoadImage(imageFileName);

      return project;
    }

    #endregion
  }
}
