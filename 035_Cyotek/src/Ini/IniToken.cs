/*
 * Base for the INI token types: a name, a value and an optional child collection, written out by
 * Write recursing into the children. ToString renders a token through Write into a pooled
 * StringBuilder and trims trailing line breaks, so InnerText shows the same text a file would get.
 */
using System;
using System.IO;
using System.Text;

namespace Cyotek.Ini
{
  public abstract class IniToken : ICloneable
  {
    #region Fields

    /// <summary>
    /// Stays null unless a subclass assigns it, as the section token does; Write skips a null
    /// collection.
    /// </summary>
    private IniTokenCollection _childTokens;

    private string _name;

    private string _value;

    #endregion

    #region Constructors

    protected IniToken()
    {
    }

    #endregion

    #region Properties

    public abstract IniTokenType Type { get; }

    #endregion

    #region Methods

    public abstract IniToken Clone();

    #endregion

    #region Properties

    public virtual IniTokenCollection ChildTokens
    {
      get
      {
        return this._childTokens;
      }
      protected set
      {
        this._childTokens = value;
      }
    }

    public string InnerText
    {
      get
      {
        return this.ToString();
      }
    }

    public virtual string Name
    {
      get
      {
        return this._name;
      }
      set
      {
        this._name = value;
      }
    }

    public virtual string Value
    {
      get
      {
        return this._value;
      }
      set
      {
        this._value = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Rendering through Write keeps this text in step with what is written to a file, minus the
    /// final line breaks.
    /// </summary>
    public override string ToString()
    {
      StringBuilder result;

      result = StringBuilderCache.Acquire(16);
      using (StringWriter writer = new StringWriter(result))
      {
        this.Write(writer);
      }
      result.RemoveTrailingLinebreaks();

      return StringBuilderCache.ToStringAndRelease(result);
    }

    /// <summary>
    /// Writes only the children; subclasses write their own line first and then call this.
    /// </summary>
    public virtual void Write(TextWriter writer)
    {
      if (this.ChildTokens != null)
      {
        foreach (IniToken token in this.ChildTokens)
        {
          token.Write(writer);
        }
      }
    }

    #endregion

    #region ICloneable Interface

    /// <summary>
    /// The explicit ICloneable form returns the typed Clone, so both give the same copy.
    /// </summary>
    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion
  }
}
