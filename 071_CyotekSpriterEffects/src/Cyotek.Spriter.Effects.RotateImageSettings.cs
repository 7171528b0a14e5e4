using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for a <see cref="RotateImageEffect"/>.
  /// </summary>
  [Serializable]
  [XmlRoot("rotateImage")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class RotateImageSettings : ICloneable
  {
    #region Fields

    private float _angle;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="RotateImageSettings"/> class.
    /// </summary>
    public RotateImageSettings()
    {
      // This must equal DefaultValue(90f), because the serializer omits the attribute when the
      // value is 90.
      this.Angle = 90;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the angle in degrees of clockwise rotation.
    /// </summary>
    /// <value>The angle.</value>
    [XmlAttribute("angle")]
    [DefaultValue(90f)]
    public float Angle
    {
      get { return _angle; }
      // Any float is accepted, including negatives and values of 360 or more.
      set { _angle = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      // Formats with the current culture, so the decimal separator follows the user's locale.
      return Angle.ToString();
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public virtual RotateImageSettings Clone()
    {
      // The one float field is copied by value, so the clone is independent.
      return (RotateImageSettings)this.MemberwiseClone();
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
