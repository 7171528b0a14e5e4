using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using Cyotek.Windows.Forms.Demo;

namespace Cyotek.Windows.Forms.Demo
{
  /// <summary>
  /// Represents a collection of swatch regions.
  /// </summary>
  internal class SwatchRegionCollection : IEnumerable<SwatchRegion>
  {
    #region Instance Fields

    private readonly IDictionary<DemoPage, SwatchRegion> _items;

    #endregion

    #region  Constructors

    ///<summary>Initializes a new instance of the <see cref="SwatchRegionCollection"/> class.</summary>
    public SwatchRegionCollection()
    {
      // One region per page is created up front and never added or removed, so Count is always
      // eight. Indexing with any other page, such as None, throws KeyNotFoundException.
      _items = new Dictionary<DemoPage, SwatchRegion>
               {
                 { DemoPage.Custom, new SwatchRegion(DemoPage.Custom) },
                 { DemoPage.Recent, new SwatchRegion(DemoPage.Recent) },
                 { DemoPage.Standard, new SwatchRegion(DemoPage.Standard) },
                 { DemoPage.NamedColors, new SwatchRegion(DemoPage.NamedColors) },
                 { DemoPage.Palette, new SwatchRegion(DemoPage.Palette) },
                 { DemoPage.GreyscaleColors, new SwatchRegion(DemoPage.GreyscaleColors) },
                 { DemoPage.Paintbrush, new SwatchRegion(DemoPage.Paintbrush) },
                 { DemoPage.HtmlColors, new SwatchRegion(DemoPage.HtmlColors) }
               };
    }

    #endregion

    #region  Properties

    /// <summary>Gets the number of regions in the collection.</summary>
    public int Count
    {
      get { return _items.Count; }
    }

    ///<summary>Gets the <see cref="SwatchRegion"/> for the specified page.</summary>
    ///<value><see cref="SwatchRegion"/>.</value>
    public SwatchRegion this[DemoPage index]
    {
      get { return _items[index]; }
    }

    #endregion

    #region  Methods

    ///<summary>Returns an enumerator that iterates through the collection.</summary>
    ///<returns>An enumerator that can be used to iterate through the collection.</returns>
    public IEnumerator<SwatchRegion> GetEnumerator()
    {
      // Dictionary does not promise an order, so when bounds overlap, which region FindRegion
      // reaches first is not defined.
      return _items.Values.GetEnumerator();
    }

    /// <summary>Returns the region which contains the specified point.</summary>
    /// <param name="location">The location.</param>
    /// <returns>The page of the enabled region which contains this point or <see cref="DemoPage.None" /> if no region contains the specified point.</returns>
    public DemoPage FindRegion(Point location)
    {
      DemoPage result;

      // None is returned when no enabled region has bounds containing the point.
      result = DemoPage.None;

      using (IEnumerator<SwatchRegion> enumerator = this.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          SwatchRegion region;

          region = enumerator.Current;

          // Rectangle.Contains includes the left and top edges but not the right and bottom. For
          // example, bounds (0, 0, 10, 10) contain (0, 0) but not (10, 5).
          if (region.Enabled && region.Bounds.Contains(location))
          {
            result = region.Key;
            // The first match wins, so later regions are never checked.
            break;
          }
        }
      }

      return result;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion
  }
}
