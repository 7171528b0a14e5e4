using System;
using System.IO;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Provides a URI parser which enumerates a URI list format.
  /// </summary>
  /// <remarks>URI lists have no official specification, but this class complies as best as possible with what information there is.</remarks>
  public class UriListParser
  {
    #region Fields

    private readonly SyntaxErrorCollection _errors;

    private readonly UriCollection _items;
    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UriListParser"/> class.
    /// </summary>
    public UriListParser()
    {
      _items = new UriCollection();
      _errors = new SyntaxErrorCollection();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Lines that were not comments or blank but could not be read as absolute URIs.
    /// </summary>
    public SyntaxErrorCollection Errors => _errors;

    /// <summary>
    /// Gets a collection of the URIs that were parsed.
    /// </summary>
    public UriCollection Items => _items;

    #endregion

    #region Public Methods

    /// <summary>
    /// Parses the URI list file at the specified path.
    /// </summary>
    /// <param name="fileName">Name of the file to parse.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="fileName" /> parameter is <c>null</c>.</exception>
    /// <exception cref="FileNotFoundException">The specified file was not found.</exception>
    public void Parse(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        this.Parse(stream);
      }
    }

    /// <summary>
    /// Parses the URI list from the specified stream.
    /// </summary>
    /// <param name="stream">The stream containing the URI list.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="stream" /> parameter is <c>null</c>.</exception>
    public void Parse(Stream stream)
    {
      // Disposing the StreamReader also closes the stream that was passed in.
      using (TextReader reader = new StreamReader(stream))
      {
        this.Parse(reader);
      }
    }

    /// <summary>
    /// Parses the URI list from the specified text reader.
    /// </summary>
    /// <param name="reader">The text reader containing the URI list.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="reader" /> parameter is <c>null</c>.</exception>
    public void Parse(TextReader reader)
    {
      string line;
      int lineNumber;

      // Each parse replaces the results of the previous one rather than adding to them.
      _errors.Clear();
      _items.Clear();

      lineNumber = 0;

      while ((line = reader.ReadLine()) != null)
      {
        // Numbering starts at 1 and counts every line, skipped ones included, so reported numbers
        // match the source.
        lineNumber++;

        // Blank lines and lines whose first non-whitespace character is '#' or ';' are skipped.
        if (this.IsLineBreakOrInvalid(line))
        {
          continue;
        }

        string trimmedLine;

        trimmedLine = line.Trim();

        // Only absolute URIs are accepted. A relative path such as "page.html" becomes an error
        // instead.
        if (Uri.TryCreate(trimmedLine, UriKind.Absolute, out Uri uri))
        {
          _items.Add(uri);
        }
        else
        {
          // The message quotes the trimmed line, not the raw one.
          _errors.Add(lineNumber, string.Format(Resources.UriListParser_Parse_NotValidUri, trimmedLine));
        }
      }
    }

    /// <summary>
    /// Parses the URI list form the specified string.
    /// </summary>
    /// <param name="text">The text to parse.</param>
    /// <exception cref="ArgumentNullException">The <paramref name="text" /> parameter is <c>null</c>.</exception>
    public void ParseText(string text)
    {
      // Null or whitespace-only text clears both collections, as a parse of an empty list would.
      if (!string.IsNullOrWhiteSpace(text))
      {
        using (TextReader reader = new StringReader(text))
        {
          this.Parse(reader);
        }
      }
      else
      {
        _items.Clear();
        _errors.Clear();
      }
    }

    #endregion

    #region Private Methods

    private bool IsLineBreakOrInvalid(string value)
    {
      char c;

      if (value == null)
      {
        return true;
      }

      for (int i = 0; i < value.Length; i++)
      {
        c = value[i];

        // Only the first non-whitespace character is tested, so a '#' later in a line, such as a
        // fragment, is kept.
        if (!char.IsWhiteSpace(c))
        {
          return Array.IndexOf(_commentChars, c) != -1;
        }
      }

      // A line made only of whitespace is treated as blank.
      return true;
    }

    #endregion

    #region Fields

    private static readonly char[] _commentChars = { '#', ';' };

    #endregion
  }
}
