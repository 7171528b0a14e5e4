using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for a make transparent effect.
  /// </summary>
  [Serializable]
  [XmlRoot("makeTransparent")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class MakeTransparentSettings : ICloneable
  {
    #region Fields

    private Color _originalColor;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="MakeTransparentSettings"/> class.
    /// </summary>
    public MakeTransparentSettings()
    {
      // Must match DefaultValue "Magenta" so that an omitted attribute loads back the same colour.
      this.OriginalColor = Color.Magenta;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the color that should be made transparent.
    /// </summary>
    /// <value>The color of the original.</value>
    [DefaultValue(typeof(Color), "Magenta")]
    [Editor(typeof(ModalColorEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ModalColorConverter))]
    [XmlIgnore]
    public Color OriginalColor
    {
      get { return _originalColor; }
      set { _originalColor = value; }
    }

    /// <summary>
    /// Gets or sets the color that should be made transparent. Used for serialization purposes, and not otherwise suitable for normal use.
    /// </summary>
    /// <value>The color of the original.</value>
    [Browsable(false)]
    [XmlAttribute("originalColor")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string OriginalColorName
    {
      // The XML form of OriginalColor. It is written as the "originalColor" attribute and parsed
      // back into the Color on load.
      get { return this.OriginalColor.ToColorString(); }
      set { this.OriginalColor = ColorHelpers.FromString(value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      // The grid summary is the same string that is written to XML.
      return OriginalColorName;
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public MakeTransparentSettings Clone()
    {
      // The single Color field is a struct, so the copy is independent.
      return (MakeTransparentSettings)this.MemberwiseClone();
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
