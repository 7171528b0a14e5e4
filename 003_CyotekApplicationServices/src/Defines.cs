using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents a callback used to expand an unexpanded string.
  /// </summary>
  /// <param name="data">The string to be expanded.</param>
  /// <returns></returns>
  public delegate string ExpandStringCallback(string data);
}
