/*
 * Holds the settings for building a sprite sheet: background colour, size limits, orientation,
 * packing method, padding, and the power-of-two and sorting flags. Each setter hands the field,
 * the new value and the property name to UpdateAssignment from the PropertyNotificationObject
 * base. The constructor assigns the values that the DefaultValue attributes declare. Clone returns
 * a memberwise copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Spriter
{
  public partial class SpriteOptions : PropertyNotificationObject, ICloneable
  {
    #region Fields

    private Color _backgroundColor;

    private bool _forcePowerOfTwo;

    private int _maximumSize;

    private Size _minimumSize;

    private Orientation _orientation;

    private SpritePackingMethod _packingMethod;

    private BoxPadding _padding;

    private bool _sortImages;

    #endregion

    #region Constructors

    public SpriteOptions()
    {
      // These assignments go through the property setters, so they pass through UpdateAssignment
      // like any later change. ForcePowerOfTwo, MinimumSize and SortImages are not assigned here,
      // so they keep false, a zero Size and false.
      this.BackgroundColor = Color.Transparent;
      // MaximumSize is a single int, while MinimumSize is a Size with separate width and height.
      this.MaximumSize = 1024;
      this.Orientation = Orientation.Vertical;
      this.PackingMethod = SpritePackingMethod.Simple;
      this.Padding = BoxPadding.Empty;
    }

    #endregion

    #region Properties

    [DefaultValue(typeof(Color), "Transparent")]
    [Category("Appearance")]
    public Color BackgroundColor
    {
      get { return _backgroundColor; }
      set { this.UpdateAssignment(ref _backgroundColor, value, nameof(this.BackgroundColor)); }
    }

    public virtual bool ForcePowerOfTwo
    {
      get { return _forcePowerOfTwo; }
      set { this.UpdateAssignment(ref _forcePowerOfTwo, value, nameof(this.ForcePowerOfTwo)); }
    }

    [DefaultValue(1024)]
    [Category("Appearance")]
    public int MaximumSize
    {
      get { return _maximumSize; }
      set { this.UpdateAssignment(ref _maximumSize, value, nameof(this.MaximumSize)); }
    }

    public virtual Size MinimumSize
    {
      get { return _minimumSize; }
      set { this.UpdateAssignment(ref _minimumSize, value, nameof(this.MinimumSize)); }
    }

    [DefaultValue(typeof(Orientation), "Vertical")]
    [Category("Appearance")]
    public Orientation Orientation
    {
      get { return _orientation; }
      set { this.UpdateAssignment(ref _orientation, value, nameof(this.Orientation)); }
    }

    [DefaultValue(typeof(SpritePackingMethod), "Simple")]
    [Category("Behavior")]
    public SpritePackingMethod PackingMethod
    {
      get { return _packingMethod; }
      set { this.UpdateAssignment(ref _packingMethod, value, nameof(this.PackingMethod)); }
    }

    [DefaultValue(typeof(BoxPadding), "0,0,0,0")]
    [Category("Appearance")]
    public BoxPadding Padding
    {
      get { return _padding; }
      set { this.UpdateAssignment(ref _padding, value, nameof(this.Padding)); }
    }

    public virtual bool SortImages
    {
      get { return _sortImages; }
      set { this.UpdateAssignment(ref _sortImages, value, nameof(this.SortImages)); }
    }

    #endregion

    #region ICloneable Members

    public virtual SpriteOptions Clone()
    {
      // The copy is shallow: every field, including any held by the base class, is copied as it
      // stands.
      return (SpriteOptions)this.MemberwiseClone();
    }

    /// <summary>
    /// Explicit interface implementation, so the public Clone can return SpriteOptions without a
    /// cast.
    /// </summary>
    object ICloneable.Clone()
    {
      return (this.Clone());
    }

    #endregion
  }
}
