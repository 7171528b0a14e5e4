using System;

namespace Cyotek.Text
{
  /// <summary>
  /// Marks a static class whose RegisterFormatters and RegisterParsers methods Json runs on first
  /// use.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class JsonSetupAttribute : Attribute
  {
  }
}
