using System;

namespace Cyotek.Text
{
  /// <summary>
  /// Leaves a public member out of JSON.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
  public sealed class JsonExcludeAttribute : Attribute
  {
  }
}
