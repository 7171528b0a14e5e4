using System.Drawing;
using Cyotek.Windows.Forms.Demo;

namespace Cyotek.Windows.Forms.Demo
{
  ///<summary>Represents a region associated with a <see cref="DemoPage"/>.</summary>
  internal class SwatchRegion
  {
    #region Instance Fields

    private Rectangle _bounds;

    /// <summary>
    /// FindRegion checks only Enabled, so a hidden region is still found under a point while it
    /// stays enabled.
    /// </summary>
    private bool _visible;

    private bool _enabled;

    private DemoPage _key;

    #endregion

    #region Constructors

    /// <summary>
    /// The page is fixed when the region is created because the collection stores each region under
    /// its page.
    /// </summary>
    public SwatchRegion(DemoPage key) : this()
    {
      this.Key = key;
    }

    /// <summary>Initializes a new instance of the <see cref="SwatchRegion"/> class.</summary>
    protected SwatchRegion()
    {
      // New regions start visible and enabled, but Bounds is an empty rectangle, so no point
      // matches until bounds are set.
      _visible = true;
      _enabled = true;
    }

    #endregion

    #region Properties

    ///<summary>Gets or sets the bounding rectangle of this region.</summary>
    public Rectangle Bounds
    {
      get { return _bounds; }
      set { _bounds = value; }
    }

    ///<summary>Gets or sets a value indicating whether this <see cref="SwatchRegion"/> is visible.</summary>
    ///<value><see langword="true"/> if visible; otherwise, <see langword="false"/>.</value>
    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    ///<summary>Gets or sets a value indicating whether this <see cref="SwatchRegion"/> is enabled.</summary>
    ///<value><see langword="true"/> if enabled; otherwise, <see langword="false"/>.</value>
    /// <remarks>When <see langword="false"/>, the region is ignored when searching for the region containing a point.</remarks>
    public bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }

    /// <summary>Gets or sets the page associated with this region.</summary>
    /// <value>The page.</value>
    public DemoPage Key
    {
      get { return _key; }
      protected set { _key = value; }
    }

    #endregion
  }
}
