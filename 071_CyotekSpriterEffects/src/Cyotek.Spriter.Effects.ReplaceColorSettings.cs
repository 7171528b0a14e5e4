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
  /// Represents configuration settings for an replace color effect.
  /// </summary>
  [Serializable]
  [XmlRoot("replaceColor")]
  [TypeConverter(typeof(ExpandableObjectConverter))]
  public sealed class ReplaceColorSettings : ICloneable
  {
    #region Fields

    /// <summary>
    /// Each colour has an XmlIgnore Color property and a string property, which is what the
    /// serializer actually writes.
    /// </summary>
    private Color _replacementColor;

    private Color _sourceColor;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ReplaceColorSettings"/> class.
    /// </summary>
    public ReplaceColorSettings()
    {
      // Both defaults are white and must match the DefaultValue attributes. As set, the
      // replacement colour is the same as the colour it replaces.
      this.SourceColor = Color.White;
      this.ReplacementColor = Color.White;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the color to replace the <see cref="ReplaceColorSettings.SourceColor"/> with.
    /// </summary>
    /// <value>The color of the replacement.</value>
    [DefaultValue(typeof(Color), "White")]
    [Editor(typeof(ModalColorEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ModalColorConverter))]
    [XmlIgnore]
    public Color ReplacementColor
    {
      get { return _replacementColor; }
      set { _replacementColor = value; }
    }

    /// <summary>
    /// Gets or sets the name of the <see cref="ReplaceColorSettings.ReplacementColor"/>. Used for serialization purposes, and not otherwise suitable for normal use.
    /// </summary>
    /// <value>The name of the replacement color.</value>
    [Browsable(false)]
    [XmlAttribute("replacementColor")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string ReplacementColorName
    {
      // The XML form of ReplacementColor. It is written as the "replacementColor" attribute and
      // parsed back into the Color on load.
      get { return this.ReplacementColor.ToColorString(); }
      set { this.ReplacementColor = ColorHelpers.FromString(value); }
    }

    /// <summary>
    /// Gets or sets the color to replace.
    /// </summary>
    /// <value>The color of the source.</value>
    [DefaultValue(typeof(Color), "White")]
    [Editor(typeof(ModalColorEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(ModalColorConverter))]
    [XmlIgnore]
    public Color SourceColor
    {
      get { return _sourceColor; }
      set { _sourceColor = value; }
    }

    /// <summary>
    /// Gets or sets the name of the <see cref="ReplaceColorSettings.SourceColor"/>. Used for serialization purposes, and not otherwise suitable for normal use.
    /// </summary>
    /// <value>The name of the color to be replaced.</value>
    [Browsable(false)]
    [XmlAttribute("sourceColor")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string SourceColorName
    {
      // The XML form of SourceColor. It is written as the "sourceColor" attribute and parsed back
      // into the Color on load.
      get { return this.SourceColor.ToColorString(); }
      set { this.SourceColor = ColorHelpers.FromString(value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns a <see cref="string" /> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString()
    {
      // The grid summary shows only the source colour.
      return this.SourceColorName;
    }

    #endregion

    #region Interfaces

    #region ICloneable

    /// <summary>
    /// Creates a new object that is a copy of the current instance.
    /// </summary>
    /// <returns>A new object that is a copy of this instance.</returns>
    public ReplaceColorSettings Clone()
    {
      // Color is a struct, so the memberwise copy shares nothing with the original.
      return (ReplaceColorSettings)this.MemberwiseClone();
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
