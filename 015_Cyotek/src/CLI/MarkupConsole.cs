/*
 * Writes text to the console with inline brace tags that change colours or insert special
 * characters. ProcessString sends plain characters to a print buffer and characters inside braces
 * to a separate tag buffer. Text is flushed at each opening brace, before the tag runs, so it
 * appears in the colours that were active before. Tags are decoded by ProcessThemedCharacter,
 * which falls back to ProcessThemedBlock for names from the colour table. Earlier colours are kept
 * on two stacks so that pop tags can restore them. All state is static and lasts between calls, so
 * a tag left open at the end of one call is still open at the start of the next.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Cyotek.CLI;

internal static class MarkupConsole
{
  #region Static Fields

  /// <summary>
  /// Colours that were active before each push, so that PopBackgroundColor can restore them in
  /// reverse order.
  /// </summary>
  private static readonly Stack<ConsoleColor> _backgrounds;

  /// <summary>
  /// Text collected inside the current tag; it is cleared only when a tag is recognised or a new
  /// tag opens.
  /// </summary>
  private static readonly StringBuilder _buffer;
  /// <summary>
  /// Maps short keys to colours, compared case-insensitively, for ProcessThemedBlock.
  /// </summary>
  private static readonly IDictionary<string, ConsoleColor> _colors;
  /// <summary>
  /// Literal text waiting for WriteBuffer, which prints it in the current console colours.
  /// </summary>
  private static readonly StringBuilder _printBuffer;
  private static readonly Stack<ConsoleColor> _foregrounds;

  /// <summary>
  /// True while inside a tag, between an opening brace and its closing brace.
  /// </summary>
  private static bool _noNewLine;

  #endregion Static Fields

  #region Constructors

  static MarkupConsole()
  {
    MarkupConsole._colors = new Dictionary<string, ConsoleColor>(StringComparer.InvariantCultureIgnoreCase);
    MarkupConsole._buffer = new StringBuilder();
    MarkupConsole._printBuffer = new StringBuilder();
    MarkupConsole._foregrounds = new Stack<ConsoleColor>();
    MarkupConsole._backgrounds = new Stack<ConsoleColor>();
    MarkupConsole.InitializeColors();
  }

  #endregion Constructors

  #region Methods

  public static void Write(string text)
  {
    MarkupConsole.ProcessString(text);
    MarkupConsole.WriteBuffer();
  }

  /// <summary>
  /// Joins the elements with one space, so a tag can span several elements; inside a tag the
  /// joining space acts exactly like a typed space.
  /// </summary>
  public static void WriteAll(string[] text)
  {
    for (int i = 0; i < text.Length; i++)
    {
      MarkupConsole.ProcessString(text[i]);

      if (i < text.Length - 1)
      {
        if (!MarkupConsole._noNewLine)
        {
          MarkupConsole._printBuffer.Append(' ');
        }
        else if (!MarkupConsole.ProcessThemedCharacter())
        {
          MarkupConsole._buffer.Append(' ');
        }
      }
    }

    MarkupConsole.WriteBuffer();
  }

  /// <summary>
  /// ResetColor restores the console colours but leaves both stacks as they are.
  /// </summary>
  public static void WriteLine(string text)
  {
    MarkupConsole.Write(text);
    Console.WriteLine();
    Console.ResetColor();
  }

  /// <summary>
  /// Adding the same key twice would throw during static construction, because Add rejects
  /// duplicate keys and the comparison ignores case.
  /// </summary>
  private static void InitializeColors()
  {
    MarkupConsole._colors.Add("\\", ConsoleColor.Black);

    MarkupConsole._colors.Add("##", ConsoleColor.DarkGray);
    MarkupConsole._colors.Add("=", ConsoleColor.DarkGray);

    MarkupConsole._colors.Add("!!", ConsoleColor.DarkRed);
    MarkupConsole._colors.Add("!", ConsoleColor.DarkRed);

    MarkupConsole._colors.Add("{{", ConsoleColor.DarkBlue);
    MarkupConsole._colors.Add("%%", ConsoleColor.DarkBlue);

    MarkupConsole._colors.Add("@@", ConsoleColor.Red);
    MarkupConsole._colors.Add("|", ConsoleColor.Red);

    MarkupConsole._colors.Add("+", ConsoleColor.DarkGray);
    MarkupConsole._colors.Add("]", ConsoleColor.DarkGray);

    MarkupConsole._colors.Add("~", ConsoleColor.Blue);
    MarkupConsole._colors.Add("&", ConsoleColor.Blue);

    MarkupConsole._colors.Add("$", ConsoleColor.DarkMagenta);
    MarkupConsole._colors.Add("^", ConsoleColor.DarkMagenta);

    MarkupConsole._colors.Add("*", ConsoleColor.Magenta);
    MarkupConsole._colors.Add("?", ConsoleColor.Yellow);

    MarkupConsole._colors.Add("-", ConsoleColor.DarkCyan);
    MarkupConsole._colors.Add("[", ConsoleColor.DarkCyan);

    MarkupConsole._colors.Add("`", ConsoleColor.DarkYellow);

    MarkupConsole._colors.Add("<", ConsoleColor.Gray);

    MarkupConsole._colors.Add("'", ConsoleColor.DarkYellow);
    MarkupConsole._colors.Add("_", ConsoleColor.DarkYellow);

    MarkupConsole._colors.Add("\"", ConsoleColor.Gray);
    MarkupConsole._colors.Add("/", ConsoleColor.Gray);

    MarkupConsole._colors.Add(";", ConsoleColor.DarkGreen);
    MarkupConsole._colors.Add(":", ConsoleColor.DarkGreen);

    MarkupConsole._colors.Add("(", ConsoleColor.Magenta);
    MarkupConsole._colors.Add(")", ConsoleColor.Magenta);

    MarkupConsole._colors.Add("}", ConsoleColor.Green);
    MarkupConsole._colors.Add("%", ConsoleColor.Green);

    MarkupConsole._colors.Add("@", ConsoleColor.Cyan);
    MarkupConsole._colors.Add("#", ConsoleColor.Cyan);

    MarkupConsole._colors.Add(".", ConsoleColor.White);
  }

  private static void ProcessString(string value)
  {
    string item = value;

    for (int i = 0; i < item.Length; i++)
    {
      char c = item[i];

      switch (c)
      {
        // A second opening brace while a tag is open writes a literal brace and closes the tag, so
        // two opening braces print one.
        case '{':
          if (MarkupConsole._noNewLine)
          {
            MarkupConsole._printBuffer.Append(c);
            MarkupConsole._noNewLine = false;
          }
          else
          {
            // Flushing here, before the tag changes any colour, keeps the earlier text in the old
            // colours.
            MarkupConsole.WriteBuffer();
            MarkupConsole._buffer.Length = 0;
            MarkupConsole._noNewLine = true;
          }
          break;
        case '}':
          if (!MarkupConsole._noNewLine)
          {
            MarkupConsole._printBuffer.Append(c);
          }
          else
          {
            // The flag is cleared before processing so that ProcessThemedCharacter also tries
            // colour-table names, which it skips while a tag is open.
            MarkupConsole._noNewLine = false;
            MarkupConsole.ProcessThemedCharacter();
          }
          break;
        case ' ':
          if (!MarkupConsole._noNewLine)
          {
            MarkupConsole._printBuffer.Append(c);
          }
          else if (!MarkupConsole.ProcessThemedCharacter())
          {
            MarkupConsole._buffer.Append(c);
          }
          break;
        default:
          if (MarkupConsole._noNewLine)
          {
            MarkupConsole._buffer.Append(c);
          }
          else
          {
            MarkupConsole._printBuffer.Append(c);
          }
          break;
      }
    }
  }

  private static bool ProcessThemedBlock()
  {
    bool isValue = true;
    string blockValue = MarkupConsole._buffer.ToString();

    if (MarkupConsole._colors.TryGetValue(blockValue, out var blockColor))
    {
      PushForeground(blockColor);
    }
    else
    {
      // A range names a foreground and a background. The second key starts four characters after
      // the dots begin, so one character after the dots is skipped. For example, "@... ." gives
      // foreground Cyan and background White.
      int rangeIndex = blockValue.IndexOf("...", StringComparison.Ordinal);

      if (rangeIndex != -1)
      {
        string key = blockValue.Substring(0, rangeIndex);
        string key2 = blockValue.Substring(rangeIndex + 4);

        if (MarkupConsole._colors.TryGetValue(key, out blockColor) && MarkupConsole._colors.TryGetValue(key2, out var tempColor))
        {
          PushForeground(blockColor);
          PushBackground(tempColor);
        }
        else
        {
          isValue = false;
        }
      }
      else
      {
        isValue = false;
      }
    }

    return isValue;
  }

  /// <summary>
  /// Returns true, and clears the tag buffer, when the buffer is empty or holds a recognised code.
  /// If the code is not recognised, the text stays in the buffer and nothing is printed for it.
  /// </summary>
  private static bool ProcessThemedCharacter()
  {
    string value = MarkupConsole._buffer.ToString();

    bool isValue = true;
    if (string.IsNullOrEmpty(value))
    {
      return isValue;
    }

    if (value == "<T>")
    {
      _printBuffer.Append('\t');
    }
    else if (value == "<N>")
    {
      _printBuffer.Append('\n');
    }
    else if (value.Length > 2 && value.StartsWith("<x") && int.TryParse(value.Substring(2), NumberStyles.HexNumber, null, out var codepoint))
    {
      _printBuffer.Append(char.ConvertFromUtf32(codepoint));
    }
    else if (value == "!b")
    {
      PopForegroundColor();
    }
    else if (value == "!!b")
    {
      PopForegroundColor();
      PopBackgroundColor();
    }
    else if (value.Length == 2
             && int.TryParse(value[0].ToString(), NumberStyles.HexNumber, null, out var backgroundColor)
             && int.TryParse(value[1].ToString(), NumberStyles.HexNumber, null, out var foregroundColor))
    {
      PushForeground((ConsoleColor)foregroundColor);
      PushBackground((ConsoleColor)backgroundColor);
    }
    else if (_noNewLine || !MarkupConsole.ProcessThemedBlock())
    {
      isValue = false;
    }

    if (isValue)
    {
      MarkupConsole._buffer.Clear();
    }

    return isValue;
  }

  private static void PushBackground(ConsoleColor color)
  {
    MarkupConsole._backgrounds.Push(Console.BackgroundColor);
    Console.BackgroundColor = color;
  }

  private static void PushForeground(ConsoleColor color)
  {
    MarkupConsole._foregrounds.Push(Console.ForegroundColor);
    Console.ForegroundColor = color;
  }

  /// <summary>
  /// A pop with an empty stack does nothing, so extra pop tags leave the colour unchanged.
  /// </summary>
  private static void PopBackgroundColor()
  {
    if (MarkupConsole._backgrounds.Count != 0)
    {
      Console.BackgroundColor = MarkupConsole._backgrounds.Pop();
    }
  }

  private static void PopForegroundColor()
  {
    if (MarkupConsole._foregrounds.Count != 0)
    {
      Console.ForegroundColor = MarkupConsole._foregrounds.Pop();
    }
  }

  private static void WriteBuffer()
  {
    if (MarkupConsole._printBuffer.Length > 0)
    {
      Console.Write(MarkupConsole._printBuffer.ToString());
      MarkupConsole._printBuffer.Length = 0;
    }
  }

  #endregion Methods
}
