using System;

namespace Cyotek
{
  /// <summary>
  /// Indicates a field should be used for parsing.
  /// </summary>
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class ReadAttribute : Attribute
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ReadAttribute"/> class.
    /// </summary>
    public ReadAttribute()
    {
    }

    #endregion
  }
}
