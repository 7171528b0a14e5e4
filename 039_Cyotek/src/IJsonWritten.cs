using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// A type that wishes to override base serialization should implement this interface
  /// </summary>
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonWritten
  {
    #region  Interfaces

    /// <summary>
    /// Called after an object has been written as JSON, giving the object a chance to inspect or
    /// even modify the the writer.
    /// </summary>
    /// <param name="w">The writer.</param>
    void OnJsonWritten(IJsonWriter w);

    #endregion
  }
}
