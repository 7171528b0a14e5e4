/*
 * Draws an animation's frames as a grid of cached thumbnails and keeps a focused frame plus an
 * ordered list of selected frames. Setting Animation subscribes to the animation's
 * PropertyChanged, resets the selection to the first frame and calls UpdateReel, which drops
 * cached thumbnails, recomputes the scroll height, repaints and raises ReelSizeChanged when the
 * frame count changes. Layout comes from CellSize, GetColumns and GetCellBounds, which painting,
 * hit testing, keyboard moves and scrolling into view all share. Mouse and key input reach
 * SelectFrame or the SelectedFrame setter, and both end in SetSelectedFrame, which scrolls the
 * frame into view and raises SelectedFrameChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// The frame strip of an animation: a scrolling, wrapping list of frame thumbnails with a focused
  /// frame and, with <see cref="MultiSelect"/>, more selected frames (Ctrl/Shift click).
  /// </summary>
  public class ImageReel : ScrollableControl
  {
    #region Constants

    /// <summary>
    /// Space on each side of the thumbnail box; with ItemSize 20 a cell is 80 + 12 = 92 pixels
    /// wide.
    /// </summary>
    private const int _cellPadding = 6;

    #endregion

    #region Fields

    /// <summary>
    /// Thumbnails are made lazily when painted and all disposed by every UpdateReel, so a change to
    /// settings or frames rebuilds them.
    /// </summary>
    private readonly ImageCache<IAnimationFrame> _images;

    /// <summary>
    /// Order matters: when the focused frame is removed or Ctrl-deselected, the last entry here
    /// becomes the focused frame.
    /// </summary>
    private readonly List<IAnimationFrame> _selectedFrames;

    private IAnimation _animation;

    private Color _currentSelectionColor;

    /// <summary>
    /// The count last reported, so ReelSizeChanged is raised only when the number of frames
    /// changes.
    /// </summary>
    private int _frameCount;

    private InterpolationMode _interpolationMode;

    private int _itemSize;

    private bool _scaleThumbnails;

    private IAnimationFrame _selectedFrame;

    private Color _selectionColor;

    private bool _showFinalFrames;

    private bool _showFrameLabels;

    private bool _showTransparency;

    #endregion

    #region Constructors

    public ImageReel()
    {
      // All drawing happens in OnPaint; ResizeRedraw is needed because the column count depends on
      // the width, and Selectable lets the reel take focus for keyboard navigation.
      this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.UserPaint, true);
      this.AutoScroll = true;
      this.BackColor = SystemColors.AppWorkspace;
      _images = new ImageCache<IAnimationFrame>();
      _selectedFrames = new List<IAnimationFrame>();
      _itemSize = 20;
      _scaleThumbnails = true;
      _showFrameLabels = true;
      _showTransparency = true;
      _selectionColor = Color.CornflowerBlue;
      _currentSelectionColor = Color.Crimson;
      _interpolationMode = InterpolationMode.Default;
    }

    #endregion

    #region Events

    public event EventHandler<AnimationFrameMouseEventArgs> FrameContextClick;

    public event EventHandler ItemSizeChanged;

    public event EventHandler ReelSizeChanged;

    public event EventHandler SelectedFrameChanged;

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimation Animation
    {
      get { return _animation; }
      set
      {
        if (_animation != value)
        {
          if (_animation != null)
          {
            // Detaches from the previous animation; Dispose relies on this by setting Animation to
            // null.
            _animation.PropertyChanged -= this.AnimationPropertyChanged;
          }

          _animation = value;

          if (_animation != null)
          {
            _animation.PropertyChanged += this.AnimationPropertyChanged;
          }

          _selectedFrames.Clear();
          // The SelectedFrame setter raises SelectedFrameChanged here, before UpdateReel
          // recomputes the scroll size.
          this.SelectedFrame = _animation != null && _animation.Frames.Count != 0 ? _animation.Frames[0] : null;
          this.UpdateReel();
        }
      }
    }

    /// <summary>
    /// The thumbnail size: the longer side of a thumbnail is four times this many pixels (10 to 100).
    /// </summary>
    [DefaultValue(20)]
    public int ItemSize
    {
      get { return _itemSize; }
      set
      {
        // Clamped before comparing, so 5 becomes 10 and 250 becomes 100, and no event is raised
        // when the clamped value is unchanged.
        value = Math.Max(10, Math.Min(100, value));

        if (_itemSize != value)
        {
          _itemSize = value;
          this.UpdateReel();
          this.ItemSizeChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    public bool MultiSelect { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IAnimationFrame SelectedFrame
    {
      get { return _selectedFrame; }
      set
      {
        // Assigning replaces the whole selection with this one frame, and null empties it.
        _selectedFrames.Clear();

        if (value != null)
        {
          _selectedFrames.Add(value);
        }

        this.SetSelectedFrame(value);
      }
    }

    /// <summary>
    /// The selected frames, in the order they were selected.
    /// </summary>
    [Browsable(false)]
    public IList<IAnimationFrame> SelectedFrames => _selectedFrames.AsReadOnly();

    private Size CellSize
    {
      // With ItemSize 20, labels shown and a font height of 15, a cell is 92 by 107 pixels.
      get { return new Size(_itemSize * 4 + _cellPadding * 2, _itemSize * 4 + _cellPadding * 2 + (_showFrameLabels ? this.Font.Height : 0)); }
    }

    #endregion

    #region Methods

    public void CopySettingsFrom(IGifAnimatorSettings settings)
    {
      _scaleThumbnails = settings.ScaleThumbnails;
      _showFinalFrames = settings.ShowFinalFrames;
      _showFrameLabels = settings.ShowFrameLabels;
      _showTransparency = settings.ShowTransparency;
      _selectionColor = settings.SelectionColor;
      _currentSelectionColor = settings.CurrentSelectionColor;
      _interpolationMode = settings.InterpolationMode;
      // The ItemSize setter only rebuilds when the size changes, so the explicit UpdateReel below
      // makes the other settings take effect, such as ShowFinalFrames, which changes which image a
      // thumbnail holds.
      this.ItemSize = settings.ImageReelPreviewSize;
      this.UpdateReel();
    }

    /// <summary>
    /// The frame whose cell holds the point (in client coordinates), or <c>null</c>.
    /// </summary>
    public IAnimationFrame HitTest(Point location)
    {
      IAnimationFrame result;

      result = null;

      if (_animation != null)
      {
        // Cells do not overlap, so the loop stops at the single match; GetCellBounds already
        // includes the scroll offset, so the point is compared in client coordinates.
        for (int i = 0; i < _animation.Frames.Count && result == null; i++)
        {
          if (this.GetCellBounds(i).Contains(location))
          {
            result = _animation.Frames[i];
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Makes the given frames the selection; the focused frame stays focused if it is among them.
    /// </summary>
    public void SelectFrames(IEnumerable<IAnimationFrame> frames)
    {
      _selectedFrames.Clear();
      _selectedFrames.AddRange(frames);

      this.SetSelectedFrame(_selectedFrames.Contains(_selectedFrame) ? _selectedFrame : _selectedFrames.Count != 0 ? _selectedFrames[0] : null);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        this.Animation = null;
        _images.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override bool IsInputKey(Keys keyData)
    {
      // Masking with KeyCode lets arrows, Home and End count even with modifiers held; returning
      // true sends them to OnKeyDown instead of letting them move focus to another control.
      return (keyData & Keys.KeyCode) is Keys.Left or Keys.Right or Keys.Up or Keys.Down or Keys.Home or Keys.End || base.IsInputKey(keyData);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      base.OnKeyDown(e);

      if (_animation != null && _animation.Frames.Count != 0)
      {
        int index;
        int columns;

        // With no focused frame the index is -1, so Right goes to frame 0 and Left clamps to 0.
        index = _selectedFrame != null ? _animation.Frames.IndexOf(_selectedFrame) : -1;
        columns = this.GetColumns();

        switch (e.KeyCode)
        {
          case Keys.Left: index--; break;
          case Keys.Right: index++; break;
          // Up and Down move one row: with 5 columns, index 7 goes to 2, and index 2 goes to -3,
          // which is clamped to 0.
          case Keys.Up: index -= columns; break;
          case Keys.Down: index += columns; break;
          case Keys.Home: index = 0; break;
          case Keys.End: index = _animation.Frames.Count - 1; break;
          default: return;
        }

        // Keyboard moves always collapse the selection to the single frame reached.
        this.SelectedFrame = _animation.Frames[Math.Max(0, Math.Min(_animation.Frames.Count - 1, index))];
        e.Handled = true;
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      IAnimationFrame frame;

      base.OnMouseDown(e);

      this.Focus();
      frame = this.HitTest(e.Location);

      // A right click on an unselected frame selects it alone, ignoring modifiers, so a context
      // menu acts on it; a right click on an already selected frame or on empty space leaves the
      // selection as it is.
      if (e.Button == MouseButtons.Left || (e.Button == MouseButtons.Right && frame != null && !_selectedFrames.Contains(frame)))
      {
        this.SelectFrame(frame, e.Button == MouseButtons.Left ? Control.ModifierKeys : Keys.None);
      }

      if (e.Button == MouseButtons.Right)
      {
        // Raised for every right click, with a null frame when the pointer is over no cell.
        this.FrameContextClick?.Invoke(this, new AnimationFrameMouseEventArgs(frame, e));
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (_animation != null)
      {
        for (int i = 0; i < _animation.Frames.Count; i++)
        {
          Rectangle bounds;

          bounds = this.GetCellBounds(i);

          // Only cells inside the clip rectangle are drawn, so thumbnails of frames never scrolled
          // into view are never created.
          if (bounds.IntersectsWith(e.ClipRectangle))
          {
            this.DrawCell(e.Graphics, _animation.Frames[i], i, bounds);
          }
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // A width change can change the column count and so the number of rows to scroll.
      this.UpdateScrollSize();
    }

    /// <summary>
    /// Called after the focused frame or the set of selected frames changes.
    /// </summary>
    protected virtual void OnSelectedFrameChanged(EventArgs e)
    {
      this.Invalidate();
      this.SelectedFrameChanged?.Invoke(this, e);
    }

    private void AnimationPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Drops selected frames the animation no longer holds; if the focused frame went too, focus
      // moves to the last remaining selected frame.
      _selectedFrames.RemoveAll(frame => !_animation.Frames.Contains(frame));

      if (_selectedFrame != null && !_animation.Frames.Contains(_selectedFrame))
      {
        this.SetSelectedFrame(_selectedFrames.Count != 0 ? _selectedFrames[_selectedFrames.Count - 1] : null);
      }

      this.UpdateReel();
    }

    private void DrawCell(Graphics g, IAnimationFrame frame, int index, Rectangle bounds)
    {
      Rectangle box;
      Image image;

      box = new Rectangle(bounds.X + _cellPadding, bounds.Y + _cellPadding, _itemSize * 4, _itemSize * 4);
      image = this.GetThumbnail(frame);

      if (image != null)
      {
        Size size;
        Rectangle imageBounds;

        // With scaling off, images smaller than the box keep their size and larger ones are still
        // shrunk; for an 80 by 80 box, a 200 by 100 image scales by 0.4 to 80 by 40 and is centred
        // 20 pixels down.
        size = _scaleThumbnails || image.Width > box.Width || image.Height > box.Height ? ImageReel.FitSize(image.Size, box.Size) : image.Size;
        imageBounds = new Rectangle(box.X + (box.Width - size.Width) / 2, box.Y + (box.Height - size.Height) / 2, size.Width, size.Height);

        if (_showTransparency)
        {
          // A checkerboard behind the image shows through its transparent pixels.
          using (Bitmap tile = ImageBox.CreateCheckerBoxTile(4, Color.Gainsboro, Color.White))
          {
            using (TextureBrush brush = new TextureBrush(tile))
            {
              g.FillRectangle(brush, imageBounds);
            }
          }
        }

        g.InterpolationMode = _interpolationMode;
        g.DrawImage(image, imageBounds);
      }

      if (_selectedFrames.Contains(frame))
      {
        // The focused frame gets the current selection colour and other selected frames the
        // selection colour, as a 3 pixel border inset by 2.
        using (Pen pen = new Pen(frame == _selectedFrame ? _currentSelectionColor : _selectionColor, 3))
        {
          g.DrawRectangle(pen, Rectangle.Inflate(bounds, -2, -2));
        }
      }

      if (_showFrameLabels)
      {
        // The label shows the one-based frame number and duration below the thumbnail box, cut
        // with an ellipsis if too wide.
        TextRenderer.DrawText(g, string.Format("{0}: {1} ms", index + 1, frame.Duration), this.Font, new Rectangle(bounds.X, box.Bottom + 2, bounds.Width, this.Font.Height), this.ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.EndEllipsis);
      }
    }

    private static Size FitSize(Size size, Size bounds)
    {
      float scale;

      // The smaller ratio keeps the aspect ratio, and it can enlarge small images; Max(1) keeps
      // thin images visible, so 1000 by 10 in 80 by 80 gives scale 0.08 and 80 by 1 rather than 80
      // by 0.
      scale = Math.Min((float)bounds.Width / size.Width, (float)bounds.Height / size.Height);

      return new Size(Math.Max(1, (int)(size.Width * scale)), Math.Max(1, (int)(size.Height * scale)));
    }

    private Rectangle GetCellBounds(int index)
    {
      Size cell;
      int columns;

      cell = this.CellSize;
      columns = this.GetColumns();

      // With 3 columns and 92 by 107 cells, index 7 is column 1, row 2, at 92, 214 plus
      // AutoScrollPosition, which is zero or negative when scrolled.
      return new Rectangle(this.AutoScrollPosition.X + (index % columns) * cell.Width, this.AutoScrollPosition.Y + (index / columns) * cell.Height, cell.Width, cell.Height);
    }

    private int GetColumns()
    {
      // At least one column, even when the reel is narrower than a cell.
      return Math.Max(1, this.ClientSize.Width / this.CellSize.Width);
    }

    private Image GetThumbnail(IAnimationFrame frame)
    {
      Image image;

      if (!_images.TryGetValue(frame, out image))
      {
        try
        {
          image = frame.GetImage(_showFinalFrames ? AnimationFrameImageType.Post : AnimationFrameImageType.Base, AnimationFrameImageFlags.Transparent);
        }
        catch (Exception)
        {
          // A frame whose image fails gets an error image, which is cached like any thumbnail, so
          // painting continues and the frame is not retried until the next UpdateReel.
          image = AnimationUtilities.CreateErrorImage(frame.Size);
        }

        if (image != null)
        {
          _images.Add(frame, image);
        }
      }

      return image;
    }

    private void SelectFrame(IAnimationFrame frame, Keys modifiers)
    {
      if (frame == null)
      {
        // A click on empty space with a modifier held keeps the selection.
        if (modifiers == Keys.None)
        {
          this.SelectedFrame = null;
        }
      }
      else if (this.MultiSelect && (modifiers & Keys.Control) != 0)
      {
        // Ctrl toggles the frame; focus goes to it if now selected, otherwise to the last selected
        // frame, or null if none remain.
        if (!_selectedFrames.Remove(frame))
        {
          _selectedFrames.Add(frame);
        }

        this.SetSelectedFrame(_selectedFrames.Contains(frame) ? frame : _selectedFrames.Count != 0 ? _selectedFrames[_selectedFrames.Count - 1] : null, true);
      }
      else if (this.MultiSelect && (modifiers & Keys.Shift) != 0 && _selectedFrame != null)
      {
        int start;
        int end;

        // Shift selects every frame between the focused frame and the clicked one inclusive, so
        // focus on index 2 and a click on index 5 select 2, 3, 4 and 5, and the clicked frame
        // becomes the new anchor.
        start = _animation.Frames.IndexOf(_selectedFrame);
        end = _animation.Frames.IndexOf(frame);
        _selectedFrames.Clear();

        for (int i = Math.Min(start, end); i <= Math.Max(start, end); i++)
        {
          _selectedFrames.Add(_animation.Frames[i]);
        }

        this.SetSelectedFrame(frame, true);
      }
      else
      {
        this.SelectedFrame = frame;
      }
    }

    private void SetSelectedFrame(IAnimationFrame frame)
    {
      this.SetSelectedFrame(frame, true);
    }

    private void SetSelectedFrame(IAnimationFrame frame, bool notify)
    {
      _selectedFrame = frame;

      if (frame != null && _animation != null)
      {
        Rectangle bounds;
        int index;

        index = _animation.Frames.IndexOf(frame);

        if (index != -1)
        {
          bounds = this.GetCellBounds(index);

          if (bounds.Top < 0 || bounds.Bottom > this.ClientSize.Height)
          {
            // AutoScrollPosition reads back negative offsets but is set with positive ones; when
            // scrolled 200 pixels, a cell at content Y 500 has Top 300, and 300 + 200 = 500 brings
            // it to the top.
            this.AutoScrollPosition = new Point(-this.AutoScrollPosition.X, bounds.Top - this.AutoScrollPosition.Y);
          }
        }
      }

      if (notify)
      {
        this.OnSelectedFrameChanged(EventArgs.Empty);
      }
    }

    private void UpdateReel()
    {
      int count;

      _images.Clear();
      this.UpdateScrollSize();
      this.Invalidate();

      count = _animation != null ? _animation.Frames.Count : 0;

      if (count != _frameCount)
      {
        _frameCount = count;
        this.ReelSizeChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    private void UpdateScrollSize()
    {
      int count;
      int rows;

      count = _animation != null ? _animation.Frames.Count : 0;
      // Rounds up, so 7 frames in 3 columns need 3 rows; the zero width leaves only vertical
      // scrolling.
      rows = (count + this.GetColumns() - 1) / this.GetColumns();
      this.AutoScrollMinSize = new Size(0, rows * this.CellSize.Height);
    }

    #endregion
  }
}
