using System;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.CLI
{
  /// <summary>
  /// Collects rows of text and renders them inside a box of asterisks, each row followed by a
  /// border line.
  /// </summary>
  internal sealed class TextFormatter
  {
    #region Constants

    private static readonly char[] _invalidCharacters =
    {
      '\n',
      '\r'
    };

    #endregion

    #region Fields

    private readonly StringBuilder _output;

    private readonly int _tableWidth;

    private readonly List<FormatItem> _tableRows;

    #endregion

    #region Constructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="TextFormatter" /> class.
    /// </summary>
    public TextFormatter()
      : this(80)
    {
    }

    /// <summary>
    ///   Initializes a new instance of the <see cref="TextFormatter" /> class.
    /// </summary>
    /// <param name="width">The maximum width of the table.</param>
    public TextFormatter(int width)
    {
      _tableRows = new List<FormatItem>(16);
      _output = new StringBuilder();
      _tableWidth = width;
    }

    #endregion

    #region Methods

    /// <summary>
    ///   Adds a new row to the table.
    /// </summary>
    /// <param name="value">The row to add.</param>
    public void AddText(string value)
    {
      this.AddFormatted(value, FormatOptions.None);
    }

    /// <summary>
    ///   Adds a new row to the table using the specified settings.
    /// </summary>
    /// <param name="value">The row to add.</param>
    /// <param name="settings">The row settings.</param>
    public void AddFormatted(string value, FormatOptions settings)
    {
      _tableRows.Add(new FormatItem
      {
        Text = value,
        Style = settings,
      });
    }

    /// <summary>
    ///   Adds a new line to the end of the output.
    /// </summary>
    public void AppendLine(string value)
    {
      _output.AppendLine(value);
    }

    /// <summary>
    ///   Adds an empty line to the end of the output.
    /// </summary>
    public void AppendBlankLine()
    {
      _output.AppendLine();
    }

    /// <summary>
    ///   Flushes any buffered rows.
    /// </summary>
    public void FlushPending()
    {
      // Skipping an empty buffer avoids adding a blank row to the table.
      if (_output.Length != 0)
      {
        this.Flush();
      }
    }

    /// <summary>
    ///   Flushes any buffered rows
    /// </summary>
    public void Flush()
    {
      this.AddText(_output.ToString());
      // Clearing the buffer lets later lines form a new row rather than repeating this one.
      _output.Length = 0;
    }

    /// <summary>
    ///   Returns the formatted output as a string.
    /// </summary>
    /// <returns>A <see cref="string" /> that represents this instance.</returns>
    public override string ToString()
    {
      StringBuilder builder;
      int totalRows = _tableRows.Count;

      builder = new StringBuilder();

      if (totalRows != 0)
      {
        int columnWidth;
        string border;

        // Four columns are reserved for the "* " and " *" edges, so a width of 80 gives at most 76
        // text columns; text shorter than that shrinks the box to fit the longest line.
        columnWidth = Math.Min(_tableWidth - 4, this.GetMaximumWidth());
        border = new string('*', columnWidth + 4);

        builder.AppendLine(border);

        for (int i = 0; i < _tableRows.Count; ++i)
        {
          FormatItem row;

          row = _tableRows[i];

          this.WriteRow(row.Text, row.Style, builder, columnWidth);

          builder.AppendLine(border);
        }
      }

      return builder.ToString();
    }

    private int GetMaximumWidth()
    {
      int columnWidth;

      columnWidth = 0;

      for (int i = 0; i < _tableRows.Count; ++i)
      {
        FormatItem row;
        string raw;

        row = _tableRows[i];
        raw = row.Text;

        if (raw == null)
        {
          continue;
        }

        // Text without line breaks is measured whole; otherwise each line counts separately so a
        // long multi-line block does not widen the box past its longest line.
        if (raw.IndexOfAny(_invalidCharacters) == -1)
        {
          columnWidth = Math.Max(columnWidth, raw.Length);
        }
        else
        {
          foreach (string line in raw.NormalizeLinebreaks(LinebreakStyle.Windows).SplitEx('\n'))
          {
            columnWidth = Math.Max(columnWidth, line.Length);
          }
        }
      }

      return columnWidth;
    }

    private void WriteRow(string value, FormatOptions settings, StringBuilder output, int columnWidth)
    {
      if (value.IndexOfAny(_invalidCharacters) == -1)
      {
        this.WriteRowSegment(value, settings, output, columnWidth);
      }
      else
      {
        // The trailing newline is trimmed first so text built with AppendLine does not render an
        // extra blank row.
        foreach (string line in value.NormalizeLinebreaks(LinebreakStyle.Windows).TrimEndChar('\n').SplitEx('\n'))
        {
          this.WriteRowSegment(line, settings, output, columnWidth);
        }
      }
    }

    private void WriteRowSegment(string value, FormatOptions settings, StringBuilder output, int columnWidth)
    {
      int length;
      int row = 0;

      // Blank or whitespace-only lines become an empty padded row, keeping the right border
      // aligned.
      if (string.IsNullOrWhiteSpace(value))
      {
        output.Append('*');
        output.Append(' ');
        this.WriteSpaces(output, columnWidth);
        output.Append(' ');
        output.Append('*');
        output.AppendLine();
        return;
      }

      length = value.Length;

      // Lines longer than the column width wrap into several rows of columnWidth characters; for
      // example 170 characters at width 76 give rows of 76, 76 and 18.
      while (row < length)
      {
        int column;

        column = Math.Min(columnWidth, length - row);

        output.Append('*');
        output.Append(' ');

        // Only a short final piece is centred; full-width pieces need no padding.
        if ((settings & FormatOptions.Center) == FormatOptions.Center && column != columnWidth)
        {
          int split;

          split = (columnWidth - column) >> 1;

          int columnMargin;

          // Odd leftover space puts the extra column on the right: 18 characters in 76 leaves 58,
          // giving 29 each side, while 57 gives 28 left and 29 right.
          columnMargin = (columnWidth - column) % 2 == 0 ? split : (split + 1);
          this.WriteSpaces(output, split);
          output.Append(value, row, column);
          this.WriteSpaces(output, columnMargin);
        }
        else
        {
          output.Append(value, row, column);
          
          if (column < columnWidth)
          {
            this.WriteSpaces(output, columnWidth - column);
          }
        }

        output.Append(' ');
        output.Append('*');
        output.AppendLine();

        row += columnWidth;
      }
    }

    private void WriteSpaces(StringBuilder output, int spaces)
    {
      // Guards against zero or negative counts, which arise when the column is already full.
      if (spaces > 0)
      {
        output.Append(' ', spaces);
      }
    }

    #endregion

    #region Structures

    private sealed class FormatItem
    {
      #region Properties   

      public FormatOptions Style { get; set; }

      public string Text { get; set; }

      #endregion
    }

    #endregion

    #region Enumerations

    /// <summary>
    /// Flags enum, so further styles can be combined with Center by bitwise OR.
    /// </summary>
    [Flags]
    public enum FormatOptions
    {
      None = 0,
      Center = 1,
      Header = Center,
    }

    #endregion
  }
}
