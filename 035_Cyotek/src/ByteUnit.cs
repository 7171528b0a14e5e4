namespace Cyotek
{
  /// <summary>
  /// The unit to use in the string representation of a byte value.
  /// </summary>
  public enum ByteUnit
  {
    /// <summary>
    /// The most suitable byte unit to use to represent the number of bytes.
    /// </summary>
    Auto,

    /// <summary>
    /// The byte unit.
    /// </summary>
    Byte,

    /// <summary>
    /// The kilobyte unit.
    /// </summary>
    Kilo,

    /// <summary>
    /// The megabyte unit.
    /// </summary>
    Mega,

    /// <summary>
    /// The gigabyte unit.
    /// </summary>
    Giga,

    /// <summary>
    /// The terabyte unit.
    /// </summary>
    Tera,

    /// <summary>
    /// The petabyte unit.
    /// </summary>
    Peta,

    /// <summary>
    /// The exabyte unit.
    /// </summary>
    Exa
  }
}
