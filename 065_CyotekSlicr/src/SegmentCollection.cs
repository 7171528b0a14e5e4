/*
 * Keeps an ordered, observable list of line segments that divide a project image into slices, and
 * gives each segment its current position and a back reference to the list. Segments can be added
 * singly or as the four edges of a rectangle. Combine merges collinear segments that overlap or
 * touch, Sort orders them, and Split adds any edges that the project's slices lack. AddRectangle
 * and Split read and add through Owner.Segments, so Owner must be set before calling them. The
 * collection is saved to, and rebuilt from, an NBT "Segments" list of compound tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Cyotek.Data.Nbt;
using Cyotek.Drawing;

namespace Cyotek.Slicr
{
  public class SegmentCollection : Cyotek.Collections.ObservableCollection<Segment>, ISerialize
  {
    #region Fields

    private SlicrProject _owner;

    #endregion

    #region Constructors

    public SegmentCollection()
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Looks a segment up by Id using LINQ Single, so it throws if no segment or more than one
    /// segment has that Id.
    /// </summary>
    public Segment this[Guid id]
    {
      get { return this.Single(s => s.Id == id); }
    }

    [Browsable(false)]
    public SlicrProject Owner
    {
      get { return _owner; }
      set { _owner = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Always creates a horizontal segment.
    /// </summary>
    public Segment Add(Point location, int length)
    {
      return this.Add(location, length, SegmentOrientation.Horizontal);
    }

    public Segment Add(int x, int y, int length, SegmentOrientation orientation)
    {
      return this.Add(new Point(x, y), length, orientation);
    }

    /// <summary>
    /// Calling the base Add goes through InsertItem, so the new segment gets its Index and Parent
    /// set before it is returned.
    /// </summary>
    public Segment Add(Point location, int length, SegmentOrientation orientation)
    {
      Segment segment;

      segment = new Segment(location, length, orientation);
      this.Add(segment);

      return segment;
    }

    public Segment[] AddRectangle(int x, int y, int width, int height)
    {
      return this.AddRectangle(new Rectangle(x, y, width, height));
    }

    /// <summary>
    /// Returns the segments for the four edges in the order: top edge, left edge, bottom edge,
    /// right edge. Where a segment already contains both corners of an edge, it is reused;
    /// otherwise a new segment is added for that edge.
    /// </summary>
    public Segment[] AddRectangle(Rectangle bounds)
    {
      List<Segment> segments;
      Segment topSegment;
      Segment leftSegment;
      Segment rightSegment;
      Segment bottomSegment;

      segments = new List<Segment>();

      // The variable names do not match the edges they find: topSegment holds a segment containing
      // both left corners, and leftSegment holds one containing both top corners.
      topSegment = this.Owner.Segments.FirstOrDefault(s => s.Contains(bounds.TopLeft()) && s.Contains(bounds.BottomLeft()));
      rightSegment = this.Owner.Segments.FirstOrDefault(s => s.Contains(bounds.TopRight()) && s.Contains(bounds.BottomRight()));
      leftSegment = this.Owner.Segments.FirstOrDefault(s => s.Contains(bounds.TopLeft()) && s.Contains(bounds.TopRight()));
      bottomSegment = this.Owner.Segments.FirstOrDefault(s => s.Contains(bounds.BottomLeft()) && s.Contains(bounds.BottomRight()));

      segments.Add(leftSegment ?? this.Owner.Segments.Add(bounds.TopLeft(), bounds.Width, SegmentOrientation.Horizontal));
      segments.Add(topSegment ?? this.Owner.Segments.Add(bounds.TopLeft(), bounds.Height, SegmentOrientation.Vertical));
      segments.Add(bottomSegment ?? this.Owner.Segments.Add(bounds.BottomLeft(), bounds.Width, SegmentOrientation.Horizontal));
      segments.Add(rightSegment ?? this.Owner.Segments.Add(bounds.TopRight(), bounds.Height, SegmentOrientation.Vertical));

      return segments.ToArray();
    }

    /// <summary>
    /// Works from the end of the list backwards. Each segment in turn absorbs the same-orientation
    /// segments on its line that overlap or touch it, and those segments are removed. For example,
    /// a horizontal active segment at X=10 with Size 20 (ending at 30) meets an item at X=5 with
    /// Size 10: the active segment's Size becomes 25 and its Location becomes X=5. An item at X=25
    /// with Size 15 would then stretch it to Size 30, ending at 40.
    /// </summary>
    public void Combine()
    {
      IDeferredObservable deferred;

      // The lock is released in the finally block, even if merging throws.
      deferred = this.LockUpdates();
      try
      {
        for (int i = this.Count; i > 0; i--)
        {
          // Only positions below the current Count are processed. Count shrinks as merged items
          // are removed.
          if (i < this.Count)
          {
            Segment active;
            int x;
            int y;
            Rectangle rectangle;
            Segment[] items;

            active = this[i - 1];
            // x and y are 1 only along the segment's own axis, so the rectangle grows one unit
            // past each end. A segment that merely touches the active one end to end still
            // intersects it.
            x = active.Orientation == SegmentOrientation.Horizontal ? 1 : 0;
            y = active.Orientation == SegmentOrientation.Vertical ? 1 : 0;

            rectangle = new Rectangle(active.Bounds.Left - x, active.Bounds.Top - y, active.Bounds.Width + (x * 2), active.Bounds.Height + (y * 2));
            // Candidates must also share the active segment's line: the same Y for horizontal
            // segments, or the same X for vertical ones. Parallel segments that only sit next to
            // it are not merged.
            items = this.Where(s => !ReferenceEquals(s, active) && s.Orientation == active.Orientation && rectangle.IntersectsWith(s.Bounds) && (s.Orientation == SegmentOrientation.Horizontal ? s.Location.Y == active.Location.Y : s.Orientation == SegmentOrientation.Vertical && s.Location.X == active.Location.X)).ToArray();

            for (int segment = items.Length; segment > 0; segment--)
            {
              Segment item;

              item = items[segment - 1];

              if (active.Orientation == SegmentOrientation.Horizontal)
              {
                if (item.Location.X < active.Location.X)
                {
                  active.Size += active.Location.X - item.Location.X;
                  active.Location = item.Location;
                }

                if (item.Location.X + item.Size > active.Location.X + active.Size)
                {
                  active.Size = item.Location.X + item.Size - active.Location.X;
                }

                // Removing the item renumbers the segments after it through RemoveItem.
                this.Remove(item);
              }
              else
              {
                if (item.Location.Y < active.Location.Y)
                {
                  active.Size += active.Location.Y - item.Location.Y;
                  active.Location = item.Location;
                }

                if (item.Location.Y + item.Size > active.Location.Y + active.Size)
                {
                  active.Size = item.Location.Y + item.Size - active.Location.Y;
                }

                this.Remove(item);
              }
            }
          }
        }
      }
      finally
      {
        deferred?.Dispose();
      }
    }

    /// <summary>
    /// Orders by X, then by Y when X is equal. For example, (5,9) comes before (7,0), and (5,2)
    /// comes before (5,9).
    /// </summary>
    public void Sort()
    {
      base.Sort((first, second) =>
      {
        int result;

        result = first.Location.X.CompareTo(second.Location.X);

        if (result == 0)
        {
          result = first.Location.Y.CompareTo(second.Location.Y);
        }

        return result;
      });
    }

    /// <summary>
    /// Unlike AddRectangle, this matches only segments whose start and end lie exactly on a slice's
    /// corners. It adds a segment for each missing edge and returns nothing.
    /// </summary>
    public void Split()
    {
      foreach (Slice slice in this.Owner.Slices)
      {
        Rectangle rectangle;
        Segment topSegment;
        Segment leftSegment;
        Segment rightSegment;
        Segment bottomSegment;

        rectangle = slice.Bounds;

        topSegment = this.Owner.Segments.FirstOrDefault(s => s.Location == rectangle.TopLeft() && s.EndLocation == (rectangle.BottomLeft()));
        rightSegment = this.Owner.Segments.FirstOrDefault(s => s.Location == rectangle.TopRight() && s.EndLocation == rectangle.BottomRight());
        leftSegment = this.Owner.Segments.FirstOrDefault(s => s.Location == rectangle.TopLeft() && s.EndLocation == rectangle.TopRight());
        bottomSegment = this.Owner.Segments.FirstOrDefault(s => s.Location == rectangle.BottomLeft() && s.EndLocation == rectangle.BottomRight());

        if (leftSegment == null)
        {
          this.Owner.Segments.Add(rectangle.TopLeft(), rectangle.Width, SegmentOrientation.Horizontal);
        }

        if (topSegment == null)
        {
          this.Owner.Segments.Add(rectangle.TopLeft(), rectangle.Height, SegmentOrientation.Vertical);
        }

        if (bottomSegment == null)
        {
          this.Owner.Segments.Add(rectangle.BottomLeft(), rectangle.Width, SegmentOrientation.Horizontal);
        }

        if (rightSegment == null)
        {
          this.Owner.Segments.Add(rectangle.TopRight(), rectangle.Height, SegmentOrientation.Vertical);
        }
      }
    }

    /// <summary>
    /// Replaces the current contents. Each entry in the "Segments" list is cast to TagCompound and
    /// read into a new Segment.
    /// </summary>
    protected virtual void Deserialize(string fileName, Tag parent)
    {
      TagList tagList;

      tagList = ((TagCompound)parent).GetList("Segments");

      using (IDeferredObservable deferred = this.LockUpdates())
      {
        this.Clear();
        foreach (TagCompound tag in tagList.Value)
        {
          Segment segment;

          segment = new Segment();
          ((ISerialize)segment).Deserialize(fileName, tag);

          this.Add(segment);
        }

        // Clears the pending-update flag before the lock is disposed.
        deferred.IsUpdatePending = false;
      }
    }

    protected virtual void Serialize(string fileName, Tag parent)
    {
      TagList list;

      // Adds a "Segments" list of compound tags to the parent compound. Each segment then writes
      // itself into a new compound appended to that list.
      list = (TagList)((TagCompound)parent).Value.Add("Segments", TagType.List, TagType.Compound);
      foreach (Segment segment in this)
      {
        ((ISerialize)segment).Serialize(fileName, list.Value.Add(TagType.Compound));
      }
    }

    /// <summary>
    /// Sets Index to the segment's actual position and Parent to this collection, for count items
    /// starting at index.
    /// </summary>
    private void UpdateSegmentIndexes(int index, int count)
    {
      for (int i = index; i < index + count; i++)
      {
        Segment segment;

        segment = this[i];
        segment.Index = i;
        segment.Parent = this;
      }
    }

    void ISerialize.Deserialize(string fileName, Tag parent)
    {
      this.Deserialize(fileName, parent);
    }

    void ISerialize.Serialize(string fileName, Tag parent)
    {
      this.Serialize(fileName, parent);
    }

    protected override void InsertItem(int index, Segment item)
    {
      base.InsertItem(index, item);

      // An insertion shifts every later item, so all positions from index to the end are
      // renumbered.
      this.UpdateSegmentIndexes(index, this.Count - index);
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);

      // After a removal, the items from index onward have moved down by one, so they are
      // renumbered.
      this.UpdateSegmentIndexes(index, this.Count - index);
    }

    protected override void SetItem(int index, Segment item)
    {
      base.SetItem(index, item);

      // A replacement changes only one slot, so only the new item needs its Index and Parent set.
      this.UpdateSegmentIndexes(index, 1);
    }

    #endregion
  }
}
