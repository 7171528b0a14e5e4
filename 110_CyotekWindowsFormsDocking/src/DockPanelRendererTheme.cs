using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// A DockPanelSuite theme whose captions, tab strips and auto-hide strips are painted by one of
  /// this assembly's renderers and colour tables: <c>dockPanel.Theme = DockPanelRendererTheme.Office2007Blue();</c>
  /// </summary>
  public sealed class DockPanelRendererTheme : ThemeBase, IPaletteFactory, IPaintingService
  {
    #region Fields

    private readonly Dictionary<Color, SolidBrush> _brushes;

    private readonly Dictionary<KeyValuePair<Color, int>, Pen> _pens;

    private readonly DockPanelProfessionalRenderer _renderer;

    #endregion Fields

    #region Constructors

    internal DockPanelRendererTheme(DockPanelProfessionalRenderer renderer)
    {
      DockPanelExtender extender;
      Factories factories;

      _renderer = renderer;
      _brushes = new Dictionary<Color, SolidBrush>();
      _pens = new Dictionary<KeyValuePair<Color, int>, Pen>();
      factories = new Factories(renderer);

      this.Skin = new DockPanelSkin();
      this.ColorPalette = new DockPanelColorPalette(this);
      this.PaintingService = this;

      extender = this.Extender;
      extender.DockPaneCaptionFactory = factories;
      extender.DockPaneStripFactory = factories;
      extender.AutoHideStripFactory = factories;
      extender.AutoHideWindowFactory = factories;
      extender.DockWindowFactory = factories;
      extender.DockPaneSplitterControlFactory = factories;
      extender.WindowSplitterControlFactory = factories;
      extender.DockOutlineFactory = factories;
      extender.DockIndicatorFactory = factories;
      extender.PaneIndicatorFactory = factories;
      extender.PanelIndicatorFactory = factories;
    }

    #endregion Constructors

    #region Methods

    public static DockPanelRendererTheme Office2007Blue()
    {
      return new DockPanelRendererTheme(new DockPanelOffice2007Renderer(new DockPanelOffice2007BlueColorTable()));
    }

    public static DockPanelRendererTheme Office2007Silver()
    {
      return new DockPanelRendererTheme(new DockPanelOffice2007Renderer(new DockPanelOffice2007SilverColorTable()));
    }

    public static DockPanelRendererTheme Professional()
    {
      return new DockPanelRendererTheme(new DockPanelProfessionalRenderer(new DockPanelProfessionalColorTable()));
    }

    public static DockPanelRendererTheme System()
    {
      return new DockPanelRendererTheme(new DockPanelProfessionalRenderer(new DockPanelSystemColorTable()));
    }

    public static DockPanelRendererTheme VisualStyles()
    {
      return new DockPanelRendererTheme(new DockPanelProfessionalRenderer(new DockPanelVisualStylesColorTable()));
    }

    void IPaintingService.CleanUp()
    {
      foreach (SolidBrush brush in _brushes.Values)
      {
        brush.Dispose();
      }

      foreach (Pen pen in _pens.Values)
      {
        pen.Dispose();
      }

      _brushes.Clear();
      _pens.Clear();
    }

    SolidBrush IPaintingService.GetBrush(Color color)
    {
      SolidBrush brush;

      if (!_brushes.TryGetValue(color, out brush))
      {
        brush = new SolidBrush(color);
        _brushes.Add(color, brush);
      }

      return brush;
    }

    Pen IPaintingService.GetPen(Color color, int thickness)
    {
      KeyValuePair<Color, int> key;
      Pen pen;

      key = new KeyValuePair<Color, int>(color, thickness);

      if (!_pens.TryGetValue(key, out pen))
      {
        pen = new Pen(color, thickness);
        _pens.Add(key, pen);
      }

      return pen;
    }

    void IPaletteFactory.Initialize(DockPanelColorPalette palette)
    {
      DockPanelProfessionalColorTable table;

      table = _renderer.ColorTable;

      palette.MainWindowActive.Background = table.DockPanel;
      palette.AutoHideStripDefault.Background = table.AutoHideStrip;
      palette.AutoHideStripDefault.Border = table.AutoHideTabBorder;
      palette.AutoHideStripDefault.Text = table.AutoHideTabText;
      palette.ToolWindowCaptionActive.Background = table.ActiveCaptionGradientEnd;
      palette.ToolWindowCaptionActive.Text = table.ActiveCaptionText;
      palette.ToolWindowCaptionInactive.Background = table.InactiveCaptionGradientEnd;
      palette.ToolWindowCaptionInactive.Text = table.InactiveCaptionText;
      palette.TabSelectedActive.Background = table.ActiveDocument;
      palette.TabSelectedActive.Text = table.ActiveDocumentText;
      palette.TabUnselected.Background = table.InactiveDocumentGradientBegin;
      palette.TabUnselected.Text = table.InactiveDocumentText;
      palette.ToolWindowBorder = table.DockPanelBorder;
      palette.DockTarget.Background = table.DockOutline;
    }

    #endregion Methods

    #region Nested Types

    /// <summary>
    /// Creates the docking parts DockPanelSuite leaves to a theme.
    /// </summary>
    private sealed class Factories : DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory, DockPanelExtender.IDockWindowFactory, DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IDockIndicatorFactory, DockPanelExtender.IPaneIndicatorFactory, DockPanelExtender.IPanelIndicatorFactory
    {
      private readonly DockPanelProfessionalRenderer _renderer;

      public Factories(DockPanelProfessionalRenderer renderer)
      {
        _renderer = renderer;
      }

      public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) => new RendererAutoHideStrip(panel, _renderer);

      public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel) => new DockPanel.AutoHideWindowControl(panel);

      public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler) => new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);

      public DockOutlineBase CreateDockOutline() => new NullDockOutline();

      public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) => new RendererCaption(pane, _renderer);

      public DockPaneStripBase CreateDockPaneStrip(DockPane pane) => new RendererStrip(pane, _renderer);

      public DockWindow CreateDockWindow(DockPanel dockPanel, DockState dockState) => new RendererDockWindow(dockPanel, dockState);

      public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme) => new NullIndicator();

      public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme) => new NullIndicator();

      public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane) => new DockPane.SplitterControlBase(pane);

      public SplitterBase CreateSplitterControl(ISplitterHost host) => new WindowSplitter(host);
    }

    /// <summary>
    /// Drag indicators are not drawn: the hit test finds no dock target.
    /// </summary>
    private sealed class NullIndicator : Control, DockPanel.IPaneIndicator, DockPanel.IPanelIndicator
    {
      public NullIndicator()
      {
        this.Visible = false;
      }

      public GraphicsPath DisplayingGraphicsPath { get; } = new GraphicsPath();

      public DockStyle Status { get; set; }

      public DockStyle HitTest(Point pt) => DockStyle.None;
    }

    private sealed class NullDockOutline : DockOutlineBase
    {
      protected override void OnClose()
      {
      }

      protected override void OnShow()
      {
      }
    }

    private sealed class RendererDockWindow : DockWindow
    {
      public RendererDockWindow(DockPanel dockPanel, DockState dockState) : base(dockPanel, dockState)
      {
      }
    }

    /// <summary>
    /// Splitter between the docked windows and the document area; dragging it changes the
    /// panel's dock portion for that side.
    /// </summary>
    private sealed class WindowSplitter : SplitterBase
    {
      private readonly ISplitterHost _host;

      private Point _start;

      public WindowSplitter(ISplitterHost host)
      {
        _host = host;
      }

      protected override int SplitterSize => _host.DockPanel.Theme.Measures.SplitterSize;

      protected override void OnMouseMove(MouseEventArgs e)
      {
        base.OnMouseMove(e);

        if (e.Button == MouseButtons.Left && _host.IsDockWindow)
        {
          DockPanel panel;
          int delta;

          panel = _host.DockPanel;
          delta = this.Dock == DockStyle.Left || this.Dock == DockStyle.Right ? e.X - _start.X : e.Y - _start.Y;

          switch (_host.DockState)
          {
            case DockState.DockLeft:
              panel.DockLeftPortion = Math.Max(24, ((Control)_host).Width + delta);
              break;
            case DockState.DockRight:
              panel.DockRightPortion = Math.Max(24, ((Control)_host).Width - delta);
              break;
            case DockState.DockTop:
              panel.DockTopPortion = Math.Max(24, ((Control)_host).Height + delta);
              break;
            case DockState.DockBottom:
              panel.DockBottomPortion = Math.Max(24, ((Control)_host).Height - delta);
              break;
          }
        }
      }

      protected override void StartDrag()
      {
        _start = this.PointToClient(Control.MousePosition);
      }
    }

    private sealed class RendererCaption : DockPaneCaptionBase
    {
      private readonly DockPanelProfessionalRenderer _renderer;

      public RendererCaption(DockPane pane, DockPanelProfessionalRenderer renderer) : base(pane)
      {
        _renderer = renderer;
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
      }

      private Rectangle CloseBounds => new Rectangle(this.Width - this.Height, 0, this.Height, this.Height);

      protected override int MeasureHeight() => _renderer.CaptionHeight;

      protected override void OnMouseUp(MouseEventArgs e)
      {
        if (e.Button == MouseButtons.Left && this.CloseBounds.Contains(e.Location) && this.DockPane.ActiveContent != null && this.DockPane.ActiveContent.DockHandler.CloseButton)
        {
          this.DockPane.CloseActiveContent();
        }
        else
        {
          base.OnMouseUp(e);
        }
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        Rectangle close;

        close = this.CloseBounds;
        _renderer.DrawCaption(e.Graphics, this.ClientRectangle, this.DockPane.CaptionText, this.DockPane.IsActivated);
        close.Inflate(-4, -4);
        TextRenderer.DrawText(e.Graphics, "\u00d7", this.Font, close, this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
      }

      protected override void OnRefreshChanges()
      {
        this.Invalidate();
      }
    }

    /// <summary>
    /// Tabs laid out left to right, each as wide as its text.
    /// </summary>
    private sealed class RendererStrip : DockPaneStripBase
    {
      private readonly DockPanelProfessionalRenderer _renderer;

      public RendererStrip(DockPane pane, DockPanelProfessionalRenderer renderer) : base(pane)
      {
        _renderer = renderer;
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
      }

      private bool IsDocument => this.Appearance == DockPane.AppearanceStyle.Document;

      public override GraphicsPath GetOutline(int index)
      {
        GraphicsPath path;

        path = new GraphicsPath();
        path.AddRectangle(this.RectangleToScreen(index >= 0 && index < this.Tabs.Count ? this.GetTabBounds(this.Tabs[index]) : this.ClientRectangle));

        return path;
      }

      protected override void EnsureTabVisible(IDockContent content)
      {
      }

      protected override Rectangle GetTabBounds(Tab tab)
      {
        int x;

        x = _renderer.ToolWindowStripGapLeft;

        foreach (Tab item in this.Tabs)
        {
          int width;

          width = TextRenderer.MeasureText(item.Content.DockHandler.TabText ?? string.Empty, _renderer.TabFont).Width + 12;

          if (item == tab)
          {
            return new Rectangle(x, 0, width, this.Height);
          }

          x += width;
        }

        return Rectangle.Empty;
      }

      protected override int HitTest(Point point)
      {
        for (int i = 0; i < this.Tabs.Count; i++)
        {
          if (this.GetTabBounds(this.Tabs[i]).Contains(point))
          {
            return i;
          }
        }

        return -1;
      }

      protected override int MeasureHeight()
      {
        return !this.IsDocument && this.Tabs.Count <= 1 ? 0 : _renderer.TabFont.Height + 8;
      }

      protected override void OnPaint(PaintEventArgs e)
      {
        if (this.IsDocument)
        {
          _renderer.DrawDocumentStrip(e.Graphics, this.ClientRectangle);
        }
        else
        {
          _renderer.DrawToolWindowStrip(e.Graphics, this.ClientRectangle);
        }

        foreach (Tab tab in this.Tabs)
        {
          _renderer.DrawTab(e.Graphics, this.GetTabBounds(tab), tab.Content.DockHandler.TabText, tab.Content == this.DockPane.ActiveContent, this.IsDocument, false);
        }
      }

      protected override void OnRefreshChanges()
      {
        this.Invalidate();
      }
    }

    /// <summary>
    /// Auto-hide tabs along the four edges of the panel, each as long as its text.
    /// </summary>
    private sealed class RendererAutoHideStrip : AutoHideStripBase
    {
      private static readonly DockState[] _states = { DockState.DockLeftAutoHide, DockState.DockRightAutoHide, DockState.DockTopAutoHide, DockState.DockBottomAutoHide };

      private readonly DockPanelProfessionalRenderer _renderer;

      public RendererAutoHideStrip(DockPanel panel, DockPanelProfessionalRenderer renderer) : base(panel)
      {
        _renderer = renderer;
        this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
      }

      protected override Rectangle GetTabBounds(Tab tab)
      {
        Rectangle result;

        result = Rectangle.Empty;
        this.VisitTabs((t, bounds, vertical) =>
        {
          if (t == tab)
          {
            result = bounds;
          }
        });

        return result;
      }

      protected override IDockContent HitTest(Point point)
      {
        IDockContent result;

        result = null;
        this.VisitTabs((t, bounds, vertical) =>
        {
          if (bounds.Contains(point))
          {
            result = t.Content;
          }
        });

        return result;
      }

      protected override int MeasureHeight() => _renderer.TabFont.Height + 8;

      protected override void OnPaint(PaintEventArgs e)
      {
        using (Brush brush = new SolidBrush(_renderer.ColorTable.AutoHideStrip))
        {
          e.Graphics.FillRectangle(brush, this.ClientRectangle);
        }

        this.VisitTabs((t, bounds, vertical) => _renderer.DrawTab(e.Graphics, bounds, t.Content.DockHandler.TabText, false, false, vertical));
      }

      protected override void OnRefreshChanges()
      {
        this.Invalidate();
      }

      /// <summary>
      /// The panel gives the strip its whole client area and narrows it to the edges with a Region,
      /// which Mono's X11 driver does not apply to the window, so the strip would lie over the panes:
      /// it takes the edges that hold tabs instead, and no room while there are none.
      /// </summary>
      protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
      {
        Rectangle bounds;

        bounds = Rectangle.Empty;

        foreach (DockState state in _states)
        {
          if (this.GetPanes(state).Count != 0)
          {
            Rectangle edge;
            int size;

            size = this.MeasureHeight();
            edge = state == DockState.DockLeftAutoHide ? new Rectangle(x, y, size, height)
              : state == DockState.DockRightAutoHide ? new Rectangle(x + width - size, y, size, height)
              : state == DockState.DockTopAutoHide ? new Rectangle(x, y, width, size)
              : new Rectangle(x, y + height - size, width, size);
            bounds = bounds.IsEmpty ? edge : Rectangle.Union(bounds, edge);
          }
        }

        base.SetBoundsCore(bounds.X, bounds.Y, bounds.Width, bounds.Height, specified);
      }

      private void VisitTabs(Action<Tab, Rectangle, bool> action)
      {
        foreach (DockState state in _states)
        {
          Rectangle strip;
          bool vertical;
          int offset;

          strip = this.GetTabStripRectangle(state);
          vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
          offset = 0;

          foreach (Pane pane in this.GetPanes(state))
          {
            foreach (Tab tab in pane.AutoHideTabs)
            {
              int length;

              length = TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? string.Empty, _renderer.TabFont).Width + 16;
              action(tab, vertical ? new Rectangle(strip.X, strip.Y + offset, strip.Width, length) : new Rectangle(strip.X + offset, strip.Y, length, strip.Height), vertical);
              offset += length + 2;
            }
          }
        }
      }
    }

    #endregion Nested Types
  }
}
