using System;

namespace Cyotek
{
  /// <summary>
  /// Stores assembly product build information
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class AssemblyProductBuildAttribute : Attribute
  {
    #region Fields
    /// <summary>
    /// Read through AssemblyHelpers.GetProductBuild, and cached there after the first read.
    /// </summary>
    private readonly String _productBuild;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyProductBuildAttribute"/> class.
    /// </summary>
    /// <param name="productBuild">The product build.</param>
    public AssemblyProductBuildAttribute(String productBuild)
    {
      _productBuild = productBuild;
    }
    #endregion

    #region Actions
    /// <summary>
    /// Gets the product build.
    /// </summary>
    /// <value>The product build.</value>
    public String ProductBuild
    {
      get { return _productBuild; }
    }
    #endregion
  }
}
