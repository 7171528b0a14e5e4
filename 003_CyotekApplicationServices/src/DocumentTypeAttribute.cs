using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies a document type associated with an <see cref="IDocument"/> object.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  public sealed class DocumentTypeAttribute : Attribute
  {
    #region Fields

    private readonly bool _userCreatable;
    private readonly string _value;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentTypeAttribute"/> class.
    /// </summary>
    /// <param name="guid">The GUID.</param>
    /// <param name="userCreatable">
    /// Specifies if the document is creatable by the user.
    /// </param>
    public DocumentTypeAttribute(string guid, bool userCreatable)
    {
      // The GUID is kept as a string and is not validated.
      _value = guid;
      // Marks whether users can create this document type themselves, as opposed to only internal
      // creation.
      _userCreatable = userCreatable;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this instance is user creatable.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is user creatable; otherwise, <c>false</c>.
    /// </value>
    public bool UserCreatable
    {
      get
      {
        return _userCreatable;
      }
    }

    /// <summary>
    /// Gets the value represented by this object.
    /// </summary>
    /// <value>The value.</value>
    public string Value
    {
      get
      {
        return _value;
      }
    }

    #endregion Properties
  }
}
