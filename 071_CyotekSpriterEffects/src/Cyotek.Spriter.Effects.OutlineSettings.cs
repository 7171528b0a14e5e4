using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml.Serialization;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Effects
{
  /// <summary>
  /// Represents configuration settings for an outline image processing effect.
  /// </summary>
  [Serializable]
  [XmlRoot("outline")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public class OutlineSettings : ICloneable
  {
    #region Fields

    private int _glowAlpha;

    private Color _color;

    private int _size;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OutlineSettings"/> class.
    /// </summary>
    public OutlineSettings()
    {
      // These values must match the DefaultValue attributes. The serializer omits attributes that
      // equal their default, and loading relies on the constructor to restore them.
      this.Color = Color.Black;
      this.GlowAlpha = 32;
      this.Size = 3;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the color of the outline
    /// </summary>
    /// <value>The color of the outline.</value>
    [DefaultValue(typeof(Color), "Black")]
    [Editor(typeof(ModalColorEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ModalColorConverter))]
    [XmlIgnore]
    public Color Color
    {
      get { return _color; }
      set { _color = value; }
    }

    /// <summary>
    /// Gets or sets the name of the color. Used for serialization purposes, and not otherwise suitable for normal use.
    /// </summary>
    /// <value>The name of the color.</value>
    [Browsable(false)]
    [XmlAttribute("color")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string ColorName
    {
      // This is the XML form of Color, which is itself XmlIgnore. It is written as the "color"
      // attribute, and on load it sets Color through the parser.
      get { return Cyotek.ColorHelpers.ToColorString(this.Color); }
      set { this.Color = Cyotek.ColorHelpers.FromString(value); }
    }

    /// <summary>
    /// Gets or sets the amount the outline should blend its fainter pixels. Values approaching 255 will
    /// produce a very strong glow effect.
    /// </summary>
    /// <value>The glow alpha.</value>
    /// <exception cref="System.ArgumentOutOfRangeException">value is less than 1 or greater than 254.</exception>
    [XmlAttribute("glowAlpha")]
    [DefaultValue(32)]
    public virtual int GlowAlpha
    {
      get { return _glowAlpha; }
      set
      {
        // The accepted range is 1 to 254 inclusive, so 0 and 255 both throw. The default of 32
        // lies inside it.
        if (value > 254 || value < 1)
        {
          throw new ArgumentOutOfRangeException(nameof(value), value, @"Value cannot be greater than 255 or less than 0.");
        }

        _glowAlpha = value;
      }
    }

    /// <summary>
    /// Gets or sets the size of the outline
    /// </summary>
    /// <value>The size.</value>
    [XmlAttribute("size")]
    [DefaultValue(3)]
    public int Size
    {
      get { return _size; }
      // Size is stored unchecked, so zero and negative values are accepted here.
      set { _size = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="System.String" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
    public override string ToString()
    {
      // Uses the serialized colour string so the grid summary matches the XML text.
      return $@"Color: {this.ColorName}, Size: {this.Size}";
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public virtual OutlineSettings Clone()
    {
      // Every field is a value type, so the memberwise copy shares no state with the original.
      return (OutlineSettings)this.MemberwiseClone();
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
