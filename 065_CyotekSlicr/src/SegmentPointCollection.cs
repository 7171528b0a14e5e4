/*
 * Segment points are stored and looked up by their X and Y location. UpdatePoint builds up
 * connections: it creates a point at a location when none exists there, then adds a connection
 * flag to it.
 */
using System.Drawing;
using Cyotek.Collections;

namespace Cyotek.Slicr
{
  public class SegmentPointCollection : ObservableKeyedCollection<Point, SegmentPoint>
  {
    #region Methods

    /// <summary>
    /// Returns false, with a null point, when no item is stored under the location.
    /// </summary>
    public bool TryGetValue(Point location, out SegmentPoint point)
    {
      point = this.Contains(location) ? this[location] : null;

      return point != null;
    }

    protected override Point GetKeyForItem(SegmentPoint item)
    {
      return item.Location;
    }

    public void UpdatePoint(Point location, SegmentPointConnectionFlags flag)
    {
      SegmentPoint point;

      if (!this.TryGetValue(location, out point))
      {
        point = new SegmentPoint
        {
          X = location.X,
          Y = location.Y
        };
        this.Add(point);
      }

      // Flags accumulate: a point already holding flag A ends up with A | B after UpdatePoint is
      // called with B.
      if (!point.Connections.HasFlag(flag))
      {
        point.Connections |= flag;
      }
    }

    #endregion
  }
}
