/*
 * Provides the HTML parser and a text normalizer for extracted content.
 */
using System.Text;
using System.Web;
using Cyotek.Web.Crawler.Dom;
using Cyotek.Web.Crawler.HtmlParsers;

namespace Cyotek.Web.Crawler
{
  public static class HtmlParser
  {
    #region Constants

    private static readonly char[] Characters = { '\r', '\n', '&', ' ' };

    #endregion

    #region Methods

    /// <summary>
    /// Returns a new AgilityHtmlParser on each call; no instance is shared.
    /// </summary>
    public static IHtmlParser GetParser()
    {
      return new AgilityHtmlParser();
    }

    /// <summary>
    /// Null or empty input, and text that has no CR, LF, '&amp;' or space, are returned unchanged.
    /// Otherwise each run of spaces, CRs and LFs becomes one space; leading ones are dropped, and
    /// one trailing space is removed. Tabs and other control characters are kept. Example: "  a\r\n
    /// b &amp;amp; c " becomes "a b &amp;amp; c", and is decoded to "a b &amp; c".
    /// </summary>
    public static string Sanitize(string content)
    {
      string result;

      if (!string.IsNullOrEmpty(content))
      {
        int idx;

        idx = content.IndexOfAny(Characters);

        if (idx != -1)
        {
          StringBuilder text;
          bool interesting;

          text = new StringBuilder(content.Length);
          interesting = false;

          for (int i = 0; i < content.Length; i++)
          {
            char c = content[i];

            if (c > 32)
            {
              text.Append(c);

              // HTML decoding runs only if some '&' is followed by a non-whitespace character, so
              // plain text avoids the decode.
              if (c == '&' && i < content.Length - 1 && !char.IsWhiteSpace(content[i + 1]))
              {
                interesting = true;
              }
            }
            else if (c != 32 && c != 10 && c != 13)
            {
              text.Append(c);
            }
            else
            {
              int end;

              end = text.Length;

              // A space is appended only after non-space text, which drops leading whitespace and
              // collapses runs.
              if (end > 0 && text[end - 1] != 32)
              {
                text.Append(' ');
              }
            }
          }

          int textLength;

          textLength = text.Length;

          if (textLength > 0 && text[textLength - 1] == ' ')
          {
            text.Length--;
          }

          // textLength is read before the trailing space is removed, but text is never a lone
          // space, so a positive count still means non-empty output.
          result = textLength > 0 ? (interesting ? HttpUtility.HtmlDecode(text.ToString()) : text.ToString()) : string.Empty;
        }
        else
        {
          result = content;
        }
      }
      else
      {
        result = content;
      }

      return result;
    }

    #endregion
  }
}
