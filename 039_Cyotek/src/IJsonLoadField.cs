using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// A type that wishes to override base parsing should implement this interface
  /// </summary>
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonLoadField
  {
    /// <summary>
    /// Call before JSON fields are parsed
    /// </summary>
    /// <param name="key">The key</param>
    /// <returns>Return true to stop normal processing.</returns>
    /// <remarks>This function is called before a field is parsed.
    /// Return true to stop normal processing (in which case you better have called ParseInto</remarks>
    bool OnJsonField(IJsonReader r, string key);
  }
}
