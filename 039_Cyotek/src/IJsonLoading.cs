using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// A type that wishes to override base parsing should implement this interface
  /// </summary>
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonLoading
  {
    /// <summary>
    /// Called before an object is parsed
    /// </summary>
    void OnJsonLoading(IJsonReader r);
  }
}
