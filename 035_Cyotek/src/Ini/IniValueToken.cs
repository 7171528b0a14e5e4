/*
 * A name and value pair token that writes itself as a single "name=value" line.
 */
using System.IO;

namespace Cyotek.Ini
{
  public class IniValueToken : IniToken
  {
    #region Constructors

    public IniValueToken()
    {
    }

    public IniValueToken(string name, string value)
      : this()
    {
      this.Name = name;
      this.Value = value;
    }

    #endregion

    #region Properties

    public override IniTokenType Type => IniTokenType.Value;

    #endregion

    #region Methods

    public override IniToken Clone()
    {
      return new IniValueToken(this.Name, this.Value);
    }

    public override void Write(TextWriter writer)
    {
      // Only the value is escaped, through ToEscapedLiteral; the name is written as it is, and the
      // base Write runs after the line.
      writer.WriteLine(this.Name + "=" + StringExtensions.ToEscapedLiteral(this.Value));

      base.Write(writer);
    }

    #endregion
  }
}
