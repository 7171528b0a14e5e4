using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the designer for a class.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
  public sealed class NewDocumentDesignerAttribute : Attribute
  {
    #region Fields

    private readonly string _typeName;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="NewDocumentDesignerAttribute" /> class using the specified type name.
    /// </summary>
    /// <param name="typeName">Name of the type.</param>
    public NewDocumentDesignerAttribute(string typeName)
    {
      // The designer is named as a string rather than a Type, so nothing here checks that the name
      // resolves.
      _typeName = typeName;
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the name of the type.
    /// </summary>
    /// <value>The name of the type.</value>
    public string TypeName
    {
      get { return _typeName; }
    }

    #endregion
  }
}
