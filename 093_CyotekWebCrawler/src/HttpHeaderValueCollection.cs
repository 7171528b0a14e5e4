/*
 * Keeps an ordered list of name/value header parameters, parses them from a comma-separated string
 * and writes them back the same way. Parse walks the string once with a small state machine. It
 * cuts names at '=' and values at ',' or at a closing quote, and adds each pair through Add. Name
 * lookups scan the list in order with a case-sensitive comparison and stop at the first match.
 * Equality and the hash code both depend on item order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler
{
  public class HttpHeaderValueCollection : Collection<HttpHeaderValue>, IEquatable<HttpHeaderValueCollection>
  {
    #region Enumerations

    /// <summary>
    /// Start skips leading whitespace, Name runs up to '=', Value runs up to ',', and QuotedValue
    /// runs up to the closing quote.
    /// </summary>
    private enum ParseState
    {
      Start,
      Name,
      Value,
      QuotedValue
    }

    #endregion

    #region Properties

    /// <summary>
    /// Throws KeyNotFoundException instead of returning null when no item has the name.
    /// </summary>
    public HttpHeaderValue this[string name]
    {
      get
      {
        HttpHeaderValue value;

        if (!this.TryGetValue(name, out value))
        {
          throw new KeyNotFoundException(string.Format(Resources.Exceptions_KeyNotFound, name));
        }

        return value;
      }
    }

    #endregion

    #region Methods

    public static HttpHeaderValueCollection Parse(string s)
    {
      if (string.IsNullOrEmpty(s)) throw new ArgumentNullException(nameof(s));

      HttpHeaderValueCollection result;
      int start;

      result = new HttpHeaderValueCollection();
      ParseState state = ParseState.Start;
      start = 0;
      string name = null;

      int length = s.Length;
      int i = 0;

      // The loop runs one step past the end and reads a ',' there, so a final unquoted value is
      // still flushed: "a=1" adds ("a","1") only on that extra step.
      while (i <= length)
      {

        char c = i >= length ? ',' : s[i];

        // For a=1,b="x", the '=' at 1 gives name "a" and the ',' at 3 takes "1". The '=' at 5
        // gives "b" and sees a quote, and the quote at 8 takes "x". A token with no '=', or a
        // quoted value with no closing quote, is never added.
        if (state == ParseState.QuotedValue && c == '"' || state == ParseState.Value && c == ',')
        {
          int end = i;
          string value;

          if (state == ParseState.QuotedValue)
          {
            value = s.Substring(start + 1, end - (start + 1));
            // Steps over the separator after the closing quote so start lands on the next name
            // instead of the comma.
            i++;
          }
          else
          {
            value = s.Substring(start, end - start);
          }

          start = i + 1;
          result.Add(name, value);

          state = ParseState.Name;
          name = null;
        }
        else if (state == ParseState.Name && c == '=')
        {
          int end = i;

          name = s.Substring(start, end - start);
          start = i + 1;

          // Reads past '=', so an '=' as the last character throws, which TryParse turns into
          // false.
          bool doQuotes = s[i + 1] == '"';

          state = doQuotes ? ParseState.QuotedValue : ParseState.Value;

          if (doQuotes)
          {
            // Skips the opening quote, while start still points at it, hence the start + 1 cut.
            i++;
          }
        }
        else if (state == ParseState.Start && !char.IsWhiteSpace(c))
        {
          start = i;
          state = ParseState.Name;
        }

        i++;
      }

      return result;
    }

    public static bool TryParse(string s, out HttpHeaderValueCollection value)
    {
      bool result;

      // Empty input returns false here rather than the ArgumentNullException Parse throws.
      if (string.IsNullOrEmpty(s))
      {
        value = null;
        result=  false;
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
    #endregion

    #region Add Methods

    public HttpHeaderValue Add(string name)
    {
      return this.Add(name, null);
    }

    /// <summary>
    /// Appends without checking names, so duplicates are kept and lookups find the first.
    /// </summary>
    public HttpHeaderValue Add(string name, string value)
    {
      HttpHeaderValue instance;

      instance = new HttpHeaderValue(name, value);
      this.Add(instance);

      return instance;
    }

    #endregion

    #region IEquatable<HttpHeaderValueCollection> Interface

    /// <summary>
    /// Items are compared by position, so the same pairs in another order are unequal.
    /// </summary>
    public bool Equals(HttpHeaderValueCollection other)
    {
      bool result;
      if (this == other)
      {
        result = true;
      }
      else if (other == null)
      {
        result = false;
      }
      else if (this.Count != other.Count)
      {
        result = false;
      }
      else
      {
        result = true;
        for (int i = 0; i < other.Count; i++)
        {
          if (!this[i].Equals(other[i]))
          {
            result = false;
            break;
          }
        }
      }
      return result;
    }

    #endregion

    #region ICollection<T> Members

    public bool Contains(string name)
    {
      IList<HttpHeaderValue> items = this.Items;
      bool found = false;

      for (int i = 0; i < items.Count; i++)
      {
        if (string.Equals(items[i].Name, name))
        {
          found = true;

          break;
        }
      }

      return found;
    }

    public int IndexOf(string name)
    {
      IList<HttpHeaderValue> items = this.Items;
      int result = -1;

      for (int i = 0; i < items.Count; i++)
      {
        if (string.Equals(items[i].Name, name))
        {
          result = i;

          break;
        }
      }

      return result;
    }
    #endregion

    #region Object Overrides

    public override bool Equals(object obj)
    {
      return this.Equals(obj as HttpHeaderValueCollection);
    }

    /// <summary>
    /// Seeds with Count and folds items in order, matching the order-sensitive Equals.
    /// </summary>
    public override int GetHashCode()
    {
      int result;

      result = this.Count;

      for (int i = 0; i < this.Count; i++)
      {
        result = (result * 397) ^ this[i].GetHashCode();
      }

      return result;
    }

    /// <summary>
    /// Joins items with ',' and no spaces; an empty collection gives an empty string.
    /// </summary>
    public override string ToString()
    {
      int count;

      count = this.Count;

      if (count > 0)
      {
        // The builder comes from a shared cache and goes back in ToStringAndRelease.
        StringBuilder builder = Cyotek.StringBuilderCache.Acquire();

        for (int i = 0; i < this.Count; i++)
        {
          if (i > 0)
          {
            builder.Append(',');
          }

          builder.Append(this[i].ToString());
        }

        return Cyotek.StringBuilderCache.ToStringAndRelease(builder);
      }

      return string.Empty;
    }
    #endregion

    public bool TryGetValue(string name, out HttpHeaderValue value)
    {
      IList<HttpHeaderValue> items = this.Items;
      bool found = false;
      value = null;

      for (int i = 0; i < items.Count; i++)
      {
        if (string.Equals(items[i].Name, name))
        {
          value = items[i];
          found = true;
          break;
        }
      }

      return found;
    }
  }
}
