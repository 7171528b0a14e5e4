using System;
using System.ComponentModel;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides a response handler for navigation to a Uri
  /// </summary>
  public class UriNavigationCancelEventArgs : CancelEventArgs
  {
    #region Fields

    private string _targetFrameName;
    private Uri _uri;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UriNavigationCancelEventArgs"/> class.
    /// </summary>
    public UriNavigationCancelEventArgs(Uri uri, string targetFrameName)
    {
      // No null check, so Uri may be null. The setters are protected and the values are fixed for
      // handlers.
      this.Uri = uri;
      this.TargetFrameName = targetFrameName;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UriNavigationCancelEventArgs"/> class.
    /// </summary>
    /// <remarks>This constructor is intended purely for derived objects. Callers should call the public constructor which accepts a uri parameter.</remarks>
    protected UriNavigationCancelEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets or sets the name of the target frame.
    /// </summary>
    /// <value>The name of the target frame.</value>
    public string TargetFrameName
    {
      get
      {
        return _targetFrameName;
      }
      // Only derived classes can set this; handlers can only read it or set Cancel.
      protected set
      {
        _targetFrameName = value;
      }
    }

    /// <summary>
    /// Gets or sets the Uri being navigated to.
    /// </summary>
    /// <value>The Uri being navigated to.</value>
    public Uri Uri
    {
      get
      {
        return _uri;
      }
      protected set
      {
        _uri = value;
      }
    }

    #endregion Properties
  }
}
