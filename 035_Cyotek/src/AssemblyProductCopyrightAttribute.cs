using System;

namespace Cyotek
{
  /// <summary>
  /// Stores localized copyright information
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyProductCopyrightAttribute : Attribute
  {
    #region Fields

    /// <summary>
    /// Checked first by AssemblyHelpers.GetCopyright, ahead of AssemblyCopyrightAttribute. Null
    /// means absent there, so an empty string still counts as present.
    /// </summary>
    private readonly string _copyright;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyProductCopyrightAttribute"/> class.
    /// </summary>
    /// <param name="copyright">The copyright.</param>
    public AssemblyProductCopyrightAttribute(string copyright)
    {
      _copyright = copyright;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the copyright.
    /// </summary>
    /// <value>The copyright.</value>
    public string Copyright
    {
      get { return _copyright; }
    }

    #endregion
  }
}
