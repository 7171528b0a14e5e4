// Stand-in for the Cyotek.Packing rectangle packers, written from their callers (109 ImagePacker): a packer
// is made for a packing area (width, height), given the rectangles already taken (AddRectangle) and asked
// for the place of each new rectangle (TryPack).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Cyotek.Packing
{
  public abstract class RectanglePacker
  {
    #region Constructors

    protected RectanglePacker(int width, int height)
    {
      this.Width = width;
      this.Height = height;
      this.Placed = new List<Rectangle>();
    }

    #endregion

    #region Properties

    public int Height { get; }

    public int Width { get; }

    protected List<Rectangle> Placed { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Marks an area as taken, so later rectangles are packed around it.
    /// </summary>
    public virtual void AddRectangle(Rectangle rectangle)
    {
      this.Placed.Add(rectangle);
    }

    /// <summary>
    /// Finds a place for a rectangle of the given size and takes it; false when it does not fit.
    /// </summary>
    public bool TryPack(int width, int height, out Point placement)
    {
      bool result;

      placement = Point.Empty;
      result = width <= this.Width && height <= this.Height && this.TryFind(width, height, out placement);

      if (result)
      {
        this.AddRectangle(new Rectangle(placement, new Size(width, height)));
      }
      else
      {
        placement = Point.Empty;
      }

      return result;
    }

    protected bool IsFree(Rectangle rectangle)
    {
      return rectangle.Right <= this.Width && rectangle.Bottom <= this.Height && !this.Placed.Any(rectangle.IntersectsWith);
    }

    protected abstract bool TryFind(int width, int height, out Point placement);

    #endregion
  }

  /// <summary>
  /// Shelf packing: rectangles go left to right along a row; a rectangle that does not fit starts a new row
  /// below the tallest one of the current row.
  /// </summary>
  public class SimpleRectanglePacker : RectanglePacker
  {
    #region Fields

    private int _shelfHeight;

    private Point _position;

    #endregion

    #region Constructors

    public SimpleRectanglePacker(int width, int height)
      : base(width, height)
    {
    }

    #endregion

    #region Methods

    protected override bool TryFind(int width, int height, out Point placement)
    {
      Rectangle candidate;

      placement = Point.Empty;

      while (true)
      {
        Rectangle taken;

        if (this._position.X + width > this.Width)
        {
          this._position = new Point(0, this._position.Y + Math.Max(this._shelfHeight, 1));
          this._shelfHeight = 0;
        }

        if (this._position.Y + height > this.Height)
        {
          return false;
        }

        candidate = new Rectangle(this._position, new Size(width, height));
        taken = this.Placed.FirstOrDefault(candidate.IntersectsWith);

        if (taken.IsEmpty)
        {
          break;
        }

        this._position = new Point(taken.Right, this._position.Y);
      }

      placement = this._position;
      this._position = new Point(candidate.Right, candidate.Top);
      this._shelfHeight = Math.Max(this._shelfHeight, height);

      return true;
    }

    #endregion
  }

  /// <summary>
  /// Skyline packing (after Markus Ewald's Cygon packer): the top edge of the packed area is kept as a
  /// list of steps, and each rectangle goes where it rests lowest, leftmost on a tie.
  /// </summary>
  public class CygonRectanglePacker : RectanglePacker
  {
    #region Fields

    private readonly List<Point> _skyline;

    #endregion

    #region Constructors

    public CygonRectanglePacker(int width, int height)
      : base(width, height)
    {
      this._skyline = new List<Point> { Point.Empty };
    }

    #endregion

    #region Methods

    public override void AddRectangle(Rectangle rectangle)
    {
      int top;

      base.AddRectangle(rectangle);

      top = Math.Max(this.HeightAt(rectangle.Left, rectangle.Width), rectangle.Bottom);

      if (rectangle.Left < this.Width)
      {
        this.Raise(rectangle.Left, Math.Min(rectangle.Right, this.Width), top);
      }
    }

    protected override bool TryFind(int width, int height, out Point placement)
    {
      bool found;

      found = false;
      placement = Point.Empty;

      foreach (Point step in this._skyline.Where(s => s.X + width <= this.Width))
      {
        int y;

        y = this.HeightAt(step.X, width);

        if (y + height <= this.Height && (!found || y < placement.Y))
        {
          placement = new Point(step.X, y);
          found = true;
        }
      }

      return found;
    }

    private int HeightAt(int left, int width)
    {
      int result;

      result = 0;

      for (int i = 0; i < this._skyline.Count; i++)
      {
        int right;

        right = i + 1 < this._skyline.Count ? this._skyline[i + 1].X : this.Width;

        if (right > left && this._skyline[i].X < left + width)
        {
          result = Math.Max(result, this._skyline[i].Y);
        }
      }

      return result;
    }

    private void Raise(int left, int right, int top)
    {
      int after;

      after = this.HeightAt(right, 1);

      this._skyline.RemoveAll(s => s.X >= left && s.X < right);
      this._skyline.Add(new Point(left, top));

      if (right < this.Width && !this._skyline.Any(s => s.X == right))
      {
        this._skyline.Add(new Point(right, after));
      }

      this._skyline.Sort((a, b) => a.X.CompareTo(b.X));
    }

    #endregion
  }

  /// <summary>
  /// Anchor packing (after Javier Arevalo's packer): the free corners next to packed rectangles are kept,
  /// and each rectangle goes to the free corner nearest the origin where it fits.
  /// </summary>
  public class ArevaloRectanglePacker : RectanglePacker
  {
    #region Fields

    private readonly List<Point> _anchors;

    #endregion

    #region Constructors

    public ArevaloRectanglePacker(int width, int height)
      : base(width, height)
    {
      this._anchors = new List<Point> { Point.Empty };
    }

    #endregion

    #region Methods

    public override void AddRectangle(Rectangle rectangle)
    {
      base.AddRectangle(rectangle);

      this._anchors.Remove(rectangle.Location);
      this._anchors.Add(new Point(rectangle.Right, rectangle.Top));
      this._anchors.Add(new Point(rectangle.Left, rectangle.Bottom));
    }

    protected override bool TryFind(int width, int height, out Point placement)
    {
      placement = this._anchors.OrderBy(a => a.X + a.Y).ThenBy(a => a.X).FirstOrDefault(a => this.IsFree(new Rectangle(a, new Size(width, height))));

      return this.IsFree(new Rectangle(placement, new Size(width, height)));
    }

    #endregion
  }

  public class PackException : Exception
  {
    #region Constructors

    public PackException(string message)
      : base(message)
    {
    }

    #endregion
  }

  public class OutOfSpaceException : PackException
  {
    #region Constructors

    public OutOfSpaceException(string message)
      : base(message)
    {
    }

    #endregion
  }
}
