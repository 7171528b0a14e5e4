/*
 * A mutable grid point holding integer X and Y plus connection flags; Location builds a new Point
 * each call, so changing that value never alters the segment point.
 */
using System.Drawing;

namespace Cyotek.Slicr
{
  public class SegmentPoint
  {
    #region Fields

    private SegmentPointConnectionFlags _connections;

    private int _x;

    private int _y;

    #endregion

    #region Properties

    public SegmentPointConnectionFlags Connections
    {
      get { return _connections; }
      set { _connections = value; }
    }

    public Point Location
    {
      get { return new Point(this.X, this.Y); }
    }

    public int X
    {
      get { return _x; }
      set { _x = value; }
    }

    public int Y
    {
      get { return _y; }
      set { _y = value; }
    }

    #endregion
  }
}
