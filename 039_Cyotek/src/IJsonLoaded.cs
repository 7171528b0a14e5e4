using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// A type that wishes to post-process data after an object has been parsed should implement this interface
  /// </summary>
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonLoaded
  {
    /// <summary>
    /// Called after an object has been parsed
    /// </summary>
    void OnJsonLoaded(IJsonReader r);
  }
}
