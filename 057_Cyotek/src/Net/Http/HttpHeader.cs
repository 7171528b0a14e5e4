/*
 * Holds one header name and value pair, both interned so repeated names share a single string
 * instance; only subclasses can change them, through the protected setters.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Cyotek.Net.Http
{
  public class HttpHeader
  {
    #region Fields

    private string _name;

    private string _value;

    #endregion

    #region Constructors

    public HttpHeader(string name, string value) : this()
    {
      // An empty name also raises ArgumentNullException rather than ArgumentException; a null
      // value is allowed and kept as null.
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      this.Name = string.Intern(name);
      this.Value = value != null ? string.Intern(value) : null;
    }

    public HttpHeader(HttpHeader header) : this(header.Name, header.Value)
    {
    }

    protected HttpHeader()
    {
    }

    #endregion

    #region Properties

    public string Name
    {
      get
      {
        return this._name;
      }
      protected set
      {
        this._name = value;
      }
    }

    public string Value
    {
      get
      {
        return this._value;
      }
      protected set
      {
        this._value = value;
      }
    }

    #endregion

    #region Methods

    public HttpHeader Clone()
    {
      return new HttpHeader(this);
    }

    public override string ToString()
    {
      // A null Value yields the name and colon with nothing after them.
      return this.Name + ": " + this.Value;
    }

    #endregion
  }
}
