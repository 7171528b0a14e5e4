/*
 * Holds every setting the renderer reads to lay out a preview image: colours, grid shape, margins,
 * swatch size, spacing, an optional title and separate text layouts for labels and for the title.
 * The parameterless constructor sets the defaults. The copy constructor runs the defaults first
 * and then overwrites every field from the source, cloning both text layouts so the copy owns its
 * own layout objects. Clone uses that copy constructor.
 */
using System.Drawing;
using System.Xml.Serialization;
using Cyotek.Text;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  internal sealed class PreviewImageGeneratorConfigToken
  {
    #region Constructors

    public PreviewImageGeneratorConfigToken()
    {
      // Labels default to small black text on a transparent back, placed below each swatch with a
      // 1 pixel gap.
      _labelLayout = new TextLayout
      {
        TextColor = Color.Black,
        Font = FontFactory.Create("Arial", 7f),
        BackColor = Color.Transparent,
        AntiAlias = true,
        Offset = 1,
        Position = TextPosition.Bottom
      };

      // The title defaults to bold text on a lavender back, placed to the left of the grid with a
      // 10 pixel gap.
      _titleLayout = new TextLayout
      {
        TextColor = Color.Black,
        Font = FontFactory.Create("Arial", 8f, FontStyle.Bold),
        BackColor = Color.Lavender,
        AntiAlias = true,
        Position = TextPosition.Left,
        Offset = 10
      };
      // These values match the DefaultValue attributes on the properties below. Designers and
      // serializers treat a value equal to its declared default as unchanged, so the two must be
      // edited together.
      _backgroundColor = Color.White;
      _borderColor = Color.Black;
      _showLabels = true;
      _swatchSize = new Size(16, 16);
      _spacing = new Size(10, 10);
      _showBorder = true;
    }

    /// <summary>
    /// Calls this() first so that any field the copy does not set still gets a default. Both
    /// TextLayout objects are cloned rather than shared, so editing the copy's layout leaves the
    /// source unchanged.
    /// </summary>
    public PreviewImageGeneratorConfigToken(PreviewImageGeneratorConfigToken token) : this()
    {
      _backgroundColor = token.BackgroundColor;
      _borderColor = token.BorderColor;
      _columns = token.Columns;
      _labelLayout = token.LabelLayout.Clone();
      _margins = token.Margins;
      _rows = token.Rows;
      _showBorder = token.ShowBorder;
      _showLabels = token.ShowLabels;
      _spacing = token.Spacing;
      _swatchSize = token.SwatchSize;
      _title = token.Title;
      _titleLayout = token.TitleLayout.Clone();
    }

    #endregion

    #region Instance Fields

    private Color _backgroundColor;

    private Color _borderColor;

    /// <summary>
    /// Zero leaves the grid shape to the renderer. When either this or Rows is below 1, the
    /// renderer uses a square grid sized from the palette's colour count.
    /// </summary>
    private int _columns;

    private TextLayout _labelLayout;

    /// <summary>
    /// Left and Top give the grid origin. Horizontal and Vertical are added to the image size.
    /// </summary>
    private BoxPadding _margins;

    private int _rows;

    private bool _showBorder;

    private bool _showLabels;

    private Size _spacing;

    private Size _swatchSize;

    private string _title;

    private TextLayout _titleLayout;

    #endregion

    #region Properties

    [System.ComponentModel.DefaultValue(typeof(Color), "White")]
    public Color BackgroundColor
    {
      get { return _backgroundColor; }
      set { _backgroundColor = value; }
    }

    [System.ComponentModel.DefaultValue(typeof(Color), "Black")]
    public Color BorderColor
    {
      get { return _borderColor; }
      set { _borderColor = value; }
    }

    [System.ComponentModel.DefaultValue(0)]
    public int Columns
    {
      get { return _columns; }
      set { _columns = value; }
    }

    public TextLayout LabelLayout
    {
      get { return _labelLayout; }
      set { _labelLayout = value; }
    }

    [System.ComponentModel.DefaultValue(typeof(BoxPadding), "0, 0, 0, 0")]
    public BoxPadding Margins
    {
      get { return _margins; }
      set { _margins = value; }
    }

    [System.ComponentModel.DefaultValue(0)]
    public int Rows
    {
      get { return _rows; }
      set { _rows = value; }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool ShowBorder
    {
      get { return _showBorder; }
      set { _showBorder = value; }
    }

    [System.ComponentModel.DefaultValue(true)]
    public bool ShowLabels
    {
      get { return _showLabels; }
      set { _showLabels = value; }
    }

    [System.ComponentModel.DefaultValue(typeof(Size), "10, 10")]
    public Size Spacing
    {
      get { return _spacing; }
      set { _spacing = value; }
    }

    [System.ComponentModel.DefaultValue(typeof(Size), "16, 16")]
    public Size SwatchSize
    {
      get { return _swatchSize; }
      set { _swatchSize = value; }
    }

    /// <summary>
    /// A null or empty title makes the renderer skip measuring and drawing a title entirely.
    /// </summary>
    [JsonExclude]
    [System.ComponentModel.DefaultValue(null)]
    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    public TextLayout TitleLayout
    {
      get { return _titleLayout; }
      set { _titleLayout = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns an independent copy built by the copy constructor.
    /// </summary>
    public PreviewImageGeneratorConfigToken Clone()
    {
      return new PreviewImageGeneratorConfigToken(this);
    }

    #endregion
  }
}
