using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for a pixellate effect.
  /// </summary>
  [Serializable]
  [XmlRoot("pixellate")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class PixellateSettings : ICloneable
  {
    #region Fields

    private int _pixelSize;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PixellateSettings"/> class.
    /// </summary>
    public PixellateSettings()
    {
      // Must match DefaultValue(5) so that an omitted attribute loads back as 5.
      this.PixelSize = 5;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the size of the pixilised area.
    /// </summary>
    /// <value>The size of the pixel.</value>
    [XmlAttribute("pixelSize")]
    [DefaultValue(5)]
    public int PixelSize
    {
      get { return _pixelSize; }
      // Stored unchecked, so zero and negative sizes are accepted here.
      set { _pixelSize = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString()
    {
      // Invariant culture gives the same digits in every locale.
      return this.PixelSize.ToString(CultureInfo.InvariantCulture);
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public PixellateSettings Clone()
    {
      // The single int field makes the memberwise copy fully independent.
      return (PixellateSettings)this.MemberwiseClone();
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
