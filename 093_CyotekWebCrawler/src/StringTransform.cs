/*
 * A configuration item that holds a pattern and a replacement, optionally limited to URIs that
 * match the inherited Uri value. It can clone itself and compare by value. Equality covers
 * pattern, replacement, Uri and Enabled; Id is not part of the comparison.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public class StringTransform : ConfigurationItem, ICloneable, IEquatable<StringTransform>
  {
    #region Fields

    private string _pattern;
    private string _replacement;

    #endregion Fields

    #region Constructors

    public StringTransform()
    {
    }

    public StringTransform(string pattern, string replacement)
      : this(null, pattern, replacement)
    {
    }

    /// <summary>
    /// Pattern and replacement are written straight to their fields, bypassing UpdateAssignment,
    /// while Uri goes through its property.
    /// </summary>
    public StringTransform(string uri, string pattern, string replacment)
      : this()
    {
      this.Uri = uri;
      this._pattern = pattern;
      this._replacement = replacment;
    }

    #endregion Constructors

    #region Properties

    public string Pattern
    {
      get { return this._pattern; }
      set
      {
        const string PROPERTY = "Pattern";

        this.UpdateAssignment(ref this._pattern, value, PROPERTY);
      }
    }

    public string Replacement
    {
      get { return this._replacement; }
      set
      {
        const string PROPERTY = "Replacement";

        this.UpdateAssignment(ref this._replacement, value, PROPERTY);
      }
    }

    #endregion Properties

    # region Public Methods

    /// <summary>
    /// The copy includes Id and Enabled, so it compares equal to the original and keeps the same
    /// identity.
    /// </summary>
    public virtual StringTransform Clone()
    {
      return new StringTransform { Id = this.Id, Pattern = this._pattern, Replacement = this._replacement, Uri = this.Uri, Enabled = this.Enabled };
    }

    /// <summary>
    /// Any object that is not a StringTransform becomes null here, and the typed Equals returns
    /// false for null.
    /// </summary>
    public override bool Equals(object obj) => this.Equals(obj as StringTransform);

    /// <summary>
    /// Uses a multiply-by-397 and XOR chain over pattern, replacement and Uri, with 0 for any null.
    /// For example, if all three are null the result is 0. Enabled is left out, which is allowed:
    /// two values that are Equal still share a hash, because Equal values have the same three
    /// strings.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        int hashCode = (this._pattern != null ? this._pattern.GetHashCode() : 0);

        hashCode = (hashCode * 397) ^ (this._replacement != null ? this._replacement.GetHashCode() : 0);
        hashCode = (hashCode * 397) ^ (this.Uri != null ? this.Uri.GetHashCode() : 0);

        return hashCode;
      }
    }

    object ICloneable.Clone() => this.Clone();

    public bool Equals(StringTransform other)
    {
      if (other == null)
        return false;

      // A transform is always equal to itself, even before any fields are compared.
      if (ReferenceEquals(this, other))
        return true;

      return string.Equals(this._pattern, other._pattern) &&
             string.Equals(this._replacement, other._replacement) &&
             string.Equals(this.Uri, other.Uri) &&
             this.Enabled == other.Enabled;
    }

    #endregion
  }
}
