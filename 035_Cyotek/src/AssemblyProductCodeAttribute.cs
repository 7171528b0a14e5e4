using System;

namespace Cyotek
{
  /// <summary>
  /// Stores assembly product code information
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class AssemblyProductCodeAttribute : Attribute
  {
    #region Fields
    /// <summary>
    /// Read through AssemblyHelpers.GetProductPrefix. It is cached under its own key, apart from
    /// ProductCode, although both come from this one attribute.
    /// </summary>
    private readonly String _prefix;

    private readonly String _productCode;
    #endregion

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyProductCodeAttribute"/> class.
    /// </summary>
    /// <param name="productCode">The product code.</param>
    /// <param name="prefix">The product prefix.</param>
    public AssemblyProductCodeAttribute(String productCode, String prefix)
    {
      _productCode = productCode;
      _prefix = prefix;
    }
    #endregion
    
    #region Actions
    /// <summary>
    /// Gets the product prefix.
    /// </summary>
    /// <value>The prefix.</value>
    public String Prefix
    {
      get { return _prefix; }
    }

    /// <summary>
    /// Gets the name of the product code.
    /// </summary>
    /// <value>The name of the product code.</value>
    public String ProductCode
    {
      get { return _productCode; }
    }
    #endregion
  }
}
