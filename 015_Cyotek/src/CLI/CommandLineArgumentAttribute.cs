using System;

namespace Cyotek.CLI
{
  /// <summary>
  /// Binds an options property to a switch (<see cref="Name"/> or <see cref="ShortName"/>) or to
  /// the loose argument at the one-based <see cref="Index"/>.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  public sealed class CommandLineArgumentAttribute : Attribute
  {
    #region Properties

    public CommandLineArgumentHint Hint { get; set; }

    public int Index { get; set; }

    public string Name { get; set; }

    public string ShortName { get; set; }

    #endregion
  }
}
