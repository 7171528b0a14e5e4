// Stand-in for the Cyotek.Web.Css style sheet reader, written from its callers (109 SpriterProjectBuilder):
// a style sheet is read into a list of tokens (rules, at-rules, comments and the text between them) that
// can be removed, inserted and written back out unchanged.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Cyotek.Web.Css
{
  public enum TokenType
  {
    Text,
    Comment,
    AtRule,
    Rule
  }

  public class Token
  {
    #region Constructors

    public Token(TokenType type, string text)
    {
      this.Type = type;
      this.Text = text;
    }

    #endregion

    #region Properties

    public string Text { get; }

    public TokenType Type { get; }

    #endregion
  }

  /// <summary>
  /// A rule; Names holds the class names its selector uses (without the dot).
  /// </summary>
  public class Selector : Token
  {
    #region Constructors

    public Selector(string selector, string text)
      : base(TokenType.Rule, text)
    {
      this.Names = Regex.Matches(selector, @"\.(-?[_a-zA-Z][_a-zA-Z0-9-]*)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
    }

    #endregion

    #region Properties

    public string[] Names { get; }

    #endregion
  }

  public class TokenCollection : List<Token>
  {
    #region Methods

    /// <summary>
    /// Removes the tokens, each with the white space that follows it.
    /// </summary>
    public void RemoveRange(IEnumerable<Token> tokens)
    {
      foreach (Token token in tokens.ToArray())
      {
        int index;

        index = this.IndexOf(token);

        if (index != -1)
        {
          this.RemoveAt(index);

          if (index < this.Count && this[index].Type == TokenType.Text)
          {
            this.RemoveAt(index);
          }
        }
      }
    }

    #endregion
  }

  public class CssDocument
  {
    #region Constructors

    public CssDocument(string css)
    {
      int position;

      this.Tokens = new TokenCollection();
      position = 0;

      while (position < css.Length)
      {
        int start;

        start = position;

        if (char.IsWhiteSpace(css[position]))
        {
          while (position < css.Length && char.IsWhiteSpace(css[position]))
          {
            position++;
          }

          this.Tokens.Add(new Token(TokenType.Text, css.Substring(start, position - start)));
        }
        else if (string.CompareOrdinal(css, position, "/*", 0, 2) == 0)
        {
          position = css.IndexOf("*/", position + 2, System.StringComparison.Ordinal);
          position = position == -1 ? css.Length : position + 2;

          this.Tokens.Add(new Token(TokenType.Comment, css.Substring(start, position - start)));
        }
        else
        {
          int open;
          string selector;

          open = css.IndexOfAny(new[] { '{', ';' }, position);
          position = open == -1 ? css.Length : css[open] == ';' ? open + 1 : SkipBlock(css, open);
          selector = css.Substring(start, (open == -1 ? css.Length : open) - start);

          this.Tokens.Add(selector.TrimStart().StartsWith("@") || open == -1 || css[open] == ';' ? new Token(TokenType.AtRule, css.Substring(start, position - start)) : new Selector(selector, css.Substring(start, position - start)));
        }
      }
    }

    #endregion

    #region Properties

    public TokenCollection Tokens { get; }

    #endregion

    #region Static Methods

    public static CssDocument CreateFromFile(string fileName)
    {
      return new CssDocument(File.ReadAllText(fileName));
    }

    private static int SkipBlock(string css, int open)
    {
      int depth;
      int position;

      depth = 0;

      for (position = open; position < css.Length; position++)
      {
        if (css[position] == '{')
        {
          depth++;
        }
        else if (css[position] == '}' && --depth == 0)
        {
          return position + 1;
        }
      }

      return position;
    }

    #endregion

    #region Methods

    public string GetCss()
    {
      StringBuilder builder;

      builder = new StringBuilder();

      for (int i = 0; i < this.Tokens.Count; i++)
      {
        builder.Append(this.Tokens[i].Text);

        // rules inserted next to each other get a line break between them
        if (this.Tokens[i].Type == TokenType.Rule && (i + 1 == this.Tokens.Count || this.Tokens[i + 1].Type != TokenType.Text))
        {
          builder.AppendLine();
        }
      }

      return builder.ToString();
    }

    #endregion
  }
}
