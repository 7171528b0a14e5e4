/*
 * A WinForms image box that shows a sprite sheet and paints adornments over it: effect fills,
 * index and name labels, lock badges, selection outlines, a hover outline and an insert marker.
 * Mouse positions are hit-tested against the project's images and effect images, and clicks and
 * rubber-band selections are written into the application's SelectedImages and SelectedEffects
 * collections, which in turn trigger repaints. Pressing on a selected image while sorting is off
 * starts a drag. ProcessDrag then tracks InsertAfter, and the drag reorders the project's image
 * list on mouse up. SetTheme must run before painting, because it reads the settings and builds
 * the cached font, brush, swatches and lock badge that painting uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Drawing;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  [DefaultEvent(nameof(ImageClick))]
  public class SpriteImageBox : ThemedImageBox, IActionProcessor
  {
    #region Static Fields

    /// <summary>
    /// Keys into the base Events list. Each event's add and remove accessors and its On method look
    /// up the same key.
    /// </summary>
    private static readonly object _effectClickKey = new object();

    private static readonly object _effectDoubleClickKey = new object();

    private static readonly object _imageClickKey = new object();

    private static readonly object _imageDoubleClickKey = new object();

    #endregion

    #region Fields

    private static readonly object _insertAfterChangedKey = new object();

    private static readonly object _isDraggingChangedKey = new object();

    private static readonly object _showIndexesChangedKey = new object();

    private static readonly object _showNamesChangedKey = new object();

    private static readonly object _toolChangedKey = new object();

    /// <summary>
    /// Palette used to tint selected effects, picked by the effect's position in the project.
    /// </summary>
    private ColorSwatchCollection _colors;

    private IContainer components;

    private Color _highlightColor;

    /// <summary>
    /// Image under the pointer. OnMouseMove sets it, OnMouseLeave clears it, and OnMouseUp uses it
    /// as the click target.
    /// </summary>
    private SpriteImage _highlightImage;

    /// <summary>
    /// Drop target while dragging. CompleteDrag reinserts the selected images at this image's
    /// index.
    /// </summary>
    private SpriteImage _insertAfter;

    /// <summary>
    /// Set once the selection-changed handlers are subscribed, so assigning Project again adds no
    /// duplicate handlers.
    /// </summary>
    private bool _isAttached;

    private bool _isDragging;

    /// <summary>
    /// 8x8 badge built by CreateLockImage and drawn beside the labels of locked images.
    /// </summary>
    private Image _lockImage;

    /// <summary>
    /// Outline width in pixels from SelectionWidth, used for both the selection pen and the hover
    /// pen.
    /// </summary>
    private int _penWidth;

    private SpriterProject _project;

    private Color _selectionColor;

    private bool _showIndexes;

    private bool _showNames;

    /// <summary>
    /// Background fill behind labels and lock badges.
    /// </summary>
    private Brush _solidBrush;

    /// <summary>
    /// 7-point label font, rebuilt by InitializeGraphics.
    /// </summary>
    private Font _sronglineFont;

    /// <summary>
    /// One-shot timer that restores the configured interpolation after wheel zooming.
    /// </summary>
    private System.Windows.Forms.Timer timer1;

    private SpriteImageBoxTool _tool;

    #endregion

    #region Constructors

    public SpriteImageBox()
    {
      // Assigning the field directly raises no ToolChanged during construction.
      _tool = SpriteImageBoxTool.Select;
      // Enables double-click messages, so OnMouseDoubleClick fires.
      this.SetStyle(ControlStyles.StandardDoubleClick, true);
      this.InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler<EffectEventArgs> EffectClick
    {
      add => base.Events.AddHandler(_effectClickKey, value);
      remove => base.Events.RemoveHandler(_effectClickKey, value);
    }

    [Category("Action")]
    public event EventHandler<EffectEventArgs> EffectDblClick
    {
      add => base.Events.AddHandler(_effectDoubleClickKey, value);
      remove => base.Events.RemoveHandler(_effectDoubleClickKey, value);
    }

    [Category("Action")]
    public event EventHandler<SpriteImageEventArgs> ImageClick
    {
      add => base.Events.AddHandler(_imageClickKey, value);
      remove => base.Events.RemoveHandler(_imageClickKey, value);
    }

    [Category("Action")]
    public event EventHandler<SpriteImageEventArgs> ImageDoubleClick
    {
      add => base.Events.AddHandler(_imageDoubleClickKey, value);
      remove => base.Events.RemoveHandler(_imageDoubleClickKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler InsertAfterChanged
    {
      add => base.Events.AddHandler(_insertAfterChangedKey, value);
      remove => base.Events.RemoveHandler(_insertAfterChangedKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler IsDraggingChanged
    {
      add => base.Events.AddHandler(_isDraggingChangedKey, value);
      remove => base.Events.RemoveHandler(_isDraggingChangedKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowIndexesChanged
    {
      add => base.Events.AddHandler(_showIndexesChangedKey, value);
      remove => base.Events.RemoveHandler(_showIndexesChangedKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler ShowNamesChanged
    {
      add => base.Events.AddHandler(_showNamesChangedKey, value);
      remove => base.Events.RemoveHandler(_showNamesChangedKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler ToolChanged
    {
      add => base.Events.AddHandler(_toolChangedKey, value);
      remove => base.Events.RemoveHandler(_toolChangedKey, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISpriterApplication Application => ServiceManager.Current == null ? null : (ISpriterApplication)ServiceManager.Current.Application;

    /// <summary>
    /// Stores a clone, so the control owns its own copy and the caller keeps the assigned image.
    /// </summary>
    public override Image Image
    {
      get => base.Image;
      set
      {
        if (value != null)
        {
          base.Image = (Image)value.Clone();
        }
        else
        {
          base.Image = null;
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual SpriteImage InsertAfter
    {
      get => _insertAfter;
      set
      {
        if (this.InsertAfter != value)
        {
          _insertAfter = value;
          this.OnInsertAfterChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual bool IsDragging
    {
      get => _isDragging;
      protected set
      {
        if (this.IsDragging != value)
        {
          _isDragging = value;
          this.OnIsDraggingChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SpriterProject Project
    {
      get => _project;
      set
      {
        if (!_isAttached)
        {
          ISpriterApplication application;

          application = (ISpriterApplication)ServiceManager.Current.Application;
          application.SelectedImages.CollectionChanged += this.SelectedImagesCollectionChangedHandler;
          application.SelectedEffects.CollectionChanged += this.SelectedEffectsCollectionChangedHandler;

          _isAttached = true;
        }

        _project = value;
      }
    }

    /// <summary>
    /// A change repaints through OnShowIndexesChanged.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(true)]
    public virtual bool ShowIndexes
    {
      get => _showIndexes;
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
    [DefaultValue(true)]
    public virtual bool ShowNames
    {
      get => _showNames;
      set
      {
        if (this.ShowNames != value)
        {
          _showNames = value;
          this.OnShowNamesChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// A change remaps PanMode and SelectionMode in OnToolChanged.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(typeof(SpriteImageBoxTool), nameof(SpriteImageBoxTool.Select))]
    public virtual SpriteImageBoxTool Tool
    {
      get => _tool;
      set
      {
        if (this.Tool != value)
        {
          _tool = value;
          this.OnToolChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Built by UpdatePaddingFormat and passed to AppendFormat in GetImageLabel.
    /// </summary>
    protected string PaddingFormat { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Takes a point in image coordinates. Included project images are searched before effect
    /// images, and the first match wins, so where bounds overlap the earlier image is returned.
    /// Returns null when nothing matches.
    /// </summary>
    public SpriteImage HitTest(Point location)
    {
      ISpriterApplication application;
      SpriteImage image;

      application = this.Application;
      image = application.Project.Images.FirstOrDefault(i => i.IsIncluded && i.Bounds.Contains(location));

      if (image == null)
      {
        image = application.Project.Effects.EffectImages.FirstOrDefault(i => i.IsIncluded && i.Bounds.Contains(location));
      }

      return image;
    }

    /// <summary>
    /// The ShowNames and ShowIndexes setters repaint if their values change. The padding format and
    /// the graphics are rebuilt last, and InitializeGraphics takes the base control's
    /// SelectionColor.
    /// </summary>
    public override void SetTheme()
    {
      SpriterAppSettings settings;

      settings = (SpriterAppSettings)ServiceManager.Current.Settings;

      this.ShowNames = settings.ShowNames;
      _selectionColor = settings.SelectionColor;
      _highlightColor = settings.HighlightColor;
      _penWidth = settings.SelectionWidth;

      this.ShowIndexes = settings.ShowImageNumbers;

      base.SetTheme();
      this.UpdatePaddingFormat();
      this.InitializeGraphics();
    }

    /// <summary>
    /// Returns true when the action counts as handled.
    /// </summary>
    bool IActionProcessor.Execute(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        // Copy succeeds only when an image is loaded.
        case ApplicationAction.Copy:
          Image image;

          image = this.Image;
          result = false;
          if (image != null)
          {
            ClipboardHelpers.CopyImage(this.Image);
            result = true;
          }
          break;
        // Deletes selected images if there are any, otherwise the selected effect. It reports true
        // even when nothing was selected.
        case ApplicationAction.Delete:
          if (this.Application.SelectedImages.Any())
          {
            ServiceManager.Current.CommandManager[typeof(Commands.RemoveSelectedImageFilesCommand)].Execute(CommandSource.Keyboard);
          }
          else if (this.Application.SelectedEffects.Any())
          {
            ServiceManager.Current.CommandManager[typeof(Commands.RemoveEffectCommand)].Execute(CommandSource.Keyboard);
          }
          result = true;
          break;
        // Adds only included images; effects are not selected.
        case ApplicationAction.SelectAll:
          Application.SelectedImages.AddRange(this.Project.Images.Where(f => f.IsIncluded));
          result = true;
          break;
        case ApplicationAction.DeselectAll:
          this.Application.SelectedImages.Clear();
          this.Application.SelectedEffects.Clear();
          result = true;
          break;
        default:
          result = false;
          break;
      }

      return result;
    }

    /// <summary>
    /// Trace with images [A,B,C,D,E], B selected. If InsertAfter is D, the target index is 3; B is
    /// removed, giving [A,C,D,E], and inserted at 3, giving [A,C,D,B,E]. If InsertAfter is E, the
    /// target index 4 exceeds the last index 3, so B is appended. The target index is taken before
    /// removal, and only the first selected image's index is compared with it. The drag always ends
    /// here.
    /// </summary>
    protected virtual void CompleteDrag()
    {
      SpriteImage insertAfter;

      insertAfter = this.InsertAfter;

      if (insertAfter != null)
      {
        int targetIndex;
        SpriteImage[] images;

        targetIndex = this.Project.Images.IndexOf(this.InsertAfter);

        images = this.Application.SelectedImages.ToArray();

        if (images.Length != 0)
        {
          int sourceIndex;

          sourceIndex = this.Project.Images.IndexOf(images[0]);

          if (targetIndex != sourceIndex)
          {
            // Holds the project's update lock across removal and reinsertion.
            using (IDeferredObservable deferred = this.Project.LockUpdates())
            {
              this.Project.Images.RemoveRange(images);

              if (targetIndex > this.Project.Images.Count - 1)
              {
                this.Project.Images.AddRange(images);
              }
              else
              {
                this.Project.Images.InsertRange(targetIndex, images);
              }
            }
          }
        }
      }

      this.IsDragging = false;
    }

    /// <summary>
    /// Frees the cached GDI objects and unsubscribes the selection handlers that the Project setter
    /// added.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        ISpriterApplication application;

        this.DisposeGraphics();

        application = (ISpriterApplication)ServiceManager.Current.Application;

        if (application != null)
        {
          application.SelectedImages.CollectionChanged -= this.SelectedImagesCollectionChangedHandler;
          application.SelectedEffects.CollectionChanged -= this.SelectedEffectsCollectionChangedHandler;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Image bounds are converted to control coordinates through GetOffsetRectangle, so outlines
    /// follow zoom and scroll.
    /// </summary>
    protected virtual void DrawHighlight(Graphics g, Pen pen, SpriteImage image)
    {
      g.DrawRectangle(pen, this.GetAdjusted(image).ToRectangle());
    }

    protected virtual void DrawSolidHighlight(Graphics g, Brush brush, SpriteImage image)
    {
      g.FillRectangle(brush, this.GetAdjusted(image));
    }

    /// <summary>
    /// The four click raisers read their handlers from the Events list and do nothing when none are
    /// subscribed.
    /// </summary>
    protected virtual void OnEffectClick(EffectEventArgs e)
    {
      EventHandler<EffectEventArgs> handler;

      handler = (EventHandler<EffectEventArgs>)base.Events[_effectClickKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnEffectDblClick(EffectEventArgs e)
    {
      EventHandler<EffectEventArgs> handler;

      handler = (EventHandler<EffectEventArgs>)base.Events[_effectDoubleClickKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnImageClick(SpriteImageEventArgs e)
    {
      EventHandler<SpriteImageEventArgs> handler;

      handler = (EventHandler<SpriteImageEventArgs>)base.Events[_imageClickKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnImageDoubleClick(SpriteImageEventArgs e)
    {
      EventHandler<SpriteImageEventArgs> handler;

      handler = (EventHandler<SpriteImageEventArgs>)base.Events[_imageDoubleClickKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Repaints first so the insert marker moves or disappears.
    /// </summary>
    protected virtual void OnInsertAfterChanged(EventArgs e)
    {
      this.Invalidate();

      EventHandler handler = (EventHandler)base.Events[_insertAfterChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Clears InsertAfter on both start and end, so no stale marker remains. SizeAll shows while
    /// dragging.
    /// </summary>
    protected virtual void OnIsDraggingChanged(EventArgs e)
    {
      this.InsertAfter = null;
      this.Cursor = this.IsDragging ? Cursors.SizeAll : Cursors.Default;

      EventHandler handler = (EventHandler)base.Events[_isDraggingChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Effect images are temporary. They raise the effect event with their owning effect, and other
    /// images raise the image event.
    /// </summary>
    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);

      if (this.IsPointInImage(e.Location))
      {
        SpriteImage hitTest;

        hitTest = this.HitTest(this.PointToImage(e.Location));
        if (hitTest != null)
        {
          if (hitTest.IsTemporary)
          {
            this.OnEffectDblClick(new EffectEventArgs(hitTest.Effect));
          }
          else
          {
            this.OnImageDoubleClick(new SpriteImageEventArgs(hitTest));
          }
        }

      }
    }

    /// <summary>
    /// A press on an unselected image makes it the only selection. A press on an image that is
    /// already selected keeps the group, so the group can be dragged together.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (this.IsPointInImage(e.Location))
      {
        SpriteImage hitTest;

        hitTest = this.HitTest(this.PointToImage(e.Location));

        if (hitTest != null && !hitTest.IsTemporary)
        {
          if (!this.Application.SelectedImages.Contains(hitTest))
          {
            this.Application.SelectedImages.Clear();
            this.Application.SelectedImages.Add(hitTest);
          }
        }
      }
    }

    /// <summary>
    /// Drops the hover, so no stale outline stays and a later mouse up is not taken as a click on
    /// it.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      if (_highlightImage != null)
      {
        _highlightImage = null;

        this.Invalidate();
      }
    }

    /// <summary>
    /// Hover tracking pauses while dragging, so _highlightImage stays on the image hovered when the
    /// drag began. It repaints only when the hovered image changes.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (!this.DesignMode && ServiceManager.Current is not null && !this.IsDragging)
      {
        SpriteImage hitTest;

        hitTest = this.IsPointInImage(e.Location) ? this.HitTest(this.PointToImage(e.Location)) : null;

        if (_highlightImage != hitTest)
        {
          _highlightImage = hitTest;

          this.Invalidate();
        }
      }

      if (this.IsDragging)
      {
        this.ProcessDrag(e);
      }
    }

    /// <summary>
    /// A non-empty rubber band is dismissed; OnSelectionRegionChanged has already selected its
    /// images. Otherwise the release counts as a click on the hovered image. Effect selection is
    /// always cleared. Empty space clears the images. Without exactly Ctrl held, the clicked image
    /// becomes the only selection. With Ctrl, it is toggled, so Ctrl-clicking a selected image
    /// removes it. Ctrl+Shift does not match Keys.Control.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      if (!this.DesignMode && ServiceManager.Current is not null)
      {
        RectangleF selectionRegion;

        selectionRegion = this.SelectionRegion;

        if (!selectionRegion.IsEmpty)
        {
          this.SelectNone();
        }
        else
        {
          ISpriterApplication application;

          application = (ISpriterApplication)ServiceManager.Current.Application;

          application.SelectedEffects.Clear();

          if (_highlightImage is null)
          {
            application.SelectedImages.Clear();
          }
          else if (!_highlightImage.IsTemporary)
          {
            if (ModifierKeys != Keys.Control)
            {
              application.SelectedImages.Clear();
            }

            if (!application.SelectedImages.Contains(_highlightImage))
            {
              application.SelectedImages.Add(_highlightImage);
            }
            else
            {
              application.SelectedImages.Remove(_highlightImage);
            }

            this.OnImageClick(new SpriteImageEventArgs(_highlightImage));
          }
          else if (_highlightImage.Effect != null)
          {
            application.SelectedEffects.Add(_highlightImage.Effect);
            this.OnEffectClick(new EffectEventArgs(_highlightImage.Effect));
          }
        }
      }

      // Reordering runs after the click logic above.
      if (this.IsDragging)
      {
        this.CompleteDrag();
      }
    }

    /// <summary>
    /// Uses nearest-neighbour while zooming. Each wheel event restarts the 1000 ms timer, so
    /// interpolation is restored one second after the last wheel step.
    /// </summary>
    protected override void OnMouseWheel(MouseEventArgs e)
    {
      this.timer1.Stop();

      this.InterpolationMode = InterpolationMode.NearestNeighbor;

      base.OnMouseWheel(e);

      this.timer1.Start();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // Adornments need a project, because every paint helper reads it.
      if (this.Project != null)
      {
        this.PaintAdornments(e);
      }
    }

    /// <summary>
    /// Starts a drag instead of a rubber band when the press lands inside any selected image and
    /// the project does not sort its images. Cancelling tells the base control not to begin the
    /// region.
    /// </summary>
    protected override void OnSelecting(ImageBoxCancelEventArgs e)
    {
      Point location;

      location = this.PointToImage(e.Location);

      this.IsDragging = this.Application.SelectedImages.Any(i => i.Bounds.Contains(location)) && !this.Project.SpriteOptions.SortImages;
      e.Cancel = this.IsDragging;

      base.OnSelecting(e);
    }

    /// <summary>
    /// Gathers non-temporary images that intersect the region and raises ImageClick for each one.
    /// SequenceEqual is order-sensitive, so the application selection is replaced only when content
    /// or order differs, which avoids change notifications while the band moves over the same
    /// images.
    /// </summary>
    protected override void OnSelectionRegionChanged(EventArgs e)
    {
      RectangleF region;

      base.OnSelectionRegionChanged(e);

      region = this.SelectionRegion;

      if (!region.IsEmpty)
      {
        ISpriterApplication application;
        SpriteImageCollection selection;

        application = this.Application;
        selection = new SpriteImageCollection();

        foreach (SpriteImage item in from imageRecord in application.Project.AllImages
                                     where !imageRecord.IsTemporary && this.SelectionRegion.IntersectsWith(imageRecord.Bounds) && !selection.Contains(imageRecord)
                                     select imageRecord)
        {
          selection.Add(item);
          this.OnImageClick(new SpriteImageEventArgs(item));
        }

        if (!application.SelectedImages.SequenceEqual(selection))
        {
          application.SelectedImages.Clear();
          application.SelectedImages.AddRange(selection);
        }
      }
    }

    protected virtual void OnShowIndexesChanged(EventArgs e)
    {
      this.Invalidate();
      EventHandler handler = (EventHandler)base.Events[_showIndexesChangedKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnShowNamesChanged(EventArgs e)
    {
      this.Invalidate();
      EventHandler handler = (EventHandler)base.Events[_showNamesChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// The Pan tool uses Both; other tools pan with Middle. Only the Select tool allows rectangle
    /// selection.
    /// </summary>
    protected virtual void OnToolChanged(EventArgs e)
    {
      this.PanMode = this.Tool == SpriteImageBoxTool.Pan ? ImageBoxPanMode.Both : ImageBoxPanMode.Middle;
      this.SelectionMode = this.Tool == SpriteImageBoxTool.Select ? ImageBoxSelectionMode.Rectangle : ImageBoxSelectionMode.None;

      EventHandler handler = (EventHandler)base.Events[_toolChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Later draws cover earlier ones: effect fills, then labels, selection outlines, the hover
    /// outline and, last, the insert marker.
    /// </summary>
    protected virtual void PaintAdornments(PaintEventArgs e)
    {
      this.PaintSelectedEffects(e);
      this.PaintImageLabels(e);
      this.PaintSelectedImages(e);

      if (_highlightImage is not null)
      {
        using (Pen pen = new Pen(_highlightColor, _penWidth))
        {
          this.DrawHighlight(e.Graphics, pen, _highlightImage);
        }
      }

      if (this.InsertAfter is not null)
      {
        Point start;
        Size arrowSize;
        Point end;
        int gap;
        BoxPadding padding;

        arrowSize = new Size(3, 3);
        padding = this.Project.SpriteOptions.Padding;
        gap = padding.Horizontal;
        // A Horizontal padding of 0 gives a 2 pixel gap; 8 gives 4, so the marker sits left of the
        // target inside the padding.
        gap = gap == 0 ? 2 : gap / 2;

        start = this.GetOffsetPoint(this.InsertAfter.Bounds.Left - gap, this.InsertAfter.Bounds.Top);
        end = this.GetOffsetPoint(this.InsertAfter.Bounds.Left - gap, this.InsertAfter.Bounds.Bottom);

        using (Pen pen = new Pen(Color.Red))
        {
          e.Graphics.DrawLine(pen, start, end);
        }

        ShapePaint.DrawArrowHead(e.Graphics, start, arrowSize, Color.Red, Direction.Up);
        ShapePaint.DrawArrowHead(e.Graphics, end, arrowSize, Color.Red, Direction.Down);
      }
    }

    /// <summary>
    /// A label box is drawn at the top-left corner, inset 2 pixels and clipped to the image minus
    /// 4. For an on-screen image 40x20 with text measuring 60x12, the text box is min(60,36)=36
    /// wide and 12 high, and its background is 40x16.
    /// </summary>
    protected virtual void PaintImageAdornments(PaintEventArgs e, SpriteImage image, int index)
    {
      bool showIndexes;

      showIndexes = this.ShowIndexes;

      if (showIndexes || this.ShowNames || image.IsLocked)
      {
        const TextFormatFlags textFormatFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine;

        Rectangle offsetImageRect;
        string label;
        Size textSize;
        Rectangle textRectangle;

        offsetImageRect = this.GetOffsetRectangle(image.Bounds);
        label = this.GetImageLabel(image, index);

        if (!string.IsNullOrEmpty(label))
        {
          textSize = TextRenderer.MeasureText(label, _sronglineFont, offsetImageRect.Size, textFormatFlags);

          textRectangle = new Rectangle(offsetImageRect.Left + 2, offsetImageRect.Top + 2, Math.Min(textSize.Width, offsetImageRect.Width - 4), Math.Min(textSize.Height, offsetImageRect.Height - 4));

          e.Graphics.FillRectangle(_solidBrush, offsetImageRect.Left, offsetImageRect.Top, textRectangle.Width + 4, textRectangle.Height + 4);

          TextRenderer.DrawText(e.Graphics, label, _sronglineFont, textRectangle, Color.White, textFormatFlags);
        }
        else
        {
          // With no label, a zero-width box at the left edge lets the lock badge start at the
          // image's corner.
          textRectangle = new Rectangle(offsetImageRect.Left, offsetImageRect.Top, 0, Math.Min(_lockImage.Height, offsetImageRect.Height - 4));
        }

        if (image.IsLocked)
        {
          // The badge's background continues the label strip to its right.
          e.Graphics.FillRectangle(_solidBrush, textRectangle.Right, offsetImageRect.Top, _lockImage.Width + 2, textRectangle.Height + 4);

          e.Graphics.DrawImage(_lockImage, textRectangle.Right + 1, textRectangle.Top + (textRectangle.Height - _lockImage.Height) / 2);
        }
      }
    }

    /// <summary>
    /// Each selected effect found in the project fills its effect images with its swatch colour at
    /// alpha 128, about half opacity. Effects not in the project are skipped.
    /// </summary>
    protected virtual void PaintSelectedEffects(PaintEventArgs e)
    {
      foreach (Effect effect in this.Application.SelectedEffects)
      {
        int index;

        index = this.Project.Effects.IndexOf(effect);
        if (index != -1)
        {
          int colorIndex;

          colorIndex = this._colors.GetColorIndex(index);

          using (SolidBrush brush = new SolidBrush(Color.FromArgb(128, this._colors[colorIndex])))
          {
            foreach (SpriteImage image in this.Project.Effects.EffectImages.Where(i => i.Effect == effect))
            {
              this.DrawSolidHighlight(e.Graphics, brush, image);
            }
          }
        }
      }
    }

    /// <summary>
    /// Selected images are outlined only when included. Effect images derived from the same file
    /// name are also outlined when IncludeDerivedImages is set.
    /// </summary>
    protected virtual void PaintSelectedImages(PaintEventArgs e)
    {
      using (Pen pen = new Pen(_selectionColor, _penWidth))
      {
        foreach (SpriteImage image in this.Application.SelectedImages)
        {
          if (image.IsIncluded)
          {
            this.DrawHighlight(e.Graphics, pen, image);
          }

          if (image.IncludeDerivedImages)
          {
            foreach (SpriteImage drvImage in this.Project.Effects.EffectImages.Where(i => i.FileName == image.FileName))
            {
              this.DrawHighlight(e.Graphics, pen, drvImage);
            }
          }
        }
      }
    }

    /// <summary>
    /// Hit-tests padded bounds, so the gaps between images still choose a target. Moving over
    /// nothing keeps the previous InsertAfter.
    /// </summary>
    protected virtual void ProcessDrag(MouseEventArgs e)
    {
      Point location;
      SpriteImage image;

      location = this.PointToImage(e.Location, true);
      image = this.Project.Images.FirstOrDefault(f => this.Project.GetPaddedBounds(f).Contains(location));

      if (image is not null)
      {
        this.InsertAfter = image;
      }
    }

    /// <summary>
    /// The selection handlers recompute the padding format and repaint.
    /// </summary>
    protected virtual void SelectedEffectsCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<Effect> e)
    {
      this.UpdatePaddingFormat();
      this.Invalidate();
    }

    protected virtual void SelectedImagesCollectionChangedHandler(object sender, ObservableCollectionChangedEventArgs<SpriteImage> e)
    {
      this.UpdatePaddingFormat();
      this.Invalidate();
    }

    /// <summary>
    /// Null-conditional calls let InitializeGraphics call this before anything has been created.
    /// </summary>
    private void DisposeGraphics()
    {
      _colors?.Dispose();
      _sronglineFont?.Dispose();
      _solidBrush?.Dispose();
      _lockImage?.Dispose();
    }

    private void InitializeGraphics()
    {
      this.DisposeGraphics();
      _colors = new ColorSwatchCollection(ColorSwatchCollection.Standard);
      _sronglineFont = new Font(this.Font.FontFamily, 7);
      _lockImage = this.CreateLockImage(this.SelectionColor, Color.White);
      _solidBrush = new SolidBrush(this.SelectionColor);
    }

    /// <summary>
    /// Fills the background, draws the shackle with lines in rows 1 to 3 and fills the body over
    /// rows 4 to 7.
    /// </summary>
    private Image CreateLockImage(Color backgroundColor, Color lockColor)
    {
      Bitmap bitmap;

      bitmap = new Bitmap(8, 8, PixelFormat.Format32bppArgb);

      using (Graphics g = Graphics.FromImage(bitmap))
      {
        using (Pen lockPen = new Pen(lockColor))
        {
          g.Clear(backgroundColor);

          g.DrawLine(lockPen, 3, 1, 4, 1);
          g.DrawLine(lockPen, 2, 2, 2, 3);
          g.DrawLine(lockPen, 5, 2, 5, 3);
        }

        using (SolidBrush lockBrush = new SolidBrush(lockColor))
        {
          g.FillRectangle(lockBrush, 1, 4, 6, 4);
        }
      }

      return bitmap;
    }

    /// <summary>
    /// The index is zero-based and displayed as index + 1. A space separates the number and the
    /// name only when both are shown.
    /// </summary>
    private string GetImageLabel(SpriteImage image, int index)
    {
      StringBuilder builder;

      builder = StringBuilderCache.Acquire(16);

      if (this.ShowIndexes)
      {
        builder.AppendFormat(this.PaddingFormat, (index + 1).ToString());
      }

      if (this.ShowNames)
      {
        if (this.ShowIndexes)
        {
          builder.Append(' ');
        }

        builder.Append(this.Project.GetClassName(image));
      }

      return StringBuilderCache.ToStringAndRelease(builder);
    }

    /// <summary>
    /// The timer's 1000 ms interval sets the delay before interpolation is restored after a wheel
    /// zoom.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      // 
      // timer1
      // 
      this.timer1.Interval = 1000;
      this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
      // 
      // SpriteImageBox
      // 
      this.BackColor = System.Drawing.SystemColors.InactiveCaption;
      this.GridDisplayMode = ImageBoxGridDisplayMode.Image;
      this.ImageBorderStyle = ImageBoxBorderStyle.FixedSingleGlowShadow;

      this.ResumeLayout(false);
    }

    private RectangleF GetAdjusted(SpriteImage e) => this.GetOffsetRectangle(e.Bounds);

    /// <summary>
    /// The counter advances only for included images, so numbering follows their order in AllImages
    /// and skips excluded ones.
    /// </summary>
    private void PaintImageLabels(PaintEventArgs e)
    {
      int index;

      index = 0;

      foreach (SpriteImage image in this.Project.AllImages.Where(i => i.IsIncluded))
      {
        this.PaintImageAdornments(e, image, index);
        index++;
      }
    }

    /// <summary>
    /// The run of zeros matches the digit count of the image total, with at least two. For 150
    /// images, "150" has length 3, giving 0:000\. and for 7 images, two zeros.
    /// </summary>
    private void UpdatePaddingFormat()
    {
      SpriterProject project;

      project = this.Project;
      int digitCount = project != null ? Math.Max(2, project.AllImages.Count().ToString(CultureInfo.InvariantCulture).Length) : 2;

      this.PaddingFormat = "0:" + new string('0', digitCount) + @"\.";
    }

    /// <summary>
    /// Stops first so the tick fires once per wheel burst, then restores the interpolation mode
    /// from the settings.
    /// </summary>
    private void timer1_Tick(object sender, EventArgs e)
    {
      this.timer1.Stop();

      this.InterpolationMode = ((SpriterAppSettings)ServiceManager.Current.Settings).InterpolationMode;
    }

    #endregion
  }
}
