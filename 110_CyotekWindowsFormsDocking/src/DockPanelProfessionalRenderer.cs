using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// Draws docking chrome (captions, buttons, tab strips, auto-hide tabs) from a colour table. The
  /// DockPanelSuite controls of DockPanelRendererTheme call it for all their painting.
  /// </summary>
  internal class DockPanelProfessionalRenderer
  {
    #region Fields

    private static Font _defaultFontBold;

    #endregion Fields

    #region Constructors

    public DockPanelProfessionalRenderer() : this(new DockPanelProfessionalColorTable())
    {
    }

    public DockPanelProfessionalRenderer(DockPanelProfessionalColorTable colorTable)
    {
      this.ColorTable = colorTable;
    }

    #endregion Constructors

    #region Properties

    public int CaptionHeight
    {
      get { return this.ActiveCaptionFont.Height + this.CaptionTextGapTop + this.CaptionTextGapBottom; }
    }

    public DockPanelProfessionalColorTable ColorTable { get; }

    public virtual Font TabFont
    {
      get { return SystemFonts.MenuFont; }
    }

    public virtual int ToolWindowStripGapLeft
    {
      get { return 0; }
    }

    protected static Font DefaultFontBold
    {
      get { return _defaultFontBold ?? (_defaultFontBold = new Font(SystemFonts.MenuFont, FontStyle.Bold)); }
    }

    protected virtual Font ActiveCaptionFont
    {
      get { return SystemFonts.MenuFont; }
    }

    protected virtual int CaptionTextGapBottom
    {
      get { return 4; }
    }

    protected virtual int CaptionTextGapLeft
    {
      get { return 4; }
    }

    protected virtual int CaptionTextGapTop
    {
      get { return 4; }
    }

    protected virtual Font InactiveCaptionFont
    {
      get { return SystemFonts.MenuFont; }
    }

    protected virtual int ToolWindowImageGapBottom
    {
      get { return 1; }
    }

    protected virtual int ToolWindowImageGapTop
    {
      get { return 3; }
    }

    protected virtual int ToolWindowStripGapBottom
    {
      get { return 1; }
    }

    protected virtual int ToolWindowStripGapTop
    {
      get { return 0; }
    }

    #endregion Properties

    #region Methods

    public virtual void DrawAutoHideWindowBorder(Graphics graphics, Rectangle rectangle, AutoHideWindowState state)
    {
      ControlPaint.DrawBorder(graphics, rectangle, this.ColorTable.DockPanelBorder, ButtonBorderStyle.Solid);
    }

    public virtual void DrawButton(Graphics graphics, Rectangle rectangle, DockPanelButtonState state, Bitmap image, Color foreColor, Color backColor)
    {
      if (state == DockPanelButtonState.Hidden)
      {
        return;
      }

      if (state == DockPanelButtonState.Hot || state == DockPanelButtonState.Pressed)
      {
        using (Brush brush = new SolidBrush(state == DockPanelButtonState.Pressed ? this.ColorTable.ButtonPressed : this.ColorTable.ButtonSelectedHighlight))
        {
          graphics.FillRectangle(brush, rectangle);
        }
      }

      if (image != null)
      {
        ControlPaint.DrawImageDisabled(graphics, image, rectangle.X, rectangle.Y, backColor);
      }
    }

    /// <summary>
    /// Draws a caption background, then its text in the active or inactive caption font.
    /// </summary>
    public void DrawCaption(Graphics graphics, Rectangle rectangle, string text, bool isActive)
    {
      Rectangle textBounds;

      this.DrawCaptionBackground(graphics, rectangle, isActive);

      textBounds = new Rectangle(rectangle.X + this.CaptionTextGapLeft, rectangle.Y + this.CaptionTextGapTop, rectangle.Width - this.CaptionTextGapLeft, rectangle.Height - this.CaptionTextGapTop - this.CaptionTextGapBottom);
      TextRenderer.DrawText(graphics, text, isActive ? this.ActiveCaptionFont : this.InactiveCaptionFont, textBounds, isActive ? this.ColorTable.ActiveCaptionText : this.ColorTable.InactiveCaptionText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
    }

    public virtual void DrawDocumentStrip(Graphics graphics, Rectangle rectangle)
    {
      if (rectangle.Width > 0 && rectangle.Height > 0)
      {
        using (Brush brush = new LinearGradientBrush(rectangle, this.ColorTable.DocumentStripGradientBegin, this.ColorTable.DocumentStripGradientEnd, LinearGradientMode.Vertical))
        {
          graphics.FillRectangle(brush, rectangle);
        }
      }
    }

    /// <summary>
    /// Draws one tab of a document or tool window strip, or of the auto-hide strip.
    /// </summary>
    public virtual void DrawTab(Graphics graphics, Rectangle rectangle, string text, bool isSelected, bool isDocument, bool isVertical)
    {
      Color back;
      Color fore;
      Color border;

      back = isSelected ? (isDocument ? this.ColorTable.ActiveDocument : this.ColorTable.ActiveToolTabGradientBegin) : (isDocument ? this.ColorTable.InactiveDocumentGradientBegin : this.ColorTable.AutoHideTab);
      fore = isSelected ? (isDocument ? this.ColorTable.ActiveDocumentText : this.ColorTable.ActiveTabText) : (isDocument ? this.ColorTable.InactiveDocumentText : this.ColorTable.InactiveTabText);
      border = isSelected ? this.ColorTable.ActiveTabBorder : this.ColorTable.TabSeparator;

      using (Brush brush = new SolidBrush(back))
      {
        graphics.FillRectangle(brush, rectangle);
      }

      using (Pen pen = new Pen(border))
      {
        graphics.DrawRectangle(pen, rectangle.X, rectangle.Y, rectangle.Width - 1, rectangle.Height - 1);
      }

      using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap | (isVertical ? StringFormatFlags.DirectionVertical : 0) })
      {
        using (Brush brush = new SolidBrush(fore))
        {
          graphics.DrawString(text, this.TabFont, brush, rectangle, format);
        }
      }
    }

    public virtual void DrawToolWindowStrip(Graphics graphics, Rectangle rectangle)
    {
      using (Brush brush = new SolidBrush(this.ColorTable.TabStrip))
      {
        graphics.FillRectangle(brush, rectangle);
      }
    }

    public virtual void DrawWindowBackground(Graphics graphics, Control child, Form mainWindow)
    {
      using (Brush brush = new SolidBrush(this.ColorTable.DockPanel))
      {
        graphics.FillRectangle(brush, child.ClientRectangle);
      }
    }

    protected virtual void DrawCaptionBackground(Graphics graphics, Rectangle rectangle, bool isActive)
    {
      if (rectangle.Width > 0 && rectangle.Height > 0)
      {
        using (Brush brush = new LinearGradientBrush(rectangle, isActive ? this.ColorTable.ActiveCaptionGradientBegin : this.ColorTable.InactiveCaptionGradientBegin, isActive ? this.ColorTable.ActiveCaptionGradientEnd : this.ColorTable.InactiveCaptionGradientEnd, LinearGradientMode.Vertical))
        {
          graphics.FillRectangle(brush, rectangle);
        }
      }
    }

    #endregion Methods
  }
}
