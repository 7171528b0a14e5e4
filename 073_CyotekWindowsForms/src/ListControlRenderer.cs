/*
 * Paints one item of an IListControl in three calls that share the same left-edge arithmetic:
 * background, image, then text. An item's image starts at bounds X plus the args Offset, plus 10
 * pixels per indent level, plus 3 pixels of spacing. Its text starts after the image width and
 * another 3 pixels. MeasureItem sizes an item using the same indent and spacing constants.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Draws the items of an IListControl: a highlight behind selected items, the item image, then
  /// its text, indented by the item's Indent.
  /// </summary>
  public class ListControlRenderer : IListControlRenderer
  {
    #region Constants

    private const int IndentWidth = 10;

    private const int Spacing = 3;

    #endregion Constants

    #region Fields

    private static IListControlRenderer _defaultRenderer;

    #endregion Fields

    #region Properties

    public static IListControlRenderer DefaultRenderer
    {
      // Created on first read and shared by every control without its own renderer; after setting
      // null, the next read creates a fresh default.
      get { return _defaultRenderer ?? (_defaultRenderer = new ListControlRenderer()); }
      set { _defaultRenderer = value; }
    }

    public virtual bool AllowHotTrack
    {
      get { return false; }
    }

    #endregion Properties

    #region Methods

    public virtual void Bind(IListControl parent)
    {
    }

    public virtual void DrawItemBackground(IListControl parent, ListControlDrawItemEventArgs e)
    {
      Rectangle bounds;

      bounds = e.Bounds;

      using (Brush brush = new SolidBrush(parent.BackColor))
      {
        e.Graphics.FillRectangle(brush, bounds);
      }

      // Without FullRowSelect only the text is highlighted: from the text's left edge, for the
      // measured text width plus 3 pixels.
      if (this.IsSelected(parent, e))
      {
        if (!parent.FullRowSelect)
        {
          int left;

          left = this.GetTextLeft(e);
          bounds = new Rectangle(left, bounds.Y, this.MeasureText(parent, e.Graphics, e.Item).Width + Spacing, bounds.Height);
        }

        using (Brush brush = new SolidBrush(parent.HighlightBackColor))
        {
          e.Graphics.FillRectangle(brush, bounds);
        }
      }
    }

    public virtual void DrawItemImage(IListControl parent, ListControlDrawItemEventArgs e)
    {
      if (e.Image != null)
      {
        // The image is centred vertically: a 16-pixel image in a 19-pixel row starts (19 - 16) / 2
        // = 1 pixel below the top, with integer division.
        e.Graphics.DrawImage(e.Image, this.GetImageLeft(e), e.Bounds.Y + (e.Bounds.Height - e.Image.Height) / 2, e.Image.Width, e.Image.Height);
      }
    }

    public virtual void DrawItemText(IListControl parent, ListControlDrawItemEventArgs e)
    {
      Rectangle bounds;

      bounds = Rectangle.FromLTRB(this.GetTextLeft(e), e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);

      // Text runs from the computed left edge to the row's right edge. Overlong text ends in an
      // ellipsis, & is shown literally, and text wraps only when the host reports WordWrap.
      TextRenderer.DrawText(e.Graphics, e.Item?.Text, parent.Font, bounds, this.IsSelected(parent, e) ? parent.HighlightForeColor : parent.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | (parent.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine));
    }

    public virtual SizeF MeasureItem(IListControl parent, Graphics g, ImageComboItem item)
    {
      Size text;
      int imageHeight;

      text = this.MeasureText(parent, g, item);
      // Image height comes from the host's ImageList when it has one, otherwise from the item's
      // own image, otherwise 0.
      imageHeight = parent.ImageList?.ImageSize.Height ?? item?.Image?.Height ?? 0;

      // Width adds the indent but not the image width or spacing. Height is the taller of text and
      // image plus 3: 15-pixel text with 16-pixel images gives 19.
      return new SizeF(text.Width + (item?.Indent ?? 0) * IndentWidth, System.Math.Max(text.Height, imageHeight) + Spacing);
    }

    protected bool IsSelected(IListControl parent, DrawItemEventArgs e)
    {
      // A selected item is only drawn as selected with focus, with HideSelection off, or while a
      // drop-down is open.
      return (e.State & DrawItemState.Selected) == DrawItemState.Selected && ((e.State & DrawItemState.Focus) == DrawItemState.Focus || !parent.HideSelection || parent.IsDroppedDown);
    }

    private int GetImageLeft(ListControlDrawItemEventArgs e)
    {
      return e.Bounds.X + e.Offset + (e.Item?.Indent ?? 0) * IndentWidth + Spacing;
    }

    private int GetTextLeft(ListControlDrawItemEventArgs e)
    {
      // Example: X 0, Offset 0, indent 1 and a 16-pixel image put the image at 13 and the text at
      // 13 + 16 + 3 = 32.
      return this.GetImageLeft(e) + (e.Image != null ? e.Image.Width + Spacing : 0);
    }

    private Size MeasureText(IListControl parent, Graphics g, ImageComboItem item)
    {
      return TextRenderer.MeasureText(g, item?.Text ?? string.Empty, parent.Font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
    }

    #endregion Methods
  }
}
