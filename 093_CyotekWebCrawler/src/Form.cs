/*
 * Holds one crawler form configuration: HTTP method, name, URIs, a parameter collection, and flags
 * for merging values and for a query path, each set through UpdateAssignment. Clone builds a copy
 * with its own parameter collection. Equals, the operators and GetHashCode give value equality
 * keyed on Id.
 */
using System;
using Cyotek.Security.Cryptography;

namespace Cyotek.Web.Crawler
{
  public class Form : ConfigurationItem, ICloneable, IEquatable<Form>
  {
    #region Fields

    private bool _mergeValues;
    private string _method;
    private string _originalUri;
    private FormDataCollection _parameters;

    private string _queryPath;
    private string _name;
    #endregion

    #region Constructors

    /// <summary>
    /// Every form starts enabled, with an empty parameter collection and value merging on; the
    /// other constructors chain here first.
    /// </summary>
    public Form()
    {
      this.Parameters = new FormDataCollection();
      this.Enabled = true;
      _mergeValues = true;
    }

    public Form(string uri)
      : this()
    {
      this.Uri = uri;
    }

    public Form(string uri, string name)
      : this(uri)
    {
      this.Name = name;
    }

    #endregion

    #region Properties

    public virtual bool MergeValues
    {
      get { return _mergeValues; }
      set { this.UpdateAssignment(ref _mergeValues, value); }
    }

    public string Method
    {
      get { return _method; }
      set { this.UpdateAssignment(ref _method, value); }
    }

    public string OriginalUri
    {
      get { return _originalUri; }
      set { this.UpdateAssignment(ref _originalUri, value); }
    }

    public FormDataCollection Parameters
    {
      get { return _parameters; }
      set { this.UpdateAssignment(ref _parameters, value); }
    }

    public virtual string QueryPath
    {
      get { return _queryPath; }
      set { this.UpdateAssignment(ref _queryPath, value); }
    }

    #endregion

    #region Methods

    public virtual Form Clone()
    {
      // Copies every property, Id included, so the clone compares equal to its source; Parameters
      // gets a new collection built from the old one, so the clone holds its own collection
      // object.
      return new Form
      {
        Id = this.Id,
        Method = _method,
        Enabled = this.Enabled,
        Parameters = new FormDataCollection(_parameters),
        Name = this.Name,
        Uri = this.Uri,
        OriginalUri = this.OriginalUri,
        MergeValues = _mergeValues,
        QueryPath = _queryPath
      };
    }

    public override bool Equals(object obj)
    {
      return obj is Form other && this.Equals(other);
    }

    public override int GetHashCode()
    {
      // Hashes only Id, which keeps equal forms hashing alike because Equals requires matching
      // Ids; changing Id while a form sits in a hash set or dictionary would lose it.
      return Hash.HashObject(17, this.Id);
    }

    #endregion

    #region ICloneable Interface

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion

    #region IEquatable<Form> Interface

    public bool Equals(Form other)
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
        // Parameters are compared through their string form; MergeValues and QueryPath take no
        // part, so forms differing only there are equal.
        result = this.Id == other.Id
                 && this.Enabled == other.Enabled
                 && this._method == other._method
                 && this.Name == other.Name
                 && this.Uri == other.Uri
                 && this._originalUri == other._originalUri
                 && this._parameters.ToString() == other._parameters.ToString();
      }

      return result;
    }

    #endregion

    #region Operators

    public static bool operator ==(Form left, Form right)
    {
      bool result;

      // Two nulls are equal and a single null is not; otherwise defer to Equals.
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

    public static bool operator !=(Form left, Form right)
    {
      return !(left == right);
    }

    #endregion

    #region Properties

    public string Name
    {
      get { return _name; }
      set { this.UpdateAssignment(ref _name, value); }
    }

    #endregion

    #region Methods

    public override string ToString()
    {
      // Returns the name, which is null when none was set.
      return _name;
    }

    #endregion
  }
}
