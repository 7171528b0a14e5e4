/*
 * A segment is a horizontal or vertical run of pixels, defined by a start point, a length and an
 * orientation. EndLocation, GetBounds and SetOrigin all derive their results from those three
 * values. Hit testing works on an inflated rectangle from GetBounds. Serialize writes the
 * segment's values into a tag compound and Deserialize reads them back, holding back updates while
 * it does so. Clone makes a shallow copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  public class Segment : PropertyNotificationObject, ISerialize, ICloneable
  {
    #region Fields

    private bool _enabled;

    private Point _location;

    private SegmentOrientation _orientation;

    private int _size;

    private Guid _id;

    private int _index;

    private SegmentCollection _parent;

    #endregion

    public Segment()
      : this(Point.Empty, 0)
    {
    }

    public Segment(Point location, int length)
      : this(location, length, SegmentOrientation.Horizontal)
    {
    }

    public Segment(Point location, int length, SegmentOrientation orientation)
          : this(location, length, orientation, true)
    {
    }

    public Segment(int x, int y, int length, SegmentOrientation orientation)
          : this(new Point(x, y), length, orientation)
    {
    }

    /// <summary>
    /// Every other constructor ends here, so a new segment is enabled and horizontal unless told
    /// otherwise, and it always gets a fresh Id.
    /// </summary>
    public Segment(Point location, int length, SegmentOrientation orientation, bool enabled)
    {
      this.Id = Guid.NewGuid();
      this.Location = location;
      this.Size = length;
      this.Orientation = orientation;
      this.Enabled = enabled;
    }

    #region Properties

    [Browsable(false)]
    public Rectangle Bounds
    {
      get { return this.GetBounds(0); }
    }

    [DefaultValue(true)]
    public virtual bool Enabled
    {
      get { return this._enabled; }
      set { this.UpdateAssignment(ref this._enabled, value); }
    }

    /// <summary>
    /// The end point is the start moved by Size along the orientation. For example, a vertical
    /// segment at (10, 20) with size 30 ends at (10, 50).
    /// </summary>
    public Point EndLocation
    {
      get
      {
        Point location;
        int x;
        int y;

        location = this.Location;

        switch (this.Orientation)
        {
          case SegmentOrientation.Vertical:
            x = location.X;
            y = location.Y + this.Size;
            break;
          case SegmentOrientation.Horizontal:
          default:
            x = location.X + this.Size;
            y = location.Y;
            break;
        }

        return new Point(x, y);
      }
    }

    /// <summary>
    /// Id, Index and Parent are plain assignments, so unlike the properties that use
    /// UpdateAssignment they go through no change handling.
    /// </summary>
    [Browsable(false)]
    public Guid Id
    {
      get { return this._id; }
      set { this._id = value; }
    }

    [Browsable(false)]
    public int Index
    {
      get { return this._index; }
      set { this._index = value; }
    }

    public virtual Point Location
    {
      get { return this._location; }
      set { this.UpdateAssignment(ref this._location, value); }
    }

    [DefaultValue(SegmentOrientation.Horizontal)]
    public virtual SegmentOrientation Orientation
    {
      get { return this._orientation; }
      set { this.UpdateAssignment(ref this._orientation, value); }
    }

    [Browsable(false)]
    public SegmentCollection Parent
    {
      get { return this._parent; }
      set { this._parent = value; }
    }

    [DefaultValue(0)]
    public virtual int Size
    {
      get { return this._size; }
      set { this.UpdateAssignment(ref this._size, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// MemberwiseClone is shallow, so the copy keeps the same Id, Index and Parent reference as the
    /// source segment.
    /// </summary>
    public virtual Segment Clone()
    {
      return (Segment)this.MemberwiseClone();
    }

    public bool Contains(Point location)
    {
      return this.Contains(location, 0);
    }

    public bool Contains(PointF location)
    {
      return this.Contains(location, 0);
    }

    /// <summary>
    /// The cast truncates toward zero. For example, 3.7 becomes 3 and -0.5 becomes 0 before the hit
    /// test.
    /// </summary>
    public bool Contains(PointF location, int feather)
    {
      return this.Contains(new Point((int)location.X, (int)location.Y), feather);
    }

    public bool Contains(Point location, int feather)
    {
      return this.GetBounds(feather).Contains(location);
    }

    /// <summary>
    /// Trace for a horizontal segment at (10, 20) with size 5 and feather 2: this gives x 8, y 18,
    /// width 8 and height 3. Rectangle.Contains excludes the right and bottom edges, so the box
    /// covers x 8 through 15 and y 18 through 20.
    /// </summary>
    public Rectangle GetBounds(int feather)
    {
      Rectangle bounds;

      switch (this.Orientation)
      {
        case SegmentOrientation.Vertical:
          bounds = new Rectangle(this.Location.X - feather, this.Location.Y - feather, feather + 1, this.Size + feather + 1);
          break;
        case SegmentOrientation.Horizontal:
        default:
          bounds = new Rectangle(this.Location.X - feather, this.Location.Y - feather, this.Size + feather + 1, feather + 1);
          break;
      }

      return bounds;
    }

    /// <summary>
    /// Parent must be set, or this throws a null reference error.
    /// </summary>
    public void Remove()
    {
      this.Parent.Remove(this);
    }

    /// <summary>
    /// Moves the start along the axis while keeping the end fixed. A horizontal segment at (10, 20)
    /// with size 30 ends at 40, and SetOrigin(25) gives location (25, 20) and size 15. A value past
    /// the end makes Size negative.
    /// </summary>
    public void SetOrigin(int value)
    {
      Point end;

      // The end must be read before Location changes, because EndLocation is derived from
      // Location.
      end = this.EndLocation;

      switch (this.Orientation)
      {
        case SegmentOrientation.Vertical:
          this.Location = new Point(this.Location.X, value);
          this.Size = (end.Y - value);
          break;
        case SegmentOrientation.Horizontal:
        default:
          this.Location = new Point(value, this.Location.Y);
          this.Size = (end.X - value);
          break;
      }
    }

    /// <summary>
    /// Returns a <see cref="string"/> that represents the current <see cref="Segment"/>.
    /// </summary>
    /// <returns>
    /// A <see cref="string"/> that represents the current <see cref="Segment"/>.
    /// </returns>
    public override string ToString()
    {
      StringBuilder builder;
      int i;

      builder = new StringBuilder();

      // The loop appends the one-based index and then the coordinates with no separator, so index
      // 0 at (10, 20) with size 30 horizontal gives "1(10, 20) - (40, 20)".
      for (i = 0; i < 2; i++)
      {
        switch (i)
        {
          case 0:
            builder.Append(this.Index + 1);
            break;
          case 1:
            builder.AppendFormat(@"({0}, {1}) - ({2}, {3})", this.Location.X, this.Location.Y, this.EndLocation.X, this.EndLocation.Y);
            break;
          default:
            break;
        }
      }

      return builder.ToString();
    }

    protected virtual void Deserialize(string fileName, Tag parent)
    {
      IDeferredObservable deferred;
      TagCompound tag;

      // Assignments are made while updates are locked. Clearing IsUpdatePending before the dispose
      // in finally marks the loaded values as not pending.
      deferred = this.LockUpdates();

      try
      {
        tag = (TagCompound)parent;

        this.Enabled = tag.GetBooleanValue(StringLookup.ih(6641), true);
        this.Orientation = (SegmentOrientation)tag.GetIntValue(StringLookup.ih(6438), 0);
        // The location comes from the X and Y entries that Serialize writes into the same
        // compound.
        this.Location = TagConversions.ToPoint(tag);
        // Size gets no fallback here, whereas Enabled, Orientation and Id get defaults when
        // missing. A missing Id gets a new Guid.
        this.Size = tag.GetIntValue(StringLookup.ih(6402));
        this.Id = tag.GetGuidValue(StringLookup.ih(6430), System.Guid.NewGuid());
        deferred.IsUpdatePending = false;
      }
      finally
      {
        if (deferred != null)
        {
          deferred.Dispose();
        }
      }
    }

    protected virtual void Serialize(string fileName, Tag parent)
    {
      TagCompound tag;

      // The parent must be a TagCompound, or the cast throws.
      tag = (TagCompound)parent;

      tag.Value.Add(StringLookup.ih(6430), this.Id);
      tag.Value.Add(StringLookup.ih(6641), this.Enabled);
      tag.Value.Add(StringLookup.ih(6438), (int)this.Orientation);
      tag.Value.Add("X", this.Location.X);
      tag.Value.Add("Y", this.Location.Y);
      tag.Value.Add(StringLookup.ih(6402), this.Size);
    }

    #endregion

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    void ISerialize.Deserialize(string fileName, Tag parent)
    {
      this.Deserialize(fileName, parent);
    }

    void ISerialize.Serialize(string fileName, Tag parent)
    {
      this.Serialize(fileName, parent);
    }
  }
}
