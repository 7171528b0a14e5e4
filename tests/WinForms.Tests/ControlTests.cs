/*
 * Exercises Cyotek.Windows.Forms controls hosted on shown forms: ImageComboBox lookup and item
 * drawing, CSV export of a ListView, ImageBox zoom and point mapping, and FlowLayoutPanel breaks
 * and springs. Each test adds the control to a Form and shows it before checking, then disposes
 * the form.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Xunit;

namespace WinForms.Tests
{
  public class ControlTests
  {
    /// <summary>
    /// Exposes the protected OnDrawItem so the test can draw one item into a 100x20 rectangle on
    /// any Graphics.
    /// </summary>
    private sealed class DrawableComboBox : ImageComboBox
    {
      public void Draw(Graphics g, int index) => this.OnDrawItem(new DrawItemEventArgs(g, this.Font, new Rectangle(0, 0, 100, 20), index, DrawItemState.None));
    }

    [Fact]
    public void ImageComboBoxFindsItemsAndDrawsTheirImage()
    {
      using (Form form = new Form())
      using (Bitmap red = new Bitmap(16, 16))
      using (Bitmap canvas = new Bitmap(100, 20))
      {
        DrawableComboBox comboBox = new DrawableComboBox();
        ImageComboItem second;

        using (Graphics g = Graphics.FromImage(red))
        {
          g.Clear(Color.Red);
        }

        comboBox.Items.Add(new ImageComboItem { Text = "First", Key = "one", Tag = 1 });
        comboBox.Items.Add(second = new ImageComboItem { Text = "Second", Key = "two", Tag = 2, Image = red });
        form.Controls.Add(comboBox);
        form.Show();

        // Key lookup ignores case, so "TWO" finds "two"; tag lookup matches the boxed 2 by value,
        // and 3 finds nothing.
        Assert.Same(second, comboBox.FindItemByKey("TWO"));
        Assert.Same(second, comboBox.FindItemByTag(2));
        Assert.Null(comboBox.FindItemByTag(3));

        using (Graphics g = Graphics.FromImage(canvas))
        {
          comboBox.Draw(g, 1);
        }

        // (10,10) lies inside the 16x16 red image drawn for item 1, so that pixel must be red.
        Assert.Equal(Color.Red.ToArgb(), canvas.GetPixel(10, 10).ToArgb());
      }
    }

    [Fact]
    public void ListViewExporterWritesRowsAsCsv()
    {
      string fileName = Path.GetTempFileName();

      using (Form form = new Form())
      {
        Cyotek.Windows.Forms.ListView listView = new Cyotek.Windows.Forms.ListView { View = View.Details };

        listView.Columns.Add("Name");
        listView.Columns.Add("Note");
        listView.Items.Add(new ListViewItem(new[] { "alpha", "one, two" }));
        listView.Items.Add(new ListViewItem(new[] { "beta", "say \"hi\"" }));
        form.Controls.Add(listView);
        form.Show();

        new ListViewExporter(listView, new[] { 0, 1 }).SaveToFile(fileName);
      }

      // Header first; a field holding a comma or quote is wrapped in quotes with inner quotes
      // doubled, so say "hi" becomes "say ""hi""".
      Assert.Equal(new[] { "Name,Note", "alpha,\"one, two\"", "beta,\"say \"\"hi\"\"\"" }, File.ReadAllLines(fileName));
      File.Delete(fileName);
    }

    [Fact]
    public void ImageBoxZoomsAndMapsPointsToTheImage()
    {
      using (Form form = new Form { ClientSize = new Size(400, 300) })
      using (Bitmap image = new Bitmap(100, 50))
      {
        ImageBox imageBox = new ImageBox { Dock = DockStyle.Fill, Image = image, Padding = Padding.Empty };
        int changes = 0;

        form.Controls.Add(imageBox);
        form.Show();
        imageBox.ZoomChanged += (sender, e) => changes++;

        // Zoom 200 is 200%: the 100x50 image shows as 200x100, raising ZoomChanged once.
        imageBox.Zoom = 200;

        Rectangle viewport = imageBox.GetImageViewPort();
        Assert.Equal(1, changes);
        Assert.Equal(new Size(200, 100), viewport.Size);
        // PointToImage halves the offset, (51,21) to (25,10) with 25.5 cut to 25, and
        // GetOffsetPoint maps back to (50,20). A point outside gives Point.Empty unless the true
        // overload clamps it to the nearest pixel, (99,0).
        Assert.Equal(new Point(25, 10), imageBox.PointToImage(new Point(viewport.X + 51, viewport.Y + 21)));
        Assert.Equal(new Point(viewport.X + 50, viewport.Y + 20), imageBox.GetOffsetPoint(25, 10));
        Assert.Equal(Point.Empty, imageBox.PointToImage(new Point(viewport.Right + 5, viewport.Y)));
        Assert.Equal(new Point(99, 0), imageBox.PointToImage(new Point(viewport.Right + 5, viewport.Y), true));

        imageBox.SizeMode = ImageBoxSizeMode.Fit;
        // Fit in a 400x300 client: 400/100 is 4 wide and 300/50 is 6 high, and the smaller gives
        // 400%.
        Assert.Equal(400, imageBox.Zoom);
      }
    }

    [Fact]
    public void FlowLayoutPanelBreaksAfterAndStretchesSprings()
    {
      using (Form form = new Form())
      {
        // No padding or margins, so positions are exact. FlowBreak.After leaves first alone on its
        // row, second starts the next row at 0, and third springs to fill the rest, ending at 300.
        Cyotek.Windows.Forms.FlowLayoutPanel panel = new Cyotek.Windows.Forms.FlowLayoutPanel { Size = new Size(300, 200), Padding = Padding.Empty };
        Button first = new Button { Width = 50, Margin = Padding.Empty };
        Button second = new Button { Width = 50, Margin = Padding.Empty };
        Button third = new Button { Width = 50, Margin = Padding.Empty };

        panel.Controls.AddRange(new Control[] { first, second, third });
        panel.SetFlowBreak(first, FlowBreak.After);
        panel.SetSpring(third, true);
        form.Controls.Add(panel);
        form.Show();
        panel.PerformLayout();

        Assert.Equal(0, second.Left);
        Assert.True(second.Top >= first.Bottom);
        Assert.Equal(second.Top, third.Top);
        Assert.Equal(300, third.Right);
      }
    }
  }
}
