using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the resource name for the assembly's show splash image.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
  public sealed class AssemblyImageAttribute : Attribute
  {
    #region Fields

    private readonly string _resourceName;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyImageAttribute" /> class.
    /// </summary>
    /// <param name="resourceName">Name of the resource for the assembly show splash image.</param>
    public AssemblyImageAttribute(string resourceName)
    {
      // Stored as given; a null or empty resource name is not rejected, so readers of ResourceName
      // must handle either.
      _resourceName = resourceName;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the name of show splash image resource.
    /// </summary>
    /// <value>The name of the resource.</value>
    public string ResourceName
    {
      // Only one of these may be applied per assembly, and it is not inherited, so each assembly
      // names at most one image resource.
      get { return _resourceName; }
    }

    #endregion
  }
}
