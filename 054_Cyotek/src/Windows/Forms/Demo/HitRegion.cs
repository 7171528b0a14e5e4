/*
 * Holds the on-screen rectangle plus enabled and visible flags for one HitZone, so a collection
 * can test points against it; the zone itself is set once when the region is created.
 */
using System.Drawing;

namespace Cyotek.Windows.Forms.Demo
{
  internal class HitRegion
  {
    #region Fields

    private HitZone _zone;

    private Rectangle _bounds;

    private bool _enabled;

    private bool _visible;

    #endregion

    #region Constructors

    public HitRegion(HitZone zone) : this()
    {
      this.Zone = zone;
    }

    /// <summary>
    /// Starts every region enabled and visible; the public constructor chains here before assigning
    /// the zone.
    /// </summary>
    protected HitRegion()
    {
      _enabled = true;
      _visible = true;
    }

    #endregion

    #region  Properties

    public HitZone Zone
    {
      get { return _zone; }
      // Only derived types can reassign the zone after construction.
      protected set { _zone = value; }
    }

    public Rectangle Bounds
    {
      get { return _bounds; }
      set { _bounds = value; }
    }

    public bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }

    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    #endregion
  }
}
