using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// A type that wishes to override base serialization should implement this interface
  /// </summary>
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonWriting
  {
    #region  Interfaces

    /// <summary>
    /// Called before an object is being written as JSON, giving the object a chance to inspect or
    /// even modify the the writer.
    /// </summary>
    /// <param name="w">The w.</param>
    void OnJsonWriting(IJsonWriter w);

    #endregion
  }
}
