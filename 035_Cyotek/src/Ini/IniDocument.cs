/*
 * Reads an INI file line by line into a tree of tokens and writes the tree back through the
 * inherited Write. Top-level lines and section headers sit in the document's ChildTokens, and each
 * section's following lines sit in that section's ChildTokens. Sections are found, added and
 * removed by name through the collection's case-insensitive TryGetValue. Load rebuilds the whole
 * tree on each call.
 */
using System;
using System.IO;
using System.Text;

namespace Cyotek.Ini
{
  /// <summary>
  /// An INI file as a list of tokens, so comments and blank lines survive a load and save.
  /// Lines before the first section belong to the document itself.
  /// </summary>
  public class IniDocument : IniToken
  {
    #region Static Fields

    /// <summary>
    /// Only the first non-blank character is tested, so "a=1 ;note" is read as a value whose text
    /// keeps ";note".
    /// </summary>
    public static readonly char[] DefaultCommentCharacters = { ';', '#' };

    #endregion

    #region Constructors

    public IniDocument()
    {
      this.ChildTokens = new IniTokenCollection();
    }

    #endregion

    #region Properties

    public override IniTokenType Type
    {
      get { return IniTokenType.Document; }
    }

    #endregion

    #region Methods

    public override IniToken Clone()
    {
      IniDocument result;

      result = new IniDocument();
      // Children are cloned one by one through their own Clone rather than added as the same
      // instances.
      foreach (IniToken token in this.ChildTokens)
      {
        result.ChildTokens.Add(token.Clone());
      }

      return result;
    }

    /// <summary>
    /// Returns the section of that name, adding it at the end when missing.
    /// </summary>
    public IniToken CreateSection(string name)
    {
      IniToken section;

      section = this.GetSection(name);
      if (section == null)
      {
        section = new IniSectionToken(name);
        // A new section is added after every existing token, so it is written at the end of the
        // file.
        this.ChildTokens.Add(section);
      }

      return section;
    }

    public void DeleteSection(string name)
    {
      IniToken section;

      section = this.GetSection(name);
      if (section != null)
      {
        this.ChildTokens.Remove(section);
      }
    }

    public IniToken GetSection(string name)
    {
      IniToken token;

      return this.ChildTokens.TryGetValue(name, out token) && token.Type == IniTokenType.Section ? token : null;
    }

    public void Load(string fileName)
    {
      using (TextReader reader = new StreamReader(fileName, Encoding.UTF8, true))
      {
        this.Load(reader);
      }
    }

    public void Load(TextReader reader)
    {
      IniTokenCollection target;
      string line;

      // Clearing first makes a second Load replace the tree instead of appending to it.
      this.ChildTokens.Clear();
      target = this.ChildTokens;

      while ((line = reader.ReadLine()) != null)
      {
        string trimmed;
        int equals;

        trimmed = line.Trim();
        // Measured on the untrimmed line, since the key and the value are cut from it; a line that
        // starts with '=' gives 0, fails the test below and becomes a raw token.
        equals = line.IndexOf('=');

        if (trimmed.Length == 0)
        {
          // Keeps the original line, spaces included, so the layout is written back as it was
          // read.
          target.Add(new IniWhitespaceToken(line));
        }
        else if (trimmed.IndexOfAny(DefaultCommentCharacters) == 0)
        {
          target.Add(new IniCommentToken(trimmed));
        }
        else if (trimmed[0] == '[' && trimmed[trimmed.Length - 1] == ']')
        {
          IniSectionToken section;

          // "[ Main ]" gives the name "Main". The section is added to the document and not to
          // target, so sections never nest, and later lines go into it until the next header.
          section = new IniSectionToken(trimmed.Substring(1, trimmed.Length - 2).Trim());
          this.ChildTokens.Add(section);
          target = section.ChildTokens;
        }
        else if (equals > 0)
        {
          // Example: "  Width = 10 " gives the key "Width" and the text "10" after
          // FromEscapedLiteral.
          target.Add(new IniValueToken(line.Substring(0, equals).Trim(), StringExtensions.FromEscapedLiteral(line.Substring(equals + 1).Trim())));
        }
        else
        {
          // Lines that match no other rule are kept as they were so they can be written back.
          target.Add(new IniRawToken(line));
        }
      }

    }

    public void Save(string fileName)
    {
      // Passing false overwrites the file; UTF8Encoding(false) writes no byte order mark, while
      // Load(fileName) detects one if present.
      using (TextWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
      {
        this.Write(writer);
      }
    }

    #endregion
  }
}
