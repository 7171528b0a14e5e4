using Cyotek.Web;
using System;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a command capable of opening a web page pointing at the product.
  /// </summary>
  public class OpenProductWebPageCommand : OpenWebPageCommand
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenProductWebPageCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    public OpenProductWebPageCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Gets the URI that makes up the web page to open
    /// </summary>
    protected override Uri GetUri()
    {
      // Whatever string GetProductUri returns must be an absolute URI, or the Uri constructor
      // throws.
      return new Uri(CyotekUri.GetProductUri());
    }

    #endregion
  }
}
