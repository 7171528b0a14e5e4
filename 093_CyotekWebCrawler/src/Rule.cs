/*
 * Models a crawler URL rule: a pattern, option flags and the part of the URI it applies to,
 * defaulting to an exclude rule on path and query. GetPatternFromUri turns a URL into an anchored
 * pattern, and ToString renders the rule with a '-' or '+' prefix. Equals, the operators and
 * GetHashCode give value equality keyed on Id.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cyotek.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  public class Rule : ConfigurationItem, ICloneable, IEquatable<Rule>
  {
    #region Fields

    private RuleComponent _component;
    private string _pattern;
    private RuleOption _flags;
    private object _tag;

    #endregion

    #region Constructors

    public Rule()
    {
      _flags = RuleOption.Exclude;
      _component = RuleComponent.PathAndQuery;
    }

    public Rule(string pattern)
      : this(pattern, RuleOption.Exclude)
    {
    }

    public Rule(string pattern, RuleOption flags)
      : this(pattern, flags, RuleComponent.PathAndQuery)
    {
    }

    public Rule(string pattern, RuleOption flags, RuleComponent component)
      : this()
    {
      _pattern = pattern;
      _flags = flags;
      _component = component;
    }

    #endregion

    #region Properties

    public RuleComponent Component
    {
      get { return _component; }
      set { this.UpdateAssignment(ref _component, value); }
    }

    public RuleOption Options
    {
      get { return _flags; }
      set { this.UpdateAssignment(ref _flags, value); }
    }

    public string Pattern
    {
      get { return _pattern; }
      set { this.UpdateAssignment(ref _pattern, value); }
    }

    /// <summary>
    /// Hidden from property grids and left out of Clone and Equals, and its setter skips
    /// UpdateAssignment, so Tag carries caller data outside the rule's compared state.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    [TypeConverter(typeof(StringConverter))]
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; }
    }

    #endregion

    #region Methods

    public static string GetPatternFromUri(string baseUrl, string url)
    {
      string value;

      // Only when both strings parse as absolute URIs is the result regex-escaped; otherwise the
      // raw url becomes the pattern, gaining only a leading slash.
      if (System.Uri.TryCreate(baseUrl, UriKind.Absolute, out Uri baseUri) && System.Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
      {
        if (!UriHelpers.IsMatchingHost(baseUri, uri))
        {
          value = url;
        }
        else
        {
          value = uri.PathAndQuery.PrependIfMissing('/');
        }

        value = Regex.Escape(value);
      }
      else
      {
        value = url.PrependIfMissing('/');
      }

      // Anchors the pattern to the start of the input.
      value = "^" + value;

      return value;
    }

    public static bool operator !=(Rule left, Rule right)
    {
      return !(left == right);
    }

    public static bool operator ==(Rule left, Rule right)
    {
      bool result;

      if (left is null || right is null)
      {
        result = ReferenceEquals(left, right);
      }
      else
      {
        result = left.Equals(right);
      }

      return result;
    }

    public virtual Rule Clone()
    {
      return new Rule
      {
        Enabled = this.Enabled,
        Id = this.Id,
        Options = _flags,
        Pattern = _pattern,
        Uri = this.Uri,
        Component = _component
      };
    }

    public override bool Equals(object obj)
    {
      return obj is Rule other && this.Equals(other);
    }

    public bool Equals(Rule other)
    {
      bool result;

      if (other is null)
      {
        result = false;
      }
      else if (ReferenceEquals(other, this))
      {
        result = true;
      }
      else
      {
        // Uri is not compared, although Clone copies it.
        result = this.Id == other.Id
                 && this.Enabled == other.Enabled
                 && this._flags == other.Options
                 && this._pattern == other.Pattern
                 && this._component == other.Component;
      }

      return result;
    }

    public override int GetHashCode()
    {
      return Hash.HashObject(17, this.Id);
    }

    public override string ToString()
    {
      StringBuilder result;

      result = StringBuilderCache.Acquire(_pattern?.Length ?? 0);

      // Flags are tested bit by bit, so a value with both Exclude and Include yields '-+'; an
      // Exclude rule for ^/admin renders as -:^/admin, and with neither flag only the pattern
      // appears.
      if ((_flags & RuleOption.Exclude) != 0)
      {
        result.Append('-');
      }

      if ((_flags & RuleOption.Include) != 0)
      {
        result.Append('+');
      }

      if (result.Length > 0)
      {
        result.Append(':');
      }

      result.Append(_pattern);

      return StringBuilderCache.ToStringAndRelease(result);
    }

    #endregion

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion
  }
}
