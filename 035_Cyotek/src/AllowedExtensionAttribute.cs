using System;

namespace Cyotek
{
  /// <summary>Specifies a file extension that is allowed for the attributed field.</summary>
  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public sealed class AllowedExtensionAttribute : Attribute
  {
    /// <summary>Initializes a new instance of the <see cref="AllowedExtensionAttribute"/> class.</summary>
    /// <param name="extension">The extension allowed.</param>
    public AllowedExtensionAttribute(string extension)
    {
      // The attribute allows several uses on one field, one per allowed extension.
      this.Extension = extension;
    }

    /// <summary>Gets the allowed extension.</summary>
    /// <value>The allowed extension.</value>
    public string Extension { get; private set; }
  }
}
