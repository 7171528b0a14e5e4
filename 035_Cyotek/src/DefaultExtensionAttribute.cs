using System;

namespace Cyotek
{
  /// <summary>
  /// Marks a field with an extension to use when saving a file.
  /// </summary>
  /// <seealso cref="Attribute" />
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class DefaultExtensionAttribute : Attribute
  {
    #region Fields

    private string _extension;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DefaultExtensionAttribute"/> class.
    /// </summary>
    /// <param name="extension">The extension.</param>
    public DefaultExtensionAttribute(string extension)
    {
      // The value is stored as given, with no validation, so null or a value with a leading dot is
      // kept as-is.
      this.Extension = extension;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the extension.
    /// </summary>
    /// <value>
    /// The extension.
    /// </value>
    public string Extension
    {
      get { return this._extension; }
      private set { this._extension = value; }
    }

    #endregion
  }
}
