/*
 * Represents one comment line in an INI document. It has no settable name, and when written it
 * adds the first default comment character and a space unless the text already starts with a
 * comment character.
 */
using System.ComponentModel;
using System.IO;

namespace Cyotek.Ini
{
  public class IniCommentToken : IniToken
  {
    #region Constructors

    public IniCommentToken()
      : this(null)
    {
    }

    public IniCommentToken(string value)
    {
      this.Value = value;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Name
    {
      get
      {
        return base.Name;
      }
      set
      {
        throw new System.NotSupportedException();
      }
    }

    public override IniTokenType Type
    {
      get
      {
        return IniTokenType.Comment;
      }
    }

    #endregion

    #region Methods

    public override IniToken Clone()
    {
      return new IniCommentToken(this.Value);
    }

    public override void Write(TextWriter writer)
    {
      // For example, the value "note" is written as the first default comment character, a space,
      // then "note", while a value that already starts with a comment character is written as it
      // is.
      if (!this.Value.StartsWithAny(IniDocument.DefaultCommentCharacters))
      {
        writer.Write(IniDocument.DefaultCommentCharacters[0]);
        writer.Write(' ');
      }

      writer.WriteLine(this.Value);
      base.Write(writer);
    }

    #endregion
  }
}
