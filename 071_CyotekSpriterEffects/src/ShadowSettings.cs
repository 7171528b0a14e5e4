/*
 * Describes a text shadow: its colour, size and offset, plus flags that turn it on and choose its
 * kind. By default it is black, size 5, offset (4, 4) and disabled. The colour goes to XML through
 * ColorName, and ToString gives a short summary for a property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Effects
{
  [Serializable]
  [XmlRoot("shadow")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class ShadowSettings : ICloneable
  {
    #region  Constructors

    public ShadowSettings()
    {
      this.Color = Color.Black;
      this.Size = 5;
      this.Offset = new Point(4, 4);
    }

    #endregion

    #region  Properties

    [XmlIgnore]
    [DefaultValue(typeof(Color), "Black")]
#pragma warning disable 618
    [Editor(typeof(ModalColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
#pragma warning restore 618
    [TypeConverter(typeof(ModalColorConverter))]
    public Color Color { get; set; }

    /// <summary>
    /// This string is the XML form of Color, because Color itself is marked XmlIgnore; setting it
    /// parses the string back into Color.
    /// </summary>
    [XmlAttribute("color")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string ColorName
    {
      get => ColorHelpers.ToColorString(this.Color);
      set => this.Color = ColorHelpers.FromString(value);
    }

    [XmlAttribute("diffused")]
    [DefaultValue(false)]
    public bool Diffused { get; set; }

    [XmlAttribute("enabled")]
    [DefaultValue(false)]
    public bool Enabled { get; set; }

    /// <summary>
    /// When the shadow is used, Extruded takes precedence over Diffused, and the plain shadow is
    /// used when neither is set.
    /// </summary>
    [XmlAttribute("extruded")]
    [DefaultValue(false)]
    public bool Extruded { get; set; }

    /// <summary>
    /// Written as a child element rather than an attribute because Point has both X and Y members.
    /// </summary>
    [XmlElement("offset")]
    [DefaultValue(typeof(Point), "4, 4")]
    public Point Offset { get; set; }

    [XmlAttribute("size")]
    [DefaultValue(5)]
    public int Size { get; set; }

    #endregion

    #region  Methods

    /// <summary>
    /// Every member is a value type, so the copy is fully independent of the original.
    /// </summary>
    public virtual ShadowSettings Clone()
    {
      return (ShadowSettings)this.MemberwiseClone();
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    public override string ToString()
    {
      // When enabled, the summary shows the colour string and the size; otherwise it shows fixed
      // disabled text.
      return this.Enabled ? string.Format(Resources.EffectSettings_Shadow_FormattedSummary, this.ColorName, this.Size) : Resources.EffectSettings_Shadow_Disabled;
    }

    #endregion
  }
}
