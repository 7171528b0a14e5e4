/*
 * Loads a project from SlicrProjectTests into a SegmentEditor and draws it once. It then checks
 * how the editor maps the tool it is given and how it hit tests a segment and a slice.
 */
using System.Drawing;
using Cyotek.Slicr;
using Cyotek.Slicr.Ui;
using Xunit;

namespace Slicr.Tests
{
  public class SegmentEditorTests
  {
    #region Methods

    [Fact]
    public void EditorShowsTheProjectAndHitTestsItsSegmentsAndSlices()
    {
      SlicrProjectTests fixture;

      fixture = new SlicrProjectTests();

      using (SlicrProject project = fixture.CreateProject())
      {
        using (SegmentEditor editor = new SegmentEditor { Size = new Size(200, 100) })
        {
          // A vertical segment at x 25 with height 20 splits the image, so the point (10, 10)
          // falls in the left slice, whose bounds are (0, 0, 25, 20).
          project.Segments.Add(25, 0, 20, SegmentOrientation.Vertical);

          editor.Project = project;
          editor.Tool = SegmentEditorTool.Draw;

          using (Bitmap bitmap = new Bitmap(200, 100))
          {
            editor.DrawToBitmap(bitmap, new Rectangle(0, 0, 200, 100));
          }

          Assert.NotNull(editor.Image);
          Assert.Equal(SegmentEditorTool.DrawSegment, editor.Tool);
          Assert.Equal(SegmentEditorHitTestType.Segment, editor.HitTest(editor.GetOffsetPoint(25, 10)).Type);
          Assert.Equal(new Rectangle(0, 0, 25, 20), editor.HitTest(editor.GetOffsetPoint(10, 10)).Slice.Bounds);
        }
      }

      fixture.Dispose();
    }

    #endregion
  }
}
