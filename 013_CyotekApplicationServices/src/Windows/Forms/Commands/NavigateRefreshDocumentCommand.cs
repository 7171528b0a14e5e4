/*
 * Reloads the current location of the active navigator window. Unlike the history commands, it is
 * enabled only while no navigation is in progress. It overrides both navigation hooks so that its
 * state is recomputed when a load starts and again when it finishes.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class NavigateRefreshDocumentCommand : NavigatorDocumentCommand
  {
    #region  Public Constructors 

    public NavigateRefreshDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5415))
    {
      this.SmallImageName = StringResourceLoader.LookupString(5527);
    }

    #endregion Public Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      get
      {
        INavigator navigator;

        navigator = this.Navigator;

        // If IsNavigating is true the command is disabled. The stop command uses the opposite
        // test, so at most one of the two is enabled for a given navigator.
        return navigator != null && !navigator.IsNavigating;
      }
    }

    #endregion  Protected Properties 

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      this.Navigator.Refresh();
    }

    protected override void OnNavigated(UriNavigationEventArgs e)
    {
      this.UpdateState();
    }

    protected override void OnNavigating(UriNavigationCancelEventArgs e)
    {
      this.UpdateState();
    }

    #endregion
  }
}
