using System;
using System.Text;

namespace Cyotek.Collections
{
  /// <summary>
  /// Represents a key generated from two values.
  /// </summary>
  /// <typeparam name="T1">The type of the head object.</typeparam>
  /// <typeparam name="T2">The type of the tail object.</typeparam>
  public struct PairedKey<T1, T2> : IEquatable<PairedKey<T1, T2>>
  {
    #region Fields

    private readonly T1 _head;

    private readonly T2 _tail;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PairedKey{T1, T2}"/> struct.
    /// </summary>
    /// <param name="head">The head value.</param>
    /// <param name="tail">The tail value. </param>
    public PairedKey(T1 head, T2 tail)
      : this()
    {
      _head = head;
      _tail = tail;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the head object.
    /// </summary>
    /// <value>The head object.</value>
    public T1 Head
    {
      get { return _head; }
    }

    /// <summary>
    /// Gets the tail object.
    /// </summary>
    /// <value>The tail object.</value>
    public T2 Tail
    {
      get { return _tail; }
    }

    #endregion

    #region Overrides of ValueType

    /// <summary>
    /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
    /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
    public override bool Equals(object obj)
    {
      // The type check rejects null and other boxed types, so the unboxing cast cannot fail.
      return obj != null && this.GetType() == obj.GetType() && this.Equals((PairedKey<T1, T2>)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    public override int GetHashCode()
    {
      int result;

      // The seed is 17 * 23 = 391. The head's hash is added and the sum multiplied by 23, then the
      // tail's hash is added.
      result = unchecked(17 * 23);
      result = ((result + _head?.GetHashCode()) ?? 0) * 23;
      result = result + _tail?.GetHashCode() ?? 0;

      return result;
    }

    public override string ToString()
    {
      StringBuilder sb;

      sb = StringBuilderCache.Acquire();

      sb.Append('[');
      if (_head != null)
      {
        sb.Append(_head);
      }

      // A hyphen separates the parts: PairedKey(1, "x") prints "[1-x]". A null part leaves its
      // side empty, as in "[1-]".
      sb.Append('-');

      if (_tail != null)
      {
        sb.Append(_tail);
      }

      sb.Append(']');

      return StringBuilderCache.GetStringAndRelease(sb);
    }

    #endregion

    #region IEquatable<Pair> Interface

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <returns>
    /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
    /// </returns>
    /// <param name="other">An object to compare with this object.</param>
    public bool Equals(PairedKey<T1, T2> other)
    {
      // Static object.Equals treats two nulls as equal and otherwise calls the member's own
      // Equals, so the Head and Tail types decide equality. GetHashCode must stay consistent with
      // this.
      return Equals(_head, other.Head) && Equals(_tail, other.Tail);
    }

    #endregion
  }
}
