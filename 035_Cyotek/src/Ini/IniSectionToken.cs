/*
 * Represents an INI section header that owns the tokens below it, and lets callers read and set
 * named values within it. New values are inserted before any trailing run of comments and
 * whitespace, so that run stays at the end of the section. Write emits "[name]", then the
 * children, then a blank line only when every child is a value token.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

namespace Cyotek.Ini
{
  public class IniSectionToken : IniToken
  {
    #region Constructors

    public IniSectionToken()
      : this(string.Empty)
    {
    }

    public IniSectionToken(string name)
    {
      this.Name = name;
      this.ChildTokens = new IniTokenCollection();
    }

    #endregion

    #region Properties

    public override IniTokenType Type
    {
      get
      {
        return IniTokenType.Section;
      }
    }

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Value
    {
      get
      {
        return base.Value;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Deep copy: each child is cloned, so editing the copy leaves this section unchanged.
    /// </summary>
    public override IniToken Clone()
    {
      IniSectionToken result;

      result = new IniSectionToken(this.Name);
      foreach (IniToken token in this.ChildTokens)
      {
        result.ChildTokens.Add(token.Clone());
      }

      return result;
    }

    public IEnumerable<string> GetNames()
    {
      foreach (IniToken token in this.ChildTokens)
      {
        if (token.Type == IniTokenType.Value)
          yield return token.Name;
      }
    }

    public string GetValue(string valueName)
    {
      return this.GetValue(valueName, string.Empty);
    }

    public string GetValue(string name, string defaultValue)
    {
      IniToken token;

      token = this.GetValueToken(name);
      return token != null ? token.Value : defaultValue;
    }

    /// <summary>
    /// Returns null when the name is absent, but throws InvalidDataException when the name belongs
    /// to a token that is not a value.
    /// </summary>
    public IniValueToken GetValueToken(string name)
    {
      IniToken result;

      this.ChildTokens.TryGetValue(name, out result);
      if (result != null && result.Type != IniTokenType.Value)
        throw new InvalidDataException(string.Format("'{0}' is not a value token.", name));

      return (IniValueToken)result;
    }

    /// <summary>
    /// Returns true when a value was added or changed, and false when the stored text already
    /// matched.
    /// </summary>
    public bool SetValue(string name, string value)
    {
      bool result;

      if (string.IsNullOrEmpty(name))
        throw new System.ArgumentNullException(nameof(name));

      IniTokenCollection collection;
      IniToken token;

      collection = this.ChildTokens;
      if (!collection.TryGetValue(name, out token))
      {
        int insertionPosition;

        insertionPosition = SetSectionValue_GetInsertionPosition(collection);
        if (insertionPosition != -1)
          collection.Insert(insertionPosition, new IniValueToken(name, value));
        else
          collection.Add(new IniValueToken(name, value));

        result = true;
      }
      else
      {
        if (token.Type != IniTokenType.Value)
          throw new InvalidDataException(string.Format("'{0}' is not a value token.", name));

        if (!string.Equals(token.Value, value))
        {
          token.Value = value;
          result = true;
        }
        else
          result = false;
      }

      return result;
    }

    /// <summary>
    /// Walks back from the end over whitespace and comment tokens and returns the index where that
    /// run starts. For [value a, value b, comment, whitespace] it returns 2, so a new value lands
    /// before the comment. It returns -1 when the collection is empty or ends with another kind of
    /// token, and 0 when every token is a comment or whitespace.
    /// </summary>
    private static int SetSectionValue_GetInsertionPosition(IniTokenCollection collection)
    {
      int result;

      result = -1;

      for (int i = collection.Count - 1; i >= 0; i--)
      {
        if (collection[i].Type != IniTokenType.Whitespace && collection[i].Type != IniTokenType.Comment)
          break; // this is our boundary

        result = i;
      }

      return result;
    }

    public override void Write(TextWriter writer)
    {
      writer.WriteLine("[" + this.Name + "]");
      base.Write(writer);

      // Also true for an empty section, which therefore gets a blank line after its header.
      if (this.SingleLineFormat())
        writer.WriteLine();
    }

    private bool SingleLineFormat()
    {
      bool result;

      result = true;
      foreach (IniToken token in this.ChildTokens)
      {
        if (token.Type != IniTokenType.Value)
        {
          result = false;
          break;
        }
      }

      return result;
    }

    #endregion
  }
}
