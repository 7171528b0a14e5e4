/*
 * Keeps one HitRegion for each listed HitZone, keyed by zone, and reports which zone a point falls
 * in. The set of zones is fixed in the constructor; callers adjust each region's Bounds and
 * Visible through the indexer, then pass a point to HitTest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace Cyotek.Windows.Forms.Demo
{
  internal class HitRegionCollection : IEnumerable<HitRegion>
  {
    #region Fields

    private readonly IDictionary<HitZone,HitRegion> _locations;

    #endregion

    #region Constructors

    public HitRegionCollection()
    {
      _locations = new Dictionary<HitZone, HitRegion>();

      // Dictionary.Add throws on a duplicate key, so each zone can appear only once.
      _locations.Add(HitZone.Adjustments, new HitRegion(HitZone.Adjustments));
      _locations.Add(HitZone.Convolution, new HitRegion(HitZone.Convolution));
      _locations.Add(HitZone.Effects, new HitRegion(HitZone.Effects));
      _locations.Add(HitZone.Layers, new HitRegion(HitZone.Layers));
      _locations.Add(HitZone.Noise, new HitRegion(HitZone.Noise));
      _locations.Add(HitZone.Palette, new HitRegion(HitZone.Palette));
      _locations.Add(HitZone.Stylize, new HitRegion(HitZone.Stylize));
      _locations.Add(HitZone.Tools, new HitRegion(HitZone.Tools));
    }

    #endregion

    #region Properties

    public int Count
    {
      get { return _locations.Count; }
    }

    [System.Runtime.CompilerServices.IndexerName("Items")]
    public HitRegion this[HitZone index]
    {
      // A zone not added in the constructor, such as HitZone.None, throws KeyNotFoundException
      // here.
      get { return _locations[index]; }
    }

    #endregion

    #region IEnumerable<HitRegion> Members

    public IEnumerator<HitRegion> GetEnumerator()
    {
      return _locations.Values.GetEnumerator();
    }

    public HitZone HitTest(Point point)
    {
      HitZone window;

      // Stays HitZone.None when no visible region contains the point, for example while every
      // Bounds is still an empty rectangle.
      window = HitZone.None;

      // Dictionary value order is not specified, so overlapping visible regions give no defined
      // winner; Enabled is not checked here.
      foreach (HitRegion location in this)
      {
        if (location.Visible && location.Bounds.Contains(point))
        {
          window = location.Zone;
          break;
        }
      }

      return window;
    }

    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
