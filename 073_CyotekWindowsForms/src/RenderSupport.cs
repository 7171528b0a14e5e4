/*
 * Geometry and painting helpers: shrinking a rectangle by padding, drawing a focus cue, drawing an
 * image that is greyed out when disabled, painting a themed push button, and placing an item
 * inside an area by a ContentAlignment.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Drawing helpers shared by the labels and buttons of this assembly.
  /// </summary>
  internal static class RenderSupport
  {
    #region Methods

    /// <summary>
    /// Moves the left and top edges in by Padding.Left and Padding.Top and shrinks the size by the
    /// horizontal and vertical totals; e.g. (10,10,100,50) with padding 5 gives (15,15,90,40).
    /// Width or height goes negative when the padding exceeds the size.
    /// </summary>
    public static Rectangle DeflateRect(Rectangle rectangle, Padding padding)
    {
      return new Rectangle(rectangle.X + padding.Left, rectangle.Y + padding.Top, rectangle.Width - padding.Horizontal, rectangle.Height - padding.Vertical);
    }

    public static Rectangle DeflateRect(Rectangle rectangle, int amount)
    {
      return DeflateRect(rectangle, new Padding(amount));
    }

    public static void DrawFocusRectangle(Graphics graphics, int x, int y, int width, int height)
    {
      ControlPaint.DrawFocusRectangle(graphics, new Rectangle(x, y, width, height));
    }

    public static void DrawImage(Graphics graphics, Image image, Rectangle bounds, bool enabled, Color backColor)
    {
      if (enabled)
      {
        graphics.DrawImage(image, bounds);
      }
      else
      {
        // The disabled image is drawn at its own size from the top-left of bounds, while the
        // enabled branch scales it to bounds.
        ControlPaint.DrawImageDisabled(graphics, image, bounds.X, bounds.Y, backColor);
      }
    }

    public static void DrawThemedButton(Control control, Graphics graphics, Rectangle bounds, ButtonState state)
    {
      PushButtonState buttonState;

      // Hot, Pressed and Disabled map straight across; any other state becomes Default when the
      // control has focus and Normal otherwise.
      switch (state)
      {
        case ButtonState.Hot:
          buttonState = PushButtonState.Hot;
          break;
        case ButtonState.Pressed:
          buttonState = PushButtonState.Pressed;
          break;
        case ButtonState.Disabled:
          buttonState = PushButtonState.Disabled;
          break;
        default:
          buttonState = control.Focused ? PushButtonState.Default : PushButtonState.Normal;
          break;
      }

      // control.Focused is also passed as the focus flag, so the focus cue is drawn whatever the
      // state.
      ButtonRenderer.DrawButton(graphics, bounds, control.Focused, buttonState);
    }

    /// <summary>
    /// The top left corner that places an item of the given size within the area by the alignment.
    /// </summary>
    public static Point GetPointAligned(Size size, Point location, Size area, ContentAlignment alignment)
    {
      int x;
      int y;

      x = location.X;
      y = location.Y;

      // Alignments are tested as bit masks: any centre alignment adds half the spare width, any
      // right alignment all of it, a left one nothing; e.g. area 100, item 30, x 10 gives 45
      // centred and 80 right.
      if ((alignment & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0)
      {
        x += (area.Width - size.Width) / 2;
      }
      else if ((alignment & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0)
      {
        x += area.Width - size.Width;
      }

      // Rows follow the same rule; integer division rounds toward zero, so an odd spare gap leaves
      // the extra pixel below, and an item larger than the area gets a negative offset.
      if ((alignment & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0)
      {
        y += (area.Height - size.Height) / 2;
      }
      else if ((alignment & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0)
      {
        y += area.Height - size.Height;
      }

      return new Point(x, y);
    }

    #endregion Methods
  }
}
