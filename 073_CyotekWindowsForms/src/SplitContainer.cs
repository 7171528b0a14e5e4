using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Our own version of the <see cref="System.Windows.Forms.SplitContainer"/>.
  /// </summary>
  public class SplitContainer : System.Windows.Forms.SplitContainer
  {
    #region Constants

    private const int _defaultThumbHeight = 115;

    #endregion Constants

    #region Static Fields

    private static readonly object _collapsedKey;

    private static readonly object _expandedKey;

    private static readonly object _isCollapsedChanged;

    private static readonly object _thumbClick;

    #endregion Static Fields

    #region Fields

    private Color _hotColor;

    private bool _isCollapsed;

    private bool _isHot;

    private bool _isUpdating;

    private int _originalSplitterDistance;

    private ISplitterRenderer _renderer;

    private int _thumbHeight;

    private FixedPanel _togglePanel;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SplitContainer"/> class.
    /// </summary>
    public SplitContainer()
    {
      this.SplitterWidth = 8;
      this._togglePanel = FixedPanel.Panel1;
      this.ThumbHeight = _defaultThumbHeight;
      // Zero minimums let either panel shrink to nothing, which a collapse to distance 0 or to the
      // full client size needs.
      this.Panel1MinSize = 0;
      this.Panel2MinSize = 0;
      // The thumb is centred on the splitter, so the whole control is repainted whenever its size
      // changes.
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      // This blends the highlight colour with the window colour, using 70 as the blend amount, to
      // give the thumb's hover colour.
      this.HotColor = SystemColors.Highlight.BlendWith(SystemColors.Window, 70);

      // In the designer no renderer is attached and splitter moves are not tracked, so only the
      // base splitter is drawn and collapse state is not changed by dragging.
      if (!this.IsDesignTime())
      {
        this.Renderer = new DefaultSplitterRenderer();
        this.SplitterMoved += this.HandleOurSplitterMoved;
      }
    }

    #endregion Constructors

    #region Public Events

    /// <summary>
    /// Occurs when the splitter is collapsed.
    /// </summary>
    [Category("Action")]
    public event EventHandler Collapsed
    {
      add => this.Events.AddHandler(_collapsedKey, value);
      remove => this.Events.RemoveHandler(_collapsedKey, value);
    }

    /// <summary>
    /// Occurs when the splitter is expanded, or uncollapsed.
    /// </summary>
    [Category("Action")]
    public event EventHandler Expanded
    {
      add => this.Events.AddHandler(_expandedKey, value);
      remove => this.Events.RemoveHandler(_expandedKey, value);
    }

    /// <summary>
    /// Occurs when <see cref="IsCollapsed"/> has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler IsCollapsedChanged
    {
      add => this.Events.AddHandler(_isCollapsedChanged, value);
      remove => this.Events.RemoveHandler(_isCollapsedChanged, value);
    }

    /// <summary>
    /// Occurs when the thumb section of the container is clicked.
    /// </summary>
    [Category("Action")]
    public event EventHandler ThumbClick
    {
      add => this.Events.AddHandler(_thumbClick, value);
      remove => this.Events.RemoveHandler(_thumbClick, value);
    }

    #endregion Public Events

    #region Public Properties

    /// <summary>
    /// Gets or sets the color used when the thumb section is hovered over.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color HotColor
    {
      get => this._hotColor;
      set
      {
        if (this._hotColor != value)
        {
          this._hotColor = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the splitter is collapsed.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is collapsed; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    public bool IsCollapsed
    {
      get => this._isCollapsed;
      protected set
      {
        if (this._isCollapsed != value)
        {
          this._isCollapsed = value;
          // The collapsed panel is disabled, so its child controls cannot receive focus or input
          // while they cannot be seen.
          this.PanelControl.Enabled = !value;

          // IsCollapsedChanged is always raised before the more specific Collapsed or Expanded
          // event.
          this.OnIsCollapsedChanged(EventArgs.Empty);

          if (this._isCollapsed)
          {
            this.OnCollapsed(EventArgs.Empty);
          }
          else
          {
            this.OnExpanded(EventArgs.Empty);
          }
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the cursor his hovering over the thumb.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is hot; otherwise, <c>false</c>.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsHot
    {
      get => this._isHot;
      set
      {
        if (this._isHot != value)
        {
          this._isHot = value;
          // The hand cursor over the thumb shows that a click will toggle the panel rather than
          // start a drag.
          this.Cursor = value ? Cursors.Hand : Cursors.Default;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this control is updating its presentation.
    /// </summary>
    [Browsable(false)]
    public bool IsUpdating => this._isUpdating;

    /// <summary>
    /// Gets or sets the size for the panel when it is not collapsed.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int OriginalSplitterDistance
    {
      get => this._originalSplitterDistance;
      // No range check is done here; ExpandPanel later assigns this value to SplitterDistance and
      // ignores any exception that assignment throws.
      set => this._originalSplitterDistance = value;
    }

    /// <summary>
    /// Gets or sets the minimum size of the first panel.
    /// </summary>
    [DefaultValue(0)]
    public new int Panel1MinSize
    {
      get => base.Panel1MinSize;
      set => base.Panel1MinSize = value;
    }

    /// <summary>
    /// Gets or sets the minimum size of the second panel.
    /// </summary>
    [DefaultValue(0)]
    public new int Panel2MinSize
    {
      get => base.Panel2MinSize;
      set => base.Panel2MinSize = value;
    }

    /// <summary>
    /// Gets or sets the <see cref="ISplitterRenderer" />.
    /// </summary>
    /// <value>
    /// The renderer.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ISplitterRenderer Renderer
    {
      get => this._renderer;
      set
      {
        this._renderer = value;

        if (this._renderer != null)
        {
          // Assigning a renderer overwrites SplitterWidth and ThumbHeight, so values set earlier,
          // including those in the constructor, are replaced by the renderer's values.
          this.SplitterWidth = this._renderer.SplitterWidth;
          this.ThumbHeight = this._renderer.ThumbHeight;
        }
      }
    }

    /// <summary>
    /// Gets or sets the splitter width.
    /// </summary>
    [DefaultValue(8)]
    public new int SplitterWidth
    {
      get => base.SplitterWidth;
      set => base.SplitterWidth = value;
    }

    /// <summary>
    /// Gets or sets the height of the thumb, which is displayed in the middle of the splitter.
    /// </summary>
    [DefaultValue(_defaultThumbHeight)]
    [Category("Layout")]
    [Description("Determines the height of the thumb button displayed in the center of the splitter")]
    public int ThumbHeight
    {
      get => this._thumbHeight;
      set
      {
        if (this._thumbHeight != value)
        {
          this._thumbHeight = value;
          this.Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets the bounds for the thumb section.
    /// </summary>
    [Browsable(false)]
    public Rectangle ThumbRectangle
    {
      get
      {
        Rectangle rect;

        rect = this.SplitterRectangle;

        // The thumb is centred along the splitter's length. For example, with a vertical splitter
        // 400 high and ThumbHeight 115, Y is rect.Y + (400 - 115) / 2 = rect.Y + 142. If the
        // splitter is shorter than ThumbHeight, the offset goes negative.
        return this.Orientation != Orientation.Vertical
          ? new Rectangle(rect.X + ((rect.Width - this.ThumbHeight) / 2), rect.Y, this.ThumbHeight, this.SplitterWidth)
          : new Rectangle(rect.X, rect.Y + ((rect.Height - this.ThumbHeight) / 2), this.SplitterWidth, this.ThumbHeight);
      }
    }

    /// <summary>
    /// Gets or sets which panel to collapsed or expanded when the splitter is clicked.
    /// </summary>
    [DefaultValue(FixedPanel.Panel1)]
    [Category("Layout")]
    [Description("Indicates the panel which will be collapsed or expanded when clicking the thumb button")]
    public FixedPanel TogglePanel
    {
      get => this._togglePanel;
      set => this._togglePanel = value;
    }

    #endregion Public Properties

    #region Protected Properties

    /// <summary>
    /// Gets the splitter distance when fully collapsed.
    /// </summary>
    protected virtual int CollapsedSplitterDistance
    {
      get
      {
        // Panel1 collapses to distance 0; Panel2 collapses to the full client width or height,
        // which pushes the splitter to the far edge.
        if (this._togglePanel == FixedPanel.Panel2)
        {
          Size client;

          client = this.ClientSize;

          if (this.Orientation == Orientation.Vertical)
          {
            return client.Width;
          }
          else
          {
            return client.Height;
          }
        }

        // With TogglePanel set to None this returns 0, but CollapsePanel and ExpandPanel never act
        // on None.
        return 0;
      }
    }

    /// <summary>
    /// Gets the primary <see cref="Control" /> being displayed within <see cref="TogglePanel"/>.
    /// </summary>
    protected virtual Control PanelControl => this._togglePanel == FixedPanel.Panel2 ? this.Panel2 : this.Panel1;

    #endregion Protected Properties

    #region Public Methods

    /// <summary>
    /// Marks this instance as updating, suppressing splitter move handling.
    /// </summary>
    public void BeginUpdate()
    {
      // While this is set, HandleOurSplitterMoved does not clear IsCollapsed. Calls do not nest,
      // because the first EndUpdate clears the flag.
      this._isUpdating = true;
    }

    /// <summary>
    /// Collapses this instance.
    /// </summary>
    public virtual void CollapsePanel()
    {
      if (!this._isCollapsed && this._togglePanel != FixedPanel.None)
      {
        // block events
        this.BeginUpdate();

        // IsCollapsed is set before the splitter moves, so Collapsed and IsCollapsedChanged
        // handlers run while SplitterDistance still holds the expanded position.
        this.IsCollapsed = true;

        // store current position
        this.OriginalSplitterDistance = this.SplitterDistance;

        // attempt to change the panel
        try
        {
          // Setting SplitterDistance can throw when the value breaks the panel minimum sizes; the
          // move is skipped, the panel stays marked collapsed and EndUpdate still runs.
          this.SplitterDistance = this.CollapsedSplitterDistance;
        }
        catch
        {
          // noop - not much we can except attempt to avoid it crashing.
        }

        // allow events again
        this.EndUpdate();
      }
    }

    /// <summary>
    /// Ends updating this instance.
    /// </summary>
    public void EndUpdate()
    {
      this._isUpdating = false;
    }

    /// <summary>
    /// Expands the panel, or puts it back to how it use to be.
    /// </summary>
    public void ExpandPanel()
    {
      if (this._isCollapsed && this._togglePanel != FixedPanel.None)
      {
        // block events while we work
        this.BeginUpdate();

        // store new size of pane
        try
        {
          // The splitter is moved back before IsCollapsed is cleared, so Expanded handlers see the
          // restored position and the re-enabled panel.
          this.SplitterDistance = this._originalSplitterDistance;
        }
        catch
        {
          // noop - not much we can except attempt to avoid it crashing.
        }

        // indicate we are no longer collapsed
        this.IsCollapsed = false;

        // allow events again
        this.EndUpdate();
      }
    }

    /// <summary>
    /// Toggles the <see cref="IsCollapsed"/> state of this instance.
    /// </summary>
    public virtual void TogglePanelState()
    {
      if (this._isCollapsed == false)
      {
        this.CollapsePanel();
      }
      else
      {
        this.ExpandPanel();
      }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="SplitContainer" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // This handler is attached only outside the designer; removing a handler that was never
        // added has no effect.
        this.SplitterMoved -= this.HandleOurSplitterMoved;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="E:Collapsed" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnCollapsed(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_collapsedKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:Expanded" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnExpanded(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_expandedKey];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="IsCollapsedChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnIsCollapsedChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_isCollapsedChanged];

      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyPress" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs" /> that contains the event data.</param>
    protected override void OnKeyPress(KeyPressEventArgs e)
    {
      // The space key toggles the toggle panel, the same as a click on the thumb. Handled is set
      // before the base call so the key press is not processed any further.
      if (e.KeyChar == ' ')
      {
        this.TogglePanelState();
        e.Handled = true;
      }

      base.OnKeyPress(e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.KeyUp" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs" /> that contains the event data.</param>
    protected override void OnKeyUp(KeyEventArgs e)
    {
      base.OnKeyUp(e);
      // The control is repainted when a key is released so the renderer can redraw its current
      // state.
      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MouseClick" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseClick(MouseEventArgs e)
    {
      base.OnMouseClick(e);

      if (this.ThumbRectangle.Contains(e.Location))
      {
        // user click is in thumb area
        this.OnThumbClick(e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MouseDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      // While the cursor is over the thumb, the base mouse-down that would start a splitter drag
      // is skipped, so a click on the thumb toggles the panel without dragging the splitter.
      if (this.IsHot == false)
      {
        base.OnMouseDown(e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MouseLeave" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      if (this.IsHot)
      {
        this.IsHot = false;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MouseMove" /> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.Windows.Forms.MouseEventArgs" /> that contains the event data.</param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // In the designer the thumb never becomes hot, so mouse-down still goes to the base splitter
      // there.
      if (this.IsDesignTime() == false)
      {
        Rectangle splitterRect;
        bool inThumb;

        splitterRect = this.ThumbRectangle;
        inThumb = splitterRect.Contains(e.Location);

        if (this.IsHot == false && inThumb)
        {
          this.IsHot = true;
        }
        else if (this.IsHot && inThumb == false)
        {
          this.IsHot = false;
        }
      }
    }

    /// <summary>
    /// Paints the control.
    /// </summary>
    /// <param name="e">A <see cref="PaintEventArgs" /> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      if (this._renderer != null)
      {
        this._renderer.Draw(e, this);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Resize" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      // Resizing makes the base class move the splitter; updating mode keeps
      // HandleOurSplitterMoved from treating that move as a user drag and expanding the panel.
      this.BeginUpdate();

      base.OnResize(e);

      // attempt to keep the toggle panel where it is
      if (this._isCollapsed)
      {
        int min;
        int cur;
        int max;

        // While collapsed, the splitter is pinned to the collapsed edge again on every resize, so
        // a Panel2 collapse follows the new right or bottom edge.
        cur = this.CollapsedSplitterDistance;
        min = this.Panel1MinSize;
        // Width is used for both orientations, so for a horizontal splitter this bound is not the
        // client height.
        max = this.Width - this.Panel2MinSize;

        // The min != max test skips the move when the panel minimums leave no room, where
        // assigning SplitterDistance could throw.
        if (cur.Between(min, max) && min != max)
        {
          this.SplitterDistance = cur;
        }
      }

      // reenable notifications
      this.EndUpdate();
    }

    /// <summary>
    /// Raises the <see cref="ThumbClick" /> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    protected virtual void OnThumbClick(EventArgs e)
    {
      // The toggle runs before ThumbClick handlers, so they see the new IsCollapsed value.
      this.TogglePanelState();

      EventHandler handler = (EventHandler)this.Events[_thumbClick];

      handler?.Invoke(this, e);
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Handles a splitter move.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="SplitterEventArgs" /> instance containing the event data.</param>
    private void HandleOurSplitterMoved(object sender, SplitterEventArgs e)
    {
      // in the middle of an update, exit
      if (!this.IsUpdating && this._isCollapsed)
      {
        this.IsCollapsed = false;
      }
    }

    #endregion Private Methods

    #region Static Constructors

    static SplitContainer()
    {
      // Each key object is a unique identity in the Events handler list, so the four events never
      // share a delegate chain.
      _collapsedKey = new object();
      _expandedKey = new object();
      _thumbClick = new object();
      _isCollapsedChanged = new object();
    }

    #endregion Static Constructors
  }
}
