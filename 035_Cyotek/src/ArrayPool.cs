using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using Cyotek.Collections;

namespace Cyotek
{
  /// <summary>
  /// Class ArrayPool.
  /// </summary>
  /// <typeparam name="T">The type of the array elements.</typeparam>
  /// <seealso cref="System.IDisposable" />
  /// <remarks>
  /// Implements a set of functionalities for maintaining a collection of
  /// one-dimensional arrays allocated on the heap. This supports easily sharing those
  /// arrays from a common pool.
  /// </remarks>
  public sealed class ArrayPool<T> : IDisposable
  {
    #region Constants

    /// <summary>
    /// Each distinct array length gets its own bucket; at most this many arrays are kept per
    /// length.
    /// </summary>
    private const int DEFAULT_MAX_ARRAYS_PER_BUCKET = 50;

    /// <summary>
    /// Arrays longer than this, 1,048,576 elements, are never pooled.
    /// </summary>
    private const int DEFAULT_MAX_LENGTH = 1 * 1024 * 1024;

    #endregion Constants

    #region Static Fields

    private static ArrayPool<T> _shared;

    #endregion Static Fields

    #region Instance Fields

    /// <summary>
    /// Keyed by exact array length, so an allocation only reuses an array of exactly that size.
    /// </summary>
    private readonly ConcurrentDictionary<int, ConcurrentBag<T[]>> _cachedObjects;

    private readonly int _maxArraysPerBucket;

    private readonly int _maxArraySize;

    #endregion Instance Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayPool{T}" /> class.
    /// </summary>
    public ArrayPool()
      : this(DEFAULT_MAX_ARRAYS_PER_BUCKET, DEFAULT_MAX_LENGTH)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ArrayPool{T}" /> class.
    /// </summary>
    /// <param name="maxArraysPerBucket">The maximum arrays per bucket.</param>
    /// <param name="maxArraySize">The maximum array size.</param>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public ArrayPool(int maxArraysPerBucket, int maxArraySize)
    {
      // Zero is rejected as well as negatives, so both limits must be at least 1.
      if (maxArraysPerBucket <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(maxArraysPerBucket), SR.ArgumentOutofRange_NeedNonNegNumRequired);
      }

      if (maxArraySize <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(maxArraySize), SR.ArgumentOutofRange_NeedNonNegNumRequired);
      }

      this._maxArraysPerBucket = maxArraysPerBucket;
      this._maxArraySize = maxArraySize;
      this._cachedObjects = new ConcurrentDictionary<int, ConcurrentBag<T[]>>();
    }

    #endregion Constructors

    #region Instance Properties

    /// <summary>
    /// Gets a shared <see cref="ArrayPool{T}" /> instance.
    /// </summary>
    /// <value>
    /// The shared.
    /// </value>
    public static ArrayPool<T> Shared
    {
      [MethodImpl(MethodImplOptions.AggressiveInlining)]
      get
      {
        // The fast path reads the field without locking; only the first access goes through
        // EnsureInitialized.
        return Volatile.Read(ref _shared) ?? EnsureInitialized();
      }
    }

    #endregion Instance Properties

    #region  Methods

    /// <summary>
    /// Allocates the specified size.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <returns>T[].</returns>
    /// <exception cref="ArgumentOutOfRangeException"></exception>
    public T[] Allocate(int size)
    {
      if (size < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(size), SR.ArgumentOutofRange_NeedNonNegNumRequired);
      }

      T[] array;

      // Zero-length requests always share one empty array instead of touching the pool.
      if (size == 0)
      {
        array = EmptyArray<T>.Empty;
      }
      else
      {
        array = null;

        ConcurrentBag<T[]> bag;

        // Reused arrays keep whatever contents they had when freed; they are not cleared.
        if (!this._cachedObjects.TryGetValue(size, out bag) || !bag.TryTake(out array))
        {
          array = new T[size];
        }
      }

      return array;
    }

    /// <summary>
    /// Clears this instance.
    /// </summary>
    public void Clear()
    {
      this._cachedObjects.Clear();
    }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or
    /// resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      this.Clear();
    }

    /// <summary>
    /// Returns the specified array to the pool.
    /// </summary>
    /// <param name="array">The array.</param>
    /// <exception cref="ArgumentNullException"></exception>
    public void Free(T[] array)
    {
      if (array == null)
      {
        throw new ArgumentNullException(nameof(array));
      }

      // Empty arrays are ignored, matching Allocate, which never pools them.
      if (array.Length != 0)
      {
        if (array.Length > this._maxArraySize)
        {
          // ignore this request
          return;
        }

        ConcurrentBag<T[]> bag = this._cachedObjects.GetOrAdd(array.Length, x => new ConcurrentBag<T[]>());

        // Count check and Add are not atomic, so concurrent frees can push a bucket slightly over
        // the limit; otherwise extra arrays are dropped for the garbage collector.
        if (bag.Count < this._maxArraysPerBucket)
        {
          bag.Add(array);
        }
      }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static ArrayPool<T> EnsureInitialized()
    {
      // Several threads may each build a pool, but only the first one stored wins and all callers
      // return it.
      Interlocked.CompareExchange(ref _shared, new ArrayPool<T>(), null);

      return _shared;
    }

    #endregion  Methods
  }
}
