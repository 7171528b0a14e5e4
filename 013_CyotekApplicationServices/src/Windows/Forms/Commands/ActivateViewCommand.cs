namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  /// <summary>
  /// Activates a specified view in response to a command.
  /// </summary>
  [AutoLoad]
  public abstract class ActivateViewCommand : CommandBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ActivateViewCommand"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    protected ActivateViewCommand(string name)
      : base(name)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Name used to look up the view in the viewer manager when the command runs.
    /// </summary>
    public string ViewName { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Activates the view registered under the view name; the name must be set before this runs.
    /// </summary>
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      this.Application.ActivateView(ServiceManager.Current.ViewerManager[this.ViewName]);
    }

    #endregion
  }
}
