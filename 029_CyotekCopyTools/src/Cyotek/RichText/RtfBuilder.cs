// Builds an RTF document from plain text runs (used by LogViewerForm; the Cyotek RTF library is not in the
// parts). A colour or font style set applies to the next appended run only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace Cyotek.RichText
{
  /// <summary>
  /// Collects runs into an RTF body, builds the colour table as runs ask for colours, and only in
  /// ToString wraps both with the header and font table.
  /// </summary>
  public sealed class RtfBuilder : IDisposable
  {
    #region Fields

    private readonly StringBuilder _body = new StringBuilder();

    /// <summary>
    /// Distinct colours in first-use order; list index i is RTF colour number i+1, because entry 0
    /// of the table ToString writes is the empty auto colour.
    /// </summary>
    private readonly List<Color> _colors = new List<Color>();

    private Color? _foreColor;

    private FontStyle _fontStyle;

    #endregion

    #region Methods

    public RtfBuilder Append(string text)
    {
      int colorIndex;

      colorIndex = 0;

      if (_foreColor.HasValue)
      {
        // Reuses an existing entry or adds a new one, then shifts by one past the auto slot: the
        // first red run adds red at list index 0 and writes \cf1, and a later red run finds index
        // 0 and also gets \cf1.
        colorIndex = _colors.IndexOf(_foreColor.Value);

        if (colorIndex == -1)
        {
          _colors.Add(_foreColor.Value);
          colorIndex = _colors.Count - 1;
        }

        colorIndex++;
      }

      _body.Append('{');
      _body.Append(colorIndex > 0 ? "\\cf" + colorIndex : string.Empty);
      _body.Append((_fontStyle & FontStyle.Bold) != 0 ? "\\b" : string.Empty);
      _body.Append((_fontStyle & FontStyle.Italic) != 0 ? "\\i" : string.Empty);
      _body.Append((_fontStyle & FontStyle.Underline) != 0 ? "\\ul" : string.Empty);
      _body.Append(' ');

      foreach (char c in text ?? string.Empty)
      {
        if (c == '\\' || c == '{' || c == '}')
        {
          _body.Append('\\').Append(c);
        }
        else if (c > 127)
        {
          _body.Append("\\u").Append((int)c).Append('?');
        }
        else if (c != '\r' && c != '\n')
        {
          _body.Append(c);
        }
      }

      _body.Append('}');
      _foreColor = null;
      _fontStyle = FontStyle.Regular;

      return this;
    }

    public RtfBuilder AppendFormat(string format, params object[] args)
    {
      return this.Append(string.Format(format, args));
    }

    public RtfBuilder AppendLine()
    {
      _body.AppendLine("\\par");

      return this;
    }

    public void Dispose()
    {
      _body.Clear();
    }

    public RtfBuilder SetFontStyle(FontStyle style)
    {
      _fontStyle = style;

      return this;
    }

    public RtfBuilder SetForeColor(KnownColor color)
    {
      _foreColor = Color.FromKnownColor(color);

      return this;
    }

    public override string ToString()
    {
      StringBuilder result;

      // Font 0 is Courier New, and \fs18 sets 9-point type, since RTF font sizes count
      // half-points.
      result = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Courier New;}}{\\colortbl ;");

      foreach (Color color in _colors)
      {
        result.AppendFormat("\\red{0}\\green{1}\\blue{2};", color.R, color.G, color.B);
      }

      result.Append("}\\f0\\fs18 ").Append(_body).Append('}');

      return result.ToString();
    }

    #endregion
  }
}
