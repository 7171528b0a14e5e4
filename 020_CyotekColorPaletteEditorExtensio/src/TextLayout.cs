/*
 * Describes how a piece of text is drawn: font, colours, alignment within its box, antialiasing,
 * which side of the content it sits on, the gap from that content and a size limit used when
 * measuring. The renderer keeps one instance for swatch labels and one for the title. Clone copies
 * every value into a new instance, but the Font object is shared between the original and the copy
 * rather than duplicated.
 */
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  /// <summary>
  /// ExpandableObjectConverter lets a property grid show the layout as an expandable set of
  /// sub-properties.
  /// </summary>
  [TypeConverter(typeof(ExpandableObjectConverter))]
  internal sealed class TextLayout
  {
    #region Fields

    private StringAlignment _alignment;

    private bool _antiAlias;

    private Color _backColor;

    private Font _font;

    private StringAlignment _lineAlignment;

    /// <summary>
    /// The renderer passes this as the measuring limit along one axis. Left/Right layouts limit the
    /// width, and Top/Bottom layouts limit the height.
    /// </summary>
    private int _maximumSize;

    /// <summary>
    /// The pixel gap the renderer adds between a label and its swatch, or between the title and the
    /// grid.
    /// </summary>
    private int _offset;

    private TextPosition _position;

    private Color _textColor;

    #endregion

    #region Constructors

    /// <summary>
    /// Font is left null here, so it must be assigned before the layout is used for measuring or
    /// drawing.
    /// </summary>
    public TextLayout()
    {
      _backColor = Color.Transparent;
      _textColor = Color.Black;
      _antiAlias = true;
    }

    #endregion

    #region Properties

    [DefaultValue(typeof(StringAlignment), "Near")]
    public StringAlignment Alignment
    {
      get { return _alignment; }
      set { _alignment = value; }
    }

    [DefaultValue(true)]
    public bool AntiAlias
    {
      get { return _antiAlias; }
      set { _antiAlias = value; }
    }

    [DefaultValue(typeof(Color), "Transparent")]
    public Color BackColor
    {
      get { return _backColor; }
      set { _backColor = value; }
    }

    public Font Font
    {
      get { return _font; }
      set { _font = value; }
    }

    [DefaultValue(typeof(StringAlignment), "Near")]
    public StringAlignment LineAlignment
    {
      get { return _lineAlignment; }
      set { _lineAlignment = value; }
    }

    [DefaultValue(0)]
    public int MaximumSize
    {
      get { return _maximumSize; }
      set { _maximumSize = value; }
    }

    [DefaultValue(0)]
    public int Offset
    {
      get { return _offset; }
      set { _offset = value; }
    }

    /// <summary>
    /// The renderer throws ArgumentOutOfRangeException for any value other than Left, Right, Top or
    /// Bottom.
    /// </summary>
    [DefaultValue(typeof(TextPosition), "Left")]
    public TextPosition Position
    {
      get { return _position; }
      set { _position = value; }
    }

    [DefaultValue(typeof(Color), "Black")]
    public Color TextColor
    {
      get { return _textColor; }
      set { _textColor = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// A shallow copy: value fields are copied, but the same Font instance is referenced by both
    /// layouts.
    /// </summary>
    public TextLayout Clone()
    {
      return new TextLayout
      {
        BackColor = _backColor,
        Alignment = _alignment,
        AntiAlias = _antiAlias,
        Font = _font,
        LineAlignment = _lineAlignment,
        MaximumSize = _maximumSize,
        Offset = _offset,
        Position = _position,
        TextColor = _textColor,
      };
    }

    #endregion
  }
}
