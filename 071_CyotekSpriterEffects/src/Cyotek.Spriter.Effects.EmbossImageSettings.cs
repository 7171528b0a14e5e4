using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for an emboss filter for an <see cref="EmbossImageEffect"/>.
  /// </summary>
  [Serializable]
  [XmlRoot("embossImage")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class EmbossImageSettings : ICloneable
  {
    #region Fields

    /// <summary>
    /// Filter1 is the top-left kernel cell, Filter2 the centre and Filter3 the bottom-right, as
    /// EmbossImageEffect builds them.
    /// </summary>
    private float _filter1;

    private float _filter2;

    private float _filter3;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="EmbossImageSettings"/> class.
    /// </summary>
    public EmbossImageSettings()
    {
      // The fields are set directly. The values must match each property's DefaultValue, because
      // attributes equal to the default are omitted from the XML.
      _filter1 = 2;
      _filter2 = -1;
      _filter3 = -1;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the value of the first filter in the convolution matrix.
    /// </summary>
    /// <value>The value.</value>
    [XmlAttribute("filter1")]
    [DefaultValue(2f)]
    public float Filter1
    {
      get { return _filter1; }
      // No range is enforced, so any float reaches the kernel unchanged.
      set { _filter1 = value; }
    }

    /// <summary>
    /// Gets or sets the value of the second filter in the convolution matrix.
    /// </summary>
    /// <value>The value.</value>
    [XmlAttribute("filter2")]
    [DefaultValue(-1f)]
    public float Filter2
    {
      get { return _filter2; }
      set { _filter2 = value; }
    }

    /// <summary>
    /// Gets or sets the value of the thirs filter in the convolution matrix.
    /// </summary>
    /// <value>The value.</value>
    [XmlAttribute("filter3")]
    [DefaultValue(-1f)]
    public float Filter3
    {
      get { return _filter3; }
      set { _filter3 = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      // Formats with the current culture. With the defaults this reads "2, -1, -1".
      return $"{this.Filter1}, {this.Filter2}, {this.Filter3}";
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public EmbossImageSettings Clone()
    {
      // All fields are floats, so the memberwise copy is fully independent.
      return (EmbossImageSettings)this.MemberwiseClone();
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
