using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Shows an image (or, in virtual mode, a surface of VirtualSize drawn by OnVirtualDraw) that can
  /// be zoomed, scrolled, panned with the mouse and have a rectangle selected on it. Points and
  /// rectangles convert between image and control coordinates.
  /// </summary>
  [DefaultProperty(nameof(Image))]
  public class ImageBox : ScrollableControl
  {
    #region Fields

    private static readonly object _eventSelected = new object();

    private static readonly object _eventSelecting = new object();

    private static readonly object _eventSizeToFitChanged = new object();

    private static readonly object _eventVirtualDraw = new object();

    private static readonly object _eventZoomChanged = new object();

    private static readonly int[] _zoomLevels = { 7, 10, 15, 20, 25, 30, 50, 70, 100, 150, 200, 300, 400, 500, 600, 700, 800, 1200, 1600 };

    private Point _dragOrigin;

    private Point _dragScroll;

    private ImageBoxGridDisplayMode _gridDisplayMode = ImageBoxGridDisplayMode.Client;

    private Image _image;

    private Color _imageBorderColor = SystemColors.ControlDark;

    private ImageBoxBorderStyle _imageBorderStyle;

    private bool _isPanning;

    private bool _isSelecting;

    private Color _selectionColor = SystemColors.Highlight;

    private RectangleF _selectionRegion;

    private ImageBoxSizeMode _sizeMode;

    private int _updateCount;

    private bool _virtualMode;

    private Size _virtualSize = new Size(128, 128);

    private int _zoom = 100;

    #endregion Fields

    #region Constructors

    public ImageBox()
    {
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.StandardDoubleClick, true);
      this.AutoScroll = true;
      this.GridColor = Color.Gainsboro;
      this.GridColorAlternate = Color.White;
      this.GridScale = ImageBoxGridScale.Small;
      this.PixelGridThreshold = 5;
      this.PanMode = ImageBoxPanMode.Both;
      this.InterpolationMode = InterpolationMode.NearestNeighbor;
    }

    #endregion Constructors

    #region Events

    public event EventHandler Selected
    {
      add { this.Events.AddHandler(_eventSelected, value); }
      remove { this.Events.RemoveHandler(_eventSelected, value); }
    }

    public event EventHandler<ImageBoxCancelEventArgs> Selecting
    {
      add { this.Events.AddHandler(_eventSelecting, value); }
      remove { this.Events.RemoveHandler(_eventSelecting, value); }
    }

    public event EventHandler SizeToFitChanged
    {
      add { this.Events.AddHandler(_eventSizeToFitChanged, value); }
      remove { this.Events.RemoveHandler(_eventSizeToFitChanged, value); }
    }

    public event PaintEventHandler VirtualDraw
    {
      add { this.Events.AddHandler(_eventVirtualDraw, value); }
      remove { this.Events.RemoveHandler(_eventVirtualDraw, value); }
    }

    public event EventHandler ZoomChanged
    {
      add { this.Events.AddHandler(_eventZoomChanged, value); }
      remove { this.Events.RemoveHandler(_eventZoomChanged, value); }
    }

    #endregion Events

    #region Properties

    [DefaultValue(false)]
    public bool AllowDoubleClick { get; set; }

    public Color GridColor { get; set; }

    public Color GridColorAlternate { get; set; }

    [DefaultValue(ImageBoxGridDisplayMode.Client)]
    public virtual ImageBoxGridDisplayMode GridDisplayMode
    {
      get { return _gridDisplayMode; }
      set
      {
        _gridDisplayMode = value;
        this.Invalidate();
      }
    }

    [DefaultValue(ImageBoxGridScale.Small)]
    public ImageBoxGridScale GridScale { get; set; }

    [DefaultValue(null)]
    public Image Image
    {
      get { return _image; }
      set
      {
        _image = value;
        this.SelectNone();
        this.AdjustLayout();
      }
    }

    public Color ImageBorderColor
    {
      get { return _imageBorderColor; }
      set
      {
        _imageBorderColor = value;
        this.OnImageBorderColorChanged(EventArgs.Empty);
      }
    }

    [DefaultValue(ImageBoxBorderStyle.None)]
    public virtual ImageBoxBorderStyle ImageBorderStyle
    {
      get { return _imageBorderStyle; }
      set
      {
        _imageBorderStyle = value;
        this.Invalidate();
      }
    }

    [DefaultValue(InterpolationMode.NearestNeighbor)]
    public InterpolationMode InterpolationMode { get; set; }

    [DefaultValue(ImageBoxPanMode.Both)]
    public ImageBoxPanMode PanMode { get; set; }

    [DefaultValue(5)]
    public int PixelGridThreshold { get; set; }

    public Color SelectionColor
    {
      get { return _selectionColor; }
      set
      {
        _selectionColor = value;
        this.OnSelectionColorChanged(EventArgs.Empty);
      }
    }

    [DefaultValue(ImageBoxSelectionMode.None)]
    public ImageBoxSelectionMode SelectionMode { get; set; }

    /// <summary>
    /// The selected area, in image coordinates.
    /// </summary>
    public RectangleF SelectionRegion
    {
      get { return _selectionRegion; }
      set
      {
        _selectionRegion = value;
        this.OnSelectionRegionChanged(EventArgs.Empty);
      }
    }

    [DefaultValue(false)]
    public bool ShowPixelGrid { get; set; }

    [DefaultValue(ImageBoxSizeMode.Normal)]
    public ImageBoxSizeMode SizeMode
    {
      get { return _sizeMode; }
      set
      {
        if (_sizeMode != value)
        {
          _sizeMode = value;
          this.AdjustLayout();
          (this.Events[_eventSizeToFitChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    public virtual bool VirtualMode
    {
      get { return _virtualMode; }
      set
      {
        _virtualMode = value;
        this.AdjustLayout();
      }
    }

    public Size VirtualSize
    {
      get { return _virtualSize; }
      set
      {
        _virtualSize = value;
        this.AdjustLayout();
      }
    }

    /// <summary>
    /// The zoom in percent; 100 shows the image at its own size.
    /// </summary>
    [DefaultValue(100)]
    public int Zoom
    {
      get { return _zoom; }
      set
      {
        value = Math.Max(1, Math.Min(3500, value));

        if (_zoom != value)
        {
          _zoom = value;
          this.AdjustLayout();
          this.OnZoomChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    public double ZoomFactor
    {
      get { return _zoom / 100.0; }
    }

    [Browsable(false)]
    public int[] ZoomLevels
    {
      get { return _zoomLevels; }
    }

    private Size ViewSize
    {
      get { return _virtualMode ? _virtualSize : _image?.Size ?? Size.Empty; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// A tile of two colours in a checker pattern, twice the cell size square.
    /// </summary>
    public static Bitmap CreateCheckerBoxTile(int cellSize, Color cellColor, Color alternateCellColor)
    {
      Bitmap result;

      result = new Bitmap(cellSize * 2, cellSize * 2);

      using (Graphics g = Graphics.FromImage(result))
      {
        using (Brush brush = new SolidBrush(cellColor))
        {
          g.FillRectangle(brush, 0, 0, cellSize * 2, cellSize * 2);
        }

        using (Brush brush = new SolidBrush(alternateCellColor))
        {
          g.FillRectangle(brush, cellSize, 0, cellSize, cellSize);
          g.FillRectangle(brush, 0, cellSize, cellSize, cellSize);
        }
      }

      return result;
    }

    public void ActualSize()
    {
      this.SizeMode = ImageBoxSizeMode.Normal;
      this.Zoom = 100;
    }

    public void BeginUpdate()
    {
      _updateCount++;
    }

    public void EndUpdate()
    {
      if (_updateCount > 0 && --_updateCount == 0)
      {
        this.AdjustLayout();
      }
    }

    /// <summary>
    /// The area of the control the (zoomed) image occupies, in control coordinates.
    /// </summary>
    public Rectangle GetImageViewPort()
    {
      Rectangle client;
      Size scaled;
      int x;
      int y;

      client = this.GetInsideViewPort();

      if (_sizeMode == ImageBoxSizeMode.Stretch)
      {
        return client;
      }

      scaled = this.GetScaledSize();
      x = scaled.Width < client.Width ? client.Left + (client.Width - scaled.Width) / 2 : client.Left + this.AutoScrollPosition.X;
      y = scaled.Height < client.Height ? client.Top + (client.Height - scaled.Height) / 2 : client.Top + this.AutoScrollPosition.Y;

      return new Rectangle(x, y, scaled.Width, scaled.Height);
    }

    public Point GetOffsetPoint(int x, int y)
    {
      Rectangle viewport;

      viewport = this.GetImageViewPort();

      return new Point(viewport.X + (int)(x * this.GetScaleX()), viewport.Y + (int)(y * this.GetScaleY()));
    }

    public Point GetOffsetPoint(Point source)
    {
      return this.GetOffsetPoint(source.X, source.Y);
    }

    public Rectangle GetOffsetRectangle(Rectangle source)
    {
      return Rectangle.Round(this.GetOffsetRectangle((RectangleF)source));
    }

    public RectangleF GetOffsetRectangle(RectangleF source)
    {
      Rectangle viewport;
      double scaleX;
      double scaleY;

      viewport = this.GetImageViewPort();
      scaleX = this.GetScaleX();
      scaleY = this.GetScaleY();

      return new RectangleF((float)(viewport.X + source.X * scaleX), (float)(viewport.Y + source.Y * scaleY), (float)(source.Width * scaleX), (float)(source.Height * scaleY));
    }

    public bool IsPointInImage(Point point)
    {
      return this.GetImageViewPort().Contains(point);
    }

    public Point PointToImage(Point point)
    {
      return this.PointToImage(point, false);
    }

    /// <summary>
    /// The image pixel under a control point; outside the image it is Point.Empty, or with
    /// fitToBounds the nearest edge pixel.
    /// </summary>
    public Point PointToImage(Point point, bool fitToBounds)
    {
      Rectangle viewport;
      Size size;
      int x;
      int y;

      viewport = this.GetImageViewPort();
      size = this.ViewSize;

      if (!fitToBounds && !viewport.Contains(point))
      {
        return Point.Empty;
      }

      x = (int)((point.X - viewport.X) / this.GetScaleX());
      y = (int)((point.Y - viewport.Y) / this.GetScaleY());

      return new Point(Math.Max(0, Math.Min(size.Width - 1, x)), Math.Max(0, Math.Min(size.Height - 1, y)));
    }

    public void SelectAll()
    {
      this.SelectionRegion = new RectangleF(PointF.Empty, this.ViewSize);
    }

    public void SelectNone()
    {
      this.SelectionRegion = RectangleF.Empty;
    }

    public void ZoomToFit()
    {
      Rectangle client;
      Size size;

      client = this.GetInsideViewPort();
      size = this.ViewSize;

      if (size.Width > 0 && size.Height > 0)
      {
        this.Zoom = (int)Math.Floor(Math.Min(client.Width * 100.0 / size.Width, client.Height * 100.0 / size.Height));
      }
    }

    protected virtual void DrawImage(Graphics g)
    {
      Rectangle viewport;

      viewport = this.GetImageViewPort();

      if (_image != null)
      {
        g.InterpolationMode = this.InterpolationMode;
        g.PixelOffsetMode = PixelOffsetMode.Half;
        g.DrawImage(_image, viewport, new Rectangle(Point.Empty, _image.Size), GraphicsUnit.Pixel);
        g.PixelOffsetMode = PixelOffsetMode.Default;
      }
    }

    protected virtual void DrawPixelGrid(Graphics g)
    {
      Rectangle viewport;
      double scale;

      viewport = this.GetImageViewPort();
      scale = this.ZoomFactor;

      using (Pen pen = new Pen(this.GridColor))
      {
        for (double x = viewport.Left + scale; x < viewport.Right; x += scale)
        {
          g.DrawLine(pen, (float)x, viewport.Top, (float)x, viewport.Bottom);
        }

        for (double y = viewport.Top + scale; y < viewport.Bottom; y += scale)
        {
          g.DrawLine(pen, viewport.Left, (float)y, viewport.Right, (float)y);
        }
      }
    }

    protected virtual void OnImageBorderColorChanged(EventArgs e)
    {
      this.Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (!this.Focused)
      {
        this.Focus();
      }

      _dragOrigin = e.Location;
      _dragScroll = new Point(-this.AutoScrollPosition.X, -this.AutoScrollPosition.Y);

      if (e.Button == MouseButtons.Left && this.SelectionMode != ImageBoxSelectionMode.None)
      {
        ImageBoxCancelEventArgs args;

        args = new ImageBoxCancelEventArgs(e.Location);
        this.OnSelecting(args);
        _isSelecting = !args.Cancel;
      }
      else
      {
        _isPanning = (e.Button == MouseButtons.Left && (this.PanMode & ImageBoxPanMode.Left) != 0) || (e.Button == MouseButtons.Middle && (this.PanMode & ImageBoxPanMode.Middle) != 0);
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (_isSelecting)
      {
        Point start;
        Point end;

        start = this.PointToImage(_dragOrigin, true);
        end = this.PointToImage(e.Location, true);
        this.SelectionRegion = RectangleF.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X) + 1, Math.Max(start.Y, end.Y) + 1);
      }
      else if (_isPanning)
      {
        this.AutoScrollPosition = new Point(_dragScroll.X + _dragOrigin.X - e.X, _dragScroll.Y + _dragOrigin.Y - e.Y);
        this.Invalidate();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (_isSelecting)
      {
        _isSelecting = false;

        if (this.SelectionMode == ImageBoxSelectionMode.Zoom && _selectionRegion.Width > 0 && _selectionRegion.Height > 0)
        {
          Rectangle client;

          client = this.GetInsideViewPort();
          this.Zoom = (int)Math.Min(client.Width * 100.0 / _selectionRegion.Width, client.Height * 100.0 / _selectionRegion.Height);
          this.SelectNone();
        }
        else
        {
          this.OnSelected(EventArgs.Empty);
        }
      }

      _isPanning = false;
    }

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      int index;

      index = Array.BinarySearch(_zoomLevels, _zoom);
      index = index < 0 ? ~index - (e.Delta > 0 ? 1 : 0) : index;
      index = Math.Max(0, Math.Min(_zoomLevels.Length - 1, index + (e.Delta > 0 ? 1 : -1)));

      this.SizeMode = ImageBoxSizeMode.Normal;
      this.Zoom = _zoomLevels[index];
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Rectangle viewport;

      viewport = this.GetImageViewPort();

      using (Brush brush = new SolidBrush(this.BackColor))
      {
        e.Graphics.FillRectangle(brush, this.ClientRectangle);
      }

      if (this.GridDisplayMode != ImageBoxGridDisplayMode.None && this.GridScale != ImageBoxGridScale.None)
      {
        using (Bitmap tile = CreateCheckerBoxTile(4 << (int)this.GridScale, this.GridColor, this.GridColorAlternate))
        {
          using (TextureBrush brush = new TextureBrush(tile))
          {
            e.Graphics.FillRectangle(brush, this.GridDisplayMode == ImageBoxGridDisplayMode.Image ? viewport : this.ClientRectangle);
          }
        }
      }

      // a virtual surface draws itself (and may call DrawImage for its image)
      if (_virtualMode)
      {
        this.OnVirtualDraw(new PaintEventArgs(e.Graphics, viewport));
      }
      else
      {
        this.DrawImage(e.Graphics);
      }

      if (this.ShowPixelGrid && _zoom / 100 >= this.PixelGridThreshold)
      {
        this.DrawPixelGrid(e.Graphics);
      }

      if (_imageBorderStyle != ImageBoxBorderStyle.None)
      {
        using (Pen pen = new Pen(_imageBorderColor))
        {
          e.Graphics.DrawRectangle(pen, viewport.X - 1, viewport.Y - 1, viewport.Width + 1, viewport.Height + 1);
        }
      }

      if (!_selectionRegion.IsEmpty)
      {
        RectangleF selection;

        selection = this.GetOffsetRectangle(_selectionRegion);

        using (Brush brush = new SolidBrush(Color.FromArgb(128, _selectionColor)))
        {
          e.Graphics.FillRectangle(brush, selection);
        }

        using (Pen pen = new Pen(_selectionColor))
        {
          e.Graphics.DrawRectangle(pen, selection.X, selection.Y, selection.Width, selection.Height);
        }
      }

      base.OnPaint(e);
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      if (_sizeMode == ImageBoxSizeMode.Fit)
      {
        this.ZoomToFit();
      }
    }

    protected virtual void OnSelected(EventArgs e)
    {
      (this.Events[_eventSelected] as EventHandler)?.Invoke(this, e);
    }

    protected virtual void OnSelecting(ImageBoxCancelEventArgs e)
    {
      (this.Events[_eventSelecting] as EventHandler<ImageBoxCancelEventArgs>)?.Invoke(this, e);
    }

    protected virtual void OnSelectionColorChanged(EventArgs e)
    {
      this.Invalidate();
    }

    protected virtual void OnSelectionRegionChanged(EventArgs e)
    {
      this.Invalidate();
    }

    protected virtual void OnVirtualDraw(PaintEventArgs e)
    {
      (this.Events[_eventVirtualDraw] as PaintEventHandler)?.Invoke(this, e);
    }

    protected virtual void OnZoomChanged(EventArgs e)
    {
      (this.Events[_eventZoomChanged] as EventHandler)?.Invoke(this, e);
    }

    private void AdjustLayout()
    {
      if (_updateCount == 0)
      {
        if (_sizeMode == ImageBoxSizeMode.Fit)
        {
          this.ZoomToFit();
        }

        this.AutoScrollMinSize = _sizeMode == ImageBoxSizeMode.Normal ? this.GetScaledSize() : Size.Empty;
        this.Invalidate();
      }
    }

    private Rectangle GetInsideViewPort()
    {
      Rectangle client;

      client = this.ClientRectangle;

      return new Rectangle(client.X + this.Padding.Left, client.Y + this.Padding.Top, client.Width - this.Padding.Horizontal, client.Height - this.Padding.Vertical);
    }

    private Size GetScaledSize()
    {
      Size size;

      size = this.ViewSize;

      return new Size((int)(size.Width * this.ZoomFactor), (int)(size.Height * this.ZoomFactor));
    }

    private double GetScaleX()
    {
      return _sizeMode == ImageBoxSizeMode.Stretch && this.ViewSize.Width > 0 ? this.GetInsideViewPort().Width / (double)this.ViewSize.Width : this.ZoomFactor;
    }

    private double GetScaleY()
    {
      return _sizeMode == ImageBoxSizeMode.Stretch && this.ViewSize.Height > 0 ? this.GetInsideViewPort().Height / (double)this.ViewSize.Height : this.ZoomFactor;
    }

    #endregion Methods
  }
}
