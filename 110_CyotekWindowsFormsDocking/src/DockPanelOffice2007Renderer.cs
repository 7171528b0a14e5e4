/*
 * Paints docking chrome in an Office 2007 style on top of the professional renderer, taking every
 * colour from the table given to the constructor. DrawButton combines two private helpers: it
 * paints a state-dependent gradient box first, then draws the recoloured glyph over it. Tool
 * window strips, captions and auto-hide borders are built from solid fills and one-pixel lines.
 * The window background is a vertical gradient aligned to the main form, so neighbouring panels
 * show one continuous shade. The overridden gap and font properties replace the base values for
 * spacing and caption fonts.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Docking
{
  internal class DockPanelOffice2007Renderer : DockPanelProfessionalRenderer
  {
    #region Constructors

    /// <summary>
    /// The parameterless constructor always creates a new blue table; to use another palette, pass
    /// a different DockPanelOffice2007ColorTable to the second constructor.
    /// </summary>
    public DockPanelOffice2007Renderer() : base(new DockPanelOffice2007BlueColorTable())
    {
    }

    public DockPanelOffice2007Renderer(DockPanelOffice2007ColorTable colorTable) : base(colorTable)
    {
    }

    #endregion Constructors

    #region Properties

    public override int ToolWindowStripGapLeft
    {
      get { return 2; }
    }

    /// <summary>
    /// Active and inactive captions both return the same bold font, so caption text weight does not
    /// change with focus.
    /// </summary>
    protected override Font ActiveCaptionFont
    {
      get { return DefaultFontBold; }
    }

    protected override int CaptionTextGapBottom
    {
      get { return 3; }
    }

    protected override int CaptionTextGapLeft
    {
      get { return 3; }
    }

    protected override int CaptionTextGapTop
    {
      get { return 3; }
    }

    protected override Font InactiveCaptionFont
    {
      get { return DefaultFontBold; }
    }

    protected override int ToolWindowImageGapBottom
    {
      get { return 3; }
    }

    protected override int ToolWindowImageGapTop
    {
      get { return 3; }
    }

    protected override int ToolWindowStripGapBottom
    {
      get { return 1; }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Draws one line on the side opposite the named edge: Bottom draws along y 0, Right along x 0,
    /// Top along the last row and Left along the last column. Coordinates start at 0 rather than
    /// rectangle.X or Y, so the graphics origin is taken to be the window's top-left corner. Any
    /// other state draws nothing.
    /// </summary>
    public override void DrawAutoHideWindowBorder(Graphics graphics, Rectangle rectangle, AutoHideWindowState state)
    {
      using (Pen borderPen = new Pen(ColorTable.DockPanelBorder))
      {
        if (state == AutoHideWindowState.Bottom)
        {
          graphics.DrawLine(borderPen, 0, 0, rectangle.Right, 0);
        }
        else if (state == AutoHideWindowState.Right)
        {
          graphics.DrawLine(borderPen, 0, 0, 0, rectangle.Bottom);
        }
        else if (state == AutoHideWindowState.Top)
        {
          graphics.DrawLine(borderPen, 0, rectangle.Height - 1, rectangle.Right, rectangle.Height - 1);
        }
        else if (state == AutoHideWindowState.Left)
        {
          graphics.DrawLine(borderPen, rectangle.Width - 1, 0, rectangle.Width - 1, rectangle.Bottom);
        }
      }
    }

    public override void DrawButton(Graphics graphics, Rectangle rectangle, DockPanelButtonState state, Bitmap image, Color foreColor, Color backColor)
    {
      // The background goes down first so the image is drawn over it.
      DrawButtonBackground(graphics, rectangle, state, foreColor);
      DrawButtonImage(graphics, rectangle, state, image, foreColor);
    }

    /// <summary>
    /// Layers four passes, each over the last: a TabStrip fill, then a highlight band
    /// ToolWindowStripGapTop pixels tall inset one pixel at each side, then an ActiveTabBorder line
    /// just under the band, then the DockPanelBorder outline. For a strip 100 wide at x 0, the band
    /// spans x 1 to 98.
    /// </summary>
    public override void DrawToolWindowStrip(Graphics graphics, Rectangle rectangle)
    {
      using (Brush brush = new SolidBrush(this.ColorTable.TabStrip))
      {
        graphics.FillRectangle(brush, rectangle);
      }

      using (Brush brushHighlight = new SolidBrush(this.ColorTable.ActiveToolTabGradientBegin))
      {
        graphics.FillRectangle(brushHighlight, rectangle.Left + 1, rectangle.Top, rectangle.Width - 2, this.ToolWindowStripGapTop);
      }

      using (Pen borderPen = new Pen(this.ColorTable.ActiveTabBorder))
      {
        graphics.DrawLine(borderPen, rectangle.Left + 1, rectangle.Top + this.ToolWindowStripGapTop, rectangle.Width - 2, rectangle.Top + this.ToolWindowStripGapTop);
      }

      using (Pen borderPen = new Pen(this.ColorTable.DockPanelBorder))
      {
        // DrawRectangle covers width plus one pixel, so passing width - 1 keeps the right edge
        // inside the strip. Starting at Y - 1 pushes the top edge one row above the strip, so only
        // the sides and bottom show within it.
        graphics.DrawRectangle(borderPen, rectangle.X, rectangle.Y - 1, rectangle.Width - 1, rectangle.Height);
      }
    }

    public override void DrawWindowBackground(Graphics graphics, Control child, Form mainWindow)
    {
      if (mainWindow != null)
      {
        // The height check keeps the gradient's two points apart, since both are taken at x 0 and
        // differ only by the client height.
        if (mainWindow.ClientRectangle.Width > 0 && mainWindow.ClientRectangle.Height > 0)
        {
          Point startPoint = new Point(0, 0);
          Point endPoint = new Point(0, mainWindow.ClientRectangle.Height);

          // Both ends of the main window's client height are mapped through screen coordinates
          // into the child's coordinates, so each child paints its own slice of one gradient
          // spanning the whole main window. Example: with a 600-pixel-tall client area and a child
          // whose top sits 200 pixels down, the gradient runs from y -200 to y 400 in the child.
          startPoint = mainWindow.PointToScreen(startPoint);
          startPoint = child.PointToClient(startPoint);

          endPoint = mainWindow.PointToScreen(endPoint);
          endPoint = child.PointToClient(endPoint);

          using (LinearGradientBrush gradientBrush = new LinearGradientBrush(startPoint, endPoint, this.ColorTable.DockPanelGradientBegin, this.ColorTable.DockPanelGradientEnd))
          {
            graphics.FillRectangle(gradientBrush, child.ClientRectangle);
          }
        }
      }
    }

    protected override void DrawCaptionBackground(Graphics graphics, Rectangle rectangle, bool isActive)
    {
      // An empty rectangle is skipped because a gradient brush cannot be built from one.
      if (rectangle.Width <= 0 || rectangle.Height <= 0)
      {
        return;
      }

      using (LinearGradientBrush gradientBrush = new LinearGradientBrush(rectangle, ColorTable.ActiveCaptionGradientBegin, ColorTable.ActiveCaptionGradientEnd, LinearGradientMode.Vertical))
      {
        graphics.FillRectangle(gradientBrush, rectangle);
      }

      // A white line along the top row and down the left column gives a raised edge. The left line
      // starts at Y + 1 so the shared corner pixel is drawn only once.
      using (Pen whitePen = new Pen(Color.White))
      {
        graphics.DrawLine(whitePen, rectangle.X, rectangle.Y, rectangle.X + rectangle.Width - 1, rectangle.Y);
        graphics.DrawLine(whitePen, rectangle.X, rectangle.Y + 1, rectangle.X, rectangle.Y + rectangle.Height - 1);
      }

      using (Pen borderPen = new Pen(this.ColorTable.DockPanelBorder))
      {
        // The bottom row gets the panel border colour, separating the caption from the content
        // below.
        graphics.DrawLine(borderPen, rectangle.X, rectangle.Y + rectangle.Height - 1, rectangle.X + rectangle.Width - 1, rectangle.Y + rectangle.Height - 1);
      }
    }

    private void DrawButtonBackground(Graphics graphics, Rectangle rectangle, DockPanelButtonState state, Color foreColor)
    {
      // Hidden and Normal buttons get no background, only the image. Pressed uses the pressed
      // colours, and any other state uses the selected colours.
      if (state == DockPanelButtonState.Hidden || state == DockPanelButtonState.Normal)
      {
        return;
      }

      bool isPressed = state == DockPanelButtonState.Pressed;

      // A table that is not an Office 2007 table has no gradient stops, so a null cast result
      // means no background is drawn.
      DockPanelOffice2007ColorTable table = this.ColorTable as DockPanelOffice2007ColorTable;

      if (table == null)
      {
        return;
      }

      // Shrinking by one pixel keeps the border inside the original bounds, because DrawRectangle
      // covers width plus one. For a 16 by 16 button: the box becomes 15 by 15 and halfHeight is
      // 7. The top half is (X+1, Y+1, 15, 7), the bottom half is (X+1, Y+7, 15, 8), and the border
      // spans X to X+15.
      rectangle.Width -= 1;
      rectangle.Height -= 1;

      int halfHeight = rectangle.Height / 2;
      Rectangle topRectangle = new Rectangle(rectangle.X + 1, rectangle.Y + 1, rectangle.Width, halfHeight);
      Rectangle bottomRectangle = new Rectangle(rectangle.X + 1, rectangle.Y + halfHeight, rectangle.Width, rectangle.Height - halfHeight);
      Color borderColor, colorStart, colorMiddle, colorEnd;

      if (isPressed)
      {
        borderColor = table.ButtonPressedBorder;
        colorStart = table.ButtonPressedGradientBegin;
        colorMiddle = table.ButtonPressedGradientMiddle;
        colorEnd = table.ButtonPressedGradientEnd;
      }
      else
      {
        borderColor = table.ButtonSelectedBorder;
        colorStart = table.ButtonSelectedGradientBegin;
        colorMiddle = table.ButtonSelectedGradientMiddle;
        colorEnd = table.ButtonSelectedGradientEnd;
      }

      // The bottom half is filled first so the top half, painted next, wins on the row they share
      // (Y+7 in the 16-pixel example).
      using (Brush bottomGradientBrush = new LinearGradientBrush(bottomRectangle, colorMiddle, colorEnd, LinearGradientMode.Vertical))
      {
        graphics.FillRectangle(bottomGradientBrush, bottomRectangle);
      }

      using (Brush topGradientBrush = new LinearGradientBrush(topRectangle, colorStart, colorMiddle, LinearGradientMode.Vertical))
      {
        graphics.FillRectangle(topGradientBrush, topRectangle);
      }

      using (Pen borderPen = new Pen(borderColor))
      {
        graphics.DrawRectangle(borderPen, rectangle);
      }
    }

    /// <summary>
    /// Treats the bitmap as a mask: pure black pixels become foreColor, and the colour found at
    /// pixel (0, 0) becomes transparent. Glyph images therefore need their background colour in the
    /// top-left corner. Nothing is drawn for a null image.
    /// </summary>
    private void DrawButtonImage(Graphics graphics, Rectangle rectangle, DockPanelButtonState state, Bitmap image, Color foreColor)
    {
      if (image != null)
      {
        ImageAttributes attributes = new ImageAttributes();

        if (state == DockPanelButtonState.Disabled)
        {
          // Disabled buttons draw the glyph in GrayText at alpha 128, whatever colour was passed
          // in.
          foreColor = Color.FromArgb(128, SystemColors.GrayText);
        }

        ColorMap[] colormap = new ColorMap[2];
        colormap[0] = new ColorMap();
        colormap[0].OldColor = Color.FromArgb(0, 0, 0);
        colormap[0].NewColor = foreColor;

        colormap[1] = new ColorMap();
        colormap[1].OldColor = image.GetPixel(0, 0);
        colormap[1].NewColor = Color.Transparent;

        attributes.SetRemapTable(colormap);

        Rectangle imageRect = new Rectangle(0, 0, image.Width, image.Height);
        // The three points are the destination's upper-left, upper-right and lower-left corners,
        // so the image is stretched to the rectangle's width and height. They start at 0 rather
        // than rectangle.X or Y, so the button's corner is expected at the graphics origin.
        Point[] points = new Point[3];
        points[0].X = 0;
        points[0].Y = 0;
        points[1].X = points[0].X + rectangle.Width;
        points[1].Y = points[0].Y;
        points[2].X = points[0].X;
        points[2].Y = points[1].Y + rectangle.Height;

        graphics.DrawImage(image, points, imageRect, GraphicsUnit.Pixel, attributes);
      }
    }

    #endregion Methods
  }
}
