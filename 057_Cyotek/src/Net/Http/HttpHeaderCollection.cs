/*
 * Stores HTTP headers keyed by name, one header per name, with case-insensitive lookup, and can be
 * frozen so that the mutating members throw. Names can be given as strings or as HttpRequestHeader
 * and HttpResponseHeader values; the enum values are mapped through static tables of wire names
 * that are built once in the static constructor. LoadFrom fills the collection from a
 * WebHeaderCollection, passing each value through FixHeaderValue, and MakeReadOnly then locks it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Cyotek.Net.Http
{
  public class HttpHeaderCollection : ICollection<HttpHeader>
  {

    #region Fields

    /// <summary>
    /// Keys use InvariantCultureIgnoreCase, so "content-type" and "Content-Type" address the same
    /// entry for lookup, removal and duplicate checks.
    /// </summary>
    private readonly IDictionary<string, HttpHeader> _items;

    /// <summary>
    /// Once MakeReadOnly sets this, Add, Clear, Remove(string) and the indexer setters throw
    /// InvalidOperationException; Contains, TryGetValue and enumeration still work.
    /// </summary>
    private bool _readOnly;

    /// <summary>
    /// Entries follow the numeric order of HttpRequestHeader (CacheControl is 0, UserAgent is 40),
    /// so (int)name indexes straight into the array; moving a line would map an enum value to the
    /// wrong name.
    /// </summary>
    private static readonly string[] _requestHeaders =
      {
        HttpRequestHeader.CacheControl.ToString(),
        HttpRequestHeader.Connection.ToString(),
        HttpRequestHeader.Date.ToString(),
        HttpRequestHeader.KeepAlive.ToString(),
        HttpRequestHeader.Pragma.ToString(),
        HttpRequestHeader.Trailer.ToString(),
        HttpRequestHeader.TransferEncoding.ToString(),
        HttpRequestHeader.Upgrade.ToString(),
        HttpRequestHeader.Via.ToString(),
        HttpRequestHeader.Warning.ToString(),
        HttpRequestHeader.Allow.ToString(),
        HttpRequestHeader.ContentLength.ToString(),
        HttpRequestHeader.ContentType.ToString(),
        HttpRequestHeader.ContentEncoding.ToString(),
        HttpRequestHeader.ContentLanguage.ToString(),
        HttpRequestHeader.ContentLocation.ToString(),
        HttpRequestHeader.ContentMd5.ToString(),
        HttpRequestHeader.ContentRange.ToString(),
        HttpRequestHeader.Expires.ToString(),
        HttpRequestHeader.LastModified.ToString(),
        HttpRequestHeader.Accept.ToString(),
        HttpRequestHeader.AcceptCharset.ToString(),
        HttpRequestHeader.AcceptEncoding.ToString(),
        HttpRequestHeader.AcceptLanguage.ToString(),
        HttpRequestHeader.Authorization.ToString(),
        HttpRequestHeader.Cookie.ToString(),
        HttpRequestHeader.Expect.ToString(),
        HttpRequestHeader.From.ToString(),
        HttpRequestHeader.Host.ToString(),
        HttpRequestHeader.IfMatch.ToString(),
        HttpRequestHeader.IfModifiedSince.ToString(),
        HttpRequestHeader.IfNoneMatch.ToString(),
        HttpRequestHeader.IfRange.ToString(),
        HttpRequestHeader.IfUnmodifiedSince.ToString(),
        HttpRequestHeader.MaxForwards.ToString(),
        HttpRequestHeader.ProxyAuthorization.ToString(),
        HttpRequestHeader.Referer.ToString(),
        HttpRequestHeader.Range.ToString(),
        HttpRequestHeader.Te.ToString(),
        HttpRequestHeader.Translate.ToString(),
        HttpRequestHeader.UserAgent.ToString()
      };

    /// <summary>
    /// Indexed by HttpResponseHeader values the same way; the static constructor turns the enum
    /// member names into wire header names.
    /// </summary>
    private static readonly string[] _responseHeaders =
      {
        HttpResponseHeader.CacheControl.ToString(),
        HttpResponseHeader.Connection.ToString(),
        HttpResponseHeader.Date.ToString(),
        HttpResponseHeader.KeepAlive.ToString(),
        HttpResponseHeader.Pragma.ToString(),
        HttpResponseHeader.Trailer.ToString(),
        HttpResponseHeader.TransferEncoding.ToString(),
        HttpResponseHeader.Upgrade.ToString(),
        HttpResponseHeader.Via.ToString(),
        HttpResponseHeader.Warning.ToString(),
        HttpResponseHeader.Allow.ToString(),
        HttpResponseHeader.ContentLength.ToString(),
        HttpResponseHeader.ContentType.ToString(),
        HttpResponseHeader.ContentEncoding.ToString(),
        HttpResponseHeader.ContentLanguage.ToString(),
        HttpResponseHeader.ContentLocation.ToString(),
        HttpResponseHeader.ContentMd5.ToString(),
        HttpResponseHeader.ContentRange.ToString(),
        HttpResponseHeader.Expires.ToString(),
        HttpResponseHeader.LastModified.ToString(),
        HttpResponseHeader.AcceptRanges.ToString(),
        HttpResponseHeader.Age.ToString(),
        HttpResponseHeader.ETag.ToString(),
        HttpResponseHeader.Location.ToString(),
        HttpResponseHeader.ProxyAuthenticate.ToString(),
        HttpResponseHeader.RetryAfter.ToString(),
        HttpResponseHeader.Server.ToString(),
        HttpResponseHeader.SetCookie.ToString(),
        HttpResponseHeader.Vary.ToString(),
        HttpResponseHeader.WwwAuthenticate.ToString()
      };

    #endregion

    #region Constructors

    static HttpHeaderCollection()
    {
      // The enum member names become wire names, e.g. ContentEncoding gives Content-Encoding.
      ToWireNames(_requestHeaders);
      ToWireNames(_responseHeaders);
    }

    public HttpHeaderCollection()
    {
      this._items = new Dictionary<string, HttpHeader>(StringComparer.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Copies through Add(name, value), so each source header becomes a new HttpHeader, and two
    /// source names that differ only in case make the second Add throw ArgumentException.
    /// </summary>
    public HttpHeaderCollection(IEnumerable<HttpHeader> headers) : this()
    {
      foreach (HttpHeader item in headers)
      {
        this.Add(item.Name, item.Value);
      }
    }

    #endregion

    #region Properties

    public int Count
    {
      get
      {
        return this._items.Count;
      }
    }

    public bool IsReadOnly
    {
      get
      {
        return this._readOnly;
      }
      protected set
      {
        this._readOnly = value;
      }
    }

    /// <summary>
    /// A subclass writing through this dictionary bypasses the read-only check.
    /// </summary>
    protected IDictionary<string, HttpHeader> Items
    {
      get
      {
        return this._items;
      }
    }

    public string this[string name]
    {
      get
      {
        string result;
        HttpHeader header;

        // Stays null both when no header has this name and when the header exists with a null
        // value.
        result = null;

        if (this.TryGetValue(name, out header))
        {
          result = header.Value;
        }

        return result;
      }
      set
      {
        if (this._readOnly)
        {
          throw new InvalidOperationException("Header collection is read-only");
        }

        // Remove then Add replaces an existing header or creates a new one; Remove returning false
        // for a missing name is simply ignored.
        this.Remove(name);
        this.Add(name, value);
      }
    }

    public string this[HttpRequestHeader name]
    {
      get
      {
        return this[_requestHeaders[(int)name]];
      }
      set
      {
        this[_requestHeaders[(int)name]] = value;
      }
    }

    public string this[HttpResponseHeader name]
    {
      get
      {
        return this[_responseHeaders[(int)name]];
      }
      set
      {
        this[_responseHeaders[(int)name]] = value;
      }
    }

    #endregion

    #region Methods

    public HttpHeader Add(string name)
    {
      return this.Add(name, null);
    }

    public HttpHeader Add(string name, string value)
    {
      HttpHeader header;
      header = new HttpHeader(name, value);
      this.Add(header);

      return header;
    }

    public HttpHeader Add(HttpRequestHeader name, string value)
    {
      // An enum value outside the table's range, such as a cast integer, throws
      // IndexOutOfRangeException from the array access.
      return this.Add(_requestHeaders[(int)name], value);
    }

    public HttpHeader Add(HttpResponseHeader name, string value)
    {
      return this.Add(_responseHeaders[(int)name], value);
    }

    /// <summary>
    /// Unlike the indexer setter, this does not replace anything: a name already present, in any
    /// letter case, makes Dictionary.Add throw ArgumentException.
    /// </summary>
    public void Add(HttpHeader item)
    {
      if (this._readOnly)
      {
        throw new InvalidOperationException("Header collection is read-only");
      }

      if (item == null)
      {
        throw new ArgumentNullException("item");
      }

      // HttpHeader's public constructor already rejects empty names, but a subclass built through
      // the protected constructor can leave Name null.
      if (string.IsNullOrEmpty(item.Name))
      {
        throw new ArgumentNullException("item", "Header name cannot be null or empty");
      }

      this._items.Add(item.Name, item);
    }

    public void Clear()
    {
      if (this._readOnly)
      {
        throw new InvalidOperationException("Header collection is read-only");
      }

      this._items.Clear();
    }

    /// <summary>
    /// The copy starts out writable even if this collection is read-only, and it holds new
    /// HttpHeader instances with the same names and values.
    /// </summary>
    public HttpHeaderCollection Clone()
    {
      return new HttpHeaderCollection(this);
    }

    public bool Contains(string name)
    {
      return this._items.ContainsKey(name);
    }

    public bool Contains(HttpHeader item)
    {
      // Searches the values one by one; HttpHeader does not override Equals, so only the same
      // instance matches, not another header with an equal name and value.
      return this._items.Values.Contains(item);
    }

    public void CopyTo(HttpHeader[] array, int arrayIndex)
    {
      this._items.Values.CopyTo(array, arrayIndex);
    }

    public IEnumerator<HttpHeader> GetEnumerator()
    {
      return this._items.Values.GetEnumerator();
    }

    public bool Remove(string name)
    {
      if (this._readOnly)
      {
        throw new InvalidOperationException("Header collection is read-only");
      }

      return this._items.Remove(name);
    }

    public bool Remove(HttpHeader item)
    {
      // Removes by name, so a different instance with the same name, in any case, is removed too;
      // a read-only collection still throws through Remove(string).
      return this.Remove(item.Name);
    }

    public override string ToString()
    {
      return this.ToString(Environment.NewLine);
    }

    /// <summary>
    /// The separator follows every header, including the last, so with ";" two headers give "A:
    /// 1;B: 2;" and an empty collection gives an empty string; order is the dictionary's
    /// enumeration order.
    /// </summary>
    public string ToString(string separator)
    {
      StringBuilder sb;

      sb = new StringBuilder();

      using (IEnumerator<HttpHeader> enumerator = this.GetEnumerator())
      {
        while (enumerator.MoveNext())
        {
          HttpHeader item;

          item = enumerator.Current;
          sb.Append(item);
          sb.Append(separator);
        }
      }

      return sb.ToString();
    }

    public bool TryGetValue(string name, out HttpHeader value)
    {
      return this._items.TryGetValue(name, out value);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    /// <summary>
    /// Returns the value untouched when it is null or empty, when it has any char above 255, or
    /// when every char is 127 or below; otherwise each char is narrowed to one byte and the bytes
    /// are decoded as iso-8859-1.
    /// </summary>
    private static string FixHeaderValue(string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        bool flag = false;
        byte[] buffer;
        int index;
        for (index = 0; index < value.Length; index++)
        {
          if (value[index] > 255)
          {
            return value;
          }
          if (value[index] > 127)
            flag = true;
        }
        if (!flag)
          return value;
        buffer = new byte[value.Length];
        for (index = 0; index < value.Length; index++)
          buffer[index] = (byte)value[index];
        // The exception fallbacks make an undecodable byte throw rather than be replaced, and the
        // catch then returns the value as it was before decoding.
        try
        {
          value = Encoding.GetEncoding("iso-8859-1", EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback).GetString(buffer, 0, buffer.Length);
        }
        catch (ArgumentException)
        {
          return value;
        }
      }
      return value;
    }

    private static void ToWireNames(string[] names)
    {
      for (int i = 0; i < names.Length; i++)
      {
        // "ETag" keeps its form; for other names the regex puts a hyphen at each
        // lowercase-to-uppercase boundary, so "WwwAuthenticate" becomes "Www-Authenticate",
        // "ContentMd5" becomes "Content-Md5" and "Te" stays "Te".
        if (names[i] != "ETag")
        {
          names[i] = Regex.Replace(names[i], "(?<=[a-z])(?=[A-Z])", "-");
        }
      }
    }

    /// <summary>
    /// Replaces all contents by writing to the dictionary directly, so it works even after
    /// MakeReadOnly and skips the checks in Add.
    /// </summary>
    internal void LoadFrom(WebHeaderCollection headers)
    {
      string[] keys;

      this._items.Clear();

      keys = headers.AllKeys;

      for (int i = 0; i < keys.Length; i++)
      {
        string name;

        name = keys[i];

        this._items.Add(name, new HttpHeader(name, FixHeaderValue(headers[name])));
      }
    }

    /// <summary>
    /// One-way from inside the class: only the protected IsReadOnly setter can clear the flag.
    /// </summary>
    internal void MakeReadOnly()
    {
      this._readOnly = true;
    }

    #endregion
  }
}
