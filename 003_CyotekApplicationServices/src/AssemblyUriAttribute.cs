using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies a <see cref="Uri" /> to associat with an assembly.
  /// <para>This enables the associated <see cref="Uri"/> to be obtained through reflection.</para>
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
  public sealed class AssemblyUriAttribute : Attribute
  {
    #region Fields

    private readonly Uri _uri;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="AssemblyUriAttribute" /> class.
    /// </summary>
    /// <param name="uri">The URI to associate with the assembly.</param>   
    /// <exception cref="System.ArgumentNullException">uri</exception>
    public AssemblyUriAttribute(string uri)
    {
      // Parsed once when the attribute is constructed; a null string throws ArgumentNullException,
      // and a relative or malformed string throws UriFormatException.
      _uri = new Uri(uri);
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// The <see cref="Uri" /> assoicated with this instance.
    /// </summary>
    /// <value>
    /// The URI.
    /// </value>
    public Uri Uri
    {
      get
      {
        return _uri;
      }
    }

    #endregion Properties
  }
}
