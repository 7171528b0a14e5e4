using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Allows automatic registering behaviour to be specified.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class AutoRegisterAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// Set once by the constructor, so the flag cannot change after the attribute has been read.
    /// </summary>
    private readonly bool _autoRegister;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoRegisterAttribute" /> class.
    /// </summary>
    public AutoRegisterAttribute()
      : this(true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="AutoRegisterAttribute" /> class using the specified auto register behaviour.
    /// </summary>
    /// <param name="autoRegister"><c>true</c> to auto register; otherwise <c>false</c>.</param>
    public AutoRegisterAttribute(bool autoRegister)
    {
      // The parameterless constructor passes true, so a bare [AutoRegister] enables registering;
      // only [AutoRegister(false)] turns it off.
      _autoRegister = autoRegister;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether this instance is automatically registered.
    /// </summary>
    /// <value>
    /// <c>true</c> if automatic registering is enabled; otherwise, <c>false</c>.
    /// </value>
    public bool AutoRegister
    {
      get { return _autoRegister; }
    }

    #endregion
  }
}
