using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies automatic binding behaviour.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AutoBindAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// Set once by the constructor, so the flag cannot change after the attribute has been read.
    /// </summary>
    private readonly bool _autoBind;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoBindAttribute" /> class.
    /// </summary>
    public AutoBindAttribute()
      : this(true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoBindAttribute" /> class using the specified auto bind behaviour.
    /// </summary>
    /// <param name="autoBind"><c>true</c> to auto bind; otherwise <c>false</c>.</param>
    public AutoBindAttribute(bool autoBind)
    {
      // The parameterless constructor passes true, so a bare [AutoBind] enables binding; only
      // [AutoBind(false)] turns it off.
      _autoBind = autoBind;
    }
    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether this instance is automatically bound.
    /// </summary>
    /// <value>
    /// <c>true</c> if automatic binding is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool AutoBind
    {
      get { return _autoBind; }
    }

    #endregion
  }
}
