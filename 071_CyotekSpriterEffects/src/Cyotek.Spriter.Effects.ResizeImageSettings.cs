using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Xml.Serialization;
using Cyotek.Drawing;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for a <see cref="ResizeImageEffect"/>.
  /// </summary>
  [Serializable]
  [XmlRoot("resizeImage")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class ResizeImageSettings : ICloneable
  {
    #region Fields

    private System.Drawing.Drawing2D.InterpolationMode _interpolationMode;

    private float _scale;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ResizeImageSettings"/> class.
    /// </summary>
    public ResizeImageSettings()
    {
      // These must match the DefaultValue attributes so that omitted XML attributes load back the
      // same. Nearest neighbour keeps hard pixel edges when scaling sprites.
      this.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
      this.Scale = 2;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets method that should be used when resampling the image. This property is use by the <see cref="ImageExtensions.Resize(System.Drawing.Image,float,System.Drawing.Drawing2D.InterpolationMode)"/> extension.
    /// </summary>
    /// <value>The interpolation mode.</value>
    [XmlAttribute("interpolationMode")]
    [DefaultValue(typeof(System.Drawing.Drawing2D.InterpolationMode), "NearestNeighbor")]
    public System.Drawing.Drawing2D.InterpolationMode InterpolationMode
    {
      get { return _interpolationMode; }
      // The enum is written to XML by its member name, for example "NearestNeighbor".
      set { _interpolationMode = value; }
    }

    /// <summary>
    /// Gets or sets size of the resized image. A size of 1 leaves the image unchanged, a size of two doubles its size.
    /// </summary>
    /// <value>The scale.</value>
    [XmlAttribute("scale")]
    [DefaultValue(2f)]
    public float Scale
    {
      get { return _scale; }
      // Stored unchecked, so zero and negative scales are accepted here.
      set { _scale = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      // Invariant culture keeps the dot as the decimal point in every locale, for example 1.5
      // reads "1.5".
      return this.Scale.ToString(CultureInfo.InvariantCulture);
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public ResizeImageSettings Clone()
    {
      // Both fields are value types, so the memberwise copy is independent.
      return (ResizeImageSettings)this.MemberwiseClone();
    }

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #endregion
  }
}
