using System;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Thrown when a registry is asked to register a type or key it already holds.
  /// </summary>
  [Serializable]
  public class TypeAlreadyRegisteredException : Exception
  {
    #region Constructors

    public TypeAlreadyRegisteredException()
      : base("The type is already registered.")
    {
    }

    #endregion
  }
}
