/*
 * Holds a blend colour and an alpha value (default white at 50) that can be edited in a property
 * grid and saved to XML. The colour is stored in XML through the BlendColorName string rather than
 * directly, and Clone produces a shallow copy.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Effects
{
  [Serializable]
  [XmlRoot("colorBlend")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ColorBlendSettings : ICloneable
  {
    #region  Constructors

    public ColorBlendSettings()
    {
      this.BlendColor = Color.White;
      this.Alpha = 50;
    }

    #endregion

    #region  Properties

    [XmlAttribute("alpha")]
    [DefaultValue(50)]
    public int Alpha { get; set; }

    [XmlIgnore]
    [DefaultValue(typeof(Color), "White")]
#pragma warning disable 618
    [Editor(typeof(ModalColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
#pragma warning restore 618
    [TypeConverter(typeof(ModalColorConverter))]
    public Color BlendColor { get; set; }

    /// <summary>
    /// XmlSerializer cannot write a Color, so BlendColor is ignored and this hidden string carries
    /// it. Reading the XML back sets BlendColor through ColorHelpers.FromString.
    /// </summary>
    [XmlAttribute("blendColor")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string BlendColorName
    {
      get => ColorHelpers.ToColorString(this.BlendColor);
      set => this.BlendColor = ColorHelpers.FromString(value);
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Every member is a value type, so the shallow copy shares nothing with the source and can be
    /// edited independently.
    /// </summary>
    public virtual ColorBlendSettings Clone()
    {
      return (ColorBlendSettings)this.MemberwiseClone();
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// Only the colour appears in the summary text; Alpha is left out.
    /// </summary>
    public override string ToString()
    {
      return this.BlendColorName;
    }

    #endregion
  }
}
