/*
 * A collapsible panel control whose header row holds a round toggle button with a chevron,
 * followed by the control's text. Clicking the button or text, or pressing the text's mnemonic
 * key, collapses or expands the panel. UpdateTextLayout computes the shared header geometry
 * (_headerHeight, _buttonBounds, _chevronBounds, _textBounds), and painting, partial invalidation,
 * hit-testing and DisplayRectangle all read it, so it must rerun whenever font, text, padding or
 * size change. Collapse and Expand raise a cancellable event, then flip _isCollapsed, hide or show
 * every child, resize the control, and raise Collapsed or Expanded followed by Toggled. Each
 * event's handlers are stored in the inherited Events list under a private static key object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// ParentControlDesigner is the standard Windows Forms designer that lets other controls be
  /// dropped into this one at design time.
  /// </summary>
  [DefaultProperty("Text")]
  [DefaultEvent("Toggled")]
  [ToolboxBitmap(typeof(TogglePanel), "TogglePanel.bmp")]
  [ToolboxItem(true)]
  [Designer("System.Windows.Forms.Design.ParentControlDesigner, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
  public class TogglePanel : Control
  {
    #region Constants

    /// <summary>
    /// Diameter of the round toggle button in pixels. It is also the minimum height of the header
    /// content, so a small font never makes the header shorter than the button.
    /// </summary>
    private const int _buttonWidthHeight = 19;

    /// <summary>
    /// Every event below has its own key object, so handlers for different events never collide in
    /// the shared Events list.
    /// </summary>
    private static readonly Object _borderStyleChangedEventKey = new Object();

    private static readonly Object _collapsedEventKey = new Object();

    private static readonly Object _collapsingEventKey = new Object();

    private static readonly Object _expandedEventKey = new Object();

    private static readonly Object _expandingEventKey = new Object();

    private static readonly Object _headerBackColorChangedEventKey = new Object();

    private static readonly Object _headerPaddingChangedEventKey = new Object();

    private static readonly Object _toggledEventKey = new Object();

    private const int ChevronEndOffset = 1;

    /// <summary>
    /// Vertical gap added between the header and the DisplayRectangle where child controls are laid
    /// out.
    /// </summary>
    private const int ChevronHeight = 3;

    /// <summary>
    /// Horizontal gap in pixels between the button's right edge and the start of the text.
    /// </summary>
    private const int ChevronStartOffset = 10;

    /// <summary>
    /// Used only to measure text in UpdateTextLayout. DrawText builds the same flag set locally so
    /// the measured width matches the drawn width.
    /// </summary>
    private const TextFormatFlags TextFormatFlags = System.Windows.Forms.TextFormatFlags.EndEllipsis
                                                    | System.Windows.Forms.TextFormatFlags.ExpandTabs
                                                    | System.Windows.Forms.TextFormatFlags.SingleLine
                                                    | System.Windows.Forms.TextFormatFlags.VerticalCenter
                                                    | System.Windows.Forms.TextFormatFlags.NoPadding;

    #endregion Constants

    #region Fields

    private BorderStyle _borderStyle;

    private Rectangle _buttonBounds;

    /// <summary>
    /// Current visual state of the toggle button. The mouse handlers move it between Normal, Hot
    /// and Pressed, and OnEnabledChanged sets Normal or Disabled.
    /// </summary>
    private ButtonState _buttonState;

    /// <summary>
    /// Not a real rectangle. X and Width are the horizontal offsets of the chevron's two arm starts
    /// from the button's left edge. Top and Height serve as the two vertical offsets from the
    /// button's top, and DrawButton swaps them to flip the chevron.
    /// </summary>
    private Rectangle _chevronBounds;

    private Color _headerBackColor;

    /// <summary>
    /// Equals the larger of the button size and FontHeight, plus the vertical header padding.
    /// </summary>
    private int _headerHeight;

    private Padding _headerPadding;

    private bool _isCollapsed;

    /// <summary>
    /// Height of the control at the moment it collapsed, restored on expand.
    /// </summary>
    private int _originalHeight;

    /// <summary>
    /// Width is the measured text width rather than the available width, so hit-testing and
    /// invalidation cover only the text actually drawn.
    /// </summary>
    private Rectangle _textBounds;

    #endregion Fields

    #region Constructors

    public TogglePanel()
    {
      // ContainerControl lets the panel host child controls. The layout pass that follows runs
      // before the fields below are assigned, while _headerPadding still holds its zero default,
      // so the header rectangles exist before the first paint.
      this.SetStyle(ControlStyles.ContainerControl | ControlStyles.SupportsTransparentBackColor | ControlStyles.DoubleBuffer, true);
      this.UpdateTextLayout();
      this.SetStyle(ControlStyles.UseTextForAccessibility, true);
      _buttonState = ButtonState.Normal;
      _headerBackColor = Color.Transparent;
      _headerPadding = Padding.Empty;
      _borderStyle = BorderStyle.None;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler BorderStyleChanged
    {
      add
      {
        this.Events.AddHandler(_borderStyleChangedEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_borderStyleChangedEventKey, value);
      }
    }

    [Category("Action")]
    public event EventHandler Collapsed
    {
      add
      {
        this.Events.AddHandler(_collapsedEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_collapsedEventKey, value);
      }
    }

    /// <summary>
    /// A handler can set Cancel to keep the panel expanded; in that case Collapse changes nothing
    /// and raises no further events.
    /// </summary>
    [Category("Action")]
    public event CancelEventHandler Collapsing
    {
      add
      {
        this.Events.AddHandler(_collapsingEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_collapsingEventKey, value);
      }
    }

    [Category("Action")]
    public event EventHandler Expanded
    {
      add
      {
        this.Events.AddHandler(_expandedEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_expandedEventKey, value);
      }
    }

    [Category("Action")]
    public event CancelEventHandler Expanding
    {
      add
      {
        this.Events.AddHandler(_expandingEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_expandingEventKey, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler HeaderBackColorChanged
    {
      add
      {
        this.Events.AddHandler(_headerBackColorChangedEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_headerBackColorChangedEventKey, value);
      }
    }

    [Category("Property Changed")]
    public event EventHandler HeaderPaddingChanged
    {
      add
      {
        this.Events.AddHandler(_headerPaddingChangedEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_headerPaddingChangedEventKey, value);
      }
    }

    [Category("Action")]
    public event EventHandler Toggled
    {
      add
      {
        this.Events.AddHandler(_toggledEventKey, value);
      }
      remove
      {
        this.Events.RemoveHandler(_toggledEventKey, value);
      }
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [DefaultValue(typeof(BorderStyle), "None")]
    public virtual BorderStyle BorderStyle
    {
      get
      {
        return _borderStyle;
      }
      set
      {
        // UpdateStyles makes Windows Forms reread CreateParams, which is how the new window border
        // takes effect.
        if (_borderStyle != value)
        {
          _borderStyle = value;

          this.UpdateStyles();
          this.OnBorderStyleChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Children are laid out in the area below the header. For example, with zero padding and a
    /// 200x100 client area, the header is 19 pixels high, so Y is 19 + 3 = 22 and Height is 100 -
    /// 22 = 78.
    /// </summary>
    public override Rectangle DisplayRectangle
    {
      get
      {
        Padding padding = this.Padding;
        Size size = this.ClientSize;
        Rectangle result = new Rectangle();
        result.X = padding.Left;
        result.Y = padding.Top + _headerHeight + ChevronHeight;
        result.Width = size.Width - padding.Horizontal;
        result.Height = size.Height - (result.Y + padding.Bottom);

        return result;
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Color), "Transparent")]
    public virtual Color HeaderBackColor
    {
      get
      {
        return _headerBackColor;
      }
      set
      {
        if (_headerBackColor != value)
        {
          _headerBackColor = value;

          // Only the header strip is repainted, because the color affects nothing below it.
          this.InvalidateHeader();
          this.OnHeaderBackColorChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Padding), "0, 0, 0, 0")]
    public virtual Padding HeaderPadding
    {
      get
      {
        return _headerPadding;
      }
      set
      {
        if (_headerPadding != value)
        {
          _headerPadding = value;

          // Padding moves both the button and the text, so the whole layout is recomputed.
          this.UpdateTextLayout();
          this.OnHeaderPaddingChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsCollapsed
    {
      get
      {
        return _isCollapsed;
      }
      // Routed through Collapse and Expand so the events fire. If a handler cancels, the getter
      // still returns the old value after assignment.
      set
      {
        if (value)
        {
          this.Collapse();
        }
        else
        {
          this.Expand();
        }
      }
    }

    #endregion

    #region Overridden Properties

    protected override CreateParams CreateParams
    {
      get
      {
        // FixedSingle adds the plain window border style and Fixed3D the sunken client edge. None
        // adds neither.
        BorderStyle style = _borderStyle;
        CreateParams param = base.CreateParams;
        if (style == BorderStyle.FixedSingle)
        {
          param.Style |= 0x00800000; // WS_BORDER
        }
        else if (style == BorderStyle.Fixed3D)
        {
          param.ExStyle |= 0x00000200; // WS_EX_CLIENTEDGE
        }
        return param;
      }
    }

    protected override Size DefaultSize
    {
      get
      {
        return new Size(200, 100);
      }
    }

    #endregion Overridden Properties

    #region Public Methods

    /// <summary>
    /// Order matters here. _isCollapsed is set first because ProcessChildControls and UpdateHeight
    /// both read it, and UpdateHeight saves the current height before shrinking to the header.
    /// </summary>
    public virtual void Collapse()
    {
      if (!_isCollapsed)
      {
        CancelEventArgs e = new CancelEventArgs();

        this.OnCollapsing(e);

        if (!e.Cancel)
        {
          _isCollapsed = true;
          this.InvalidateButton();
          this.ProcessChildControls();
          this.UpdateHeight();
          this.OnCollapsed(EventArgs.Empty);
          this.OnToggled(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Mirror of Collapse. UpdateHeight restores the height saved when the panel last collapsed.
    /// </summary>
    public virtual void Expand()
    {
      if (_isCollapsed)
      {
        CancelEventArgs e = new CancelEventArgs();

        this.OnExpanding(e);

        if (!e.Cancel)
        {
          _isCollapsed = false;
          this.InvalidateButton();
          this.ProcessChildControls();
          this.UpdateHeight();
          this.OnExpanded(EventArgs.Empty);
          this.OnToggled(EventArgs.Empty);
        }
      }
    }

    public void ResetHeaderBackColor()
    {
      this.HeaderBackColor = Color.Transparent;
    }

    /// <summary>
    /// Goes through IsCollapsed, so the Collapsing and Expanding handlers can still cancel a
    /// toggle.
    /// </summary>
    public void Toggle()
    {
      this.IsCollapsed = !_isCollapsed;
    }

    #endregion

    #region Overridden Members

    /// <summary>
    /// The bounds are shrunk by one pixel so the ellipse outline fits inside the rectangle. The
    /// previous smoothing mode is restored afterwards. When collapsed, the chevron's arms start at
    /// offset Top (7) and meet at offset Height (11), pointing down. When expanded the two values
    /// are swapped, so it points up.
    /// </summary>
    protected virtual void DrawButton(Graphics g, Rectangle bounds, ButtonState state)
    {
      Brush fill = this.GetButtonFillBrush(state);
      Pen draw = this.GetButtonPen(state);
      SmoothingMode s = g.SmoothingMode;

      bounds.Width -= 1;
      bounds.Height -= 1;
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.FillEllipse(fill, bounds);
      g.DrawEllipse(draw, bounds);
      g.SmoothingMode = s;

      if (_isCollapsed)
      {
        this.DrawChevron(g, _chevronBounds.Top, _chevronBounds.Height, _buttonState);
      }
      else
      {
        this.DrawChevron(g, _chevronBounds.Height, _chevronBounds.Top, _buttonState);
      }
    }

    /// <summary>
    /// Draws two lines, starting at the left edge plus X and the left edge plus Width, both at
    /// height y1, that meet at the button's horizontal middle at height y2. With the button at the
    /// origin and a collapsed panel, the lines run from (5,7) and (13,7) to (9,11), since 19
    /// &gt;&gt; 1 is 9.
    /// </summary>
    protected virtual void DrawChevron(Graphics g, int y1, int y2, ButtonState state)
    {
      Pen p = state == ButtonState.Disabled ? SystemPens.GrayText : SystemPens.WindowText;
      int x1 = _buttonBounds.Left;
      int y = _buttonBounds.Top;
      int x2 = x1 + (_buttonBounds.Width >> 1);
      SmoothingMode s = g.SmoothingMode;

      g.SmoothingMode = SmoothingMode.AntiAlias;

      g.DrawLine(p, x1 + _chevronBounds.X, y + y1, x2, y + y2);
      g.DrawLine(p, x1 + _chevronBounds.Width, y + y1, x2, y + y2);

      g.SmoothingMode = s;
    }

    /// <summary>
    /// Fills only when the header color is non-empty, not Transparent, and different from
    /// BackColor. Otherwise the background painted by the base class shows through.
    /// </summary>
    protected virtual void DrawHeader(Graphics g, Rectangle bounds)
    {
      Color col = this.HeaderBackColor;

      if (!this.HeaderBackColor.IsEmpty && (col != Color.Transparent && col != this.BackColor))
      {
        using (SolidBrush b = new SolidBrush(col))
        {
          g.FillRectangle(b, bounds);
        }
      }
    }

    protected virtual void DrawText(Graphics g, Rectangle bounds, ButtonState state)
    {
      string text = this.Text;
      Font font = this.Font;
      bool fill = !this.HeaderBackColor.IsEmpty;
      // The background passed to TextRenderer is the header color when one is set, otherwise
      // BackColor, so the text background matches what DrawHeader painted.
      Color back = fill && this.HeaderBackColor != Color.Transparent ? this.HeaderBackColor : this.BackColor;
      Color fore = state != ButtonState.Disabled ? this.ForeColor : SystemColors.GrayText;
      TextFormatFlags flags = System.Windows.Forms.TextFormatFlags.EndEllipsis
                              | System.Windows.Forms.TextFormatFlags.ExpandTabs
                              | System.Windows.Forms.TextFormatFlags.SingleLine
                              | System.Windows.Forms.TextFormatFlags.VerticalCenter
                              | System.Windows.Forms.TextFormatFlags.NoPadding;

      // When keyboard cues are hidden, the mnemonic prefix character is not underlined.
      if (!this.ShowKeyboardCues)
      {
        flags |= System.Windows.Forms.TextFormatFlags.HidePrefix;
      }

      TextRenderer.DrawText(g, text, font, bounds, fore, back, flags);

      if (this.Focused && this.ShowFocusCues)
      {
        // The focus rectangle extends one pixel beyond the text, matching the one-pixel inflation
        // in InvalidateText so focus changes repaint it fully.
        ControlPaint.DrawFocusRectangle(g, Rectangle.Inflate(bounds, 1, 1));
      }
    }

    protected override void OnBackColorChanged(EventArgs e)
    {
      base.OnBackColorChanged(e);
      this.InvalidateHeader();
    }

    protected virtual void OnBorderStyleChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_borderStyleChangedEventKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnCollapsed(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_collapsedEventKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnCollapsing(CancelEventArgs e)
    {
      CancelEventHandler handler = (CancelEventHandler)this.Events[_collapsingEventKey];
      handler?.Invoke(this, e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      base.OnEnabledChanged(e);

      // Any Hot or Pressed state is discarded here.
      _buttonState = this.Enabled ? ButtonState.Normal : ButtonState.Disabled;

      this.InvalidateButton();
      this.InvalidateText();
    }

    protected virtual void OnExpanded(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_expandedEventKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnExpanding(CancelEventArgs e)
    {
      CancelEventHandler handler = (CancelEventHandler)this.Events[_expandingEventKey];
      handler?.Invoke(this, e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      this.UpdateTextLayout();
    }

    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);
      this.InvalidateText();
    }

    protected virtual void OnHeaderBackColorChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_headerBackColorChangedEventKey];
      handler?.Invoke(this, e);
    }

    protected virtual void OnHeaderPaddingChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_headerPaddingChangedEventKey];
      handler?.Invoke(this, e);
    }

    protected override void OnLayout(LayoutEventArgs levent)
    {
      base.OnLayout(levent);
      this.UpdateTextLayout();
    }

    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);
      this.InvalidateText();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // A press registers only from the Hot state, so the pointer must first have hovered over the
      // header hit area via OnMouseMove.
      if (_buttonState == ButtonState.Hot && e.Button == MouseButtons.Left && this.IsHeaderMouseEvent(e.Location))
      {
        _buttonState = ButtonState.Pressed;

        this.InvalidateButton();
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      if (_buttonState == ButtonState.Hot)
      {
        _buttonState = ButtonState.Normal;

        this.InvalidateButton();
      }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      bool isMouseEvent = this.IsHeaderMouseEvent(e.Location);

      if (_buttonState == ButtonState.Normal && isMouseEvent)
      {
        _buttonState = ButtonState.Hot;

        this.InvalidateButton();
      }
      else if (_buttonState == ButtonState.Hot && !isMouseEvent)
      {
        _buttonState = ButtonState.Normal;

        this.InvalidateButton();
      }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      // The panel toggles only if the button is released over the header hit area. The state then
      // returns to Hot because the pointer is still over it. Releasing elsewhere abandons the
      // click.
      if (_buttonState == ButtonState.Pressed)
      {
        if (this.IsHeaderMouseEvent(e.Location))
        {
          this.Toggle();

          _buttonState = ButtonState.Hot;
        }
        else
        {
          _buttonState = ButtonState.Normal;
        }

        this.InvalidateButton();
      }
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      this.UpdateTextLayout();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      Graphics g = e.Graphics;

      this.DrawBorder(g);
      this.DrawHeader(g, new Rectangle(0, 0, this.ClientSize.Width, _headerHeight));
      this.DrawButton(g, _buttonBounds, _buttonState);
      this.DrawText(g, _textBounds, _buttonState);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.UpdateTextLayout();
    }

    protected virtual void OnToggled(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_toggledEventKey];
      handler?.Invoke(this, e);
    }

    protected virtual void ProcessChildControls()
    {
      // Every child is hidden or shown as a group. A child that was hidden before collapsing
      // becomes visible again on expand.
      foreach (Control childControl in this.Controls)
      {
        childControl.Visible = !_isCollapsed;
      }
    }

    protected override bool ProcessMnemonic(char charCode)
    {
      // Returns true only when the control can take focus and the character matches the mnemonic
      // in Text. Returning true marks the key as handled.
      bool result = this.CanFocus && IsMnemonic(charCode, this.Text);

      if (result)
      {
        this.Focus();
        this.Toggle();
      }

      return result;
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Worked example with zero header padding and FontHeight 13: the content height is max(19, 13)
    /// = 19, the header is 19 high, the button is (0,0,19,19), the text starts at x = 19 + 10 = 29
    /// and y = (19 - 13) &gt;&gt; 1 = 3. The text is measured against the client width minus 29 and
    /// the right padding.
    /// </summary>
    private void UpdateTextLayout()
    {
      int textHeight = this.FontHeight;
      Size size = this.ClientSize;
      int textWidth = size.Width;
      int headerContentHeight = Math.Max(_buttonWidthHeight, textHeight);
      int y = _headerPadding.Top;
      Size textSize;

      _chevronBounds = new Rectangle(5, 7, 13, 11);
      _headerHeight = headerContentHeight + _headerPadding.Vertical;
      _buttonBounds = new Rectangle(_headerPadding.Left, y, _buttonWidthHeight, _buttonWidthHeight);

      int textX = _buttonBounds.Right + ChevronStartOffset;
      int textY = y + ((headerContentHeight - textHeight) >> 1);

      // A Graphics object for the control is needed so the measurement uses the control's device
      // context. It is disposed right after measuring.
      using (Graphics g = this.CreateGraphics())
      {
        Size boundsSize = new Size(textWidth - (textX + _headerPadding.Right), textHeight);

        textSize = TextRenderer.MeasureText(g, this.Text, this.Font, boundsSize, TextFormatFlags);
      }

      _textBounds = new Rectangle(textX, textY, textSize.Width, textHeight);

      // The whole control is invalidated because the header height and positions may all have
      // changed.
      this.Invalidate();
    }

    private void UpdateHeight()
    {
      // Skipped in design mode so the height set in the designer is left unchanged.
      if (!this.DesignMode)
      {
        int height;
        int borderSize;
        BorderStyle style = _borderStyle;

        if (style == BorderStyle.FixedSingle)
        {
          // The extra pixels account for the window border added by CreateParams, so the collapsed
          // height still shows the whole header. For example, a 19-pixel header with Fixed3D
          // collapses to 23.
          borderSize = 2;
        }
        else if (style == BorderStyle.Fixed3D)
        {
          borderSize = 4;
        }
        else
        {
          borderSize = 0;
        }

        if (_isCollapsed)
        {
          _originalHeight = this.Height;
          height = _headerHeight + borderSize;
        }
        else
        {
          height = _originalHeight;
        }

        this.Height = height;
      }
    }

    private void DrawBorder(System.Drawing.Graphics g)
    {
      // The dotted outline is drawn only when Extensions.IsDesignTime returns true for this
      // control, so it appears in the designer and never at run time.
      if (Extensions.IsDesignTime(this))
      {
        using (Pen pen = new Pen(SystemColors.ButtonShadow) { DashStyle = DashStyle.Dot })
        {
          g.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
        }
      }
    }

    private void InvalidateButton()
    {
      // The repainted area is two pixels larger than the button rectangle on every side.
      this.Invalidate(Rectangle.Inflate(_buttonBounds, 2, 2));
    }

    private void InvalidateHeader()
    {
      this.Invalidate(new Rectangle(0, 0, this.ClientSize.Width, _headerHeight));
    }

    private void InvalidateText()
    {
      // we assume we've already called UpdateTextLayout and synced the size at which point we don't need to measure stuff again

      this.Invalidate(Rectangle.Inflate(_textBounds, 1, 1));
    }

    private bool IsHeaderMouseEvent(Point pt)
    {
      // The hit area is the bounding box of the button and the measured text, so it includes the
      // gap between them but not the empty header space to the right. For example, (0,0,19,19)
      // united with (29,3,60,13) gives (0,0,89,19).
      Rectangle headerBounds = Rectangle.Union(_buttonBounds, _textBounds);

      return headerBounds.Contains(pt);
    }

    /// <summary>
    /// Determines whether the <see cref="HeaderBackColor"/> property should be serialized.
    /// </summary>
    /// <returns>True if the value is neither empty nor transparent, otherwise false.</returns>
    private bool ShouldSerializeHeaderBackColor()
    {
      return !this.HeaderBackColor.IsEmpty && (this.HeaderBackColor != Color.Transparent);
    }

    #endregion

    #region Private Helpers

    /// <summary>
    /// Normal and Hot share a fill, so hover shows only through the pen from GetButtonPen. The
    /// brushes returned are shared system brushes and are not disposed by the drawing code. Any
    /// other state value throws.
    /// </summary>
    private Brush GetButtonFillBrush(ButtonState state)
    {
      Brush result;

      switch (state)
      {
        case ButtonState.Normal:
          result = SystemBrushes.ControlLightLight;
          break;
        case ButtonState.Hot:
          result = SystemBrushes.ControlLightLight;
          break;
        case ButtonState.Pressed:
          result = SystemBrushes.ControlDark;
          break;
        case ButtonState.Disabled:
          result = SystemBrushes.Control;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return result;
    }

    /// <summary>
    /// Picks the outline pen per state, with Hot getting a darker frame pen to mark hover. Any
    /// other state value throws.
    /// </summary>
    private Pen GetButtonPen(ButtonState state)
    {
      Pen result;

      switch (state)
      {
        case ButtonState.Normal:
          result = SystemPens.ControlDark;
          break;
        case ButtonState.Hot:
          result = SystemPens.WindowFrame;
          break;
        case ButtonState.Pressed:
          result = SystemPens.ControlDarkDark;
          break;
        case ButtonState.Disabled:
          result = SystemPens.ControlDark;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return result;
    }

    #endregion
  }
}
