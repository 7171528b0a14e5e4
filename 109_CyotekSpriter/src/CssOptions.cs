#region Using Directives

using System;
using System.ComponentModel;

#endregion

namespace Cyotek.Spriter
{
  /// <summary>
  /// Options used when generating CSS
  /// </summary>
  public class CssOptions : PropertyNotificationObject, ICloneable
  {
    #region Instance Fields

    private string _prefix;

    private string _prefixXX;

    private string _suffix;

    private bool _invert;

    private OverwriteMode _writeMode;

    private string _prefix2;

    private string _suffix2;

    #endregion

    #region Constructors

    /// <summary>
    /// These defaults must match the DefaultValue attributes, or designers and serializers will
    /// treat them as changed values.
    /// </summary>
    public CssOptions()
    {
      this.OverwriteMode = OverwriteMode.Overwrite;
      this.ClassQualifier = ".";
      this.InvertPositions = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the class selector prefix
    /// </summary>
    /// <value>Select name prefix</value>
    [DefaultValue("")]
    [Category("Output")]
    public string ClassPrefix
    {
      get
      {
        return _prefix;
      }
      set
      {
        this.UpdateAssignment(ref _prefix, value, "ClassPrefix");
      }
    }

    /// <summary>
    /// Defaults to the class-selector dot. A different qualifier changes which selector type is
    /// generated.
    /// </summary>
    [DefaultValue(".")]
    [Category("Output")]
    public virtual string ClassQualifier
    {
      get
      {
        return _prefixXX;
      }
      set
      {
        this.UpdateAssignment(ref _prefixXX, value, "ClassQualifier");
      }
    }

    /// <summary>
    /// Gets or sets the class selector suffix
    /// </summary>
    /// <value>Select name suffix</value>
    [DefaultValue("")]
    [Category("Output")]
    public string ClassSuffix
    {
      get
      {
        return _suffix;
      }
      set
      {
        this.UpdateAssignment(ref _suffix, value, "ClassSuffix");
      }
    }

    /// <summary>
    /// Defaults to true but has no DefaultValue attribute, unlike the other options.
    /// </summary>
    public virtual bool InvertPositions
    {
      get
      {
        return _invert;
      }
      set
      {
        this.UpdateAssignment(ref _invert, value, "InvertPositions");
      }
    }

    /// <summary>
    /// Gets or sets whether when writing to an existing file the old content is overwritten, or simply appended to
    /// </summary>
    /// <value>The overwrite mode</value>
    [DefaultValue(typeof(OverwriteMode), "Overwrite")]
    [Category("Output")]
    public OverwriteMode OverwriteMode
    {
      get
      {
        return _writeMode;
      }
      set
      {
        this.UpdateAssignment(ref _writeMode, value, "OverwriteMode");
      }
    }

    /// <summary>
    /// Gets or sets the selector prefix
    /// </summary>
    /// <value>Select prefix</value>
    [DefaultValue("")]
    [Category("Output")]
    public string Prefix
    {
      get
      {
        return _prefix2;
      }
      set
      {
        this.UpdateAssignment(ref _prefix2, value, "Prefix");
      }
    }

    /// <summary>
    /// Gets or sets the selector suffix
    /// </summary>
    /// <value>The selector suffix</value>
    [DefaultValue("")]
    [Category("Output")]
    public string Suffix
    {
      get
      {
        return _suffix2;
      }
      set
      {
        this.UpdateAssignment(ref _suffix2, value, "Suffix");
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shallow copy. All fields are strings, bools or an enum, so the copy shares no mutable state
    /// with the original.
    /// </summary>
    public virtual CssOptions Clone()
    {
      return (CssOptions)this.MemberwiseClone();
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion
  }
}
