/*
 * Holds the settings for one text effect: the text, its font, colours, gradient, two outlines and
 * a shadow. XmlSerializer reads and writes these settings, and property grid attributes drive how
 * they are edited. The Font object is built lazily from FontName, FontSize and FontStyle.
 * Assigning a Font copies those three values back, because only they reach the XML. Colours travel
 * through string proxy properties. Clone gives a deep copy, so a copy never shares nested settings
 * objects with its source.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Cyotek.Spriter.Effects
{
  [XmlRoot("text")]
  [Serializable]
  [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
  [System.ComponentModel.DefaultProperty("Text")]
  public sealed class TextEffectSettings : ICloneable
  {
    #region Instance Fields

    /// <summary>
    /// Cached font, created on the first read of Font. It is replaced whenever Font is assigned.
    /// </summary>
    private Font _font;

    private float _angle;

    private bool _antiAlias;

    private string _fontName;

    private float _fontSize;

    private FontStyle _fontStyle;

    private bool _gradient;

    private float _gradientAngle;

    private OutlineSettings _outline1;

    private OutlineSettings _outline2;

    private ShadowSettings _shadow;

    private TextStyle _style;

    private string _text;

    private Color _textColor1;

    private Color _textColor2;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// These defaults match most of the DefaultValue attributes below. XmlSerializer leaves out
    /// values that equal their DefaultValue, so the attributes and this constructor need to agree.
    /// </summary>
    public TextEffectSettings()
    {
      this.FontName = "Arial";
      this.FontSize = 48;
      this.TextColor1 = System.Drawing.Color.Black;
      this.TextColor2 = System.Drawing.Color.Black;
      // Each outline gets its own instance, so editing one never changes the other. Properties
      // other than Color keep the OutlineSettings defaults.
      this.Outline1 = new OutlineSettings
      {
        Color = System.Drawing.Color.Red
      };
      this.Outline2 = new OutlineSettings
      {
        Color = System.Drawing.Color.Blue
      };
      this.Shadow = new ShadowSettings();
      this.GradientAngle = 90;
      this.AntiAlias = true;
    }

    #endregion Constructors

    #region Public Properties

    [XmlIgnore]
    [System.ComponentModel.Browsable(false)]
    public bool Advanced
    {
      get
      {
        // && binds tighter than ||. The result is true when a shadow exists and is enabled, or
        // when Style is anything but None. For example, a null Shadow with Style None gives false.
        return this.Shadow != null && this.Shadow.Enabled || this.Style != TextStyle.None;
      }
    }

    [XmlAttribute("angle")]
    [System.ComponentModel.DefaultValue(0f)]
    public float Angle
    {
      get
      {
        return this._angle;
      }
      set
      {
        this._angle = value;
      }
    }

    [XmlAttribute("antiAlias")]
    [System.ComponentModel.DefaultValue(true)]
    public bool AntiAlias
    {
      get
      {
        return this._antiAlias;
      }
      set
      {
        this._antiAlias = value;
      }
    }

    [XmlIgnore]
    public Font Font
    {
      get
      {
        // The font is built only on first access and then reused. Later changes to FontName,
        // FontSize or FontStyle do not rebuild a font that is already cached.
        if (this._font == null)
        {
          this._font = FontFactory.Create(this.FontName, this.FontSize, this.FontStyle);
        }

        return this._font;
      }
      set
      {
        this._font = value;

        // Assigning null only clears the cache, so the next read rebuilds the font from the stored
        // name, size and style.
        if (value != null)
        {
          // Font is XmlIgnore, so copying its size, name and style into these serialized
          // properties is what lets the chosen font survive a save and load.
          this.FontSize = value.Size;
          this.FontName = value.Name;
          this.FontStyle = value.Style;
        }
      }
    }

    [XmlAttribute("fontName")]
    [System.ComponentModel.DefaultValue("Arial")]
    [System.ComponentModel.Browsable(false)]
    public string FontName
    {
      get
      {
        return this._fontName;
      }
      set
      {
        this._fontName = value;
      }
    }

    [XmlAttribute("fontSize")]
    [System.ComponentModel.DefaultValue(48)]
    [System.ComponentModel.Browsable(false)]
    public float FontSize
    {
      get
      {
        return this._fontSize;
      }
      set
      {
        this._fontSize = value;
      }
    }

    [XmlAttribute("fontStyle")]
    [System.ComponentModel.DefaultValue(typeof(FontStyle), "Regular")]
    [System.ComponentModel.Browsable(false)]
    public FontStyle FontStyle
    {
      get
      {
        return this._fontStyle;
      }
      set
      {
        this._fontStyle = value;
      }
    }

    [XmlAttribute("gradient")]
    [System.ComponentModel.DefaultValue(false)]
    public bool Gradient
    {
      get
      {
        return this._gradient;
      }
      set
      {
        this._gradient = value;
      }
    }

    [XmlAttribute("gradientAngle")]
    [System.ComponentModel.DefaultValue(90f)]
    public float GradientAngle
    {
      get
      {
        return this._gradientAngle;
      }
      set
      {
        this._gradientAngle = value;
      }
    }

    [XmlElement("outline1")]
    public OutlineSettings Outline1
    {
      get
      {
        return this._outline1;
      }
      set
      {
        this._outline1 = value;
      }
    }

    [XmlElement("outline2")]
    public OutlineSettings Outline2
    {
      get
      {
        return this._outline2;
      }
      set
      {
        this._outline2 = value;
      }
    }

    [XmlElement("shadow")]
    public ShadowSettings Shadow
    {
      get
      {
        return this._shadow;
      }
      set
      {
        this._shadow = value;
      }
    }

    [XmlAttribute("style")]
    [System.ComponentModel.DefaultValue(typeof(TextStyle), "None")]
    public TextStyle Style
    {
      get
      {
        return this._style;
      }
      set
      {
        this._style = value;
      }
    }

    [XmlElement("text")]
    [System.ComponentModel.DefaultValue("")]
    [System.ComponentModel.Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public string Text
    {
      get
      {
        return this._text;
      }
      set
      {
        this._text = value;
      }
    }

    [XmlIgnore]
    [System.ComponentModel.DefaultValue(typeof(Color), "Black")]
    [System.ComponentModel.Editor(typeof(Cyotek.Windows.Forms.ModalColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(Cyotek.Windows.Forms.ModalColorConverter))]
    public Color TextColor1
    {
      get
      {
        return this._textColor1;
      }
      set
      {
        this._textColor1 = value;
      }
    }

    /// <summary>
    /// TextColor1 is XmlIgnore, so this string carries the colour in the textColor1 attribute. It
    /// is hidden from the grid and from IntelliSense, and assigning it overwrites TextColor1.
    /// </summary>
    [XmlAttribute("textColor1")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string TextColor1Name
    {
      get
      {
        return Cyotek.ColorHelpers.ToColorString(this.TextColor1);
      }
      set
      {
        this.TextColor1 = Cyotek.ColorHelpers.FromString(value);
      }
    }

    [XmlIgnore]
    [System.ComponentModel.DefaultValue(typeof(Color), "Black")]
    [System.ComponentModel.Editor(typeof(Cyotek.Windows.Forms.ModalColorEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [System.ComponentModel.TypeConverter(typeof(Cyotek.Windows.Forms.ModalColorConverter))]
    public Color TextColor2
    {
      get
      {
        return this._textColor2;
      }
      set
      {
        this._textColor2 = value;
      }
    }

    /// <summary>
    /// Same proxy arrangement as TextColor1Name, applied to TextColor2.
    /// </summary>
    [XmlAttribute("textColor2")]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public string TextColor2Name
    {
      get
      {
        return Cyotek.ColorHelpers.ToColorString(this.TextColor2);
      }
      set
      {
        this.TextColor2 = Cyotek.ColorHelpers.FromString(value);
      }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// MemberwiseClone copies every field, including references. The nested objects are then
    /// swapped for their own clones, so the copy shares no outline, shadow or font with this
    /// instance. Outline1, Outline2 and Shadow must be non-null here.
    /// </summary>
    public TextEffectSettings Clone()
    {
      TextEffectSettings result;

      result = (TextEffectSettings)this.MemberwiseClone();
      result.Outline1 = this.Outline1.Clone();
      result.Outline2 = this.Outline2.Clone();
      result.Shadow = this.Shadow.Clone();
      // Reading this.Font first builds and caches the font if it is not there yet. Assigning
      // through the setter also writes the same name, size and style into the copy.
      result.Font = (Font)this.Font.Clone();

      return result;
    }

    /// <summary>
    /// The explicit interface version hands back the strongly typed clone, so both paths produce
    /// the same deep copy.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    /// <summary>
    /// The property grid and lists show an instance by its Text. This can be null when Text was
    /// never set, since the constructor does not assign it.
    /// </summary>
    public override string ToString()
    {
      return this.Text;
    }

    #endregion Public Methods
  }
}
