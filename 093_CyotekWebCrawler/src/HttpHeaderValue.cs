/*
 * Holds one HTTP header entry as a name plus an optional quality value, read from and written back
 * to the form name;q=value. Parse splits the text at the first semicolon and takes the value from
 * the characters after the two that follow it. TryParse wraps Parse and reports any failure as
 * false. Equality compares both name and value, case-sensitively.
 */
using System;
using System.Linq;

namespace Cyotek.Web.Crawler
{
  public sealed class HttpHeaderValue : IEquatable<HttpHeaderValue>
  {
    #region Fields

    private string _value;

    private string _name;

    #endregion

    #region Constructors

    public HttpHeaderValue() { }

    public HttpHeaderValue(string name, string value)
      : this()
    {
      _name = name;
      _value = value;
    }

    #endregion

    #region Properties

    public string Value
    {
      get { return _value; }
      set { _value = value; }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; }
    }

    #endregion

    #region Methods

    public static HttpHeaderValue Parse(string s)
    {
      if (string.IsNullOrEmpty(s))
      {
        throw new ArgumentNullException(nameof(s));
      }

      // A comma anywhere in the text is rejected, so each call parses a single entry.
      if (s.Contains(','))
      {
        throw new FormatException("Multiple headers cannot be specified using the ';' parameter");
      }

      int indexOf = s.IndexOf(';');
      string name;
      string value;

      if (indexOf == -1)
      {
        // Without a semicolon the whole text is the name, as in "gzip", and Value stays null.
        name = s;
        value = null;
      }
      else
      {
        string remainder = s.Substring(indexOf + 1);

        // Example: "text/html;q=0.8" has the remainder "q=0.8", whose first character is q. This
        // gives the name "text/html" and the value "0.8". A remainder shorter than three
        // characters, such as "q=", is refused.
        if (remainder.Length >= 3 && (remainder[0] == 'q' || remainder[1] == '='))
        {
          name = s.Substring(0, indexOf);
          value = remainder.Substring(2);
        }
        else
        {
          throw new FormatException("Unknown or unsupported value appended to header");
        }
      }

      return new HttpHeaderValue(name, value);
    }

    public static bool TryParse(string s, out HttpHeaderValue value)
    {
      bool result;

      if (string.IsNullOrEmpty(s))
      {
        value = null;
        result = false;
      }
      else
      {
        try
        {
          value = Parse(s);
          result = true;
        }
        catch
        {
          result = false;
          value = null;
        }
      }

      return result;
    }

    public override bool Equals(object obj)
    {
      HttpHeaderValue other = obj as HttpHeaderValue;

      return other != null && Equals(other);
    }

    public bool Equals(HttpHeaderValue other)
    {
      if (other == null)
      {
        return false;
      }

      // The static string.Equals compares ordinally, so names that differ only in case are not
      // equal.
      return ReferenceEquals(this, other) || string.Equals(_name, other._name) && string.Equals(_value, other._value);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int result = _name?.GetHashCode() ?? 0;

        result = result * 397 ^ _value?.GetHashCode() ?? 0;

        return result;
      }
    }

    public override string ToString()
    {
      string result;

      // A null or empty value prints the name alone; otherwise the q= form is rebuilt, so
      // "text/html;q=0.8" passes through Parse and back unchanged.
      if (string.IsNullOrEmpty(_value))
      {
        result = _name;
      }
      else
      {
        result = _name + ";q=" + _value;
      }

      return result;
    }

    #endregion
  }
}
