/*
 * Provides a string-keyed image cache whose keys are compared ordinally and without regard to
 * case, plus one shared instance created by the static constructor and exposed through Default.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public class ImageCache : ImageCache<string>
  {
    #region Fields

    private static readonly ImageCache _defaultInstance;

    #endregion

    #region Constructors

    static ImageCache()
    {
      _defaultInstance = new ImageCache();
    }

    public ImageCache()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    #endregion

    #region Properties

    public static ImageCache Default
    {
      get
      {
        return _defaultInstance;
      }
    }

    #endregion
  }
}
