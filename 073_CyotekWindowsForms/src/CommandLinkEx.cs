using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Design;
using Cyotek.Drawing;
using Cyotek.Windows.Forms.Properties;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Implements a command link button control with more display options.
  /// </summary>
  /// <seealso cref="T:System.Windows.Forms.ButtonBase" />
  public class CommandLinkEx : ButtonBase
  {
    #region Instance Fields

    /// <summary>
    /// Shared keys for the Events list, so each instance keeps its handlers without one delegate
    /// field per event.
    /// </summary>
    private static readonly object _checkedChangedKey;

    private static readonly object _checkOnClickChangedKey;

    private static readonly object _imageChanged;

    private static readonly object _noteTextChanged;

    private bool _checked;

    private bool _checkOnClick;

    private Font _font;

    private Image _image;

    private Image _sourceImage;

    private Rectangle _imageLayout;

    private Rectangle _noteLayout;

    private string _noteText;

    private Rectangle _textLayout;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes static members of the <see cref="CommandLinkEx" /> class.
    /// </summary>
    static CommandLinkEx()
    {
      _checkedChangedKey = new object();
      _checkOnClickChangedKey = new object();
      _imageChanged = new object();
      _noteTextChanged = new object();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandLinkEx"/> class.
    /// </summary>
    public CommandLinkEx()
    {
      this.AccessibleRole = AccessibleRole.PushButton;
      // The note starts empty rather than null, so the null-or-empty tests and length checks treat
      // an unset note as no note.
      this._noteText = string.Empty;
      this.DoubleBuffered = true;
      this.UpdateFont();
      this.TabStop = true;
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the value of the <see cref="Checked"/> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CheckedChanged
    {
      add => this.Events.AddHandler(_checkedChangedKey, value);
      remove => this.Events.RemoveHandler(_checkedChangedKey, value);
    }

    /// <summary>
    /// Occurs when the value of the <see cref="CheckOnClick"/> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler CheckOnClickChanged
    {
      add => this.Events.AddHandler(_checkOnClickChangedKey, value);
      remove => this.Events.RemoveHandler(_checkOnClickChangedKey, value);
    }

    /// <summary>
    /// Occurs when the value of the <see cref="Image" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ImageChanged
    {
      add => this.Events.AddHandler(_imageChanged, value);
      remove => this.Events.RemoveHandler(_imageChanged, value);
    }

    /// <summary>
    /// Occurs when the value of the <see name="NoteText" /> property changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler NoteTextChanged
    {
      add => this.Events.AddHandler(_noteTextChanged, value);
      remove => this.Events.RemoveHandler(_noteTextChanged, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets how an object is identified by accessibility aids.
    /// </summary>
    [DefaultValue(typeof(AccessibleRole), "PushButton")]
    public new AccessibleRole AccessibleRole
    {
      get => base.AccessibleRole;
      set => base.AccessibleRole = value;
    }

    /// <summary>
    /// Gets or sets the check state of the link.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool Checked
    {
      get => this._checked;
      set
      {
        if (this._checked != value)
        {
          this._checked = value;

          this.OnCheckedChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the <see cref="Checked" /> value and the appearance of the control is automatically changed
    /// when the CommandLink is clicked.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(false)]
    public bool CheckOnClick
    {
      get => this._checkOnClick;
      set
      {
        if (this._checkOnClick != value)
        {
          this._checkOnClick = value;

          this.OnCheckOnClickChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets an image to be displayed in the link.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue(null)]
    public virtual Image Image
    {
      get => this._sourceImage;
      set
      {
        // Comparison is by reference; assigning the same image again raises no event and keeps the
        // cached greyed copy.
        if (this.Image != value)
        {
          this._sourceImage = value;

          this.OnImageChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the instruction note text.
    /// </summary>
    [Category("Appearance")]
    [DefaultValue("")]
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
    public virtual string NoteText
    {
      get => this._noteText;
      set
      {
        if (this._noteText != value)
        {
          this._noteText = value;

          this.OnNoteTextChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets the defeult padding.
    /// </summary>
    /// <value>The defeult padding.</value>
    protected override Padding DefaultPadding => new Padding(6, 4, 0, 4);

    /// <summary>
    /// Gets the default size.
    /// </summary>
    /// <value>The size of the default.</value>
    protected override Size DefaultSize => new Size(180, 58);

    /// <summary>
    /// Gets the image layout
    /// </summary>
    protected Rectangle ImageLayout
    {
      get
      {
        return this._imageLayout;
      }

      set
      {
        this._imageLayout = value;
      }
    }

    /// <summary>
    /// Gets the note layout
    /// </summary>
    protected Rectangle NoteLayout
    {
      get
      {
        return this._noteLayout;
      }

      set
      {
        this._noteLayout = value;
      }
    }

    /// <summary>
    /// Gets the text layout.
    /// </summary>
    protected Rectangle TextLayout
    {
      get
      {
        return this._textLayout;
      }

      set
      {
        this._textLayout = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.ButtonBase" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._image != null)
        {
          this._image.Dispose();
          this._image = null;
        }
        if (this._font != null)
        {
          this._font.Dispose();
          this._font = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="CheckedChanged"/> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected virtual void OnCheckedChanged(EventArgs e)
    {
      // The check state changes the background look, so a repaint comes before handlers run.
      this.Invalidate();

      EventHandler handler = (EventHandler)this.Events[_checkedChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="CheckOnClickChanged"/> event.
    /// </summary>
    /// <param name="e">Event data.</param>
    protected virtual void OnCheckOnClickChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)this.Events[_checkOnClickChangedKey];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the Click event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnClick(EventArgs e)
    {
      base.OnClick(e);

      // Clicking moves focus onto the link, so the focused theme and focus cues apply after a
      // mouse click.
      if (!this.Focused)
      {
        this.Focus();
      }

      // The toggle goes through Checked, so CheckedChanged fires and the link repaints. It runs
      // after the base Click handlers, so they still see the old state.
      if (this._checkOnClick)
      {
        this.Checked = !this._checked;
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.EnabledChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnEnabledChanged(EventArgs e)
    {
      // The greyed image is prepared before the base raises EnabledChanged, so a repaint from that
      // event can find it.
      this.UpdateImage();

      base.OnEnabledChanged(e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.FontChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.UpdateFont();
      this.UpdateLayout();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.GotFocus" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnGotFocus(EventArgs e)
    {
      base.OnGotFocus(e);

      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="ImageChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected virtual void OnImageChanged(EventArgs e)
    {
      // The cached greyed copy belongs to the previous source image, so it is disposed and
      // rebuilt. The source image itself belongs to the caller and is not disposed here.
      if (this._image != null)
      {
        this._image.Dispose();
        this._image = null;
      }

      this.UpdateImage();

      this.UpdateLayout();

      EventHandler handler = (EventHandler)this.Events[_imageChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.ButtonBase.IsDefaultChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> containing event data.</param>
    protected override void OnIsDefaultChanged(EventArgs e)
    {
      base.OnIsDefaultChanged(e);
      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.LostFocus" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnLostFocus(EventArgs e)
    {
      base.OnLostFocus(e);

      this.Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.MarginChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnMarginChanged(EventArgs e)
    {
      base.OnMarginChanged(e);

      this.UpdateLayout();
    }

    /// <summary>
    /// Raises the <see cref="NoteTextChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected virtual void OnNoteTextChanged(EventArgs e)
    {
      this.UpdateLayout();

      EventHandler handler = (EventHandler)this.Events[_noteTextChanged];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.PaddingChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      this.UpdateLayout();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.ButtonBase.Paint" /> event.
    /// </summary>
    /// <param name="g">The <see cref="T:System.Drawing.Graphics" /> used to paint the control.</param>
    /// <param name="clipRectangle">The <see cref="T:System.Drawing.Rectangle" /> that represents the area to paint within.</param>
    /// <param name="state">The state to paint.</param>
    /// <param name="drawAsDefault">A value indicating whether to paint as the default item</param>
    /// <param name="drawFocusCues">A value indicating whether to paint focus cues</param>
    /// <param name="drawKeyboardCues">A value indicating whether to paint keyboard cues</param>
    [SuppressMessage("ReSharper", "FlagArgument")]
    [SuppressMessage("ReSharper", "OptionalParameterHierarchyMismatch")]
    protected override void OnPaintButton(Graphics g, Rectangle clipRectangle, ButtonState state, bool drawAsDefault, bool drawFocusCues, bool drawKeyboardCues)
    {
      // Half pixel offset lines up GDI+ image drawing with the pixel grid used by the GDI text
      // drawn afterwards.
      g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.Half;
      // Order matters: background first, then image and text over it, and focus cues last so
      // nothing covers them.
      this.PaintBackground(g, state);
      this.PaintImage(g, state);
      this.PaintText(g, state, drawKeyboardCues);
      if (drawFocusCues)
      {
        this.PaintFocusCues(g);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Resize" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.UpdateLayout();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.TextChanged" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      this.UpdateLayout();
    }

    /// <summary>
    /// Called from the constructor before any layout, so the caption font exists before the first
    /// measure.
    /// </summary>
    private void UpdateFont()
    {
      Font normal = this.Font;

      if (this._font != null)
      {
        this._font.Dispose();
        this._font = null;
      }

      // The caption font is 1.25 times the control font in points; 8.25pt becomes 10.3125pt. It is
      // rebuilt on each font change, and the earlier instance is disposed, because this control
      // owns it.
      this._font = FontFactory.Create(normal.FontFamily, normal.SizeInPoints * 1.25f, normal.Style);
    }

    /// <summary>
    /// The greyed image is built only while disabled, and only once per source image. It is cached
    /// in the image field until the image changes or the control is disposed.
    /// </summary>
    private void UpdateImage()
    {
      if (!this.Enabled)
      {
        if (this._image == null && this._sourceImage != null)
        {
          this._image = ToolStripRenderer.CreateDisabledImage(this._sourceImage);
        }
      }
    }

    private void UpdateLayout()
    {
      // CreateGraphics is used because layout runs from property and size changes outside
      // painting. The graphics object is disposed at once, and a repaint is then asked for.
      using (Graphics g = this.CreateGraphics())
      {
        this.UpdateLayout(g);
      }

      this.Invalidate();
    }

    private void UpdateLayout(Graphics e)
    {
      Rectangle clientRectangle = this.ClientRectangle;
      Rectangle imageLayout;
      Rectangle textLayout;
      Rectangle noteLayout;

      using (GdiContext context = new GdiContext(e))
      {
        Size clientSize = this.ClientSize;
        bool hasText = !string.IsNullOrEmpty(this._noteText);

        Padding padding = this.Padding;
        int x = 0;
        int y = 0;

        // Gap in pixels between the image column and the text column; both caption and note start
        // this far right of the image.
        const int TextMargin = 4 * 2;

        if (this._sourceImage == null)
        {
          // Without an image the rectangle is zero sized at x 0, so text layout still works from
          // its Right and Top.
          imageLayout = new Rectangle(x, y + padding.Top, 0, 0);
        }
        else
        {
          imageLayout = new Rectangle(x + padding.Left, y + padding.Top, this._sourceImage.Width, this._sourceImage.Height);
        }

        DrawTextFlags flags = this.CreateDrawTextFlags(false);
        // Caption width is what remains right of the image, less the gap and the horizontal
        // padding. At the default 180 wide with Padding (6, 4, 0, 4) and no image this is 180 - (0
        // + 8 + 6) = 166. With a 32 pixel image it is 180 - (38 + 8 + 6) = 128.
        int textWidth = clientRectangle.Width - (imageLayout.Right + TextMargin + padding.Horizontal);
        int textHeight = clientRectangle.Height - (imageLayout.Top + padding.Bottom);
        // The caption is measured with the larger font, because it is drawn with that font. An
        // empty caption gives an empty size, so its rectangle has zero height.
        Size textSize = this.Text.Length > 0 ? context.MeasureText(this.Text, this._font, new Size(textWidth, textHeight), flags) : Size.Empty;

        if (hasText)
        {
          // With a note, caption and image share the top edge set by Padding.Top, so the note can
          // sit under the caption in the same column.
          textLayout = new Rectangle(imageLayout.Right + TextMargin, imageLayout.Top, textWidth, textSize.Height);
        }
        else
        {
          // With no note, caption and image are each centred on their own height. With a 58 pixel
          // tall client and a caption measured at 20 pixels, the caption top is (58 - 20) >> 1 =
          // 19.
          textLayout = new Rectangle(imageLayout.Right + TextMargin, (clientSize.Height - textSize.Height) >> 1, textWidth, textSize.Height);

          imageLayout.Y = (clientSize.Height - imageLayout.Height) >> 1;
        }

        if (hasText)
        {
          // Height limit for measuring the note. Only the width matters much, because the flags
          // are top aligned with word break.
          textHeight = textLayout.Bottom - padding.Bottom;

          // The note is measured and drawn with the control's own Font, not the enlarged caption
          // font.
          Size noteSize = this._noteText.Length > 0 ? context.MeasureText(this._noteText, this.Font, new Size(textWidth, textHeight), flags) : Size.Empty;

          // The note starts 4 pixels under the caption's measured bottom and uses the same width
          // as the caption.
          noteLayout = new Rectangle(textLayout.Left, textLayout.Bottom + 4, textWidth, noteSize.Height);
        }
        else
        {
          noteLayout = Rectangle.Empty;
        }
      }

      // Fields are assigned only after the GDI context is released, so painting reads the three
      // rectangles as one set.
      this._imageLayout = imageLayout;
      this._textLayout = textLayout;
      this._noteLayout = noteLayout;
    }

    private void PaintBackground(Graphics g, ButtonState state)
    {
      Rectangle rectangle = this.ClientRectangle;

      // A checked link draws like a pressed button while it is otherwise at rest.
      if (state == ButtonState.Normal && this._checked)
      {
        state = ButtonState.Pressed;
      }

      // A themed button face is drawn only when pressed, hot, focused or in the designer.
      // Otherwise the back colour is filled, so an idle link shows no button frame.
      if (state != ButtonState.Normal || this.Focused || Extensions.IsDesignTime(this))
      {
        RenderSupport.DrawThemedButton(this, g, rectangle, state);
        return;
      }

      using (Brush brush = new SolidBrush(this.BackColor))
      {
        g.FillRectangle(brush, rectangle);
      }
    }

    private void PaintFocusCues(Graphics e)
    {
      // The focus rectangle is inset 3 pixels from the top left corner and runs to 2 pixels short
      // of the right and bottom edges.
      ControlPaint.DrawFocusRectangle(e, new Rectangle(3, 3, this.ClientSize.Width - 5, this.ClientSize.Height - 5));
    }

    private void PaintImage(Graphics g, ButtonState state)
    {
      Rectangle rectangle = this._imageLayout;

      // The pressed look moves image and text one pixel down and right.
      if (state == ButtonState.Pressed)
      {
        rectangle.X++;
        rectangle.Y++;
      }

      // The disabled state draws the cached greyed copy; every other state draws the source image
      // unscaled at its own pixel size.
      Image image = state == ButtonState.Disabled ? this._image : this.Image;

      if (image != null)
      {
        g.DrawImage(image, rectangle, new Rectangle(Point.Empty, image.Size), GraphicsUnit.Pixel);
      }
    }

    private void PaintText(Graphics g, ButtonState state, bool drawKeyboardCues)
    {
      using (GdiContext context = new GdiContext(g))
      {
        this.DrawText(context, this.Text, this._font, this._textLayout, this.CreateDrawTextFlags(drawKeyboardCues), state);
        this.DrawText(context, this._noteText, this.Font, this._noteLayout, this.CreateDrawTextFlags(drawKeyboardCues), state);
      }
    }

    [SuppressMessage("ReSharper", "FlagArgument")]
    private void DrawText(GdiContext g, string text, Font font, Rectangle layout, DrawTextFlags flags, ButtonState state)
    {
      if (!string.IsNullOrEmpty(text))
      {
        if (state == ButtonState.Pressed)
        {
          layout.X++;
          layout.Y++;
        }

        g.DrawString(text, font, layout, this.ForeColor, flags);
      }
    }

    private DrawTextFlags CreateDrawTextFlags(bool drawKeyboardCues)
    {
      // Text is top-left aligned, wraps on words and ends in an ellipsis when it overflows its
      // rectangle.
      DrawTextFlags result = DrawTextFlags.Left | DrawTextFlags.WordBreak | DrawTextFlags.EndEllipsis | DrawTextFlags.NoFullWidthCharBreak;

      // With keyboard cues off, the ampersand is hidden rather than shown as an underline.
      if (!drawKeyboardCues)
      {
        result |= DrawTextFlags.HidePrefix;
      }

      return result;
    }

    #endregion
  }
}
