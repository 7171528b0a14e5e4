using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides a cache of GDI+ images.
  /// </summary>
  /// <typeparam name="TKey">The type of keys in the cache.</typeparam>
  /// <seealso cref="IEnumerable{KeyValuePair{TKey, Image}}" />
  /// <seealso cref="IDisposable" />
  public class ImageCache<TKey> : IEnumerable<KeyValuePair<TKey, Image>>, IDisposable
    where TKey : class
  {
    #region Constants

    private const string ResourceSuffix = ".Resources";

    #endregion

    #region Fields

    private readonly ConcurrentDictionary<TKey, Image> images;

    private bool disposed;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageCache{TKey}"/> class.
    /// </summary>
    public ImageCache()
    {
      images = new ConcurrentDictionary<TKey, Image>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageCache{TKey}"/> class.
    /// </summary>
    /// <param name="comparer">The comparer.</param>
    public ImageCache(IEqualityComparer<TKey> comparer)
    {
      // The comparer decides key equality for every lookup, add and remove.
      images = new ConcurrentDictionary<TKey, Image>(comparer);
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="ImageCache{TKey}"/> class.
    /// </summary>
    ~ImageCache()
    {
      // Runs only if Dispose was never called, because Dispose suppresses finalization.
      this.Dispose(false);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this instance has been disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsDisposed
    {
      get { return disposed; }
    }

    /// <summary>
    /// Gets the underlying cache.
    /// </summary>
    /// <value>The cache.</value>
    protected IDictionary<TKey, Image> Cache
    {
      get { return images; }
    }

    #endregion

    #region Indexers

    /// <summary>
    /// Gets the <see cref="Image"/> with the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns>The <see cref="Image"/>, or <c>null</c> if the key is not present.</returns>
    public Image this[TKey key]
    {
      get
      {
        Image result;

        // A null key throws from the dictionary rather than returning null. A missing key leaves
        // result null.
        images.TryGetValue(key, out result);

        return result;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Adds the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="assembly">The assembly.</param>
    /// <param name="name">The name.</param>
    public void Add(TKey key, Assembly assembly, string name)
    {
      Image image;
      string assemblyName = assembly.GetName().Name;

      // The resource root always ends in ".Resources". An assembly named "App" gives
      // "App.Resources.Icons.save.png" for name "save.png", and "App.Resources" is used unchanged.
      if (!assemblyName.EndsWith(ResourceSuffix))
      {
        assemblyName = assemblyName + ResourceSuffix;
      }

      string resourceName = assemblyName + ".Icons." + name;

      // The true argument is passed to AssemblyHelpers.GetImage, and the result is stored exactly
      // as returned.
      image = AssemblyHelpers.GetImage(assembly, resourceName, true);

      this.Add(key, image);
    }

    /// <summary>
    /// Adds the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="image">The image.</param>
    public void Add(TKey key, Image image)
    {
      // For a key already present, the existing image stays and the new one is not stored.
      images.TryAdd(key, image);
    }

    /// <summary>
    /// Removes all instances from the cache
    /// </summary>
    public void Clear()
    {
      // Values is a snapshot, so images added while this loop runs are cleared without being
      // disposed. Callers still holding an image from the cache get a disposed object after this.
      foreach (Image image in images.Values)
      {
        image.Dispose();
      }

      images.Clear();
    }

    /// <summary>
    /// Determines whether this cache contains an image with the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns><c>true</c> if contains the specified key; otherwise, <c>false</c>.</returns>
    public bool ContainsKey(TKey key)
    {
      return images.ContainsKey(key);
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Called after the images are released, so the finalizer never runs a second, unmanaged-only
      // pass.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="IEnumerator{T}">IEnumerator&lt;KeyValuePair&lt;TKey, Image&gt;&gt;</see> that can be used to iterate through the collection.</returns>
    public IEnumerator<KeyValuePair<TKey, Image>> GetEnumerator()
    {
      return images.GetEnumerator();
    }

    /// <summary>
    /// Removes the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns><c>true</c> if this instance contains the specified key; otherwise <c>false</c>.</returns>
    public bool Remove(TKey key)
    {
      Image image;

      // The removed image is not disposed by this method.
      return images.TryRemove(key, out image);
    }

    /// <summary>
    /// Adds the value if it doesn't already exist.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="assembly">The assembly.</param>
    /// <param name="name">The name.</param>
    public void TryAddValue(TKey key, Assembly assembly, string name)
    {
      // The check and the add are separate steps. If another thread adds the key in between, Add
      // still keeps the first image.
      if (!this.ContainsKey(key))
      {
        this.Add(key, assembly, name);
      }
    }

    /// <summary>
    /// Gets the value if it exists in the collection
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="value">The value.</param>
    /// <returns><c>true</c> if this instance contains the specified key; otherwise <c>false</c>.</returns>
    public bool TryGetValue(TKey key, out Image value)
    {
      return images.TryGetValue(key, out value);
    }

    /// <summary>
    /// Gets the value if it exists in the collection, otherwise creates and adds it.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="createImage">The create image function.</param>
    /// <returns>The value.</returns>
    public Image TryGetValue(TKey key, Func<Image> createImage)
    {
      // GetOrAdd can run the factory more than once when threads race on the same key, but only
      // one result is stored and returned to every caller.
      return images.GetOrAdd(key, k => createImage());
    }

    #endregion

    #region Interface Implementations

    /// <summary>
    /// Returns an enumerator that iterates through a collection.
    /// </summary>
    /// <returns>An <see cref="IEnumerator" /> object that can be used to iterate through the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
      return images.GetEnumerator();
    }

    #endregion

    #region Protected methods
    /// <summary>
    /// Releases the unmanaged resources used by this instance and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!disposed)
      {
        // Only the explicit Dispose path touches the images. During finalization the Image objects
        // may already have been finalized themselves, so they are left alone.
        if (disposing)
        {
          foreach (Image image in images.Values)
          {
            image.Dispose();
          }

          images.Clear();
        }

        // Set even on the finalizer path, so later Dispose calls do nothing.
        disposed = true;
      }
    }

    #endregion
  }
}
