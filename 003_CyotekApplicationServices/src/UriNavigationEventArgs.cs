using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides data for event involving navigating a Uri link.
  /// </summary>
  public class UriNavigationEventArgs : ApplicationServicesEventArgs
  {
    #region Fields

    private Uri _uri;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="UriNavigationEventArgs"/> class.
    /// </summary>
    public UriNavigationEventArgs(Uri uri)
    {
      // The Uri is not checked and may be null.
      this.Uri = uri;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="UriNavigationEventArgs"/> class.
    /// </summary>
    /// <remarks>This constructor is intended purely for derived objects. Callers should call the public constructor which accepts a uri parameter.</remarks>
    protected UriNavigationEventArgs()
    {
    }

    #endregion //Constructors

    #region Properties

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
      // The setter is protected, so handlers only see the Uri supplied at creation.
      protected set
      {
        _uri = value;
      }
    }

    #endregion //Properties
  }
}
