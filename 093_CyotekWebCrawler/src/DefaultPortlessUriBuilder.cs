/*
 * Builds a URI from a Uri's raw string, dropping the port when it is the scheme default.
 */
using System;

namespace Cyotek.Web.Crawler
{
  internal sealed class DefaultPortlessUriBuilder : UriBuilder
  {
    # region Constructors

    public DefaultPortlessUriBuilder(Uri uri)
      : base(UriHelpers.ToRawString(uri))
    {
      if (uri.IsDefaultPort)
      {
        this.Port = -1;
      }
    }

    #endregion
  }
}
