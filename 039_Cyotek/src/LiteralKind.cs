namespace Cyotek
{
  /// <summary>
  /// Members take implicit values from 0 (None) to 7 (FloatingPoint). Inserting a member renumbers
  /// every member after it.
  /// </summary>
  internal enum LiteralKind
  {
    #region Constants

    /// <summary>
    /// None
    /// </summary>
    None,

    /// <summary>
    /// A string literal.
    /// </summary>
    String,

    /// <summary>
    /// null
    /// </summary>
    Null,

    /// <summary>
    /// true
    /// </summary>
    True,

    /// <summary>
    /// false
    /// </summary>
    False,

    /// <summary>
    /// Signed integer number.
    /// </summary>
    SignedInteger,

    /// <summary>
    /// Unsigned integer number.
    /// </summary>
    UnsignedInteger,

    /// <summary>
    /// Floating point number.
    /// </summary>
    FloatingPoint

    #endregion
  }
}
