using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Font metrics measured for a <see cref="Graphics"/> surface from the font family's design units.
  /// </summary>
  public class GraphicsFontMetrics : FontMetrics
  {
    #region Instance Fields

    private readonly float _ascent;

    private readonly float _descent;

    private readonly float _lineSpacing;

    #endregion

    #region Constructors

    public GraphicsFontMetrics(Graphics graphics, Font font)
    {
      FontFamily family;
      float scale;

      family = font.FontFamily;
      scale = font.GetHeight(graphics) / family.GetLineSpacing(font.Style);

      _ascent = family.GetCellAscent(font.Style) * scale;
      _descent = family.GetCellDescent(font.Style) * scale;
      _lineSpacing = family.GetLineSpacing(font.Style) * scale;
    }

    #endregion

    #region Properties

    public override float Ascent => _ascent;

    public override float Descent => _descent;

    public override float LineSpacing => _lineSpacing;

    #endregion
  }
}
