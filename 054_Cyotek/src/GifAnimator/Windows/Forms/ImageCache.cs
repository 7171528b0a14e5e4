using System;
using System.Collections.Generic;
using System.Drawing;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// Images made for keys (the frames of a preview), disposed when cleared or when the cache is disposed.
  /// </summary>
  internal sealed class ImageCache<TKey> : IDisposable
  {
    #region Fields

    private readonly Dictionary<TKey, Image> _images = new Dictionary<TKey, Image>();

    #endregion

    #region Methods

    public void Add(TKey key, Image image)
    {
      this._images.Add(key, image);
    }

    public void Clear()
    {
      foreach (Image image in this._images.Values)
      {
        image.Dispose();
      }

      this._images.Clear();
    }

    public void Dispose()
    {
      this.Clear();
    }

    public bool TryGetValue(TKey key, out Image image)
    {
      return this._images.TryGetValue(key, out image);
    }

    #endregion
  }
}
