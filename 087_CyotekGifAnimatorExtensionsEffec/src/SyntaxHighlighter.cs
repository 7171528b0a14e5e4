/*
 * Finds the spans a syntax colouriser needs (quoted strings and chars, comments, tags, numbers and
 * whole-word keywords) and colours them in a hidden RichTextBox whose content is read back as RTF.
 * The Find methods are pure scans that return start indices or Selection spans. They share only
 * the character tests IsALetter, IsANumber and IsAHexadecimal, which compare ASCII codes. The
 * formatting methods share the rtb field and must be called in order: SetTextToFormat loads the
 * text, HighlightText colours each span by those indices, and GetFormattedText returns the whole
 * result. Subclasses supply FormatLine and LineCommentStart.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  [SuppressMessage("ReSharper", "UseIndexedProperty")]
  internal abstract class SyntaxHighlighter
  {
    #region Fields

    /// <summary>
    /// Never shown; it serves only as a formatting engine, and its Font and ForeColor back the Font
    /// and NormalColor properties.
    /// </summary>
    protected RichTextBox rtb;

    #endregion

    #region Constructors

    protected SyntaxHighlighter()
    {
      this.rtb = new RichTextBox();
      this.rtb.AcceptsTab = true;
      this.rtb.WordWrap = false;
      this.rtb.Visible = false;
      this.rtb.HideSelection = true;
      this.rtb.DetectUrls = false;
      this.Font = new Font("Courier New", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.NormalColor = Color.Black;
    }

    #endregion


    #region Methods

    public abstract string FormatLine(string line);

    /// <summary>
    /// Pairs unescaped single-quote positions in order: first with second, third with fourth, and
    /// so on. Each span runs from the opening quote through the closing one; for example, in x='a';
    /// the quotes sit at 2 and 4, giving Selection(2, 3).
    /// </summary>
    public List<Selection> FindAllCharOccurences(string text)
    {
      List<Selection> result;
      List<int> starts;

      result = new List<Selection>();
      starts = this.FindAllNonEscapeOccurences("'", text);

      // An odd count means the last literal is unclosed. Adding text.Length as its closing index
      // lets that literal reach the end of the text.
      if ((starts.Count % 2 == 1) && (starts.Count != 0))
      {
        starts.Add(text.Length);
      }

      for (int i = 1; i < starts.Count; i += 2)
      {
        int start = starts[i - 1];
        int end = starts[i];

        result.Add(new Selection(start, end - start + 1));
      }

      return result;
    }

    /// <summary>
    /// Opens a span at the first commentStart found while none is open and closes it at the next
    /// commentEnd. Starts found inside an open comment are ignored, so comments do not nest.
    /// </summary>
    public List<Selection> FindAllComments(string text, string commentStart, string commentEnd)
    {
      List<Selection> result;
      int commentBegin;
      int commentLength;

      result = new List<Selection>();
      commentBegin = -1;
      commentLength = -1;

      for (int i = 0; i < text.Length; i++)
      {
        if (text.Substring(i).StartsWith(commentStart) && commentBegin == -1)
        {
          commentBegin = i;
        }
        if (text.Substring(i).StartsWith(commentEnd) && commentBegin != -1)
        {
          commentLength = i - commentBegin + 1;

          result.Add(new Selection(commentBegin, commentLength + commentEnd.Length));

          commentBegin = -1;
          commentLength = -1;
        }
      }

      if ((commentBegin != -1) && (commentLength == -1))
      {
        commentLength = text.Length - commentBegin;
        result.Add(new Selection(commentBegin, commentLength));
      }

      return result;
    }

    /// <summary>
    /// Returns indices where key stands as a whole word: the characters just before and after the
    /// match (suffixEndIndex and suffixIndex) must not be ASCII letters or digits. For example, key
    /// "int" in "int x; print" yields only 0, since the match at 9 follows 'r'.
    /// </summary>
    public List<int> FindAllExplicitOccurences(string key, string text)
    {
      List<int> result;
      int startindex;

      result = new List<int>();
      startindex = -1;

      while (true)
      {
        int suffixIndex;
        int suffixEndIndex;

        startindex = text.IndexOf(key, startindex + 1);

        if (startindex == -1)
        {
          break;
        }

        suffixIndex = startindex + key.Length;
        suffixEndIndex = startindex - 1;

        if ((suffixEndIndex >= 0) && (suffixIndex < text.Length))
        {
          if (!this.IsALetter(text[suffixIndex]) && !this.IsALetter(text[suffixEndIndex]) && !this.IsANumber(text[suffixEndIndex]) && !this.IsANumber(text[suffixIndex]))
          {
            result.Add(startindex);
          }
        }
        else if ((suffixEndIndex < 0) && (suffixIndex < text.Length))
        {
          // Match at index 0, so only the following character is tested.
          if (!this.IsALetter(text[suffixIndex]) && !this.IsANumber(text[suffixIndex]))
          {
            result.Add(startindex);
          }
        }
        else if ((suffixEndIndex >= 0) && (suffixIndex >= text.Length))
        {
          // Match ends at the end of the text, so only the preceding character is tested.
          if (!this.IsALetter(text[suffixEndIndex]) && !this.IsANumber(text[suffixEndIndex]))
          {
            result.Add(startindex);
          }
        }
        else
        {
          // The match covers the whole text and has no neighbour to test.
          result.Add(startindex);
        }
      }

      return result;
    }

    /// <summary>
    /// Returns each index of key whose preceding character is not a backslash. Because the test is
    /// prefixIndex &gt; 0, matches at index 0 or 1 are kept without checking the character before
    /// them.
    /// </summary>
    public List<int> FindAllNonEscapeOccurences(string key, string text)
    {
      List<int> result;
      int startindex;

      result = new List<int>();
      startindex = -1;

      while (true)
      {
        int prefixIndex;

        startindex = text.IndexOf(key, startindex + 1);

        if (startindex == -1)
        {
          break;
        }

        prefixIndex = startindex - 1;

        if (prefixIndex > 0)
        {
          if (text[prefixIndex] != '\\')
          {
            result.Add(startindex);
          }
        }
        else
        {
          result.Add(startindex);
        }
      }

      return result;
    }

    #region FindAllNumberOccurences

    /// <summary>
    /// Returns spans of numeric literals. A digit starts a literal only if the run of ASCII letters
    /// and digits containing it begins with a digit, so the 1 in x1 is skipped. For example, in a =
    /// 3.5f; the literal starts at 4 and the scan stops at ';' (index 8), giving Selection(4, 4).
    /// </summary>
    public List<Selection> FindAllNumberOccurences(string text)
    {
      if (text.Length == 0)
      {
        return new List<Selection>();
      }
      if (text.Length == 1)
      {
        if (this.IsANumber(text[0]))
        {
          return new List<Selection>
            {
              new Selection(0, 1)
            };
        }
        return new List<Selection>();
      }
      else
      {
        List<Selection> result;

        result = new List<Selection>();
        for (int i = 0; i < text.Length; i++)
        {
          char cur;
          char prev;
          int startindex;
          bool prevIsNumber;

          cur = text[i];
          prev = text[i];
          // Walks left from i - 1 while characters are ASCII letters or digits, leaving cur on the
          // first character of that run, or on text[i] when the character before i is not part of
          // the run.
          startindex = i - 1;
          prevIsNumber = false;

          while (true)
          {
            if (startindex < 0)
            {
              break;
            }

            prev = text[startindex];

            if (!this.IsANumber(prev) && !this.IsALetter(prev))
            {
              break;
            }

            cur = prev;
            startindex--;
          }

          if (this.IsANumber(cur))
          {
            prevIsNumber = true;
          }
          if ((this.IsANumber(text[i]) & prevIsNumber))
          {
            int args_Start;
            bool seenDecimal;
            bool seenExplitive;
            bool seenExponent;
            bool seenOperator;
            bool seenLetter;
            int j;

            args_Start = i;
            seenDecimal = false;
            seenExplitive = false;
            seenExponent = false;
            seenOperator = false;
            seenLetter = false;
            j = i;

            while (true)
            {
              j++;
              if (j >= text.Length)
              {
                break;
              }
              try
              {
                char c = text[j];

                if (c == '.')
                {
                  // text[j + 1] throws when '.' is the last character; the catch turns that into
                  // the end of the literal.
                  if (seenDecimal || seenExplitive || !this.IsANumber(text[j + 1]))
                  {
                    break;
                  }
                  seenDecimal = true;
                }

                if ((c == 'x') || (c == 'X'))
                {
                  if (seenExplitive)
                  {
                    break;
                  }

                  seenExplitive = true;
                }

                // Once x has been seen, e and E count as hex digits rather than exponent markers,
                // so 0x1e stays one literal.
                if (!seenExplitive)
                {
                  if ((c == 'e') || (c == 'E'))
                  {
                    if (seenExponent)
                    {
                      break;
                    }
                    seenExponent = true;
                  }
                }

                // A sign is allowed only once, and only after an exponent marker has been seen.
                if ((c == '-') || (c == '+'))
                {
                  if (seenOperator || !seenExponent)
                  {
                    break;
                  }
                  seenOperator = true;
                }

                if (!seenExplitive)
                {
                  if ((c == 'f') || (c == 'F') || (c == 'l') || (c == 'L') || (c == 'd') || (c == 'D') || (c == 'm') || (c == 'M'))
                  {
                    if (seenLetter)
                    {
                      break;
                    }
                    seenLetter = true;
                  }
                }

                if (!this.IsAHexadecimal(c) && (c != '.') && (c != 'x') && (c != 'X'))
                {
                  // A sign passes only when the character right before it is e or E, so 1e+5
                  // continues while 1e5+2 stops at '+'.
                  if (((c != '+') && (c != '-')) || ((text[j - 1] != 'e') && (text[j - 1] != 'E')))
                  {
                    break;
                  }
                }
              }
              catch
              {
                break;
              }
            }

            // j is the index of the first character not taken, so j - args_Start is the literal's
            // length; Math.Max keeps it at least 1.
            int args_Length = Math.Max(j - args_Start, 1);

            result.Add(new Selection(args_Start, args_Length));

            // Moves i past the literal so its inner digits are not scanned again; the loop's i++
            // then lands on j.
            i += args_Length - 1;
          }
        }
        return result;
      }
    }

    #endregion

    /// <summary>
    /// Plain substring search with no word or escape checks. Each search starts one past the last
    /// hit, so overlapping matches count: "aa" in "aaa" gives 0 and 1.
    /// </summary>
    public List<int> FindAllOccurences(string key, string text)
    {
      List<int> result;
      int start;

      result = new List<int>();
      start = -1;

      while (true)
      {
        start = text.IndexOf(key, start + 1);

        if (start == -1)
        {
          break;
        }

        result.Add(start);
      }

      return result;
    }

    /// <summary>
    /// Same pairing as FindAllCharOccurences, applied to unescaped double quotes.
    /// </summary>
    public List<Selection> FindAllStringOccurences(string text)
    {
      List<Selection> result;
      List<int> starts;

      result = new List<Selection>();
      starts = this.FindAllNonEscapeOccurences("\"", text);

      if ((starts.Count % 2 == 1) && (starts.Count != 0))
      {
        starts.Add(text.Length);
      }

      for (int i = 1; i < starts.Count; i += 2)
      {
        int start;
        int end;

        start = starts[i - 1];
        end = starts[i];

        result.Add(new Selection(start, end - start + 1));
      }

      return result;
    }

    /// <summary>
    /// Spans run from a '&lt;' to the next '&gt;'. A later '&lt;' before any '&gt;' restarts the
    /// span, so "&lt;a&lt;b&gt;" yields only Selection(2, 3), and a '&gt;' with no open '&lt;' is
    /// ignored.
    /// </summary>
    public List<Selection> FindAllTagOccurences(string text)
    {
      List<Selection> result;
      int tagbegin;
      int taglength;

      result = new List<Selection>();
      tagbegin = -1;
      taglength = -1;

      for (int i = 0; i < text.Length; i++)
      {
        if (text[i] == '<')
        {
          tagbegin = i;
        }

        if ((text[i] == '>') && (tagbegin != -1))
        {
          taglength = i - tagbegin + 1;

          result.Add(new Selection(tagbegin, taglength));
          tagbegin = -1;
          taglength = -1;
        }
      }
      // An unclosed tag runs to the end of the text.
      if ((tagbegin != -1) && (taglength == -1))
      {
        taglength = text.Length - tagbegin;
        result.Add(new Selection(tagbegin, taglength));
      }

      return result;
    }

    /// <summary>
    /// Selects everything and returns it as RTF, including the colours set by HighlightText.
    /// </summary>
    public string GetFormattedText()
    {
      this.rtb.SelectAll();
      return this.rtb.SelectedRtf;
    }

    /// <summary>
    /// Indices refer to the text loaded by SetTextToFormat; each call changes the current selection
    /// and leaves it in place.
    /// </summary>
    public void HighlightText(int start, int length, Color color)
    {
      this.rtb.SelectionStart = start;
      this.rtb.SelectionLength = length;
      this.rtb.SelectionColor = color;
    }

    /// <summary>
    /// Compares the character code, so only ASCII 0-9, a-f and A-F pass.
    /// </summary>
    public bool IsAHexadecimal(char ch)
    {
      int n1 = 49;
      int n9 = 57;
      int la = 97;
      int lf = 102;
      int ua = 65;
      int uf = 70;
      int x = ch;

      if ((x >= la && x <= lf) || (x >= ua && x <= uf) || (x >= n1 && x <= n9) || x == 48)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only ASCII a-z and A-Z pass; '_' and non-ASCII letters return false.
    /// </summary>
    public bool IsALetter(char ch)
    {
      int la = 97;
      int lz = 122;
      int ua = 65;
      int uz = 90;
      int x = ch;

      if ((x >= la && x <= lz) || (x >= ua && x <= uz))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Only ASCII '0' to '9' pass; other Unicode digits return false.
    /// </summary>
    public bool IsANumber(char ch)
    {
      const int N1 = 49;
      const int N9 = 57;
      int x = ch;

      if ((x >= N1 && x <= N9) || x == 48)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Replaces any earlier text, so indices later passed to HighlightText refer to this text
    /// alone.
    /// </summary>
    public void SetTextToFormat(string text)
    {
      this.rtb.Text = "";
      this.rtb.SelectAll();
      this.rtb.SelectedText = text;
    }

    #endregion

    #region  Properties

    public abstract string LineCommentStart
    {
      get;
    }

    /// <summary>
    /// Stored on the hidden box, so this is the font written into the RTF from GetFormattedText.
    /// </summary>
    public Font Font
    {
      get { return this.rtb.Font; }
      set { this.rtb.Font = value; }
    }

    /// <summary>
    /// Backed by the box's ForeColor, the colour of any text that HighlightText has not recoloured.
    /// </summary>
    public Color NormalColor
    {
      get { return this.rtb.ForeColor; }
      set { this.rtb.ForeColor = value; }
    }

    #endregion
  }
}
