using Cyotek.Windows.Forms;
using System;

namespace Cyotek.ApplicationServices.Commands
{
  /// <summary>
  /// Provides a base for command handlers that browse to a specific URI.
  /// </summary>
  [AllowMultiple]
  public abstract class OpenWebPageCommand : CommandBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="OpenWebPageCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    protected OpenWebPageCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Instance Methods

    /// <summary>
    /// Executes the specified command.
    /// </summary>
    /// <param name="commandSource">Specifies the source that is executing the command.</param>
    /// <param name="arguments">Commands parameters</param>
    public sealed override void Execute(CommandSource commandSource, params object[] arguments)
    {
      // Sealed so every derived command runs the base steps before opening; derived types only
      // supply GetUri.
      base.Execute(commandSource, arguments);

      ProcessHelpers.OpenUrl(this.GetUri());
    }

    /// <summary>
    /// Gets the URI that makes up the web page to open
    /// </summary>
    protected abstract Uri GetUri();

    #endregion
  }
}
