/*
 * Sends the active navigator window to its home location through IHistoryNavigator.Navigate with
 * NavigationDirection.Home. The constructor sets no small image.
 */
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class NavigateHomeDocumentCommand : NavigatorDocumentCommand
  {
    #region  Public Constructors 

    public NavigateHomeDocumentCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5246))
    {
    }

    #endregion Public Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      get
      {
        IHistoryNavigator navigator;

        navigator = (IHistoryNavigator)this.Navigator;

        return navigator != null && navigator.CanGoForward;
      }
    }

    #endregion  Protected Properties 

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      // The base Execute runs first. Navigator is then cast to IHistoryNavigator, so a navigator
      // that does not implement that interface throws here.
      base.Execute(source, arguments);

      ((IHistoryNavigator)this.Navigator).Navigate(NavigationDirection.Home);
    }

    #endregion
  }
}
