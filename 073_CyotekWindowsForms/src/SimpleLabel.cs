/*
 * A label control that paints an optional border, then either a bitmap or a stock icon, then text
 * drawn through a GDI context, and can set its own height to fit that content. Property setters
 * store a changed value and call a protected On...Changed method, which usually runs AdjustBySize
 * and then raises the handler stored in the control's Events list under a static key. AdjustBySize
 * calls FitToContents only when FitToWidth is set, then repaints. OnPaint and GetPreferredSize
 * share the layout helpers: GetClientRectangle removes padding and border, GetImageRectangle
 * places the image in that area, and GetTextRectangle gives text the rest.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  [Designer(typeof(SimpleLabelDesigner))]
  public class SimpleLabel : Control
  {
    #region Static Fields

    /// <summary>
    /// Identity keys for the Events handler list; each object is unique, so the add, remove and
    /// raise code for one event can only ever find that event's handlers.
    /// </summary>
    private static readonly object BorderColorChangedEvent = new object();

    private static readonly object BorderStyleChangedEvent = new object();

    private static readonly object ImageAlignChangedEvent = new object();

    private static readonly object ImageChangedEvent = new object();

    private static readonly object TextAlignChangedEvent = new object();

    private static readonly object WordWrapChangedEvent = new object();

    #endregion

    #region Fields

    private Color _borderColor;

    private BorderStyle _borderStyle;

    /// <summary>
    /// When true, Height is recomputed from the content at the current Width after each
    /// layout-affecting change; Width itself is never changed.
    /// </summary>
    private bool _fitToWidth;

    private Image _image;

    private ContentAlignment _imageAlign;

    /// <summary>
    /// Holds the stock icon choice and its size; it is only drawn when _image is null, because a
    /// bitmap takes priority over the icon.
    /// </summary>
    private StockIconRenderer _imageIcon;

    private ContentAlignment _textAlign;

    private bool _wordWrap;

    #endregion

    #region Constructors

    public SimpleLabel()
    {
      // ResizeRedraw is needed because the image and text positions depend on the control's size;
      // not being selectable keeps the label out of focus.
      DoubleBuffered = true;
      SetStyle(ControlStyles.ResizeRedraw, true);
      SetStyle(ControlStyles.Selectable, false);

      _imageAlign = ContentAlignment.MiddleLeft;
      _textAlign = ContentAlignment.MiddleLeft;
      // Created with StockIcon.None so HasIcon is false until Icon is set; Icon and LargeIcon read
      // straight through this object, so it must exist from construction on.
      _imageIcon = new StockIconRenderer(StockIcon.None, false);
      _borderColor = SystemColors.ControlDark;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler BorderColorChanged
    {
      add { this.Events.AddHandler(BorderColorChangedEvent, value); }
      remove { this.Events.RemoveHandler(BorderColorChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler BorderStyleChanged
    {
      add { this.Events.AddHandler(BorderStyleChangedEvent, value); }
      remove { this.Events.RemoveHandler(BorderStyleChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ImageAlignChanged
    {
      add { this.Events.AddHandler(ImageAlignChangedEvent, value); }
      remove { this.Events.RemoveHandler(ImageAlignChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler ImageChanged
    {
      add { this.Events.AddHandler(ImageChangedEvent, value); }
      remove { this.Events.RemoveHandler(ImageChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler TextAlignChanged
    {
      add { this.Events.AddHandler(TextAlignChangedEvent, value); }
      remove { this.Events.RemoveHandler(TextAlignChangedEvent, value); }
    }

    [Category("Property Changed")]
    public event EventHandler WordWrapChanged
    {
      add { this.Events.AddHandler(WordWrapChangedEvent, value); }
      remove { this.Events.RemoveHandler(WordWrapChangedEvent, value); }
    }

    #endregion

    #region Properties
    
    [Category("Appearance")]
    [DefaultValueAttribute(typeof(Color), "ControlDark")]
    public Color BorderColor
    {
      get
      {
        return _borderColor;
      }
      set
      {
        if (_borderColor != value)
        {
          _borderColor = value;

          this.OnBorderColorChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(BorderStyle), "None")]
    public BorderStyle BorderStyle
    {
      get
      {
        return _borderStyle;
      }
      set
      {
        if (_borderStyle != value)
        {
          _borderStyle = value;

          this.OnBorderStyleChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Appearance")]
    public bool FitToWidth
    {
      get
      {
        return _fitToWidth;
      }
      set
      {
        if (_fitToWidth != value)
        {
          _fitToWidth = value;

          // Turning the option off keeps the current height; turning it on resizes at once.
          if (_fitToWidth)
          {
            this.FitToContents();
          }
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(StockIcon), "None")]
    public StockIcon Icon
    {
      get
      {
        return _imageIcon.Icon;
      }
      set
      {
        if (_imageIcon.Icon != value)
        {
          _imageIcon.Icon = value;

          // No event is raised for an icon change, unlike the other appearance properties.
          this.Invalidate();
          this.AdjustBySize();
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(Image), null)]
    public virtual Image Image
    {
      get
      {
        return _image;
      }
      set
      {
        // The comparison is by reference, so assigning the same Image instance again after editing
        // its pixels does not trigger a relayout or repaint.
        if (_image != value)
        {
          _image = value;

          this.OnImageChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
    public virtual ContentAlignment ImageAlign
    {
      get
      {
        return _imageAlign;
      }
      set
      {
        if (_imageAlign != value)
        {
          _imageAlign = value;

          this.OnImageAlignChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Appearance")]
    public bool LargeIcon
    {
      get
      {
        return _imageIcon.LargeIcon;
      }
      set
      {
        if (_imageIcon.LargeIcon != value)
        {
          _imageIcon.LargeIcon = value;

          // LargeIcon changes the renderer's IconSize, which GetImageSize returns and which drives
          // both layout and preferred height.
          this.AdjustBySize();
        }
      }
    }

    /// <summary>
    /// The multiline editor lets designer users type line breaks; text changes reach layout through
    /// OnTextChanged.
    /// </summary>
    [Editor("System.ComponentModel.Design.MultilineStringEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", "System.Drawing.Design.UITypeEditor, System.Drawing, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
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

    [Category("Appearance")]
    [DefaultValue(typeof(ContentAlignment), "MiddleLeft")]
    public virtual ContentAlignment TextAlign
    {
      get
      {
        return _textAlign;
      }
      set
      {
        if (_textAlign != value)
        {
          _textAlign = value;

          this.OnTextAlignChanged(EventArgs.Empty);
        }
      }
    }

    [DefaultValue(false)]
    [Category("Appearance")]
    public bool WordWrap
    {
      get
      {
        return _wordWrap;
      }
      set
      {
        if (_wordWrap != value)
        {
          _wordWrap = value;

          this.OnWordWrapChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Width comes only from the measured text, while height stacks text, padding, border and
    /// image. Example: text measuring 20 high, Padding 3 on each side, no border, a 16x16 image
    /// aligned MiddleLeft and a proposed width of 200: the width passed to the measurement becomes
    /// 200 - (16 + 6) = 178, the height becomes Max(20, 16) = 20, and then 20 + 6 = 26.
    /// </summary>
    public override Size GetPreferredSize(Size proposedSize)
    {
      Size result;

      // With no text and no image there is nothing of its own to measure, so the base Control size
      // is used.
      if (!string.IsNullOrEmpty(this.Text) || this.HasImage())
      {
        if (string.IsNullOrEmpty(this.Text))
        {
          // With an image only, the raw image size is returned, with no padding or border added.
          result = this.GetImageSize();
        }
        else
        {
          DrawTextFlags flags;
          Size imageSize;

          flags = this.GetDrawTextFlags();
          imageSize = this.GetImageSize();

          // adjust proposed size to account for image
          if (this.HasImage() && (ContentAlignmentExtensions.IsLeftAligned(_imageAlign) || ContentAlignmentExtensions.IsRightAligned(_imageAlign)))
          {
            // Only left and right image alignments take width from the text, because only those
            // put the image beside the text.
            proposedSize.Width = proposedSize.Width - (imageSize.Width + this.Padding.Horizontal);
          }

          // This context is created without a Graphics, so measuring does not depend on a paint in
          // progress.
          using (GdiContext context = new GdiContext())
          {
            result = context.MeasureText(this.Text, this.Font, proposedSize, flags);
          }

          if (ContentAlignmentExtensions.IsMiddleAligned(_imageAlign))
          {
            if (this.HasImage())
            {
              result.Height = System.Math.Max(result.Height, imageSize.Height);
            }
          }

          result.Height += this.Padding.Vertical;

          // 2 and 4 are twice the per-side insets that GetClientRectangle uses for these border
          // styles, so the measured height leaves room for the border on top and bottom.
          switch (_borderStyle)
          {
            case BorderStyle.FixedSingle:
              result.Height += 2;
              break;

            case BorderStyle.Fixed3D:
              result.Height += 4;
              break;
          }

          // An image aligned in the centre column sits above or below the text, so its height and
          // a second padding are added on top of the text height.
          if (this.HasImage())
          {
            if (ContentAlignmentExtensions.IsCenterAligned(_imageAlign))
            {
              result.Height += imageSize.Height + this.Padding.Vertical;
            }
          }
        }
      }
      else
      {
        result = base.GetPreferredSize(proposedSize);
      }

      return result;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Only the icon renderer this control created is disposed; the assigned Image is left
        // alone.
        _imageIcon.Dispose();
      }

      base.Dispose(disposing);
    }

    protected virtual void FitToContents()
    {
      // A height of 0 leaves the measurement free to grow vertically. Setting Height raises a
      // resize that re-enters AdjustBySize, but Width is unchanged, so the second pass gives the
      // same height and stops.
      Size newSize = this.GetPreferredSize(new Size(this.Width, 0));

      this.Height = newSize.Height;
    }

    protected override void OnAutoSizeChanged(EventArgs e)
    {
      base.OnAutoSizeChanged(e);

      // AutoSize is not used by the layout here; this only refits when FitToWidth is set and
      // repaints.
      this.AdjustBySize();
    }

    protected virtual void OnBorderColorChanged(EventArgs e)
    {
      // The border colour does not change its thickness, so a repaint is enough and no refit is
      // done.
      this.Invalidate();

      EventHandler handler = (EventHandler)(this.Events[BorderColorChangedEvent]);
      handler?.Invoke(this, e);
    }

    protected virtual void OnBorderStyleChanged(EventArgs e)
    {
      this.AdjustBySize();

      EventHandler handler = (EventHandler)(this.Events[BorderStyleChangedEvent]);
      handler?.Invoke(this, e);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.AdjustBySize();
    }

    protected virtual void OnImageAlignChanged(EventArgs e)
    {
      this.AdjustBySize();

      EventHandler handler = (EventHandler)(this.Events[ImageAlignChangedEvent]);
      handler?.Invoke(this, e);
    }

    protected virtual void OnImageChanged(EventArgs e)
    {
      this.AdjustBySize();

      EventHandler handler = (EventHandler)(this.Events[ImageChangedEvent]);
      handler?.Invoke(this, e);
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);

      this.AdjustBySize();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      // The drawing order is border, then image or icon, then text, so text is drawn over an image
      // that overlaps it.
      base.OnPaint(e);

      Rectangle clientRectangle;
      string text;
      Graphics g;
      Rectangle imageRectangle;

      g = e.Graphics;
      text = this.Text;
      clientRectangle = this.GetClientRectangle();
      imageRectangle = this.GetImageRectangle(clientRectangle);

      this.PaintBorder(g);

      if (_image != null)
      {
        // The enabled state and back colour are passed so the helper can draw the image to match
        // the control's state.
        RenderSupport.DrawImage(g, _image, imageRectangle, this.Enabled, this.BackColor);
      }
      else if (_imageIcon.HasIcon())
      {
        // The icon is painted at the top-left of the aligned rectangle, whose size came from
        // IconSize.
        _imageIcon.Paint(g, imageRectangle.X, imageRectangle.Y);
      }

      if (!string.IsNullOrEmpty(text))
      {
        DrawTextFlags flags;
        Rectangle textRectangle;

        flags = this.GetDrawTextFlags();

        textRectangle = this.GetTextRectangle(clientRectangle, imageRectangle);
        // Wrapping the paint Graphics makes the GDI text draw onto the same double-buffered
        // surface as the border and image.
        using (GdiContext context = new GdiContext(g))
        {
          context.DrawString(text, this.Font, textRectangle, this.ForeColor, flags);
        }
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      this.AdjustBySize();
    }

    protected virtual void OnTextAlignChanged(EventArgs e)
    {
      this.AdjustBySize();

      EventHandler handler = (EventHandler)(this.Events[TextAlignChangedEvent]);
      handler?.Invoke(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      this.AdjustBySize();
    }

    protected virtual void OnWordWrapChanged(EventArgs e)
    {
      this.AdjustBySize();

      EventHandler handler = (EventHandler)(this.Events[WordWrapChangedEvent]);
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Central reaction to any change that can affect layout: refit the height if asked, then
    /// always repaint.
    /// </summary>
    private void AdjustBySize()
    {
      if (_fitToWidth)
      {
        this.FitToContents();
      }

      this.Invalidate();
    }

    private Rectangle GetClientRectangle()
    {
      // Padding is removed first and the border thickness after it, so both the image and the text
      // stay inside the border.
      Rectangle result = RenderSupport.DeflateRect(this.ClientRectangle, this.Padding);

      switch (_borderStyle)
      {
        case BorderStyle.Fixed3D:
          result = RenderSupport.DeflateRect(result, 2);
          break;

        case BorderStyle.FixedSingle:
          result = RenderSupport.DeflateRect(result, 1);
          break;
      }

      return result;
    }

    private DrawTextFlags GetDrawTextFlags()
    {
      // Left and top alignment are the defaults, so no flag is added for them below. Wrapped text
      // breaks at words with a word ellipsis; otherwise a single line is drawn with an end
      // ellipsis.
      DrawTextFlags result = DrawTextFlags.ExpandTabs | DrawTextFlags.NoPrefix;

      if (this.WordWrap)
      {
        result |= DrawTextFlags.WordBreak | DrawTextFlags.WordEllipsis;
      }
      else
      {
        result |= DrawTextFlags.SingleLine | DrawTextFlags.EndEllipsis;
      }

      if (ContentAlignmentExtensions.IsRightAligned(_textAlign))
      {
        result |= DrawTextFlags.Right;
      }
      else if (ContentAlignmentExtensions.IsCenterAligned(_textAlign))
      {
        result |= DrawTextFlags.Center;
      }

      if (ContentAlignmentExtensions.IsMiddleAligned(_textAlign))
      {
        result |= DrawTextFlags.VerticalCenter;
      }
      else if (ContentAlignmentExtensions.IsBottomAligned(_textAlign))
      {
        result |= DrawTextFlags.Bottom;
      }

      return result;
    }

    private Rectangle GetImageRectangle(Rectangle clientRectangle)
    {
      Rectangle result;

      if (this.HasImage())
      {
        Size imageSize;

        imageSize = this.GetImageSize();
        // The image is aligned inside the padded, border-inset area, so ImageAlign is taken
        // relative to that area and not the whole control.
        result = new Rectangle(RenderSupport.GetPointAligned(imageSize, clientRectangle.Location, clientRectangle.Size, _imageAlign), imageSize);
      }
      else
      {
        // An empty rectangle tells GetTextRectangle there is no image to avoid.
        result = Rectangle.Empty;
      }

      return result;
    }

    private Size GetImageSize()
    {
      Size result;

      if (this.HasImage())
      {
        // A bitmap's size wins over the icon's size whenever both are set.
        if (_image != null)
        {
          result = _image.Size;
        }
        else
        {
          result = _imageIcon.IconSize;
        }
      }
      else
      {
        result = Size.Empty;
      }

      return result;
    }

    /// <summary>
    /// Takes the image's space plus a 3 pixel gap out of the text area. Example: area (4, 4, 92,
    /// 32) with a 16x16 image aligned MiddleLeft gives X = 4 + 19 = 23 and Width = 92 - 19 = 73. A
    /// right image only shrinks Width. TopCenter moves Y down and shrinks Height, BottomCenter only
    /// shrinks Height, and MiddleCenter leaves the area unchanged.
    /// </summary>
    private Rectangle GetTextRectangle(Rectangle clientRectangle, Rectangle imageRectangle)
    {
      if (!imageRectangle.IsEmpty)
      {
        if (ContentAlignmentExtensions.IsLeftAligned(_imageAlign))
        {
          clientRectangle.X += imageRectangle.Width + 3;
        }

        if (ContentAlignmentExtensions.IsLeftAligned(_imageAlign) || ContentAlignmentExtensions.IsRightAligned(_imageAlign))
        {
          clientRectangle.Width -= imageRectangle.Width + 3;
        }

        if (_imageAlign == ContentAlignment.TopCenter)
        {
          clientRectangle.Y += imageRectangle.Height + 3;
        }

        if (_imageAlign == ContentAlignment.TopCenter || _imageAlign == ContentAlignment.BottomCenter)
        {
          clientRectangle.Height -= imageRectangle.Height + 3;
        }
      }

      return clientRectangle;
    }

    private bool HasImage()
    {
      // True when either source is present; GetImageSize, GetImageRectangle and GetPreferredSize
      // rely on this to decide whether an image takes part in layout.
      return this._image != null || this._imageIcon.HasIcon();
    }

    private void PaintBorder(Graphics g)
    {
      // Borders are drawn on the full client area, outside the padding; the 3D border is always
      // sunken and ignores _borderColor.
      switch (_borderStyle)
      {
        case BorderStyle.Fixed3D:
          ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Sunken);
          break;

        case BorderStyle.FixedSingle:
          ControlPaint.DrawBorder(g, this.ClientRectangle, _borderColor, ButtonBorderStyle.Solid);
          break;
      }
    }

    #endregion
  }
}
