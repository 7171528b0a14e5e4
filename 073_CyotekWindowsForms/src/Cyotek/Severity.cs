using System.Diagnostics.CodeAnalysis;

namespace Cyotek
{
  /// <summary>
  /// Defines the critically of the exception.
  /// </summary>
  public enum Severity
  {
    /// <summary>An informational error.</summary>
    Info = 0,
    /// <summary>A warning.</summary>
    Warning = 1,
    /// <summary>A standard error.</summary>
    Error = 2,
    /// <summary>An error that should only occur in debug mode.</summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Debug", Justification = "Correct name")]
    Debug = 3
  }
}
