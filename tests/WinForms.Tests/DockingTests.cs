/*
 * Checks the DockPanel suite with the Office 2007 blue renderer theme: a document, a docked tool
 * window and an auto-hide window shown together, and how much room the auto-hide strip takes
 * before and after an auto-hide tab appears.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Docking;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace WinForms.Tests
{
  public class DockingTests
  {
    [Fact]
    public void RendererThemeShowsDocumentsAndToolWindows()
    {
      using (Form form = new Form { Size = new Size(600, 400), IsMdiContainer = true })
      {
        DockPanel panel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
        panel.Theme = DockPanelRendererTheme.Office2007Blue();
        form.Controls.Add(panel);
        form.Show();

        DockContent document = new DockContent { Text = "Document" };
        DockContent tool = new DockContent { Text = "Tool" };
        DockContent hidden = new DockContent { Text = "Hidden" };
        document.Show(panel, DockState.Document);
        tool.Show(panel, DockState.DockLeft);
        hidden.Show(panel, DockState.DockRightAutoHide);
        // DoEvents lets the panel process the messages from Show before the asserts read its
        // state.
        Application.DoEvents();

        Assert.Same(document, panel.ActiveDocument);
        Assert.Equal(DockState.DockLeft, tool.DockState);
        Assert.Equal(Color.FromArgb(191, 219, 255), panel.Theme.ColorPalette.MainWindowActive.Background);
        using (Bitmap bitmap = new Bitmap(form.Width, form.Height))
        {
          // Rendering the whole form makes every pane and tab paint; the test expects that to
          // throw nothing.
          form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, form.Size));
        }

        // Closing a content disposes it, as the IsDisposed check expects.
        tool.Close();
        Assert.True(tool.IsDisposed);
      }
    }

    /// <summary>
    /// With only a top-docked tool, no edge holds auto-hide tabs and the strip stays empty. A right
    /// auto-hide content then makes it a full-height column at the right edge, 1 to 50 wide.
    /// </summary>
    [Fact]
    public void AutoHideStripTakesOnlyTheEdgesThatHoldTabs()
    {
      using (Form form = new Form { Size = new Size(600, 400) })
      {
        DockPanel panel = new DockPanel { Dock = DockStyle.Fill, DocumentStyle = DocumentStyle.DockingWindow };
        panel.Theme = DockPanelRendererTheme.Office2007Blue();
        form.Controls.Add(panel);
        form.Show();

        new DockContent { Text = "Tool" }.Show(panel, DockState.DockTop);
        Application.DoEvents();
        AutoHideStripBase strip = panel.Controls.OfType<AutoHideStripBase>().Single();

        // the strip is a window of its own, which the panes beneath it can't show through (Mono
        // keeps an empty window at 1 x 1)
        Assert.InRange(strip.Width * strip.Height, 0, 1);

        new DockContent { Text = "Hidden" }.Show(panel, DockState.DockRightAutoHide);
        Application.DoEvents();

        // Right edge of the client area, from the top and over the whole height, at whatever width
        // the strip chose.
        Assert.Equal(new Rectangle(panel.ClientSize.Width - strip.Width, 0, strip.Width, panel.ClientSize.Height), strip.Bounds);
        Assert.InRange(strip.Width, 1, 50);
      }
    }
  }
}
