using System;

namespace Cyotek
{
  /// <summary>
  /// Stores assembly product edition information
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
  public sealed class AssemblyProductEditionAttribute : Attribute
  {
    #region Fields
    /// <summary>
    /// Appended to the product title after a space when a caller asks for the edition.
    /// </summary>
    private readonly String _productEdition;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyProductEditionAttribute"/> class.
    /// </summary>
    /// <param name="productEdition">The product edition.</param>
    public AssemblyProductEditionAttribute(String productEdition)
    {
      _productEdition = productEdition;
    }
    #endregion

    #region Actions
    /// <summary>
    /// Gets the name of the product edition.
    /// </summary>
    /// <value>The name of the product edition.</value>
    public String ProductEdition
    {
      get { return _productEdition; }
    }
    #endregion
  }
}
