/*
 * A token for a blank or whitespace-only line; it has no name and writes its text back as a line
 * of its own.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace Cyotek.Ini
{
  public class IniWhitespaceToken : IniToken
  {
    #region Fields

    private string _value;

    #endregion

    #region Constructors

    public IniWhitespaceToken()
      : this(string.Empty)
    {
    }

    public IniWhitespaceToken(string value)
    {
      this.Value = value;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override string Name
    {
      get { return base.Name; }
      // A whitespace token has no name, so any assignment throws NotSupportedException.
      set { throw new NotSupportedException(); }
    }

    public override IniTokenType Type => IniTokenType.Whitespace;

    public override string Value
    {
      get { return _value; }
      set
      {
        // Null, empty and whitespace-only strings are accepted; any text with a visible character
        // throws ArgumentException.
        if (!string.IsNullOrEmpty(value) && !string.IsNullOrWhiteSpace(value))
        {
          throw new ArgumentException(null, nameof(value));
        }

        _value = value;
      }
    }

    #endregion

    #region Methods

    public override IniToken Clone()
    {
      return new IniWhitespaceToken(this.Value);
    }

    /// <summary>
    /// Returns Value, so Write emits the stored whitespace followed by a line break.
    /// </summary>
    public override string ToString()
    {
      return this.Value;
    }

    public override void Write(TextWriter writer)
    {
      writer.WriteLine(this.ToString());

      base.Write(writer);
    }

    #endregion
  }
}
