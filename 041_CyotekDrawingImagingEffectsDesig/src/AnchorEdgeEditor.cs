/*
 * Provides a 3x3 grid of push buttons for choosing an anchor edge with the mouse, optionally
 * mirrored into a linked AnchorEdgeComboBox. OnResize lays out one rectangle per cell in _regions,
 * and HitTest and OnPaint both read those rectangles. Mouse down and move events track the hot
 * cell and the pressed state. Mouse up commits the hot cell as AnchorEdge, which repaints, updates
 * the linked combo box and raises AnchorEdgeChanged. Neighbouring cells show arrows pointing away
 * from the selected cell.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Cyotek.Windows.Forms;

#endregion

// ReSharper disable once CheckNamespace
namespace Cyotek.Drawing.Imaging.Effects.Design
{
  [DefaultProperty(nameof(AnchorEdge))]
  [DefaultEvent(nameof(AnchorEdgeChanged))]
  public class AnchorEdgeEditor : Control
  {
    #region Private Fields

    /// <summary>
    /// One bounding rectangle per non-None edge. Entries start as Rectangle.Empty, which contains
    /// no points, until the first resize lays out the grid.
    /// </summary>
    private readonly IDictionary<AnchorEdge, Rectangle> _regions;

    private AnchorEdge _anchorEdge;

    /// <summary>
    /// Edge currently under the pointer, or None when the pointer is outside every cell or has left
    /// the control.
    /// </summary>
    private AnchorEdge _hotAnchorEdge;

    /// <summary>
    /// True while the left button is held, as seen by the last mouse down or move event.
    /// </summary>
    private bool _isMouseDown;

    private Image _selectedAnchorImage;

    private ToolTip _toolTip;

    #endregion

    #region Private Constant Fields

    private static readonly object _eventAnchorEdgeChanged = new object();

    #endregion

    #region Constructors

    public AnchorEdgeEditor()
    {
      _regions = new Dictionary<AnchorEdge, Rectangle>();
      _selectedAnchorImage = ResourceHelpers.SelectedAnchorEdge;
      _toolTip = new ToolTip();

      foreach (var value in Enum.GetValues(typeof(AnchorEdge)))
      {
        if ((AnchorEdge)value != AnchorEdge.None)
        {
          _regions.Add((AnchorEdge)value, Rectangle.Empty);
        }
      }

      // Double-buffered user painting that redraws on resize. The control is not selectable, so
      // clicks do not take focus away from other inputs.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
      this.SetStyle(ControlStyles.Selectable, false);
      this.TabStop = false;

      this.AnchorEdge = AnchorEdge.TopLeft;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler AnchorEdgeChanged
    {
      add
      {
        this.Events.AddHandler(_eventAnchorEdgeChanged, value);
      }
      remove
      {
        this.Events.RemoveHandler(_eventAnchorEdgeChanged, value);
      }
    }

    #endregion

    #region Properties

    [DefaultValue(AnchorEdge.TopLeft)]
    [Category("Appearance")]
    public AnchorEdge AnchorEdge
    {
      get
      {
        return _anchorEdge;
      }
      set
      {
        // Setting an equal value does nothing, which stops the exchange with a linked combo box
        // after one pass.
        if (_anchorEdge != value)
        {
          _anchorEdge = value;
          this.OnAnchorEdgeChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        base.Font = value;
      }
    }

    [DefaultValue(typeof(AnchorEdgeComboBox), null)]
    public AnchorEdgeComboBox LinkedEditor { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new int TabIndex
    {
      get
      {
        return base.TabIndex;
      }
      set
      {
        base.TabIndex = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool TabStop
    {
      get
      {
        return base.TabStop;
      }
      set
      {
        base.TabStop = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
      get
      {
        return base.Text;
      }
      set
      {
        base.Text = value;
      }
    }

    #endregion

    /// <summary>
    /// Returns the first cell whose rectangle contains the point, or None for padding, gaps or an
    /// unlaid grid.
    /// </summary>
    public AnchorEdge HitTest(Point point)
    {
      var hit = AnchorEdge.None;

      foreach (var pair in _regions)
      {
        if (pair.Value.Contains(point))
        {
          hit = pair.Key;
          break;
        }
      }

      return hit;
    }

    #region Protected Members

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (_toolTip != null)
        {
          _toolTip.Dispose();
          _toolTip = null;
        }

        if (_selectedAnchorImage != null)
        {
          _selectedAnchorImage.Dispose();
          _selectedAnchorImage = null;
        }
      }

      base.Dispose(disposing);
    }

    protected virtual void OnAnchorEdgeChanged(EventArgs e)
    {
      this.Invalidate();

      // Skipped at design time so that changing a property in the designer does not also rewrite
      // the linked control.
      if (this.LinkedEditor != null && !this.IsDesignTime())
      {
        this.LinkedEditor.AnchorEdge = this.AnchorEdge;
      }

      EventHandler handler;

      handler = (EventHandler)this.Events[_eventAnchorEdgeChanged];

      handler?.Invoke(this, e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      this.OnMouseDownOrMove(e);
      base.OnMouseDown(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      // Clears the tooltip and the hover highlight so that no cell stays lit after the pointer
      // exits.
      _toolTip.RemoveAll();

      if (_hotAnchorEdge != AnchorEdge.None)
      {
        _hotAnchorEdge = AnchorEdge.None;
        this.Invalidate();
      }

      base.OnMouseLeave(e);
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      this.OnMouseDownOrMove(e);
      base.OnMouseMove(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // A selection is committed only on release, and only if the button was down and the pointer
      // ends over a cell. Releasing outside the grid changes nothing.
      if (_isMouseDown && _hotAnchorEdge != AnchorEdge.None)
      {
        this.AnchorEdge = _hotAnchorEdge;
      }

      _isMouseDown = false;
      base.OnMouseUp(e);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      var vector = this.AnchorEdge.GetVector();
      var width = this.ClientSize.Width;
      var height = this.ClientSize.Height;

      e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      e.Graphics.Clear(SystemColors.Control);

      // Pen width scales with control size: a 96x96 client gives (96+96)/2/64 = 1.5. The arrow cap
      // is capped at 4, so 96/32 = 3 here.
      using (var pen = new Pen(this.ForeColor, (width + height) / 2.0f / 64.0f))
      {
        pen.CustomEndCap = new AdjustableArrowCap(Math.Min(4.0f, width / 32.0f), Math.Min(4.0f, height / 32.0f));

        foreach (var pair in _regions)
        {
          var anchorEdge = pair.Key;
          var bounds = pair.Value;
          var anchorVector = anchorEdge.GetVector();
          // Offset from the selected cell's vector to this cell's vector; arrows are drawn only
          // where it is at most 1 on each axis.
          var focusEdge = new Point(anchorVector.X - vector.X, anchorVector.Y - vector.Y);

          // The selected cell is always drawn pressed, or disabled, with the marker image centred
          // on it, and gets no arrow.
          if (anchorEdge == this.AnchorEdge)
          {
            ButtonRenderer.DrawButton(e.Graphics, bounds, this.Enabled ? PushButtonState.Pressed : PushButtonState.Disabled);

            if (_selectedAnchorImage != null)
            {
              e.Graphics.DrawImageCentered(_selectedAnchorImage, bounds.Location, bounds.Size);
            }
          }
          else
          {
            PushButtonState state;

            if (!this.Enabled)
            {
              state = PushButtonState.Disabled;
            }
            else if (anchorEdge == _hotAnchorEdge && _isMouseDown)
            {
              state = PushButtonState.Pressed;
            }
            else if (anchorEdge == _hotAnchorEdge)
            {
              state = PushButtonState.Hot;
            }
            else
            {
              state = PushButtonState.Normal;
            }

            ButtonRenderer.DrawButton(e.Graphics, bounds, state);

            // With no selected edge there is nothing for the arrows to point away from.
            if (this.AnchorEdge != AnchorEdge.None)
            {
              if (focusEdge.X <= 1 && focusEdge.X >= -1 && focusEdge.Y <= 1 && focusEdge.Y >= -1)
              {
                var center = bounds.Center();
                var distance = Math.Sqrt(focusEdge.X * focusEdge.X + focusEdge.Y * focusEdge.Y);
                var cosTheta = focusEdge.X / distance;
                var sinTheta = focusEdge.Y / distance;
                // Starts a quarter cell back from the centre against the offset and runs half a
                // cell along it. For an offset of (1,0) in a 30-pixel cell centred at x=15, the
                // line runs from x=8 to x=23. Diagonal offsets divide by sqrt(2), so those arrows
                // are shorter on each axis.
                var start = new Point(center.X - bounds.Width / 4 * focusEdge.X, center.Y - bounds.Height / 4 * focusEdge.Y);
                var end = new Point(start.X + (int)(bounds.Width / 2.0 * cosTheta), start.Y + (int)(bounds.Height / 2.0 * sinTheta));
                var oldMode = e.Graphics.PixelOffsetMode;

                // Half-pixel offset is set only for the arrow and then restored, leaving the
                // button rendering unaffected.
                e.Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                e.Graphics.DrawLine(pen, start, end);
                e.Graphics.PixelOffsetMode = oldMode;
              }
            }
          }
        }
      }

      base.OnPaint(e);
    }

    /// <summary>
    /// Rebuilds all nine cell rectangles on every size change; HitTest and OnPaint rely on them
    /// being current.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
      _regions[AnchorEdge.TopLeft] = this.GetRegionBounds(0, 0);
      _regions[AnchorEdge.Top] = this.GetRegionBounds(1, 0);
      _regions[AnchorEdge.TopRight] = this.GetRegionBounds(2, 0);
      _regions[AnchorEdge.Left] = this.GetRegionBounds(0, 1);
      _regions[AnchorEdge.Middle] = this.GetRegionBounds(1, 1);
      _regions[AnchorEdge.Right] = this.GetRegionBounds(2, 1);
      _regions[AnchorEdge.BottomLeft] = this.GetRegionBounds(0, 2);
      _regions[AnchorEdge.Bottom] = this.GetRegionBounds(1, 2);
      _regions[AnchorEdge.BottomRight] = this.GetRegionBounds(2, 2);

      base.OnResize(e);
    }

    #endregion

    #region Private Members

    private Rectangle GetRegionBounds(int x, int y)
    {
      int regionWidth, regionHeight;
      int left, top, width, height;

      // Each cell gets a third of the client area minus padding, rounded to the nearest pixel. A
      // width of 100 with 4 pixels of horizontal padding gives 96/3 = 32, so the cells start at
      // Left, Left+32 and Left+64. A width of 101 with no padding rounds 33.67 up to 34, so the
      // grid spans 102 pixels.
      regionWidth = (int)Math.Round((this.ClientSize.Width - this.Padding.Horizontal) / 3.0f, MidpointRounding.ToEven);
      regionHeight = (int)Math.Round((this.ClientSize.Height - this.Padding.Vertical) / 3.0f, MidpointRounding.ToEven);

      left = this.Padding.Left + (regionWidth * x);
      top = this.Padding.Top + (regionHeight * y);
      width = regionWidth;
      height = regionHeight;

      return new Rectangle(left, top, width, height);
    }

    private void OnMouseDownOrMove(MouseEventArgs e)
    {
      var hit = this.HitTest(e.Location);

      // Repaints and refreshes the tooltip only when the hot cell or the button state changes, so
      // moving inside one cell does not flicker.
      if (hit != _hotAnchorEdge || _isMouseDown != (e.Button == MouseButtons.Left))
      {
        _toolTip.SetToolTip(this, hit.GetEnumDescription());
        _hotAnchorEdge = hit;
        this.Invalidate();
      }

      // Any button other than left, or none, counts as not pressed. Dragging off a cell with the
      // left button held keeps it pressed, so a different cell is committed on release.
      if (_isMouseDown != (e.Button == MouseButtons.Left))
      {
        _isMouseDown = e.Button == MouseButtons.Left;
        this.Invalidate();
      }
    }

    #endregion
  }
}
