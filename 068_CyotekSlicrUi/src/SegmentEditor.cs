/*
 * A WinForms image viewer that lets the user view, select, draw and resize the horizontal and
 * vertical segments of a project over its image, and select its slices. Mouse and key handlers
 * route by the current Tool to select, drag or draw helpers that edit the project's segments.
 * HitTest is shared by hover, click and drag to work out what lies under the cursor. Pens, brushes
 * and the label font are cached in fields and rebuilt by UpdatePaintTools whenever a color, width,
 * font or zoom changes, so OnVirtualDraw can paint the shading, labels, lines and handles in a
 * fixed layered order. Project events keep the image, label padding, hover state and drag handles
 * in step with edits made elsewhere.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.ExceptionHandler;
using Cyotek.Slicr.Resources;
using Cyotek.Windows.Forms;

namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Adds segment and slice state on top of ImageBox; all of its own painting happens in
  /// OnVirtualDraw, which runs because VirtualMode is on.
  /// </summary>
  public class SegmentEditor : ImageBox
  {
    /// <summary>
    /// Sentinel held by SliceHoverIndex and SegmentHoverIndex when nothing is hovered;
    /// OnVirtualDraw checks for it before indexing the project's collections.
    /// </summary>
    public const int Invalid = -1;

    #region Fields

    /// <summary>
    /// Keys for the control's shared Events list; each property-changed event below stores its
    /// handlers under its own key rather than in a delegate field.
    /// </summary>
    private static readonly object _connectionColorChangedEventKey = new object();

    private static readonly object _excludedColorChangedEventKey = new object();

    private static readonly object _highlightSlicesChangedEventKey = new object();

    private static readonly object _hoverColorChangedEventKey = new object();

    private static readonly object _intersectionColorChangedEventKey = new object();

    private static readonly object _projectChangedEventKey = new object();

    private static readonly object _readOnlyChangedEventKey = new object();

    private static readonly object _scaleFontsChangedEventKey = new object();

    private static readonly object _scaleLinesChangedEventKey = new object();

    private static readonly object _segmentColorChangedEventKey = new object();

    private static readonly object _segmentHoverColorChangedEventKey = new object();

    private static readonly object _segmentHoverIndexChangedEventKey = new object();

    private static readonly object _segmentSelectionFeatherChangedEventKey = new object();

    private static readonly object _selectedSegmentChangedEventKey = new object();

    private static readonly object _selectedSliceChangedEventKey = new object();

    private static readonly object _selectionWidthChangedEventKey = new object();

    private static readonly object _showConnectionsChangedEventKey = new object();

    private static readonly object _showImageChangedEventKey = new object();

    private static readonly object _showIndexesChangedEventKey = new object();

    private static readonly object _showIntersectionsChangedEventKey = new object();

    private static readonly object _showNamesChangedEventKey = new object();

    private static readonly object _sliceHoverIndexChangedEventKey = new object();

    private static readonly object _toolChangedEventKey = new object();

    /// <summary>
    /// The pens, brushes and font below are owned by this control: UpdatePaintTools disposes and
    /// recreates them all at once, and Dispose releases them.
    /// </summary>
    private Brush _backgroundShadeBrush;

    private Pen _baseGridPen;

    /// <summary>
    /// Swatch set that DrawOutSegment draws fill brushes from with NextBrush; OnVirtualDraw calls
    /// Reset on it at the start of each paint.
    /// </summary>
    private ColorSwatchCollection _brushes;

    private Brush _connectionBrush;

    private Color _connectionColor;

    private Cursor _drawBoxCursor;

    private Cursor _drawLineCursor;

    private Brush _excludedBrush;

    private Color _excludedColor;

    private bool _highlightSlices;

    private Color _hoverColor;

    private Brush _intersectionBrush;

    private Color _intersectionColor;

    /// <summary>
    /// True between a mouse down that starts a move, resize or line draw and the matching mouse up
    /// or Escape; selection clicks and hover tracking are skipped while it is set.
    /// </summary>
    private bool _isDragging;

    private SlicrProject _project;

    private bool _readOnly;

    private bool _scaleFonts;

    private bool _scaleLines;

    private Color _segmentColor;

    /// <summary>
    /// Index into Project.Segments of the segment under the cursor, or Invalid; OnVirtualDraw draws
    /// that segment again with the hover pen.
    /// </summary>
    private int _segmentHoverIndex;

    private Pen _segmentPen;

    /// <summary>
    /// Tolerance passed to Segment.Contains during hit testing, so a click near a thin line still
    /// counts as a hit on it.
    /// </summary>
    private int _segmentSelectionFeather;

    private Segment _selectedSegment;

    private Slice _selectedSlice;

    private Pen _selectionPen;

    private int _selectionWidth;

    private bool _showConnections;

    private bool _showImage;

    private bool _showIndexes;

    private bool _showIntersections;

    private bool _showNames;

    private int _sliceHoverIndex;

    private Brush _textBackgroundBrush;

    private Font _textFont;

    private SegmentEditorTool _tool;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// The color and width setters each call UpdatePaintTools, so pens and brushes exist before the
    /// first paint; BeginUpdate and EndUpdate group all of these assignments.
    /// </summary>
    public SegmentEditor()
    {
      this.BeginUpdate();

      // Virtual mode makes ImageBox call OnVirtualDraw, where the project is painted.
      this.VirtualMode = true;
      this.ShowNames = true;
      this.ShowIndexes = true;
      this.ShowImage = true;
      this.HoverColor = SystemColors.HotTrack;
      this.ConnectionColor = Color.Blue;
      this.IntersectionColor = Color.SteelBlue;
      this.SegmentColor = Color.DarkGray;
      this.SliceHoverIndex = SegmentEditor.Invalid;
      this.SegmentHoverIndex = SegmentEditor.Invalid;
      this.Tool = SegmentEditorTool.Select;
      this.SegmentSelectionFeather = 2;
      this.HighlightSlices = true;
      this.GridDisplayMode = ImageBoxGridDisplayMode.Image;
      this.BackColor = SystemColors.AppWorkspace;
      this.ImageBorderStyle = ImageBoxBorderStyle.FixedSingleGlowShadow;
      this.DragHandles = new List<SegmentEditorDragHandle>();
      this.PanMode = ImageBoxPanMode.Middle;
      this.AllowDoubleClick = true;
      this.SelectionWidth = 2;
      // Being the last color setter, this leaves the paint tools rebuilt with the final
      // SelectionWidth of 2 rather than the zero width present when HoverColor first built them.
      this.ExcludedColor = Color.FromArgb(128, Color.White);

      this.EndUpdate();
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Each event adds and removes handlers through the Events list under its static key; the
    /// matching On...Changed method looks the handler up there and invokes it.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ConnectionColorChanged
    {
      add { this.Events.AddHandler(_connectionColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_connectionColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ExcludedColorChanged
    {
      add { this.Events.AddHandler(_excludedColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_excludedColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler HighlightSlicesChanged
    {
      add { this.Events.AddHandler(_highlightSlicesChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_highlightSlicesChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler HoverColorChanged
    {
      add { this.Events.AddHandler(_hoverColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_hoverColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler IntersectionColorChanged
    {
      add { this.Events.AddHandler(_intersectionColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_intersectionColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ProjectChanged
    {
      add { this.Events.AddHandler(_projectChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_projectChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ReadOnlyChanged
    {
      add { this.Events.AddHandler(_readOnlyChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_readOnlyChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ScaleFontsChanged
    {
      add { this.Events.AddHandler(_scaleFontsChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_scaleFontsChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ScaleLinesChanged
    {
      add { this.Events.AddHandler(_scaleLinesChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_scaleLinesChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SegmentColorChanged
    {
      add { this.Events.AddHandler(_segmentColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_segmentColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SegmentHoverColorChanged
    {
      add { this.Events.AddHandler(_segmentHoverColorChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_segmentHoverColorChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SegmentHoverIndexChanged
    {
      add { this.Events.AddHandler(_segmentHoverIndexChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_segmentHoverIndexChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SegmentSelectionFeatherChanged
    {
      add { this.Events.AddHandler(_segmentSelectionFeatherChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_segmentSelectionFeatherChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedSegmentChanged
    {
      add { this.Events.AddHandler(_selectedSegmentChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_selectedSegmentChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SelectedSliceChanged
    {
      add { this.Events.AddHandler(_selectedSliceChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_selectedSliceChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SelectionWidthChanged
    {
      add { this.Events.AddHandler(_selectionWidthChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_selectionWidthChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShowConnectionsChanged
    {
      add { this.Events.AddHandler(_showConnectionsChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showConnectionsChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShowImageChanged
    {
      add { this.Events.AddHandler(_showImageChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showImageChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShowIndexesChanged
    {
      add { this.Events.AddHandler(_showIndexesChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showIndexesChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShowIntersectionsChanged
    {
      add { this.Events.AddHandler(_showIntersectionsChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showIntersectionsChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ShowNamesChanged
    {
      add { this.Events.AddHandler(_showNamesChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_showNamesChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SliceHoverIndexChanged
    {
      add { this.Events.AddHandler(_sliceHoverIndexChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_sliceHoverIndexChangedEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ToolChanged
    {
      add { this.Events.AddHandler(_toolChangedEventKey, value); }
      remove { this.Events.RemoveHandler(_toolChangedEventKey, value); }
    }

    #endregion Events

    #region Properties

    [DefaultValue(typeof(Color), "AppWorkspace")]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set { base.BackColor = value; }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Blue")]
    public virtual Color ConnectionColor
    {
      get { return _connectionColor; }
      set
      {
        if (this.ConnectionColor != value)
        {
          _connectionColor = value;
          this.OnConnectionColorChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "128, 255, 255, 255")]
    public virtual Color ExcludedColor
    {
      get { return _excludedColor; }
      set
      {
        if (this.ExcludedColor != value)
        {
          _excludedColor = value;
          this.OnExcludedColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(typeof(ImageBoxGridDisplayMode), "Image")]
    public override ImageBoxGridDisplayMode GridDisplayMode
    {
      get { return base.GridDisplayMode; }
      set { base.GridDisplayMode = value; }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool HighlightSlices
    {
      get { return _highlightSlices; }
      set
      {
        if (this.HighlightSlices != value)
        {
          _highlightSlices = value;
          this.OnHighlightSlicesChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "HotTrack")]
    public virtual Color HoverColor
    {
      get { return _hoverColor; }
      set
      {
        if (this.HoverColor != value)
        {
          _hoverColor = value;
          this.OnHoverColorChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(typeof(ImageBoxBorderStyle), "FixedSingleGlowShadow")]
    public override ImageBoxBorderStyle ImageBorderStyle
    {
      get { return base.ImageBorderStyle; }
      set { base.ImageBorderStyle = value; }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "SteelBlue")]
    public virtual Color IntersectionColor
    {
      get { return _intersectionColor; }
      set
      {
        if (this.IntersectionColor != value)
        {
          _intersectionColor = value;
          this.OnIntersectionColorChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// The setter has no equality check and always resets both hover indexes through
    /// RebuildPaintTools, so hover outlines are cleared when a drag starts or ends.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsDragging
    {
      get { return _isDragging; }
      set
      {
        _isDragging = value;

        this.RebuildPaintTools();
      }
    }

    /// <summary>
    /// Swapping projects detaches the three handlers from the old project before attaching them to
    /// the new one, so edits to a replaced project no longer repaint this control; OnProjectChanged
    /// then rebinds everything.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual SlicrProject Project
    {
      get { return _project; }
      set
      {
        // Assigning the same project again does nothing, which also avoids subscribing the
        // handlers twice.
        if (_project != value)
        {
          if (_project != null)
          {
            _project.PropertyChanged -= _project_PropertyChanged;
            _project.SegmentRemoved -= _project_SegmentRemoved;
            _project.SegmentChanged -= _project_SegmentChanged;
          }

          _project = value;

          if (_project != null)
          {
            _project.PropertyChanged += _project_PropertyChanged;
            _project.SegmentRemoved += _project_SegmentRemoved;
            _project.SegmentChanged += _project_SegmentChanged;
          }

          this.OnProjectChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool ReadOnly
    {
      get { return _readOnly; }
      set
      {
        if (this.ReadOnly != value)
        {
          _readOnly = value;
          this.OnReadOnlyChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public virtual bool ScaleFonts
    {
      get { return _scaleFonts; }
      set
      {
        if (this.ScaleFonts != value)
        {
          _scaleFonts = value;
          this.OnScaleFontsChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public virtual bool ScaleLines
    {
      get { return _scaleLines; }
      set
      {
        if (this.ScaleLines != value)
        {
          _scaleLines = value;
          this.OnScaleLinesChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "DarkGray")]
    public virtual Color SegmentColor
    {
      get { return _segmentColor; }
      set
      {
        if (this.SegmentColor != value)
        {
          _segmentColor = value;
          this.OnSegmentColorChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Hidden from the designer because it is set only by mouse hover and reset to Invalid by
    /// RebuildPaintTools.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(-1)]
    [Browsable(false)]
    public virtual int SegmentHoverIndex
    {
      get { return _segmentHoverIndex; }
      set
      {
        if (this.SegmentHoverIndex != value)
        {
          _segmentHoverIndex = value;
          this.OnSegmentHoverIndexChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Measured in image pixels, since HitTest passes it with an image-space point.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(2)]
    public virtual int SegmentSelectionFeather
    {
      get { return _segmentSelectionFeather; }
      set
      {
        if (this.SegmentSelectionFeather != value)
        {
          _segmentSelectionFeather = value;
          this.OnSegmentSelectionFeatherChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Setting a segment clears SelectedSlice and rebuilds the drag handles in
    /// OnSelectedSegmentChanged; a segment and a slice are never left selected together.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Segment SelectedSegment
    {
      get { return _selectedSegment; }
      set
      {
        if (this.SelectedSegment != value)
        {
          _selectedSegment = value;
          this.OnSelectedSegmentChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual Slice SelectedSlice
    {
      get { return _selectedSlice; }
      set
      {
        if (this.SelectedSlice != value)
        {
          _selectedSlice = value;
          this.OnSelectedSliceChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(2)]
    public virtual int SelectionWidth
    {
      get { return _selectionWidth; }
      set
      {
        if (this.SelectionWidth != value)
        {
          _selectionWidth = value;
          this.OnSelectionWidthChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public virtual bool ShowConnections
    {
      get { return _showConnections; }
      set
      {
        if (this.ShowConnections != value)
        {
          _showConnections = value;
          this.OnShowConnectionsChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowImage
    {
      get { return _showImage; }
      set
      {
        if (this.ShowImage != value)
        {
          _showImage = value;
          this.OnShowImageChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowIndexes
    {
      get { return _showIndexes; }
      set
      {
        if (this.ShowIndexes != value)
        {
          _showIndexes = value;
          this.OnShowIndexesChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public virtual bool ShowIntersections
    {
      get { return _showIntersections; }
      set
      {
        if (this.ShowIntersections != value)
        {
          _showIntersections = value;
          this.OnShowIntersectionsChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowNames
    {
      get { return _showNames; }
      set
      {
        if (this.ShowNames != value)
        {
          _showNames = value;
          this.OnShowNamesChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(-1)]
    [Browsable(false)]
    public virtual int SliceHoverIndex
    {
      get { return _sliceHoverIndex; }
      set
      {
        if (this.SliceHoverIndex != value)
        {
          _sliceHoverIndex = value;
          this.OnSliceHoverIndexChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Behavior")]
    [DefaultValue(typeof(SegmentEditorTool), "Select")]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual SegmentEditorTool Tool
    {
      get { return _tool; }
      set
      {
        if (this.Tool != value)
        {
          _tool = value;
          this.OnToolChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(true)]
    public override bool VirtualMode
    {
      get { return base.VirtualMode; }
      set { base.VirtualMode = value; }
    }

    /// <summary>
    /// Rubber-band end in image coordinates; OnMouseMoveAnyLine keeps it on the same row or column
    /// as DragOrigin, so the drawn line is always horizontal or vertical.
    /// </summary>
    protected Point DragEnd { get; set; }

    /// <summary>
    /// Image-space point where a line draw started, set on left mouse down with the DrawSegment
    /// tool.
    /// </summary>
    protected Point DragOrigin { get; set; }

    /// <summary>
    /// Composite format used to prefix slice labels with a zero-padded one-based index; built by
    /// RebuildPadding.
    /// </summary>
    protected string PaddingFormat { get; set; }

    /// <summary>
    /// Holds the start and end handles of the selected segment, or is empty; HitTest and
    /// OnVirtualDraw both read it.
    /// </summary>
    private List<SegmentEditorDragHandle> DragHandles { get; set; }

    /// <summary>
    /// Gap between the grab point and the segment's Location at drag start, so a moved segment
    /// keeps the same point under the cursor.
    /// </summary>
    private Point DragOffset { get; set; }

    /// <summary>
    /// Handle being dragged, or null when the whole segment is being moved.
    /// </summary>
    private SegmentEditorDragHandle ActiveDragHandle { get; set; }

    /// <summary>
    /// Clone taken at drag start so Escape can put the segment back as it was.
    /// </summary>
    private Segment OriginalSegment { get; set; }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Resets the view for the current project: the label padding is recomputed, the selection and
    /// handles are cleared and the old image dropped before LoadImage runs; with a null project the
    /// control is left empty.
    /// </summary>
    public virtual void BindProject()
    {
      this.RebuildPadding();
      this.ClearSelection();

      this.Image = null;
      this.DragHandles.Clear();

      if (this.Project != null)
      {
        this.LoadImage();
      }
    }

    /// <summary>
    /// With ScaleLines on, a width of 2 at a ZoomFactor of 3 gives a 6-pixel pen; with it off the
    /// base width is returned as is.
    /// </summary>
    public float GetPenSize(float baseSize)
    {
      return this.ScaleLines ? baseSize * (float)this.ZoomFactor : baseSize;
    }

    /// <summary>
    /// Builds hit information in both client and image coordinates; the type is chosen by priority,
    /// so a drag handle beats a segment and a segment beats a slice when they overlap.
    /// </summary>
    public SegmentEditorHitTestInfo HitTest(Point point)
    {
      SegmentEditorHitTestInfo info;

      info = new SegmentEditorHitTestInfo { Location = point, ImageLocation = this.PointToImage(point), Type = SegmentEditorHitTestType.None };

      if (this.Project != null)
      {
        // Handle bounds are client-space rectangles from GetDragHandleBounds, so the client point
        // is tested here, not the image point.
        info.DragHandle = this.DragHandles.FirstOrDefault(r => this.GetDragHandleBounds(r.Location).Contains(point));

        // Slices and segments are only looked up when the point lies over the image; in each case
        // the first match in collection order wins.
        if (this.IsPointInImage(point))
        {
          info.Slice = this.Project.Slices.FirstOrDefault(s => s.Bounds.Contains(info.ImageLocation));
          info.Segment = this.Project.Segments.FirstOrDefault(s => s.Contains(info.ImageLocation, this.SegmentSelectionFeather));
        }

        // With no project the result stays None, because every branch below depends on lookups
        // made inside the project check.
        if (info.DragHandle != null)
        {
          info.Type = SegmentEditorHitTestType.DragHandle;
        }
        else if (info.Segment != null)
        {
          info.Type = SegmentEditorHitTestType.Segment;
        }
        else if (info.Slice != null)
        {
          info.Type = SegmentEditorHitTestType.Slice;
        }
      }

      return info;
    }

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control" /> and its child controls and optionally releases the managed resources. 
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      // The lazily created cursors and the cached paint tools are owned here, so they are released
      // only on an explicit dispose.
      if (disposing)
      {
        if (_drawBoxCursor != null)
        {
          _drawBoxCursor.Dispose();
        }

        if (_drawLineCursor != null)
        {
          _drawLineCursor.Dispose();
        }

        this.DisposePaintTools();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Like the other color handlers, rebuilds the paint tools first so the repaint it requests,
    /// and any subscriber, sees the new brush.
    /// </summary>
    protected virtual void OnConnectionColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();
      this.Invalidate();

      handler = (EventHandler)this.Events[_connectionColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnExcludedColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();

      handler = (EventHandler)this.Events[_excludedColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// The label font is derived from this.Font, so a font change has to rebuild it.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdatePaintTools();
    }

    protected virtual void OnHighlightSlicesChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_highlightSlicesChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnHoverColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();

      handler = (EventHandler)this.Events[_hoverColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected override void OnImageBorderColorChanged(EventArgs e)
    {
      base.OnImageBorderColorChanged(e);

      this.UpdatePaintTools();
    }

    protected virtual void OnIntersectionColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();
      this.Invalidate();

      handler = (EventHandler)this.Events[_intersectionColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Escape cancels a drag in progress and Delete removes the selected segment after a Yes/No
    /// confirmation; Delete is ignored mid-drag.
    /// </summary>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);

      switch (e.KeyCode)
      {
        case Keys.Escape:
          if (this.IsDragging)
          {
            if (this.Tool == SegmentEditorTool.Select)
            {
              // Puts the clone taken at mouse down back into the segment list at its index,
              // discarding the moves made since; with other tools no clone exists, so this runs
              // only for Select.
              this.Project.Segments[this.OriginalSegment.Index] = this.OriginalSegment;
            }

            this.IsDragging = false;
            this.Invalidate();
          }
          break;
        case Keys.Delete:
          // The confirmation box is shown only once the cheaper checks pass, and only a Yes answer
          // removes the segment.
          if (!this.IsDragging && this.SelectedSegment != null && MessageWindow.Show(Properties.Resources.SegmentEditor_DeleteSegment_Message, Properties.Resources.SegmentEditor_DeleteSegment_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
          {
            this.SelectedSegment.Remove();
          }

          break;
      }
    }

    /// <summary>
    /// The preceding click's mouse up has already run ProcessSelection, so the item under the
    /// cursor is the one whose properties dialog opens; segments take precedence over slices.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);

      if (!this.ReadOnly && e.Button == MouseButtons.Left)
      {
        if (this.SelectedSegment != null)
        {
          SegmentPropertiesDialog.ShowProperties(this.SelectedSegment);
        }
        else if (this.SelectedSlice != null)
        {
          SlicePropertiesDialog.ShowProperties(this.SelectedSlice);
        }
      }
    }

    /// <summary>
    /// The DrawRectangle tool needs nothing here because OnToolChanged switches ImageBox into
    /// rectangle selection mode, which tracks that drag itself.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (this.Tool == SegmentEditorTool.Select)
      {
        this.OnMouseDownSelect(e);
      }
      else if (this.Tool == SegmentEditorTool.DrawSegment)
      {
        this.OnMouseDownDraw(e);
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      this.SliceHoverIndex = SegmentEditor.Invalid;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      this.OnMouseMoveAny(e);
    }

    /// <summary>
    /// The tool handlers run before IsDragging is cleared because ProcessSelection and
    /// OnMouseUpDrawSegment read it; clearing afterwards means a drag that ends keeps the current
    /// selection instead of reselecting under the cursor.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      switch (this.Tool)
      {
        case SegmentEditorTool.Select:
          this.OnMouseUpSelect(e);
          break;
        case SegmentEditorTool.DrawRectangle:
          this.OnMouseUpDrawRectangle();
          break;
        case SegmentEditorTool.DrawSegment:
          this.OnMouseUpDrawSegment();
          break;
      }

      this.IsDragging = false;

      // Refreshes hover indexes and the cursor at the release point now that dragging has stopped.
      this.OnMouseMoveAny(e);
    }

    /// <summary>
    /// BindProject runs before subscribers are told, so they see the new project already bound.
    /// </summary>
    protected virtual void OnProjectChanged(EventArgs e)
    {
      EventHandler handler;

      this.BindProject();

      handler = (EventHandler)this.Events[_projectChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnReadOnlyChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_readOnlyChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnScaleFontsChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();

      handler = (EventHandler)this.Events[_scaleFontsChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnScaleLinesChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_scaleLinesChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();
      this.Invalidate();

      handler = (EventHandler)this.Events[_segmentColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentHoverColorChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_segmentHoverColorChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentHoverIndexChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_segmentHoverIndexChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSegmentSelectionFeatherChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[_segmentSelectionFeatherChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Changes are grouped between BeginUpdate and EndUpdate, then a single repaint is requested
    /// and subscribers are notified last.
    /// </summary>
    protected virtual void OnSelectedSegmentChanged(EventArgs e)
    {
      EventHandler handler;

      this.BeginUpdate();

      this.RebuildPaintTools();
      // Clearing the slice keeps the two selections exclusive; this raises SelectedSliceChanged,
      // which in turn sets SelectedSegment to null if a slice was selected, so callers clear the
      // slice before assigning a segment, as ProcessSelection does.
      this.SelectedSlice = null;
      this.RebuildDragHandles();

      this.EndUpdate();

      this.Invalidate();

      handler = (EventHandler)this.Events[_selectedSegmentChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSelectedSliceChanged(EventArgs e)
    {
      EventHandler handler;

      this.BeginUpdate();

      this.RebuildPaintTools();
      this.SelectedSegment = null;
      this.RebuildDragHandles();

      this.EndUpdate();

      this.Invalidate();

      handler = (EventHandler)this.Events[_selectedSliceChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Tools are rebuilt before the base method runs, so anything reacting to the base change
    /// already sees pens and brushes in the new color.
    /// </summary>
    protected override void OnSelectionColorChanged(EventArgs e)
    {
      this.UpdatePaintTools();

      base.OnSelectionColorChanged(e);
    }

    protected virtual void OnSelectionWidthChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdatePaintTools();

      handler = (EventHandler)this.Events[_selectionWidthChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShowConnectionsChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_showConnectionsChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShowImageChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_showImageChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShowIndexesChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_showIndexesChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShowIntersectionsChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_showIntersectionsChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnShowNamesChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_showNamesChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnSliceHoverIndexChanged(EventArgs e)
    {
      EventHandler handler;

      this.Invalidate();

      handler = (EventHandler)this.Events[_sliceHoverIndexChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Only DrawRectangle uses ImageBox's own rectangle selection; switching tools also swaps the
    /// cursor and drops any current selection.
    /// </summary>
    protected virtual void OnToolChanged(EventArgs e)
    {
      EventHandler handler;

      this.SelectionMode = this.Tool == SegmentEditorTool.DrawRectangle ? ImageBoxSelectionMode.Rectangle : ImageBoxSelectionMode.None;

      this.UpdateCursor();
      this.ClearSelection();

      handler = (EventHandler)this.Events[_toolChangedEventKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Painting is layered back to front: image, pixel grid, shading outside enabled slices, slice
    /// fills and labels, dotted segments, intersections, hover outlines, the selected segment and
    /// slice, drag handles and finally the rubber band; the base draw runs after all of it.
    /// </summary>
    protected override void OnVirtualDraw(PaintEventArgs e)
    {
      if (this.Project != null)
      {
        // Called before DrawSlices, which takes one brush per drawn slice from the collection.
        _brushes.Reset();

        if (this.ShowImage && this.Image != null)
        {
          this.DrawImage(e.Graphics);
        }

        if (this.ShowPixelGrid)
        {
          this.DrawPixelGrid(e.Graphics);
        }

        // shade the areas outside of the enabled slices
        this.DrawInSegments(e.Graphics);

        // draw slice info
        this.DrawSlices(e.Graphics);

        // draw segment boundaries
        foreach (Segment segment in this.Project.Segments)
        {
          this.DrawSegment(e.Graphics, segment);
        }

        // highlight the intersection points
        this.DrawIntersections(e.Graphics);

        // Hover outlines use the hover-colored pen, with the index looked up in the project's
        // current lists.
        if (this.SliceHoverIndex != Invalid)
        {
          e.Graphics.DrawRectangle(_segmentPen, this.GetOffsetRectangle(this.Project.Slices[this.SliceHoverIndex].Bounds));
        }

        if (this.SegmentHoverIndex != Invalid)
        {
          e.Graphics.DrawLine(_segmentPen, this.GetOffsetPoint(this.Project.Segments[this.SegmentHoverIndex].Location), this.GetOffsetPoint(this.Project.Segments[this.SegmentHoverIndex].EndLocation));
        }

        // The selected segment was already drawn in the loop above; drawing it again here puts it
        // above the intersection dots and hover lines.
        if (this.SelectedSegment != null)
        {
          this.DrawSegment(e.Graphics, this.SelectedSegment);
        }

        // The selected slice gets a half-transparent fill in the selection color plus an outline
        // in the selection pen.
        if (this.SelectedSlice != null)
        {
          RectangleF rectangle;

          rectangle = this.GetOffsetRectangle(this.SelectedSlice.Bounds);

          e.Graphics.FillRectangle(_backgroundShadeBrush, rectangle);
          e.Graphics.DrawRectangle(_selectionPen, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        }

        // draw drag handles
        foreach (SegmentEditorDragHandle handle in this.DragHandles)
        {
          this.DrawDragHandle(e.Graphics, handle.Location);
        }

        // the rubber band
        if (this.Tool == SegmentEditorTool.DrawSegment && this.IsDragging)
        {
          // Drawn only while a DrawSegment drag is active; both ends are in image space and are
          // offset to client space.
          e.Graphics.DrawLine(_segmentPen, this.GetOffsetPoint(this.DragOrigin), this.GetOffsetPoint(this.DragEnd));
        }
      }

      base.OnVirtualDraw(e);
    }

    /// <summary>
    /// Pens and the font may scale with zoom, so they are rebuilt before the base zoom logic
    /// repaints.
    /// </summary>
    protected override void OnZoomChanged(EventArgs e)
    {
      this.UpdatePaintTools();

      base.OnZoomChanged(e);
    }

    /// <summary>
    /// Turns a click into a selection of a segment, a slice or nothing; a drag handle hit or an
    /// empty hit clears both, and nothing changes while dragging.
    /// </summary>
    protected void ProcessSelection(Point point)
    {
      SegmentEditorHitTestInfo info;

      info = this.HitTest(point);

      if (!this.IsDragging)
      {
        switch (info.Type)
        {
          // The other selection is cleared first so the cascade in the changed handlers cannot
          // undo the item being selected.
          case SegmentEditorHitTestType.Segment:
            this.SelectedSlice = null;
            this.SelectedSegment = info.Segment;
            break;
          case SegmentEditorHitTestType.Slice:
            this.SelectedSegment = null;
            this.SelectedSlice = info.Slice;
            break;
          default:
            this.SelectedSegment = null;
            this.SelectedSlice = null;
            break;
        }
      }
    }

    /// <summary>
    /// Drops ImageBox's rectangle and the segment and slice selections, and resets hover indexes.
    /// </summary>
    private void ClearSelection()
    {
      this.SelectionRegion = RectangleF.Empty;
      this.RebuildPaintTools();
      this.SelectedSlice = null;
      this.SelectedSegment = null;
    }

    /// <summary>
    /// Draws a 2 by 2 image-pixel dot beside a point, offset by the given amounts, when the point
    /// has the given connection flag; a point at (10,10) with an offset of (0,-2) gets a dot
    /// spanning (9,7) to (11,9).
    /// </summary>
    private void DrawConnection(Graphics e, SegmentPoint controlPoint, SegmentPointConnectionFlags flags, int offsetX, int offsetY)
    {
      if (controlPoint.Connections.HasFlag(flags))
      {
        e.FillEllipse(_connectionBrush, this.GetOffsetRectangle(new Rectangle(controlPoint.X + offsetX - 1, controlPoint.Y + offsetY - 1, 2, 2)));
      }
    }

    /// <summary>
    /// Each of the four directions is checked on its own, so a point can show from zero to four
    /// dots two image pixels from its center.
    /// </summary>
    private void DrawConnections(SegmentPoint controlPoint, Graphics e)
    {
      this.DrawConnection(e, controlPoint, SegmentPointConnectionFlags.Top, 0, -2);
      this.DrawConnection(e, controlPoint, SegmentPointConnectionFlags.Bottom, 0, 2);
      this.DrawConnection(e, controlPoint, SegmentPointConnectionFlags.Left, -2, 0);
      this.DrawConnection(e, controlPoint, SegmentPointConnectionFlags.Right, 2, 0);
    }

    /// <summary>
    /// The handle is a 6 by 6 client-pixel box centered on the offset point: a white 5 by 5 fill
    /// inside black edges that stop short of the corners.
    /// </summary>
    private void DrawDragHandle(Graphics e, Point point)
    {
      Rectangle rectangle;

      rectangle = this.GetDragHandleBounds(point);

      e.DrawLine(Pens.Black, rectangle.Left + 1, rectangle.Bottom, rectangle.Right - 1, rectangle.Bottom);
      e.FillRectangle(Brushes.White, new Rectangle(rectangle.Left + 1, rectangle.Top + 1, 5, 5));
      e.DrawLine(Pens.Black, rectangle.Right, rectangle.Top + 1, rectangle.Right, rectangle.Bottom - 1);
      e.DrawLine(Pens.Black, rectangle.Left, rectangle.Top + 1, rectangle.Left, rectangle.Bottom - 1);
      e.DrawLine(Pens.Black, rectangle.Left + 1, rectangle.Top, rectangle.Right - 1, rectangle.Top);
    }

    /// <summary>
    /// Intersection dots are 4 by 4 image pixels centered on each project point; connection dots
    /// are drawn on the same pass when enabled.
    /// </summary>
    private void DrawIntersections(Graphics e)
    {
      foreach (SegmentPoint intersection in this.Project.Points)
      {
        if (this.ShowIntersections)
        {
          e.FillEllipse(_intersectionBrush, this.GetOffsetRectangle(new Rectangle(intersection.X - 2, intersection.Y - 2, 4, 4)));
        }

        if (this.ShowConnections)
        {
          this.DrawConnections(intersection, e);
        }
      }
    }

    /// <summary>
    /// Shades the visible image except the enabled slices: the clip starts as the viewport, each
    /// visible enabled slice is cut out of it, and one fill then covers what is left.
    /// </summary>
    private void DrawInSegments(Graphics e)
    {
      Rectangle viewport;

      viewport = this.GetImageViewPort();

      e.SetClip(viewport);

      foreach (Slice bounds in this.Project.Slices.Where(s => s.Enabled && viewport.IntersectsWith(this.GetOffsetRectangle(s.Bounds))))
      {
        // CombineMode.Exclude removes the slice rectangle from the current clip, so overlapping
        // slices are all left unshaded.
        e.SetClip(this.GetOffsetRectangle(bounds.Bounds), CombineMode.Exclude);
      }

      e.FillRectangle(_excludedBrush, viewport);

      // The clip is restored so later layers can draw across the whole control.
      e.ResetClip();
    }

    /// <summary>
    /// Draws one slice: a fill from the swatch collection when the slice is enabled and
    /// highlighting is on, then an optional label in the top-left corner; disabled slices still get
    /// their label.
    /// </summary>
    private void DrawOutSegment(Graphics e, Slice bounds)
    {
      RectangleF rectangle;
      Rectangle textBounds;

      rectangle = this.GetOffsetRectangle(bounds.Bounds);

      if (bounds.Enabled && this.HighlightSlices)
      {
        e.FillRectangle(_brushes.NextBrush(), rectangle);
      }

      if (this.ShowIndexes || this.ShowNames)
      {
        TextFormatFlags flags;
        StringBuilder text;
        SizeF textSize;

        flags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;
        text = new StringBuilder();

        if (this.ShowIndexes)
        {
          // With 12 slices the format is ": {0:00}", so slice index 4 gives ": 05"; with names
          // shown too the label becomes ": 05: " followed by the name.
          text.AppendFormat(this.PaddingFormat, bounds.Index + 1);
        }

        if (this.ShowNames)
        {
          if (this.ShowIndexes)
          {
            text.Append(": ");
          }

          text.Append(bounds.Name);
        }

        textSize = TextRenderer.MeasureText(text.ToString(), _textFont, rectangle.Size.ToSize(), flags);

        // The text box sits 2 pixels inside the slice and is clamped to the slice size less 4, so
        // a label never spills past a small slice; the ellipsis flag trims text that does not fit.
        textBounds = new Rectangle((int)rectangle.Left + 2, (int)rectangle.Top + 2, (int)Math.Min(textSize.Width, rectangle.Width - 4f), (int)Math.Min(textSize.Height, rectangle.Height - 4f));
        // The background is the text size plus 4 in each direction, leaving a 2-pixel margin
        // around the label inside the slice.
        e.FillRectangle(_textBackgroundBrush, rectangle.Left, rectangle.Top, textBounds.Width + 4, textBounds.Height + 4);

        TextRenderer.DrawText(e, text.ToString(), _textFont, textBounds, Color.White, flags);
      }
    }

    /// <summary>
    /// A segment uses the selection pen only when it is the selected one; every other segment uses
    /// the thin dotted pen.
    /// </summary>
    private void DrawSegment(Graphics e, Segment segment)
    {
      e.DrawLine(segment == this.SelectedSegment ? _selectionPen : _baseGridPen, this.GetOffsetPoint(segment.Location), this.GetOffsetPoint(segment.EndLocation));
    }

    /// <summary>
    /// Only slices whose offset bounds meet the visible image area are drawn, so off-screen slices
    /// take no swatch brush.
    /// </summary>
    private void DrawSlices(Graphics e)
    {
      Rectangle textRectangle;

      textRectangle = this.GetImageViewPort();

      foreach (Slice slice in this.Project.Slices)
      {
        if (textRectangle.IntersectsWith(this.GetOffsetRectangle(slice.Bounds)))
        {
          this.DrawOutSegment(e, slice);
        }
      }
    }

    /// <summary>
    /// Handle locations are image points; converting to client space first keeps the handle a
    /// constant 6 pixels at any zoom.
    /// </summary>
    private Rectangle GetDragHandleBounds(Point point)
    {
      point = this.GetOffsetPoint(point);

      return new Rectangle(point.X - 3, point.Y - 3, 6, 6);
    }

    /// <summary>
    /// A left press in DrawSegment mode records the start point in image space and begins the
    /// rubber band.
    /// </summary>
    private void OnMouseDownDraw(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        this.DragOrigin = this.PointToImage(e.Location, true);
        this.IsDragging = true;
      }
    }

    /// <summary>
    /// A drag starts only on a drag handle or on the segment that is already selected; a first
    /// click on another segment just selects it on mouse up.
    /// </summary>
    private void OnMouseDownSelect(MouseEventArgs e)
    {
      if (!this.ReadOnly && e.Button == MouseButtons.Left)
      {
        SegmentEditorHitTestInfo info;

        info = this.HitTest(e.Location);

        // Handles exist only while a segment is selected and the control is editable, so
        // SelectedSegment is set in both branches of this test.
        if (info.Type == SegmentEditorHitTestType.DragHandle || (info.Type == SegmentEditorHitTestType.Segment && info.Segment == this.SelectedSegment))
        {
          // Example: a segment at (100,50) grabbed at image point (130,50) gives an offset of
          // (30,0), used by OnMouseMoveSelect to keep that grab point under the cursor.
          this.DragOffset = new Point(info.ImageLocation.X - this.SelectedSegment.Location.X, info.ImageLocation.Y - this.SelectedSegment.Location.Y);
          this.ActiveDragHandle = info.DragHandle;
          // The clone is what Escape restores if the drag is cancelled.
          this.OriginalSegment = this.SelectedSegment.Clone();
          this.IsDragging = true;
        }
      }
    }

    /// <summary>
    /// Routes moves by tool; DrawRectangle moves are left to ImageBox's own selection tracking.
    /// </summary>
    private void OnMouseMoveAny(MouseEventArgs e)
    {
      if (this.Tool == SegmentEditorTool.Select)
      {
        this.OnMouseMoveSelect(e);
      }
      else if (this.Tool == SegmentEditorTool.DrawSegment)
      {
        this.OnMouseMoveAnyLine(e);
      }
    }

    /// <summary>
    /// Not dragging, it updates the cursor and hover indexes from a hit test; dragging, it either
    /// moves the whole selected segment or moves one end through the active handle.
    /// </summary>
    private void OnMouseMoveSelect(MouseEventArgs e)
    {
      if (!this.IsDragging)
      {
        SegmentEditorHitTestInfo info;

        info = this.HitTest(e.Location);

        this.Cursor = info.Type == SegmentEditorHitTestType.DragHandle ? Cursors.SizeAll : Cursors.Default;

        // Hover indexes are left unchanged while over a handle, so the segment under it stays
        // outlined.
        if (info.Type != SegmentEditorHitTestType.DragHandle)
        {
          this.SliceHoverIndex = info.Type == SegmentEditorHitTestType.Slice ? info.Slice.Index : SegmentEditor.Invalid;
          this.SegmentHoverIndex = info.Type == SegmentEditorHitTestType.Segment ? info.Segment.Index : SegmentEditor.Invalid;
        }
      }
      else
      {
        Point imageLocation;

        imageLocation = this.PointToImage(e.Location, true);

        if (this.ActiveDragHandle == null)
        {
          // Example: with an offset of (30,0), moving the mouse to image point (140,60) sets the
          // segment's Location to (110,60).
          this.SelectedSegment.Location = new Point(imageLocation.X - this.DragOffset.X, imageLocation.Y - this.DragOffset.Y);
        }
        else if (this.SelectedSegment.Orientation == SegmentOrientation.Vertical)
        {
          // The start may only move to a point before the end, and the end only past the start, so
          // the segment never reaches zero or negative length; the handle is then moved to the
          // segment's new end point.
          if (this.ActiveDragHandle.Type == SegmentEditorDragHandleType.Start && imageLocation.Y < this.SelectedSegment.EndLocation.Y)
          {
            this.SelectedSegment.SetOrigin(imageLocation.Y);
            this.ActiveDragHandle.Location = this.SelectedSegment.Location;
          }
          else if (this.ActiveDragHandle.Type == SegmentEditorDragHandleType.End && imageLocation.Y > this.SelectedSegment.Location.Y)
          {
            // Example: with Location.Y at 20, dragging the end handle to y 50 gives a Size of 30.
            this.SelectedSegment.Size = imageLocation.Y - this.SelectedSegment.Location.Y;
            this.ActiveDragHandle.Location = this.SelectedSegment.EndLocation;
          }
        }
        else
        {
          if (this.ActiveDragHandle.Type == SegmentEditorDragHandleType.Start && imageLocation.X < this.SelectedSegment.EndLocation.X)
          {
            this.SelectedSegment.SetOrigin(imageLocation.X);
            this.ActiveDragHandle.Location = this.SelectedSegment.Location;
          }
          else if (this.ActiveDragHandle.Type == SegmentEditorDragHandleType.End && imageLocation.X > this.SelectedSegment.Location.X)
          {
            this.SelectedSegment.Size = imageLocation.X - this.SelectedSegment.Location.X;
            this.ActiveDragHandle.Location = this.SelectedSegment.EndLocation;
          }
        }
      }
    }

    /// <summary>
    /// Snaps the rubber band to the axis with the larger movement: from an origin of (10,10), a
    /// mouse at (13,40) has deltas 3 and 30, so the end becomes (10,40); equal deltas give a
    /// horizontal line.
    /// </summary>
    private void OnMouseMoveAnyLine(MouseEventArgs e)
    {
      Point point;

      point = this.PointToImage(e.Location, true);

      int deltaX = Math.Abs(point.X - this.DragOrigin.X);
      int deltaY = Math.Abs(point.Y - this.DragOrigin.Y);

      // The repaint is requested only when the snapped end actually changes, which avoids
      // repainting on every small mouse move along the same line.
      if (((deltaX < deltaY)
           ? new Point(this.DragOrigin.X, point.Y)
           : new Point(point.X, this.DragOrigin.Y)) != this.DragEnd)
      {
        this.DragEnd = ((deltaX < deltaY) ? new Point(this.DragOrigin.X, point.Y) : new Point(point.X, this.DragOrigin.Y));
        this.Invalidate();
      }
    }

    private void OnMouseUpSelect(MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        this.ProcessSelection(e.Location);
      }
    }

    /// <summary>
    /// A selection of zero area, such as a plain click, adds nothing; otherwise the rectangle is
    /// passed to the segment list and the selection cleared so the rubber band disappears.
    /// </summary>
    private void OnMouseUpDrawRectangle()
    {
      float area;

      area = this.SelectionRegion.GetArea();

      if (area > 0)
      {
        this.Project.Segments.AddRectangle(this.SelectionRegion.ToRectangle());
        this.ClearSelection();
      }
    }

    /// <summary>
    /// Turns the finished rubber band into a segment, normalized so it starts at its top or left
    /// end.
    /// </summary>
    private void OnMouseUpDrawSegment()
    {
      int x1;
      int x2;
      int y1;
      int y2;
      SegmentOrientation orientation;
      int length;

      if (this.IsDragging)
      {
        // Takes the smaller and larger coordinate on each axis, so a line dragged from (10,40) up
        // to (10,5) gives x1 10, y1 5, x2 10, y2 40.
        x1 = (this.DragOrigin.X < this.DragEnd.X ? this.DragOrigin : this.DragEnd).X;
        y1 = (this.DragOrigin.Y < this.DragEnd.Y ? this.DragOrigin : this.DragEnd).Y;
        x2 = (this.DragOrigin.X >= this.DragEnd.X ? this.DragOrigin : this.DragEnd).X;
        y2 = (this.DragOrigin.Y >= this.DragEnd.Y ? this.DragOrigin : this.DragEnd).Y;

        // Because DragEnd shares a row or column with DragOrigin, one span is zero; in the example
        // the height 35 exceeds the width 0, giving a vertical segment of length 35 at (10,5).
        // Equal spans give a horizontal segment.
        if ((x2 - x1) < y2 - y1)
        {
          orientation = SegmentOrientation.Vertical;
          length = y2 - y1;
        }
        else
        {
          orientation = SegmentOrientation.Horizontal;
          length = x2 - x1;
        }

        this.Project.Segments.Add(x1, y1, length, orientation);
      }
    }

    /// <summary>
    /// Property names are lowercased before comparison with two resource strings; a match reloads
    /// the image, and any other change recomputes the label padding and repaints.
    /// </summary>
    private void _project_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      string propertyName;

      propertyName = e.PropertyName.ToLowerInvariant();

      if (propertyName == ResourceLookup.GetString(9928) || propertyName == ResourceLookup.GetString(9978))
      {
        this.LoadImage();
      }
      else
      {
        this.RebuildPadding();
        this.Invalidate();
      }
    }

    /// <summary>
    /// Hover indexes are reset and, when the changed segment is the selected one, its handles are
    /// rebuilt so they follow its new ends.
    /// </summary>
    private void _project_SegmentChanged(object sender, SegmentEventArgs e)
    {
      this.RebuildPaintTools();

      if (e.Segment == this.SelectedSegment)
      {
        this.RebuildDragHandles();
      }

      this.Invalidate();
    }

    /// <summary>
    /// Clears the selection when the removed segment was the selected one.
    /// </summary>
    private void _project_SegmentRemoved(object sender, SegmentEventArgs e)
    {
      if (e.Segment == this.SelectedSegment)
      {
        this.SelectedSegment = null;
      }
    }

    /// <summary>
    /// Resets both hover indexes, so a stale index is not used against a changed segment list
    /// during the next paint.
    /// </summary>
    private void RebuildPaintTools()
    {
      this.SliceHoverIndex = SegmentEditor.Invalid;
      this.SegmentHoverIndex = SegmentEditor.Invalid;
    }

    /// <summary>
    /// Makes the start and end handles from the selected segment's current end points; a read-only
    /// control or an empty selection leaves the list empty.
    /// </summary>
    private void RebuildDragHandles()
    {
      this.DragHandles.Clear();

      if (this.SelectedSegment != null && !this.ReadOnly)
      {
        this.DragHandles.Add(new SegmentEditorDragHandle { Location = this.SelectedSegment.Location, Type = SegmentEditorDragHandleType.Start });
        this.DragHandles.Add(new SegmentEditorDragHandle { Location = this.SelectedSegment.EndLocation, Type = SegmentEditorDragHandleType.End });
      }
    }

    /// <summary>
    /// Uses at least two digits, widening when the slice count needs more: 9 slices give ":
    /// {0:00}", 150 give ": {0:000}".
    /// </summary>
    private void RebuildPadding()
    {
      if (this.Project != null)
      {
        int digits;

        digits = Math.Max(2, this.Project.Slices.Count.ToString(CultureInfo.InvariantCulture).Length);

        this.PaddingFormat = ": {0:" + new string('0', digits) + "}";
      }
    }

    /// <summary>
    /// Sets the virtual size to the project's size even when no image file is named, then resets to
    /// actual size; any failure is reported to the user through ExceptionManager instead of being
    /// thrown to the caller.
    /// </summary>
    private void LoadImage()
    {
      try
      {
        if (!string.IsNullOrEmpty(this.Project.ImageFileName))
        {
          this.Image = ImageHelpers.LoadUnlockedBitmap(this.Project.ImageFileName);
        }

        this.VirtualSize = this.Project.Size;
        this.ActualSize();
      }
      catch (Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, Properties.Resources.SegmentEditor_LoadImage_ErrorMessage, Properties.Resources.SegmentEditor_LoadImage_ErrorTitle);
      }
    }

    /// <summary>
    /// Each custom cursor is created the first time its tool is chosen and reused afterwards;
    /// Dispose releases them.
    /// </summary>
    private void UpdateCursor()
    {
      switch (this.Tool)
      {
        case SegmentEditorTool.DrawSegment:
          if (_drawLineCursor == null)
          {
            _drawLineCursor = CursorHelpers.CreateCursor(SlicrFiles.DrawLineCursor);
          }

          this.Cursor = _drawLineCursor;
          break;
        case SegmentEditorTool.DrawRectangle:
          if (_drawBoxCursor == null)
          {
            _drawBoxCursor = CursorHelpers.CreateCursor(SlicrFiles.DrawBoxCursor);
          }

          this.Cursor = _drawBoxCursor;
          break;
        default:
          this.Cursor = Cursors.Default;
          break;
      }
    }

    /// <summary>
    /// Disposes the old tools, then rebuilds them from the current colors, widths, font and zoom; a
    /// new swatch collection is made on each call.
    /// </summary>
    private void UpdatePaintTools()
    {
      this.DisposePaintTools();

      _brushes = new ColorSwatchCollection(ColorSwatchCollection.Standard25);
      _brushes.CreateBrushes();

      // With ScaleFonts on, the size is 7 times ZoomFactor kept between 7 and 20: a factor of 2
      // gives 14, 4 gives 20 and 0.5 gives 7; with it off the size is always 7.
      _textFont = new Font(this.Font.FontFamily, this.ScaleFonts ? Math.Max(7f, (float)Math.Min(7 * this.ZoomFactor, 20)) : 7f);

      // This hover-colored pen is the one used for hover outlines and the rubber band.
      _segmentPen = new Pen(this.HoverColor, this.GetPenSize(this.SelectionWidth));
      _baseGridPen = new Pen(this.SegmentColor, this.GetPenSize(1f)) { DashStyle = DashStyle.Dot };
      _selectionPen = new Pen(this.SelectionColor, this.GetPenSize(this.SelectionWidth));
      _backgroundShadeBrush = new SolidBrush(Color.FromArgb(128, this.SelectionColor));
      _excludedBrush = new SolidBrush(this.ExcludedColor);
      _intersectionBrush = new SolidBrush(this.IntersectionColor);
      _connectionBrush = new SolidBrush(this.ConnectionColor);
      _textBackgroundBrush = new SolidBrush(this.SelectionColor);
    }

    /// <summary>
    /// Releases every cached pen, brush, the swatch set and the font; the fields are not set to
    /// null, since UpdatePaintTools reassigns them all straight after and Dispose calls this only
    /// once.
    /// </summary>
    private void DisposePaintTools()
    {
      if (_brushes != null)
      {
        _brushes.Dispose();
      }

      if (_segmentPen != null)
      {
        _segmentPen.Dispose();
      }

      if (_baseGridPen != null)
      {
        _baseGridPen.Dispose();
      }

      if (_selectionPen != null)
      {
        _selectionPen.Dispose();
      }

      if (_connectionBrush != null)
      {
        _connectionBrush.Dispose();
      }

      if (_excludedBrush != null)
      {
        _excludedBrush.Dispose();
      }

      if (_intersectionBrush != null)
      {
        _intersectionBrush.Dispose();
      }

      if (_backgroundShadeBrush != null)
      {
        _backgroundShadeBrush.Dispose();
      }

      if (_textBackgroundBrush != null)
      {
        _textBackgroundBrush.Dispose();
      }

      if (_textFont != null)
      {
        _textFont.Dispose();
      }
    }

    #endregion Methods
  }
}
