// Stand-in for the Cyotek.Drawing.TextEffects outline text library, written from its caller (071 TextEffect):
// text is drawn as a path, with an optional shadow, glow or outline (single or double) behind its fill.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Cyotek.Drawing.TextEffects
{
  public sealed class OutlineText : IDisposable
  {
    #region Fields

    private readonly List<Tuple<Color, int, int>> _edges = new List<Tuple<Color, int, int>>();

    private Brush _fill;

    private bool _glow;

    private bool _shadow;

    private Color _shadowColor;

    private int _shadowKind;

    private Point _shadowOffset;

    private int _shadowSize;

    #endregion

    #region Methods

    public void DiffusedShadow(Color color, int size, Point offset)
    {
      this.SetShadow(1, color, size, offset);
    }

    public void Dispose()
    {
      this.SetFill(null);
    }

    public void DrawString(Graphics graphics, FontFamily family, FontStyle style, int size, string text, Point point, StringFormat format)
    {
      using (GraphicsPath path = this.CreatePath(family, style, size, text, point, format))
      {
        if (this._shadow)
        {
          this.DrawShadow(graphics, path);
        }

        foreach (Tuple<Color, int, int> edge in this._edges)
        {
          this.DrawEdge(graphics, path, edge.Item1, edge.Item2, edge.Item3);
        }

        if (this._fill != null)
        {
          graphics.FillPath(this._fill, path);
        }
      }
    }

    public void EnableShadow(bool enable)
    {
      this._shadow = enable;
    }

    public void Extrude(Color color, int size, Point offset)
    {
      this.SetShadow(2, color, size, offset);
    }

    /// <summary>
    /// Gives the box the drawn text covers from the point, outlines, glow and shadow included.
    /// </summary>
    public void MeasureString(Graphics graphics, FontFamily family, FontStyle style, int size, string text, Point point, StringFormat format, ref float x, ref float y, ref float width, ref float height)
    {
      using (GraphicsPath path = this.CreatePath(family, style, size, text, point, format))
      {
        RectangleF bounds;
        float extent;

        bounds = path.GetBounds();
        extent = this.GetExtent();
        bounds.Inflate(extent, extent);

        if (this._shadow)
        {
          RectangleF shadow;

          shadow = bounds;
          shadow.Offset(this._shadowOffset);
          shadow.Inflate(this._shadowKind == 1 ? this._shadowSize : 0, this._shadowKind == 1 ? this._shadowSize : 0);
          bounds = RectangleF.Union(bounds, shadow);
        }

        x = point.X;
        y = point.Y;
        width = bounds.Right - x;
        height = bounds.Bottom - y;
      }
    }

    public void SetNullShadow()
    {
      this.SetShadow(0, Color.Transparent, 0, Point.Empty);
    }

    public void Shadow(Color color, int size, Point offset)
    {
      this.SetShadow(0, color, size, offset);
    }

    public void TextDblGlow(Color text, Color glow1, Color glow2, int size1, int size2, int alpha1, int alpha2)
    {
      this.TextDblGlow(new SolidBrush(text), glow1, glow2, size1, size2, alpha1, alpha2);
    }

    public void TextDblGlow(Brush text, Color glow1, Color glow2, int size1, int size2, int alpha1, int alpha2)
    {
      this.SetStyle(text, true, Tuple.Create(glow2, size1 + size2, alpha2), Tuple.Create(glow1, size1, alpha1));
    }

    public void TextDblOutline(Color text, Color outline1, Color outline2, int size1, int size2)
    {
      this.TextDblOutline(new SolidBrush(text), outline1, outline2, size1, size2);
    }

    public void TextDblOutline(Brush text, Color outline1, Color outline2, int size1, int size2)
    {
      this.SetStyle(text, false, Tuple.Create(outline2, size1 + size2, 255), Tuple.Create(outline1, size1, 255));
    }

    public void TextGlow(Color text, Color glow, int size, int alpha)
    {
      this.TextGlow(new SolidBrush(text), glow, size, alpha);
    }

    public void TextGlow(Brush text, Color glow, int size, int alpha)
    {
      this.SetStyle(text, true, Tuple.Create(glow, size, alpha));
    }

    public void TextNoOutline(Color text)
    {
      this.TextNoOutline(new SolidBrush(text));
    }

    public void TextNoOutline(Brush text)
    {
      this.SetStyle(text, false);
    }

    public void TextOnlyOutline(Color outline, int size, bool rounded)
    {
      // The rounded argument is ignored in this stub, so the outline pen always uses round joins;
      // the outline-text library picks round or mitred joins from that flag.
      this.SetStyle(null, false, Tuple.Create(outline, size, 255));
    }

    public void TextOutline(Color text, Color outline, int size)
    {
      this.TextOutline(new SolidBrush(text), outline, size);
    }

    public void TextOutline(Brush text, Color outline, int size)
    {
      this.SetStyle(text, false, Tuple.Create(outline, size, 255));
    }

    /// <summary>
    /// The text as a path, moved right and down so its outline or glow starts at the point.
    /// </summary>
    private GraphicsPath CreatePath(FontFamily family, FontStyle style, int size, string text, Point point, StringFormat format)
    {
      GraphicsPath path;
      RectangleF bounds;
      float extent;

      path = new GraphicsPath();
      path.AddString(text, family, (int)style, size, point, format);
      bounds = path.GetBounds();
      extent = this.GetExtent();

      using (Matrix matrix = new Matrix())
      {
        matrix.Translate(Math.Max(0, point.X + extent - bounds.Left), Math.Max(0, point.Y + extent - bounds.Top));
        path.Transform(matrix);
      }

      return path;
    }

    /// <summary>
    /// An outline is one pen as wide as twice its size; a glow is a pen per width up to that, each adding
    /// the glow's alpha.
    /// </summary>
    private void DrawEdge(Graphics graphics, GraphicsPath path, Color color, int size, int alpha)
    {
      for (int width = this._glow ? 1 : size; width <= size; width++)
      {
        using (Pen pen = new Pen(Color.FromArgb(alpha, color), width * 2) { LineJoin = LineJoin.Round })
        {
          graphics.DrawPath(pen, path);
        }
      }
    }

    /// <summary>
    /// A plain shadow is the text filled at the offset, a diffused one adds a soft edge of the shadow's
    /// size, an extruded one fills every step from the text to the offset.
    /// </summary>
    private void DrawShadow(Graphics graphics, GraphicsPath path)
    {
      int steps;

      steps = this._shadowKind == 2 ? Math.Max(1, this._shadowSize) : 1;

      for (int step = 1; step <= steps; step++)
      {
        using (GraphicsPath shadow = (GraphicsPath)path.Clone())
        using (Matrix matrix = new Matrix())
        using (Brush brush = new SolidBrush(this._shadowColor))
        {
          matrix.Translate(this._shadowOffset.X * step / (float)steps, this._shadowOffset.Y * step / (float)steps);
          shadow.Transform(matrix);

          if (this._shadowKind == 1)
          {
            for (int width = 1; width <= this._shadowSize; width++)
            {
              using (Pen pen = new Pen(Color.FromArgb(this._shadowColor.A / (this._shadowSize + 1), this._shadowColor), width * 2) { LineJoin = LineJoin.Round })
              {
                graphics.DrawPath(pen, shadow);
              }
            }
          }

          graphics.FillPath(brush, shadow);
        }
      }
    }

    private float GetExtent()
    {
      float extent;

      extent = 0;

      foreach (Tuple<Color, int, int> edge in this._edges)
      {
        extent = Math.Max(extent, edge.Item2);
      }

      return extent;
    }

    private void SetFill(Brush brush)
    {
      if (this._fill != null && !ReferenceEquals(this._fill, brush) && this._fill is SolidBrush)
      {
        this._fill.Dispose();
      }

      this._fill = brush;
    }

    private void SetShadow(int kind, Color color, int size, Point offset)
    {
      this._shadowKind = kind;
      this._shadowColor = color;
      this._shadowSize = size;
      this._shadowOffset = offset;
    }

    private void SetStyle(Brush fill, bool glow, params Tuple<Color, int, int>[] edges)
    {
      this.SetFill(fill);
      this._glow = glow;
      this._edges.Clear();
      this._edges.AddRange(edges);
    }

    #endregion
  }
}
